/*
 * Keeps the game's state reachable through the static Instance. Awake parses the DataTable text
 * asset into the tables, and the account, session and step data start as new objects. The account
 * is saved to and loaded from PlayerPrefs as one JSON string under a fixed key. Loading replaces
 * the account object, so references taken from GetAccountData before the load keep the old one.
 * The gift bag calls open the GiftBag popup through PopupManager, with the bag index as its
 * argument.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

// Holds the tables, the saved account and the game's session data.
public class DataManager : MonoBehaviour
{
	private const string ACCOUNT_KEY = "AccountData";

	public static DataManager Instance { get; private set; }

	public DataTable dataTable;
	public bool HaWeiYanZheng;

	private AccountData.AccountDataInfo accountData = new AccountData.AccountDataInfo();
	private GlobalData.GlobalGameData globalGameData = new GlobalData.GlobalGameData();
	private GlobalData.InGameData inGameData = new GlobalData.InGameData();
	private GlobalData.StepData stepData = new GlobalData.StepData();

	public AccountData.AccountDataInfo GetAccountData { get { return accountData; } }
	public GlobalData.GlobalGameData GetGlobalGameData { get { return globalGameData; } }
	public GlobalData.InGameData GetInGameData { get { return inGameData; } }
	public GlobalData.StepData GetStepData { get { return stepData; } }

	private void Awake()
	{
		Instance = this;
		dataTable = JsonConvert.DeserializeObject< DataTable >( Resources.Load< TextAsset >( "DataTable" ).text );
	}

	public string GetString( string key )
	{
		string str;
		// A key missing from strings is returned unchanged, so an untranslated key shows as
		// itself.
		return dataTable.strings.TryGetValue( key, out str ) ? str : key;
	}

	public void SaveToPlayerPrefabs()
	{
		PlayerPrefs.SetString( ACCOUNT_KEY, JsonConvert.SerializeObject( accountData ) );
		PlayerPrefs.Save();
	}

	public void LoadToPlayerPrefabs()
	{
		// Without a saved key, the fresh account made at construction stays in place.
		if( PlayerPrefs.HasKey( ACCOUNT_KEY ) )
		{
			// Replace, so the new account's own pilot is not kept beside the saved list.
			JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
			accountData = JsonConvert.DeserializeObject< AccountData.AccountDataInfo >( PlayerPrefs.GetString( ACCOUNT_KEY ), settings );
		}
	}

	public GameObject GiftBag( int index, Action buyCallback = null, Action closeCallback = null )
	{
		return PopupManager.Instance.OpenPopup( "GiftBag", 0, buyCallback, closeCallback, index );
	}

	public void StarGiftBab( int index, bool callback = false, Action buyCallback = null, Action closeCallback = null )
	{
		Debug.Log( "礼包点:" + index );
		if( callback )
		{
			GiftBag( index, buyCallback, closeCallback );
		}
		else
		{
			GiftBag( index );
		}
	}
}

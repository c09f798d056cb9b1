using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily attendance popup that builds one day item per entry of pos and grants today's reward into
/// the saved account.
/// </summary>
public class EveryDayAttendPopup : BasePopup
{
	public GameObject parent;
	public tk2dTextMesh title;
	public tk2dTextMesh str;
	public tk2dTextMesh btn;
	public AttendSubPopup subPopup;
	public Vector3[] pos;
	private readonly string PATH = "Prefabs/MainMenu/AttendDayItem";
	public List<GameObject> dayList = new List<GameObject>();

	public bool ContentActive { get; set; }

	public override void Init( System.Action onOkHandler, System.Action onCloseHandler, params object[] arg )
	{
		base.Init( onOkHandler, onCloseHandler, arg );
		Create();
		Gift();
		Debug.Log("这里1");
	}

	public override void OnOk()
	{
		base.OnOk();
		if( gameSound == null )
		{
			SetSound();
		}

		gameSound.PlayOneShotAudio( "Button_03", eSoundType.FX );
		Debug.Log("这里2");
	}

	private void Create()
	{
		Debug.Log("这里3");
		// Rebuild is skipped only when the stored date is today and items already exist; otherwise
		// old items are destroyed and recreated.
		if( DataManager.Instance.GetAccountData.dateData.dateTime == DateTime.Today && dayList.Count != 0 ) 
		{
			Debug.Log("这里4");
			return;
		}
		Debug.Log("这里5");

		// Always removes index 0, so the loop runs once per item and ends with an empty list.
		while( dayList.Count != 0 )
		{
			Debug.Log(dayList.Count);
			DestroyImmediate( dayList[0] );
			dayList.Remove( dayList[0] );
		}

		title.text = DataManager.Instance.GetString( "ST_28DAILYEVENT_0000001" );	
		str.text = DataManager.Instance.GetString( "ST_28DAILYEVENT_0000005" );
		btn.text = DataManager.Instance.GetString( "ST_PURCHASE_JEWEL_000003" ); // 구매

		GameObject obj = Resources.Load( PATH ) as GameObject;

		// One day item per position; the index passed to Create is the position index, not a table
		// Index.
		for( int i = 0; i < pos.Length; ++i ) 
		{
			GameObject inst = Instantiate( obj ) as GameObject;
			inst.transform.parent = parent.transform;			
			inst.transform.localPosition = pos[i];
			inst.GetComponent<AttendDayItem>().Create( i, OpenPopup );
			
			dayList.Add( inst );

		}
	}

	private void Gift() 
	{
		Debug.Log("这里6");
		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		AccountData.AccountDataInfo accountData = data.GetAccountData;
		List< DataTable.ST_EVERYDAYATTEND > everyDayList = dataTable.st_everydayattend;

		// Stays 0 when no row matches everydayIndex, so the first table row is used as a fallback.
		int n0 = 0;

		//DayList st_eveyDayList 비교
		for( int i = 0; i < everyDayList.Count; ++i )
		{
			if( everyDayList[i].Index == accountData.dateData.everydayIndex )
			{
				n0 = i;
				break;
			}
		}
		
		//st_eveydaylist에 순차적으로 비교 후 진행
		//GetEveyDayReward에 값으로 결정
		if( accountData.dateData.todayAttend == true &&
		    everyDayList[ n0 ].GiftState == true )
		{
			accountData.AddCharacterList( everyDayList[ n0 ].Character );
			accountData.AddWeaponPartsList( everyDayList[ n0 ].WeaponParts );
			accountData.SaveJewel( everyDayList[n0].Jewel );  // 보석지급

			for( int i = 0; i < everyDayList[ n0 ].MaterialIndex.Count; ++i ) 
			{
				// Every listed material gets the same MaterialCount.
				accountData.SetMaterial( everyDayList[n0].MaterialIndex[i], everyDayList[n0].MaterialCount );
			}

			// Counters are unsigned; a negative table value cast to uint wraps to a very large
			// number.
			accountData.itemData.shopItem[ 0 ] += ( uint ) everyDayList[ n0 ].Max;
			accountData.itemData.shopItem[ 1 ] += ( uint ) everyDayList[ n0 ].Shield;
			accountData.itemData.respawnCount += ( uint ) everyDayList[ n0 ].Revive;
			accountData.itemData.skillChargeCount += ( uint ) everyDayList[ n0 ].Skill;
			
			data.SaveToPlayerPrefabs();
			// Flags SetContents to queue the reward popups once.
			ContentActive = true;

		}

	}

	private void OpenPopup( int index )
	{
		Sound();
		subPopup.Open( index, Sound );
	}

	private void Sound()
	{
		if( gameSound == null )
		{
			SetSound();
		}

		gameSound.PlayOneShotAudio( "Button_04", eSoundType.FX );
	}

	public void SetContents()
	{
		Debug.Log("这里7");
		// Runs at most once per grant because the flag is cleared before any work.
		if( ContentActive == false )
		{
			return;
		}

		ContentActive = false;

		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		int n0 = 0;

		for( int i = 0; i < dataTable.st_everydayattend.Count; ++i )
		{
			// 보상 받은거는 테이블에 State값 체크 
			if( data.GetAccountData.dateData.everydayIndex == dataTable.st_everydayattend[ i ].Index )
			{
				if( dataTable.st_everydayattend[ i ].GiftState == true )
				{
					n0 = i;
					break;
				}
				else
				{
					// A matching row without a gift ends here with nothing queued.
					return;
				}
			}
		}


		// Character takes priority over weapon parts; a row with both only announces the
		// character.
		int n1 = dataTable.st_everydayattend[ n0 ].Character;
		int n2 = dataTable.st_everydayattend[ n0 ].WeaponParts;
		if( n1 != 0 ) 
		{
			if( data.GetAccountData.FindCharacterFromList( n1 ) ) 
			{
				AddData( 1, n0, 1, n1 );
			}
		}
		else if( dataTable.st_everydayattend[ n0 ].WeaponParts != 0 )
		{
			if( data.GetAccountData.FindWeaponPartsList( n2 ) ) 
			{
				AddData( 1, n0, 2, n2 );
			}
		}
		else
		{
			AddData( 1, n0 );
		}
		// With n4 = 1 and n0 = 4 this queues entries for IconName indices 1 to 3.
		AddData( 4, n0, 0, 0, 1 );		
	
		
		if( data.GetGlobalGameData.rewardContentsDataQueue.Count > 0 ) 
		{
			GlobalData.ReceiveContentsData rData = data.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
			PopupManager.Instance.OpenPopup( "RewardConfirm" ,0,null,null, rData.iconImgName, rData.desc );
		}
	}

	/// <summary>
	/// Queues reward entries for IconName and Description indices n4 up to n0 - 1 of table row n1;
	/// n2 and n3 are passed through unchanged.
	/// </summary>
	private void AddData( int n0, int n1, int n2 = 0, int n3 = 0, int n4 = 0 ) 
	{
		Debug.Log("这里8");
		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		string iconStr = null;
		string descStr = null;
		// Zero-based day number, e.g. everydayIndex 5 gives 4.
		int n5 = ( int ) data.GetAccountData.dateData.everydayIndex - 1;
		for( int i = n4; i < n0;++i ) 
		{
			iconStr = dataTable.st_everydayattend[ n1 ].IconName[ i ];
			descStr = data.GetString( dataTable.st_everydayattend[ n1 ].Description[ i ] ) + subPopup.Cnt( n5, iconStr );
			data.GetGlobalGameData.SetRewardContentsData( iconStr, descStr, n2, n3 );
		}
	}
}

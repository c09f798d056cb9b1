/*
 * Builds the daily attendance popup and grants the current day's reward once. Init calls Create,
 * which rebuilds one day item per entry in pos unless the stored attendance date is today and
 * items already exist, and then Gift. Gift finds the table row whose Index matches the account's
 * everydayIndex and grants that row's rewards only when todayAttend is set and the row's GiftState
 * is true. When it grants, it saves and raises ContentActive. SetContents, which MainMenuScene
 * calls on start, consumes that flag. It queues reward entries through AddData and opens a
 * RewardConfirm popup for the first queued entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EveryDayAttendPopup : BasePopup
{
	public GameObject parent;
	public tk2dTextMesh title;
	public tk2dTextMesh str;
	public tk2dTextMesh btn;
	public AttendSubPopup subPopup;
	public Vector3[] pos;
	/// <summary>
	/// Resources path of the day item prefab, loaded again on each rebuild in Create.
	/// </summary>
	private readonly string PATH = "Prefabs/MainMenu/AttendDayItem";
	/// <summary>
	/// Holds the instantiated day items; Create checks its count to decide whether to rebuild and
	/// empties it before creating new items.
	/// </summary>
	public List<GameObject> dayList = new List<GameObject>();

	/// <summary>
	/// Raised by Gift after a grant and cleared by SetContents, so the reward confirmation runs
	/// once per grant.
	/// </summary>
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
		// Rebuilding is skipped only when both hold: the stored date is today and items already
		// exist, so the first Init of a day always builds.
		if( DataManager.Instance.GetAccountData.dateData.dateTime == DateTime.Today && dayList.Count != 0 ) 
		{
			Debug.Log("这里4");
			return;
		}
		Debug.Log("这里5");

		while( dayList.Count != 0 )
		{
			Debug.Log(dayList.Count);
			// Each pass destroys and removes the element at index 0 until the list is empty;
			// DestroyImmediate removes the object at once, before the replacements are
			// instantiated.
			DestroyImmediate( dayList[0] );
			dayList.Remove( dayList[0] );
		}

		title.text = DataManager.Instance.GetString( "ST_28DAILYEVENT_0000001" );	
		str.text = DataManager.Instance.GetString( "ST_28DAILYEVENT_0000005" );
		btn.text = DataManager.Instance.GetString( "ST_PURCHASE_JEWEL_000003" ); // 구매

		GameObject obj = Resources.Load( PATH ) as GameObject;

		for( int i = 0; i < pos.Length; ++i ) 
		{
			GameObject inst = Instantiate( obj ) as GameObject;
			inst.transform.parent = parent.transform;			
			inst.transform.localPosition = pos[i];
			// Each item gets its position index i and OpenPopup as its callback, so a click
			// reports that index back to this popup.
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

		// row stays 0 when no table entry matches everydayIndex, so the first row is the one
		// checked and granted.
		int row = 0;

		//DayList st_eveyDayList 비교
		for( int i = 0; i < everyDayList.Count; ++i )
		{
			if( everyDayList[i].Index == accountData.dateData.everydayIndex )
			{
				row = i;
				break;
			}
		}
		
		//st_eveydaylist에 순차적으로 비교 후 진행
		//GetEveyDayReward에 값으로 결정
		if( accountData.dateData.todayAttend == true &&
		    everyDayList[ row ].GiftState == true )
		{
			// Both flags must hold; with todayAttend false or GiftState false nothing is granted
			// and ContentActive stays false.
			accountData.AddCharacterList( everyDayList[ row ].Character );
			accountData.AddWeaponPartsList( everyDayList[ row ].WeaponParts );
			accountData.SaveJewel( everyDayList[row].Jewel );  // 보석지급

			for( int i = 0; i < everyDayList[ row ].MaterialIndex.Count; ++i ) 
			{
				// Every material index in the row receives the same MaterialCount.
				accountData.SetMaterial( everyDayList[row].MaterialIndex[i], everyDayList[row].MaterialCount );
			}

			// The shop item counters are unsigned, so each table value is cast to uint before it
			// is added.
			accountData.itemData.shopItem[ 0 ] += ( uint ) everyDayList[ row ].Max;
			accountData.itemData.shopItem[ 1 ] += ( uint ) everyDayList[ row ].Shield;
			accountData.itemData.respawnCount += ( uint ) everyDayList[ row ].Revive;
			accountData.itemData.skillChargeCount += ( uint ) everyDayList[ row ].Skill;
			
			// Progress is saved before ContentActive is raised, so the grant is persisted even if
			// SetContents never runs.
			data.SaveToPlayerPrefabs();
			ContentActive = true;

		}

	}

	private void OpenPopup( int index )
	{
		// The click sound plays immediately, and Sound is passed to the sub popup so it can reuse
		// the same effect.
		Sound();
		subPopup.Open( index, Sound );
	}

	private void Sound()
	{
		// The sound component is fetched lazily on first use.
		if( gameSound == null )
		{
			SetSound();
		}

		gameSound.PlayOneShotAudio( "Button_04", eSoundType.FX );
	}

	public void SetContents()
	{
		Debug.Log("这里7");
		if( ContentActive == false )
		{
			return;
		}

		// The flag is cleared before the row lookup, so a second call does nothing even when this
		// call returns early below.
		ContentActive = false;

		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		int row = 0;

		// A matching row with GiftState false ends the method with nothing queued; when no row
		// matches, row stays 0.
		for( int i = 0; i < dataTable.st_everydayattend.Count; ++i )
		{
			// 보상 받은거는 테이블에 State값 체크 
			if( data.GetAccountData.dateData.everydayIndex == dataTable.st_everydayattend[ i ].Index )
			{
				if( dataTable.st_everydayattend[ i ].GiftState == true )
				{
					row = i;
					break;
				}
				else
				{
					return;
				}
			}
		}


		int character = dataTable.st_everydayattend[ row ].Character;
		int weaponParts = dataTable.st_everydayattend[ row ].WeaponParts;
		// A character reward takes priority over weapon parts. Each queues only IconName index 0,
		// with type 1 for a character and 2 for parts, and only when the account already holds the
		// item that Gift added.
		if( character != 0 ) 
		{
			if( data.GetAccountData.FindCharacterFromList( character ) ) 
			{
				AddData( 1, row, 1, character );
			}
		}
		else if( dataTable.st_everydayattend[ row ].WeaponParts != 0 )
		{
			if( data.GetAccountData.FindWeaponPartsList( weaponParts ) ) 
			{
				AddData( 1, row, 2, weaponParts );
			}
		}
		else
		{
			AddData( 1, row );
		}
		// With start = 1 and end = 4 this queues entries for IconName indices 1 to 3.
		AddData( 4, row, 0, 0, 1 );		
	
		
		// Only the first queued entry is shown here; any others remain in the global queue.
		if( data.GetGlobalGameData.rewardContentsDataQueue.Count > 0 ) 
		{
			GlobalData.ReceiveContentsData rData = data.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
			PopupManager.Instance.OpenPopup( "RewardConfirm" ,0,null,null, rData.iconImgName, rData.desc );
		}
	}

	/// <summary>
	/// Queues reward entries for IconName and Description indices start up to end - 1 of the table row;
	/// type and index are passed through unchanged.
	/// </summary>
	private void AddData( int end, int row, int type = 0, int index = 0, int start = 0 ) 
	{
		Debug.Log("这里8");
		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		string iconStr = null;
		string descStr = null;
		// The cast happens before the subtraction, so everydayIndex 3 gives day 2, and 0 gives -1
		// rather than wrapping.
		int day = ( int ) data.GetAccountData.dateData.everydayIndex - 1;
		for( int i = start; i < end;++i ) 
		{
			iconStr = dataTable.st_everydayattend[ row ].IconName[ i ];
			// The displayed text is the localized description followed by whatever subPopup.Cnt
			// returns for this day and icon.
			descStr = data.GetString( dataTable.st_everydayattend[ row ].Description[ i ] ) + subPopup.Cnt( day, iconStr );
			data.GetGlobalGameData.SetRewardContentsData( iconStr, descStr, type, index );
		}
	}
}

/*
 * Drives the lobby's lower panel: main and sub pilot slots, parts selection, package slots, pilot
 * info and a score counter. Init converts the account's main and sub character Index values into
 * row positions in st_character, initialises the child views and renders the slots. The select
 * buttons share CharacterSelectBtn, which writes the chosen row into one slot and, when both slots
 * end up equal, clears the other. It then re-renders and calls Save. Save converts rows back into
 * Index values, with 0 for an empty slot, and persists them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LowerViewManager : MonoBehaviour
{
	public PartsSelect partsSelect;
	public CharacterSlotState charSlotState; 
	public PackageSlot slotView;
	public tk2dTextMesh scoreText;
	public Transform indigator;
	public GameObject moveObj;
	public NormalInfoText normalInfo;
	public GameObject scoreObj;
	public GameObject activeCheck;
	private Animator animSet;
	private bool partsActive;
	/// <summary>
	/// mainChar and subChar are row positions in st_character, not character Index values; -1 marks
	/// an empty slot.
	/// </summary>
	private int mainChar;
	private int subChar;		

	public Animator AnimSet { get { return animSet; } }	
	public bool PartsActive { get { return partsActive; } }
	/// <summary>
	/// When CharBuy is set, selection uses BuyIndex instead of the current pilot; a successful
	/// selection clears it.
	/// </summary>
	public bool CharBuy{ get; set; }
	public int MainChar { get { return mainChar; } set { mainChar = value; } }
	public int SubChar { get { return subChar; } set { subChar = value; } }
	public int BuyIndex { get; set; }
	
	private void Awake()
	{		
		animSet = gameObject.GetComponent<Animator>();
	}
	
	public void Init()
	{
		DataManager data  = DataManager.Instance;
		DataTable dataTable = data.dataTable;					
		MainMenuScene scene = MainMenuScene.Instance;
		
		// Both slots start at -1 and stay there when the account's index matches no table row.
		mainChar = subChar = - 1;
		// The loop has no break, so both slots are resolved in a single pass over the table.
		for( int i = 0; i < dataTable.st_character.Count; ++i ) 
		{
			int index = dataTable.st_character[i].Index;
			if( index == ( int )data.GetAccountData.mainCharacterIndex ) 
			{
				mainChar = i;
			}
			if( index == ( int )data.GetAccountData.subCharacterIndex ) 
			{
				subChar = i;
			}
		}
		

		partsSelect.Init();
		charSlotState.Init( mainChar, subChar );
		slotView.Init();
		CharacterRender();
						
		int pilotCount = dataTable.st_character.Count;
		int pilotIndex = scene.pilotManager.CurrentPilot;
		scene.indigator.Render( pilotIndex, pilotCount, UnitIndigator.INDI.CHARACTER );
		normalInfo.Init( pilotIndex );
		scene.upperViewManager.EquipButton( pilotIndex );
	}
	
	public void ScoreState()
	{		
 		StartCoroutine( NewSpriteCoroutine( ( int )DataManager.Instance.GetAccountData.bossRaidData.totalHightScore ) );		
	}

	IEnumerator NewSpriteCoroutine( int score )
	{
		// After a half second delay, the counter rises from 0 to score over about one second of
		// smoothed time.
		yield return new WaitForSeconds(0.5f);
		float currentTime = 0.0f;		
		while( currentTime < 1.0f )
		{
			currentTime += GameTimer.smoothDeltaTime;
			// The last step can overshoot 1.0; Lerp clamps currentTime, so the final text equals score.
			int num = ( int ) Mathf.Lerp( 0.0f, score, currentTime );
			scoreText.text = num.ToString();
			yield return 0;
		}

		yield return new WaitForSeconds(5.0f);
	}

	public void Show_Once( bool show )
	{
		moveObj.SetActive( show );
		normalInfo.gameObject.SetActive( show );
		MainMenuScene.Instance.indigator.gameObject.SetActive( show );
	}

	public void Show_Every( bool show )
	{

		charSlotState.CharacterActive( show );
		partsSelect.SpriteShowControl( show );		
		slotView.SpriteColliderActive( show );
		// activeCheck is shown exactly when the other lower controls are hidden.
		activeCheck.SetActive( !show );
	}	

	public void PilotSlideMove( int index )
	{
		normalInfo.Render( index );
		MainMenuScene.Instance.upperViewManager.EquipButton( index );
	}

	public void MainCharacterSelectBtn()
	{
		// The same routine serves both buttons with the ref arguments swapped: the first is the
		// slot being set, the second is the other slot.
		CharacterSelectBtn( ref mainChar, ref subChar );
	}

	public void SubCharacterSelectBtn()
	{
		CharacterSelectBtn( ref subChar, ref mainChar );
	}	

	private void CharacterSelectBtn( ref int charIndex, ref int subCharIndex )
	{
		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio( "UI_Purchase", eSoundType.FX );

		if( !CharBuy )
		{
			// The slot takes the currently displayed pilot row, or BuyIndex after a purchase, and
			// BuyIndex is then synced to that row.
			charIndex = MainMenuScene.Instance.pilotManager.CurrentPilot;			
		}
		else
		{
			charIndex = BuyIndex;
		}

		BuyIndex = charIndex;
		int pilotIndex = dataTable.st_character[ charIndex ].Index;

		if( data.GetAccountData.FindCharacterFromList( pilotIndex ) )
		{
			// Example: main is already row 2 and sub is set to row 2, so the other slot's pilot
			// object is hidden and its index becomes -1.
			if( mainChar == subChar )
			{				
				charSlotState.SubCharacterList[ charIndex ].pilot.SetActive( false );				
				subCharIndex = -1;				
			}

			CharacterRender();
			Save();
			MainMenuScene.Instance.upperViewManager.EquipButton( charIndex );
			CharBuy = false;
		}		
	}	

	/// <summary>
	/// Adds the character at row BuyIndex to the account, saves, and updates the pilot manager's
	/// key for that row.
	/// </summary>
	private void CharacterBuy( int code, string ssid, string pbid )
	{
		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;

		int pilotIndex = dataTable.st_character[ BuyIndex ].Index;
		data.GetAccountData.AddCharacterList( pilotIndex );
		data.SaveToPlayerPrefabs();
		MainMenuScene.Instance.pilotManager.PilotKeyUpdate( BuyIndex );
	}
	
	private void CharacterRender()
	{
		charSlotState.MainSlotCheck( mainChar );
		charSlotState.SubSlotCheck( subChar );

		charSlotState.MainProperties( mainChar, subChar );
		charSlotState.SubProperties( mainChar, subChar );
	}
	
	public void Save()
	{		
		int save0 = 0;
		int save1 = 0;
		
		// An empty slot is stored as 0, the same value the getters at the end return for an empty
		// slot.
		if( mainChar != -1 )
		{
			save0 = DataManager.Instance.dataTable.st_character[mainChar].Index;
		}

		if( subChar != -1 )
		{
			save1 = DataManager.Instance.dataTable.st_character[subChar].Index;
		}

		DataManager.Instance.GetAccountData.SaveMainCharacterSlot( save0 );
		DataManager.Instance.GetAccountData.SaveSubCharacterSlot( save1 );
		DataManager.Instance.SaveToPlayerPrefabs();
	}

	/// <summary>
	/// Shows and triggers Select only on the object at position index and hides all the others; an
	/// index of -1 hides every object.
	/// </summary>
	private void SetCharacter( List< CharacterSlotState.PilotObject > obj, int index )
	{
		for( int i = 0; i < obj.Count; ++i )
		{
			if( index == i )
			{
				MainMenuScene.Instance.pilotManager.PilotAni( i );
				obj[i].pilot.SetActive(true);
				obj[i].pilot.GetComponent<Animator>().SetTrigger("Select");
			}
			else
			{
				obj[i].pilot.SetActive(false);
			}
		}
	}

	public int GetMainCharaterIndex()
	{
		// Returns the character Index for the slot, or 0 when the slot is empty.
		if( mainChar == - 1 ) return 0;

		return DataManager.Instance.dataTable.st_character[ mainChar ].Index;
	}

	public int GetSubCharacterIndex()
	{
		if( subChar == - 1 ) return 0;

		return DataManager.Instance.dataTable.st_character[ subChar ].Index;
	}
}

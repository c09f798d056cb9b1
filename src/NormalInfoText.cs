/*
 * Fills the lobby info panel for the pilot at a given table row. It shows the localized name, fuel
 * and power upgrade text, and the star count. Init renders first and then calls PresentUpdate,
 * which looks up the saved package store popup. OnQuickPackage opens that store in SOLO state with
 * the lobby present package list.
 */
using System;
using UnityEngine;

public class NormalInfoText : MonoBehaviour
{
	public tk2dSlicedSprite sprite;
	public tk2dSlicedSprite sprite2;
	public tk2dSlicedSprite sprite3;
	public tk2dTextMesh nameText;
	public tk2dTextMesh nameText2;
	public tk2dTextMesh nameText3;
	public GameObject[] star;
	public tk2dSprite imgSprite;
	
	public void Init( int index )
	{		
		Render( index );

		PresentUpdate();
	}
	
	public void Render( int index ) 
	{
		DataManager data = DataManager.Instance;
		DataTable dataTable = data.dataTable;
		// index is a row position used for both st_character and st_upgrade_pilot, so the two
		// tables must share row order.
		DataTable.ST_CHARACTER character = dataTable.st_character[ index ];

		AccountData.AccountDataInfo.ChracterData find = data.GetAccountData.FindCharacter( character.Index );

		string str = data.GetString( character.PilotName );
		data.GetInGameData.SetTextPopup( sprite, nameText, str );			

		// An owned pilot with a nonzero fuel level gets the level's UI text after a colour tag;
		// otherwise level 0 text is shown without the tag. Power follows the same rule.
		if( find != null && find.fuel.Value != 0 )
		{
			str = data.GetString("ST_PIOLOT_UPGRADE_000002") + " ^CFFC000FF" + dataTable.st_upgrade_pilot[index].Fuel.UI[find.fuel];
		}
		else
		{
			str = data.GetString("ST_PIOLOT_UPGRADE_000002") + " "+ dataTable.st_upgrade_pilot[index].Fuel.UI[0];
		}
		data.GetInGameData.SetTextPopup( sprite2, nameText2, str );
		if( find != null && find.power.Value != 0 )
		{
			str = data.GetString("ST_PIOLOT_UPGRADE_000003") + " ^CFFC000FF" + dataTable.st_upgrade_pilot[index].Power.UI[find.power];
		}
		else
		{
			str = data.GetString("ST_PIOLOT_UPGRADE_000003") + " " + dataTable.st_upgrade_pilot[index].Power.UI[0];
		}
		data.GetInGameData.SetTextPopup( sprite3, nameText3, str );
		
		int starCount = data.GetAccountData.GetFindCharacterStarCount( character.Index );

		// The first starCount stars are active; for example, starCount 2 with five stars shows
		// stars 0 and 1.
		for( int i = 0; i < star.Length; ++i )
		{
			if( starCount > i )
			{
				star[i].SetActive( true );
			}
			else
			{
				star[i].SetActive( false );
			}
		}
		

		
	}

	public void PresentUpdate()
	{
		DataTable data = DataManager.Instance.dataTable;
		
		GameObject obj = PopupManager.Instance.FindSavePrefab( "PackageStore" );
		
		// Returns when no PackageStore popup has been saved.
		if( obj == null ) 
		{
			return;
		}
		
		PackageStorePopup popup = obj.GetComponent< PackageStorePopup >();
		
		for( int i = 0; i < data.st_constant_value[ 0 ].LobbyPresent.Count; ++i ) 
		{
			int packageIndex = data.st_constant_value[0].LobbyPresent[i];
			
			// The scan stops at the first lobby present that is not bought and exists in
			// st_package.
			if( popup.PackageBuyState( packageIndex ) == false )
			{
				for( int j = 0; j < data.st_package.Count; ++j ) 
				{
					if( packageIndex == data.st_package[ j ].Index ) 
					{
						return;
					}				
				}
			}
		}
		
	}
	
	private void OnQuickPackage()
	{		
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio( "Button_04", eSoundType.FX );
		
		DataTable data = DataManager.Instance.dataTable;
		
		Debug.Log("弹出礼包33");
		
		// Plays the button sound, then opens PackageStore in SOLO state with the LobbyPresent list
		// from the first constant row.
		PopupManager.Instance.OpenPopup( "PackageStore", 0, null, null, PackageStorePopup.PACKAGE_STATE.SOLO, 0, data.st_constant_value[0].LobbyPresent );
	}
}

/*
 * Shows one lobby pilot model at a time, along with locks over pilots the account does not own.
 * Init turns the account's main-pilot Index into a row position and falls back to row 0 when no
 * row matches, since FindIndex then gives -1. A slide moves one row, clamped to the table, and
 * passes the new row to MainMenuScene's lower view and indicator.
 */
using System;
using UnityEngine;

// The lobby's pilot models; CurrentPilot is a row of st_character.
public class PilotManager : MonoBehaviour
{
	public GameObject[] pilots;
	public GameObject[] locks;

	public int CurrentPilot { get; private set; }

	public void Init()
	{
		DataManager data = DataManager.Instance;
		CurrentPilot = Math.Max( 0, data.dataTable.st_character.FindIndex( c => c.Index == ( int )data.GetAccountData.mainCharacterIndex ) );
		PilotAni( CurrentPilot );
		for( int i = 0; i < locks.Length; ++i )
		{
			PilotKeyUpdate( i );
		}
	}

	public void PilotSlideMove( UITouchSlide.Direction direction )
	{
		int count = DataManager.Instance.dataTable.st_character.Count;
		// LEFT moves forward one row, and any other direction, NONE included, moves back.
		int next = CurrentPilot + ( direction == UITouchSlide.Direction.LEFT ? 1 : -1 );
		// With 3 pilots, a LEFT slide from row 2 stays at 2, and a back slide from row 0 stays at
		// 0.
		CurrentPilot = Math.Min( Math.Max( next, 0 ), count - 1 );
		PilotAni( CurrentPilot );

		MainMenuScene scene = MainMenuScene.Instance;
		scene.lowerViewManager.PilotSlideMove( CurrentPilot );
		scene.indigator.Render( CurrentPilot, count, UnitIndigator.INDI.CHARACTER );
	}

	public void PilotAni( int index )
	{
		for( int i = 0; i < pilots.Length; ++i )
		{
			pilots[ i ].SetActive( i == index );
		}
	}

	public void PilotKeyUpdate( int index )
	{
		DataManager data = DataManager.Instance;
		locks[ index ].SetActive( !data.GetAccountData.FindCharacterFromList( data.dataTable.st_character[ index ].Index ) );
	}
}

/*
 * Shows which pilot model sits in the main and sub slots, together with their localized names.
 * Both slot checks share SlotCheck, which activates only the list entry at the given position, so
 * -1 or any out-of-range index hides them all. Each name setter uses only its own slot's index,
 * and a negative index gives an empty name.
 */
using System.Collections.Generic;
using UnityEngine;

// The main and sub pilot slots; indexes are rows of st_character, -1 for an empty slot.
public class CharacterSlotState : MonoBehaviour
{
	public class PilotObject
	{
		public GameObject pilot;
	}

	public List< PilotObject > MainCharacterList;
	public List< PilotObject > SubCharacterList;
	public tk2dTextMesh mainName;
	public tk2dTextMesh subName;

	public void Init( int main, int sub )
	{
		MainSlotCheck( main );
		SubSlotCheck( sub );
	}

	public void MainSlotCheck( int index )
	{
		SlotCheck( MainCharacterList, index );
	}

	public void SubSlotCheck( int index )
	{
		SlotCheck( SubCharacterList, index );
	}

	public void MainProperties( int main, int sub )
	{
		mainName.text = PilotName( main );
	}

	public void SubProperties( int main, int sub )
	{
		subName.text = PilotName( sub );
	}

	public void CharacterActive( bool show )
	{
		gameObject.SetActive( show );
	}

	private void SlotCheck( List< PilotObject > list, int index )
	{
		for( int i = 0; i < list.Count; ++i )
		{
			list[ i ].pilot.SetActive( i == index );
		}
	}

	private string PilotName( int index )
	{
		if( index < 0 )
		{
			return "";
		}
		DataManager data = DataManager.Instance;
		return data.GetString( data.dataTable.st_character[ index ].PilotName );
	}
}

/*
 * A pilot info panel: Init renders the lock button and Render the localized name, both by
 * st_character row position.
 */
using UnityEngine;

public class CharacterInfoManager : MonoBehaviour
{
	public tk2dTextMesh nameText;
	public CharacterPropertyButton propertyButton;

	public void Init( int index )
	{
		propertyButton.Render( index );
	}

	public void Render( int index )
	{
		DataManager data = DataManager.Instance;
		nameText.text = data.GetString( data.dataTable.st_character[ index ].PilotName );
	}
}

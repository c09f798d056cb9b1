/*
 * Keeps the lobby's upper bar current: Init shows the saved jewel count, and EquipButton toggles
 * the equip button for the pilot at a table row.
 */
using UnityEngine;

public class UpperViewManager : MonoBehaviour
{
	public tk2dTextMesh jewelText;
	public CharacterEquipButton equipBtn;

	public void Init()
	{
		jewelText.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();
	}

	// The equip button shows only for an owned pilot.
	public void EquipButton( int index )
	{
		DataManager data = DataManager.Instance;
		// The row's Index field, not the row number itself, is what gets looked up among owned
		// pilots.
		equipBtn.gameObject.SetActive( data.GetAccountData.FindCharacterFromList( data.dataTable.st_character[ index ].Index ) );
	}
}

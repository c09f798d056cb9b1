using UnityEngine;

public class UnitManager : MonoBehaviour
{
	// One unit object per pilot of st_character, handed to the UnitControlManager.
	public void CreateAllCharacterList()
	{
		foreach( DataTable.ST_CHARACTER character in DataManager.Instance.dataTable.st_character )
		{
			GameObject unit = new GameObject( "Unit" + character.Index );
			unit.transform.parent = transform;
			MainMenuScene.Instance.unitControlManager.units.Add( unit );
		}
	}
}

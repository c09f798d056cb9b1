using UnityEngine;

public class CharacterPropertyButton : MonoBehaviour
{
	public GameObject lockObj;

	// The lock shows while the pilot is not owned.
	public void Render( int index )
	{
		DataManager data = DataManager.Instance;
		lockObj.SetActive( !data.GetAccountData.FindCharacterFromList( data.dataTable.st_character[ index ].Index ) );
	}
}

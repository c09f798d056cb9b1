/*
 * An equip button whose only action is to show its tutorial object.
 */
using UnityEngine;

public class CharacterEquipButton : MonoBehaviour
{
	public GameObject tutorial;

	public void TutorialOpen()
	{
		tutorial.SetActive( true );
	}
}

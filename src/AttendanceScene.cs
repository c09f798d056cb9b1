using UnityEngine;

// The attendance scene: its popup's OK goes on to the lobby.
public class AttendanceScene : MonoBehaviour
{
	private void Start()
	{
		PopupManager.Instance.OpenPopup( "EveryDayAttend", 0, delegate()
		{
			Application.LoadLevel( "MainMenu" );
		} );
	}
}

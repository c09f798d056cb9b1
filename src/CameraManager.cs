/*
 * Holds the loading screen and the popup camera across scenes. Awake sets the static Instance, so
 * the last one awakened wins. SetLoadingPercent prints the float as given plus a percent sign, for
 * example 42.5%.
 */
using UnityEngine;

// Kept across scenes: the loading screen and the popup camera.
public class CameraManager : MonoBehaviour
{
	public static CameraManager Instance { get; private set; }

	public GameObject loading;
	public tk2dTextMesh loadingText;
	public GameObject popupCamera;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad( gameObject );
	}

	public void ShowLoading( bool show, bool fade )
	{
		loading.SetActive( show );
	}

	public void SetLoadingPercent( float percent )
	{
		loadingText.text = percent + "%";
	}

	public void ShowCamera( bool show )
	{
		popupCamera.SetActive( show );
	}
}

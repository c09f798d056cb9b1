/*
 * Loads each popup prefab from Resources/Popup on first use, parents it under this persistent
 * object and caches it by name, so later opens reuse the same instance. Every open activates the
 * popup and runs BasePopup.Init again with the new callbacks and arguments; the second callback
 * becomes the popup's close handler. IsOpenPopup is true only for a popup that is cached and
 * active, and Release destroys every cached popup and empties the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Opens the popups of Resources/Popup under itself and keeps them across scenes for reuse.
public class PopupManager : MonoBehaviour
{
	public enum POPUP_STATE { TUTORIAL }

	public static PopupManager Instance { get; private set; }

	private Dictionary< string, GameObject > savePrefabs = new Dictionary< string, GameObject >();

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad( gameObject );
	}

	public GameObject OpenPopup( string name, int depth = 0, Action buttonCallback = null, Action initCallback = null, params object[] data )
	{
		GameObject obj = FindSavePrefab( name );
		if( obj == null )
		{
			obj = Instantiate( Resources.Load( "Popup/" + name ) ) as GameObject;
			obj.transform.parent = transform;
			savePrefabs[ name ] = obj;
		}

		obj.SetActive( true );
		obj.GetComponent< BasePopup >().Init( buttonCallback, initCallback, data );

		// Opening Tutorial also notifies MainMenuScene, but only when one exists.
		if( name == "Tutorial" && MainMenuScene.Instance != null )
		{
			MainMenuScene.Instance.OpenPopupState( POPUP_STATE.TUTORIAL );
		}
		return obj;
	}

	public void OpenPurchaseConfirmPopup( string iconName, string text )
	{
		OpenPopup( "PurchaseConfirm", 0, null, null, iconName, text );
	}

	public bool IsOpenPopup( string name )
	{
		GameObject obj = FindSavePrefab( name );
		return obj != null && obj.activeSelf;
	}

	public GameObject FindSavePrefab( string name )
	{
		GameObject obj;
		return savePrefabs.TryGetValue( name, out obj ) ? obj : null;
	}

	public bool IsWarringCheck()
	{
		return IsOpenPopup( "Warring" );
	}

	public void Release()
	{
		foreach( GameObject obj in savePrefabs.Values )
		{
			Destroy( obj );
		}
		savePrefabs.Clear();
	}
}

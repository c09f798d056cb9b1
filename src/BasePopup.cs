/*
 * Init stores the OK and close callbacks and the extra arguments. OnOk and OnClose first
 * deactivate the object and then run the matching callback, if one was given.
 */
using System;
using UnityEngine;

public class BasePopup : MonoBehaviour
{
	public GameSound gameSound;
	public object[] arg;
	private Action onOk;
	private Action onClose;

	public void SetSound()
	{
		gameSound = FindObjectOfType< GameSound >();
	}

	public virtual void Init( Action onOkHandler, Action onCloseHandler, params object[] arg )
	{
		onOk = onOkHandler;
		onClose = onCloseHandler;
		this.arg = arg;
	}

	public virtual void OnOk()
	{
		Close( onOk );
	}

	public virtual void OnClose()
	{
		Close( onClose );
	}

	private void Close( Action handler )
	{
		gameObject.SetActive( false );
		if( handler != null )
		{
			handler();
		}
	}
}

/*
 * Plays a short rolling number effect and then hands off to a gift bag and the item shop. Each
 * Update adds smoothed time and starts RandomText, which writes a growing random number into both
 * text meshes while under half a second has passed. When OnLineEffectActive runs, it shows an ad,
 * triggers gift bag 33 and saves. It then resets the timer and hides both this object and the
 * stage title.
 */
using System;
using System.Collections;
using UnityEngine;

public class LineEffect : MonoBehaviour
{
	public Animator animset;
	public tk2dTextMesh randomText1;
	public tk2dTextMesh randomText2;
	/// <summary>
	/// Reset to zero in OnLineEffectActive, so the roll replays the next time the object is
	/// activated.
	/// </summary>
	private float textTime;
	private int result;
	private void OnLineEffectActive()
	{
		DataManager data = DataManager.Instance;

		// The same delegate is passed as both callbacks to StarGiftBab, so the item shop opens the
		// same way whichever callback fires.
		System.Action NextAction = delegate()
		{
			Debug.Log("过了新手模式");
			GameObject obj = PopupManager.Instance.OpenPopup( "ItemShop", 0, null, null,"ST_LAUNCH_READY_SCENE_000006","ST_LAUNCH_READY_SCENE_000001" );
			ItemControl item = obj.GetComponent<ItemControl>();
			item.ShowSprite( true, false, false );
			DataManager.Instance.GetAccountData.CloseBox = true;
			DataManager.Instance.SaveToPlayerPrefabs();
		};

		ADControl.ShowAd( 6 );
		//礼包
		
		
		Debug.Log("点击关卡弹礼包点击关卡;33");		
		data.StarGiftBab(33,true,NextAction,NextAction);
		DataManager.Instance.SaveToPlayerPrefabs();

		textTime = 0.0f;
		gameObject.SetActive( false );
		MainMenuScene.Instance.stageStepManager.StageTitleActive( false );
	}

	private void Update() 
	{
		textTime += GameTimer.smoothDeltaTime;
		StartCoroutine( RandomText() );
	}

	private IEnumerator RandomText() 
	{
		if( textTime < 0.5f ) 
		{
			float ran = UnityEngine.Random.Range( 10000000.0f, 100000000.0f );
			// textTime is the Lerp factor; for example, at 0.25 seconds with ran 40000000 the
			// shown value is 10000000.
			result = (int)Mathf.Lerp( 0.0f, ran, textTime);
			randomText1.text = result.ToString();
			randomText2.text = result.ToString();
			yield return 0;
		}
	}
}

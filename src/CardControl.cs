/*
 * Drives one card of the card flip. moveToCenter shows the card at the center for 0.3 s, then puts
 * it back and enables its collider. setShowInfo stores the prize, and showCardInfo draws that
 * prize and rotates the card. A click claims the single pick through CardManager's HaveSelect
 * flag, turns touch off through the manager and reports this card's index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.DataTable;

// One card of the card flip.
public class CardControl : MonoBehaviour
{
	public int cardIndex;
	public Transform centerPos;
	public CardInfo cardInfo;
	public tk2dSprite icon;
	public tk2dTextMesh countText;

	public void moveToCenter()
	{
		StartCoroutine( MoveToCenter() );
	}

	private IEnumerator MoveToCenter()
	{
		Vector3 home = transform.localPosition;
		transform.localPosition = centerPos.localPosition;
		yield return new WaitForSeconds( 0.3f );
		transform.localPosition = home;
		setTouchEnable( true );
	}

	public void setTouchEnable( bool enable )
	{
		GetComponent< BoxCollider >().enabled = enable;
	}

	public void setShowInfo( CardInfo info )
	{
		cardInfo = info;
	}

	// Shows the prize on the face and turns the card over in steps frames.
	public IEnumerator showCardInfo( float delay, int steps, float scale )
	{
		yield return new WaitForSeconds( delay );
		icon.SetSprite( cardInfo.IconName[ 0 ] );
		countText.text = "x" + cardInfo.GoodsCount;
		transform.localScale = new Vector3( scale, scale, 1 );
		for( int i = 1; i <= steps; ++i )
		{
			// With steps 10 the angle goes 18, 36 and so on up to 180, one step per frame.
			transform.localEulerAngles = new Vector3( 0, 180.0f * i / steps, 0 );
			yield return 0;
		}
	}

	private void OnClick()
	{
		CardManager manager = CardManager.Instance;
		if( manager.HaveSelect )
		{
			return;
		}
		manager.HaveSelect = true;
		manager.setTouchEnable( false );
		manager.setSelectIndex( cardIndex );
	}
}

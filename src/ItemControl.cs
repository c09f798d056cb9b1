/*
 * Shows or hides sprites 0, 1 and 2 by the three flags in order, so it needs at least three
 * sprites.
 */
using UnityEngine;

public class ItemControl : MonoBehaviour
{
	public tk2dSprite[] sprites;

	public void ShowSprite( bool a, bool b, bool c )
	{
		sprites[ 0 ].gameObject.SetActive( a );
		sprites[ 1 ].gameObject.SetActive( b );
		sprites[ 2 ].gameObject.SetActive( c );
	}
}

/*
 * Shows or hides all of its sprites' objects together; Init shows them.
 */
using UnityEngine;

public class PartsSelect : MonoBehaviour
{
	public tk2dSprite[] sprites;

	public void Init()
	{
		SpriteShowControl( true );
	}

	public void SpriteShowControl( bool show )
	{
		foreach( tk2dSprite sprite in sprites )
		{
			sprite.gameObject.SetActive( show );
		}
	}
}

/*
 * The slot's sprites and button colliders are shown and enabled together, or hidden and disabled
 * together; Init turns them all on.
 */
using UnityEngine;

public class PackageSlot : MonoBehaviour
{
	public tk2dSprite[] sprites;
	public BoxCollider[] colliders;

	public void Init()
	{
		SpriteColliderActive( true );
	}

	public void SpriteColliderActive( bool show )
	{
		foreach( tk2dSprite sprite in sprites )
		{
			sprite.gameObject.SetActive( show );
		}
		foreach( BoxCollider collider in colliders )
		{
			collider.enabled = show;
		}
	}
}

/*
 * Each frame clears the direction, records x on press, and compares on release. With minDistance
 * 50, a drag from 400 to 100 (-300) gives LEFT, while one from 400 to 430 gives NONE.
 */
using UnityEngine;

// Reports a horizontal drag for the one frame it ends.
public class UITouchSlide : MonoBehaviour
{
	public enum Direction { NONE, LEFT, RIGHT }

	public float minDistance = 50.0f;
	private float startX;

	public Direction SlideDirection { get; private set; }

	private void Update()
	{
		SlideDirection = Direction.NONE;
		if( Input.GetMouseButtonDown( 0 ) )
		{
			startX = Input.mousePosition.x;
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			float distance = Input.mousePosition.x - startX;
			if( distance < -minDistance )
			{
				SlideDirection = Direction.LEFT;
			}
			else if( distance > minDistance )
			{
				SlideDirection = Direction.RIGHT;
			}
		}
	}
}

using UnityEngine;

// Eases the pilot row toward the current pilot's place.
public class SlideMove : MonoBehaviour
{
	public Transform target;
	public float gap = 400.0f;

	public void SlideMoveUpdate()
	{
		Vector3 pos = target.localPosition;
		pos.x = Mathf.Lerp( pos.x, -MainMenuScene.Instance.pilotManager.CurrentPilot * gap, 0.2f );
		target.localPosition = pos;
	}
}

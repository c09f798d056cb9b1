/*
 * A static passthrough to Unity's Time.smoothDeltaTime.
 */
using UnityEngine;

public static class GameTimer
{
	public static float smoothDeltaTime { get { return Time.smoothDeltaTime; } }
}

/*
 * InstanceInit, not Awake, sets the static Instance and collects the GameSound components on this
 * object and its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	public List< GameSound > soundPlayerList;

	public void InstanceInit()
	{
		Instance = this;
		soundPlayerList = new List< GameSound >( GetComponentsInChildren< GameSound >() );
	}
}

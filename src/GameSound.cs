/*
 * Plays clips loaded by name from Resources/Sound on the object's AudioSource. PlayAudio replaces
 * the clip and the loop flag, while PlayOneShotAudio plays a clip over it. Init adds an
 * AudioSource when none is found.
 */
using UnityEngine;

public enum eSoundType { BGM, FX }

// Plays the clips of Resources/Sound on its AudioSource.
public class GameSound : MonoBehaviour
{
	public eSoundType type;

	public void Init()
	{
		if( audio == null )
		{
			gameObject.AddComponent< AudioSource >();
		}
	}

	public void PlayAudio( string name, bool loop, eSoundType type )
	{
		audio.clip = Resources.Load< AudioClip >( "Sound/" + name );
		audio.loop = loop;
		audio.Play();
	}

	public void PlayOneShotAudio( string name, eSoundType type )
	{
		audio.PlayOneShot( Resources.Load< AudioClip >( "Sound/" + name ) );
	}

	public void ResumeAll()
	{
		audio.UnPause();
	}
}

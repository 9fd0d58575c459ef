/*
 * Plays every assigned audio source at once; subclasses can override Play to change the timing.
 */
using UnityEngine;

public class BuildingPhysicsAudio : MonoBehaviour {

	[SerializeField] protected AudioSource[] audioSources;

	public virtual void Play()
	{
		foreach(AudioSource source in audioSources)
		{
			source.Play();
		}
	}
}

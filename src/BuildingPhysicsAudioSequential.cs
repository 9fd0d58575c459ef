/*
 * Plays the inherited audio sources one after another, each after its own delay.
 */
using UnityEngine;
using System.Collections;

public class BuildingPhysicsAudioSequential : BuildingPhysicsAudio 
{
	[SerializeField] float[] audioDelays;

	public override void Play()
	{
		StartCoroutine(CoroutinePlay());
	}
	
	IEnumerator CoroutinePlay()
	{
		for(int i = 0; i < audioSources.Length; i++)
		{
			// The delays add up: 0.5 then 1 plays the second source 1.5 s in. There must be one
			// delay for each source.
			yield return new WaitForSeconds(audioDelays[i]);
			
			audioSources[i].Play();
		}
		
		yield return null;
	}
}

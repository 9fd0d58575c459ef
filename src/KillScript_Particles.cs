/*
 * Each frame, removes and destroys at most one listed particle system that has finished while
 * emission is enabled. Once the list is empty, it destroys the whole GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillScript_Particles : MonoBehaviour
{
	public List<ParticleSystem>					particleSystems;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if(particleSystems.Count == 0)
		{
			Destroy(gameObject);
		}
		
		for(int i = 0; i < particleSystems.Count; ++i)
		{
			if(!particleSystems[i].IsAlive() && particleSystems[i].enableEmission)
			{
				Destroy(particleSystems[i]);
				particleSystems.Remove(particleSystems[i]);
				break;
			}
		}
	}
}

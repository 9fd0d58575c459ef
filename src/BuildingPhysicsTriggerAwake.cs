/*
 * Passes this collider's trigger entries on to whatever handlers are attached to TriggerEnter.
 */
using System;
using UnityEngine;

public class BuildingPhysicsTriggerAwake : MonoBehaviour {
	
	public Action<Collider> TriggerEnter;
	
	void OnTriggerEnter(Collider collider)
	{
		if(TriggerEnter != null)
		{
			TriggerEnter(collider);
		}
	}
}

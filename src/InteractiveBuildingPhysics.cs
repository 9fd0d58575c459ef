/*
 * Base for buildings that collapse when something enters any of their triggers. The first entry
 * enables physics on every part, and each entry calls the PhysicsHasBeenEnabled hook for
 * subclasses.
 */
using UnityEngine;
using System.Collections;

public abstract class InteractiveBuildingPhysics : MonoBehaviour 
{
	[SerializeField] BuildingPhysicsTriggerAwake[] triggers;
	[SerializeField] BuildingPhysicsPart[] buildingPhysicsParts;
	
	bool enabledBuildingPhysics;
		
	IEnumerator Start()
  	{       
        // Triggers are hooked up only after one second, so entries before then are ignored.
        yield return new WaitForSeconds(1);
		
		//register each trigger
		foreach(BuildingPhysicsTriggerAwake trigger in triggers)
		{
			trigger.TriggerEnter += TriggerEntered;
		}
	}
	
	void Update()
	{

	}
	
	public void TriggerEntered(Collider collider)
	{
		EnableBuildingPhysics();
		PhysicsHasBeenEnabled();
	}
	
	void EnableBuildingPhysics()
	{
		if(!enabledBuildingPhysics)
		{
			enabledBuildingPhysics = true;
			
			foreach(BuildingPhysicsPart part in buildingPhysicsParts)
			{
				part.EnablePhysics();
			}
		}		
	}
	
	protected virtual void PhysicsHasBeenEnabled()
	{
		
	}
}

/*
 * Counts the building as hit in MissionController once, however many times its triggers fire.
 */
using UnityEngine;

public class InteractiveBuildingPhysicsReportMission : InteractiveBuildingPhysics
{
	bool hasReportedHit = false;
	
	protected override void PhysicsHasBeenEnabled ()
	{
		if(!hasReportedHit)
		{
			MissionController.Instance.BuildingsHit++;
			hasReportedHit = true;
		}
	}
}

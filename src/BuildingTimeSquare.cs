/*
 * On every trigger entry, after the base hit count, calls TimeSquareSetOff and adds 1 to
 * HIT_TIMESQUARE progress.
 */
using DallaVo;
using UnityEngine;

public class BuildingTimeSquare : InteractiveBuildingPhysicsReportMission
{
	protected override void PhysicsHasBeenEnabled()
	{
		base.PhysicsHasBeenEnabled ();
		
		CameraManager.Instance.TimeSquareSetOff();
		MissionSystem.IncrementProgression("HIT_TIMESQUARE", 1);
	}
}

/*
 * Runs a game scene to its crash with a chosen mission in the first slot, then touches given
 * screen points to set off tap bombs and checks mission state. Crashed marks the earlier missions
 * as done, gives ten tap bombs and seeds Random with 1. It then touches once and runs until game
 * over. The fixed seed keeps the traffic the same from run to run for the fixed touch points.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	public class StreetTests
	{
		// A round of a player past the tutorials, with tap bombs, run to its crash. The first mission slot
		// holds the given mission: those before it are done.
		static void Crashed(string scene, int mission)
		{
			Fresh.Start(scene, () =>
			{
				MissionSystem.Initialize();
				foreach (Mission m in MissionData.Data.Take(mission)) m.StoreAsCompleted();
				// AdvanceMission is called only when some missions were marked done; with 0, slot
				// 0 keeps its first mission.
				if (mission > 0) MissionSystem.AdvanceMission(0);
				PlayerPrefs.SetInt("FirstTime", 1);
				PlayerPrefs.SetInt("FirstCrash", 1);
				PlayerPrefs.SetInt("Powerup_Uses_AfterTouch", 10);
			});
			UnityEngine.Random.InitState(1);
			Host.Run(1);
			Command("touch");
			RunUntil(() => GameManager.Instance.GameOver, 30);
			Host.Run(1);
		}

		[Fact]
		public void TapBombsByTheKerbSetParkedCarsBurningAndEachCountsOnceForBlowParked()
		{
			Crashed("Game_Classic", 0);
			// With no missions done, slot 2 holds BLOW_PARKED.
			Assert.Equal("BLOW_PARKED", MissionSystem.GetMissionGID(2));
			Command("touch 780 304");
			Host.Run(2);
			Command("touch 519 408");
			Host.Run(3);
			int burning = Object.FindObjectsOfType<VehicleController>().Count(v => v.isParked && v.isOnFire);
			Assert.True(burning > 0);
			// Progress must equal the number of burning parked cars, so a car hit by both bombs
			// still counts once.
			Assert.Equal(burning, MissionSystem.GetMissionProgress(2));
		}

		[Fact]
		public void ACarBlownIntoTimesSquareReportsItsMissionAndSwitchesToItsCamera()
		{
			Crashed("Game_NewYork", 39);
			Assert.Equal("HIT_TIMESQUARE", MissionSystem.GetMissionGID(0));
			Command("touch 250 335");
			// The touch completes the mission at once and titles the popup, and the camera switch
			// follows within the bound of 3.
			Assert.True(MissionSystem.GetMissionComplete(0));
			Assert.Equal("MARKET CRASH", Text("Txt_PopupTitle"));
			RunUntil(() => CameraManager.Instance.currentCameraId == (int)CameraController.CameraId.CamTimeSquare, 3);
		}
	}
}

using System.Linq;
using DallaVo;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	// The shop's vehicles in the rounds, as a user buys and meets them.
	public class VehicleTests
	{
		[Fact]
		public void ABoughtTankComesIntoTheRoundAndFiresAtTheCarItCrashesWith()
		{
			Fresh.Start(Player.Scenes.First);
			PlayerPrefs.SetInt("FirstTime", 1);
			PlayerPrefs.SetInt("FirstCrash", 1);
			Host.Run(8);
			CurrencyManager.AddCurrency(130000);
			Command("press BringInShopFromMenu");
			Command("press BringInVehicle");
			ClickItem("Tank(Clone)");
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedItemTank"));
			Command("press BringInMenuBackwards");
			Host.Run(1);
			Command("press PlayGame");
			Command("press CancelPressed");
			Host.Run(3);

			// The lights go as the tank and a car are about to meet where a cross lane crosses a player lane:
			// its turret turns on the car it hit and blows it up, once the wreck lies far enough off (else the
			// round is retried).
			TankVengence turret = null;
			for (int round = 0; round < 5 && (turret == null || !turret.muzzleFlash.enabled); round++)
			{
				if (round > 0) { Command("press Pause"); Command("press Retry"); Host.Run(3); }
				VehicleController tank = null;
				for (int i = 0; i < 1800 && (tank = Meeting(GameManager.Instance)) == null; i++) Host.Frame();
				if (tank == null) continue;
				Command("touch");
				turret = tank.GetComponent<TankVengence>();
				for (int i = 0; i < 300 && !turret.muzzleFlash.enabled; i++) Host.Frame();
			}
			Assert.True(turret.muzzleFlash.enabled);
			Assert.True(turret.target.GetComponent<VehicleController>().hasExploded);
		}

		// A tank at the front of a stopped player lane, or in the cross lane it meets first a second away
		// from the crossing, when the other has a car there.
		static VehicleController Meeting(GameManager game)
		{
			for (int k = 0; k < 2; k++)
			{
				VehicleController[] player = game.lanes[k].vehicles.Cast<VehicleController>().Take(1).Where(v => v.currentSpeed == 0).ToArray();
				VehicleController[] cross = game.lanes[k + 2].vehicles.Cast<VehicleController>().Where(v => v.position >= 45 && v.position <= 50).ToArray();
				VehicleController tank = player.Concat(cross).FirstOrDefault(v => v.type == VehicleType.Tank);
				if (player.Length > 0 && cross.Length > 0 && tank != null) return tank;
			}
			return null;
		}
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	public class GameTests
	{
		static readonly VehicleType[] Long = { VehicleType.Truck, VehicleType.Coach, VehicleType.Bus, VehicleType.Transporter, VehicleType.FuelTanker, VehicleType.BigRig };

		// Cross lanes count the long vehicles they hold: one that has passed through gives its slot back.
		[Fact]
		public void CrossLanesGiveBackALongVehiclesSlotOnceItHasPassed()
		{
			Round();
			LaneController[] cross = GameManager.Instance.lanes.Where(l => !l.playerControlled).ToArray();
			int most = 0;
			for (int t = 0; t < 10; t++)
			{
				Host.Run(1);
				most = Math.Max(most, cross.Max(l => (int)Player.Build.Get(l, "longVehicleCount")));
			}
			Assert.False(GameManager.Instance.GameOver);
			Assert.True(most > 0);
			foreach (LaneController l in cross)
				Assert.Equal(l.vehicles.Cast<VehicleController>().Count(v => Long.Contains(v.type)), (int)Player.Build.Get(l, "longVehicleCount"));
		}

		// With a bought ambulance in the pool, the list a lane picks from during the emergency cooldown holds none.
		[Fact]
		public void EmergencyVehiclesStayOutOfTheCooldownList()
		{
			Round(() => ShopItemHandler.Instance.UnlockVehicle(VehicleType.Ambulance));
			foreach (LaneController l in GameManager.Instance.lanes)
			{
				Assert.Contains(((System.Collections.ArrayList)Player.Build.Get(l, "allowedVehicles")).Cast<VehicleController>(), v => v.IsEmergencyVehicle);
				Assert.DoesNotContain(((System.Collections.ArrayList)Player.Build.Get(l, "allowedVehiclesNoEmergency")).Cast<VehicleController>(), v => v.IsEmergencyVehicle);
			}
		}

		[Fact]
		public void ATouchManagerInTheSceneIsTheOneTheGameUses()
		{
			Fresh.App();
			TouchManager touch = new GameObject("Touch").AddComponent<TouchManager>();
			Assert.Same(touch, TouchManager.Instance);
		}

		[Fact]
		public void ARoundPlaysFromTheFirstTouchThroughACrashToTheSavedCoins()
		{
			Fresh.Start("Game_Traditional");
			UnityEngine.Random.InitState(3);
			Host.Run(1);
			// A first run: the two tutorial popups come and go and FirstTime is saved.
			Assert.True(PopupManager.Instance.CurrentPopup);
			Command("press RightButtonLogic");
			Command("press RightButtonLogic");
			Host.Run(1);
			Assert.False(PopupManager.Instance.CurrentPopup);
			Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));

			// Red lights: the player lanes queue up at the stop line.
			GameManager game = GameManager.Instance;
			Host.Run(4);
			Assert.Contains(game.lanes.Where(l => l.playerControlled).SelectMany(l => l.vehicles.Cast<VehicleController>()), v => v.currentSpeed == 0);

			// With the junction clear of cross traffic, a touch on the light button releases them: some get
			// through and score, then released traffic meets the cross traffic.
			RunUntil(() => game.lanes.Where(l => !l.playerControlled).SelectMany(l => l.vehicles.Cast<VehicleController>()).All(v => v.position < 25 || v.position > 70), 10);
			Command("touch");
			Assert.Equal("Go", UIController_Game.Instance.Btn_TrafficLights.StateName);
			RunUntil(() => game.score > 0, 5);
			RunUntil(() => game.GameOver, 60);
			Assert.False(game.TrafficJam);
			Assert.True(game.score > 0);
			Assert.Equal(game.score.ToString("D6"), Text("Txt_MainScore"));
			Assert.True(game.iCashEarned > 0);
			Assert.True(game.damageScore > 0);

			// The crash tutorial, then a tap bomb.
			RunUntil(() => PopupManager.Instance.CurrentPopup, 3);
			Command("press RightButtonLogic");
			Assert.Equal(1, PlayerPrefs.GetInt("FirstCrash"));
			int bombs = PowerupManager.Instance.GetUses();
			Command("touch");
			Assert.Equal(bombs - 1, PowerupManager.Instance.GetUses());

			// The continue button: the summary, and the round's coins saved.
			Host.Run(2);
			Command("press BringInGameOver");
			Host.Run(4);
			Assert.Equal(game.score.ToString("N0"), Text("Txt_GOScore"));
			Assert.StartsWith("$", Text("Txt_GODamage"));
			int coins = PlayerPrefs.GetInt("CurrencyManager_Currency");
			Assert.True(coins >= game.score / 100);
			Assert.Equal(coins.ToString("N0"), Text("Txt_GOCash"));
			Assert.Equal(coins.ToString("N0"), Text("Txt_GOCurrency"));
			Assert.Contains("(" + MissionSystem.GetMissionProgress(0) + "/10)", Text("Txt_Mission1_description"));
			Host.Quit();
			Assert.Contains("CurrencyManager_Currency\t" + coins + "\n", File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
		}
	}
}

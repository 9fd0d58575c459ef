using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	public class MissionTests
	{
		static int Coins() { return PlayerPrefs.GetInt("CurrencyManager_Currency"); }
		static int[] Slots() { return new[] { PlayerPrefs.GetInt("ActiveMissionIndex1"), PlayerPrefs.GetInt("ActiveMissionIndex2"), PlayerPrefs.GetInt("ActiveMissionIndex3") }; }

		// A player whose third slot has run through missions 2 to 8: slots hold 0 ("Pass 10 cars", 500 coins),
		// 1 ("Use 5 taplosives", 500) and 9, so a completed slot is refilled by mission 10 (1000 coins):
		// paying after advancing would pay the wrong sum.
		static GameManager Round()
		{
			Fresh.Start("Game_Traditional", () =>
			{
				MissionSystem.Initialize();
				for (int i = 2; i < 9; i++)
				{
					MissionSystem.IncrementProgression(MissionData.Data[i].GID, MissionData.Data[i].Param1);
					MissionSystem.AdvanceMission(2);
				}
				PlayerPrefs.SetInt("FirstTime", 1);
				PlayerPrefs.SetInt("FirstCrash", 1);
			});
			UnityEngine.Random.InitState(3);
			Host.Run(2);
			return GameManager.Instance;
		}

		static void ToGameOver(GameManager game)
		{
			RunUntil(() => game.GameOver, 60);
			Host.Run(2);
			Command("press BringInGameOver");
			Host.Run(4);
		}

		static void CollectAndNext()
		{
			Command("press Collect Mission1");
			Host.Run(2);
			Command("press Next Mission1");
			Host.Run(1);
		}

		[Fact]
		public void PassingTenCarsShowsTheBannerAndCollectThenNextPayItsCoinsAndBringTheNextMission()
		{
			GameManager game = Round();
			// Release the queue while the cross lanes are clear, stop it when cross traffic comes, until its banner (a passing coach may bring Coach Trip's first).
			for (int i = 0; i < 900 && Text("Txt_PopupTitle") != "SMOOTH"; i++)
			{
				Host.Run(0.2f);
				float[] cross = game.lanes.Where(l => !l.playerControlled).SelectMany(l => l.vehicles.Cast<VehicleController>()).Select(v => v.position).ToArray();
				if (UIController_Game.Instance.Btn_TrafficLights.StateName == "Go" ? cross.Any(p => p >= 5 && p <= 40) : cross.All(p => p < 10 || p > 72)) Command("touch");
			}
			Assert.Contains("Txt_PopupTitle: SMOOTH\n  Txt_PopupAward: +500 CREDITS\n", Show());
			Assert.False(game.GameOver);

			if (UIController_Game.Instance.Btn_TrafficLights.StateName == "Stop") Command("touch");
			ToGameOver(game);
			Assert.Equal("MISSION COMPLETE", Text("Txt_Mission1_title"));
			Assert.Equal("PASS 10 CARS THROUGH JUNCTIONS (10/10)", Text("Txt_Mission1_description"));
			Assert.Equal("COLLECT 500", Text("Txt_Mission1_txt_collectValue"));

			int coins = Coins();
			CollectAndNext();
			Assert.Equal(coins + 500, Coins());
			Assert.Equal(10, PlayerPrefs.GetInt("ActiveMissionIndex1"));
			Assert.Equal(1, PlayerPrefs.GetInt("Smooth"));
			Assert.Equal(MissionData.Data[10].Name.ToUpper(), Text("Txt_Mission1_title"));
			Host.Quit();
			Assert.Contains("CurrencyManager_Currency\t" + (coins + 500) + "\n", System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
		}

		[Theory]
		[InlineData("press Retry")]
		[InlineData("press Menu")]
		[InlineData("key Escape")]
		public void LeavingTheGameOverPaysAndAdvancesACompletedMissionNotCollected(string exit)
		{
			GameManager game = Round();
			Command("touch");
			RunUntil(() => game.GameOver, 30);
			Host.Run(1);
			for (int i = 0; i < 5; i++) Command("touch");
			Assert.Equal("DESTRUCTIVE", Text("Txt_PopupTitle"));
			ToGameOver(game);
			Assert.Equal("COLLECT 500", Text("Txt_Mission2_txt_collectValue"));

			int coins = Coins();
			Command(exit);
			Assert.Equal(coins + 500, Coins());
			Assert.Equal(new[] { 0, 10, 9 }, Slots());
		}

		// A save at the end of the set: slots 0 to 2, the first a car short, every other mission done. The first is paid
		// once: after Collect and Next, a Retry's game over shows it no more, leaving pays nothing and a restart keeps it out.
		[Fact]
		public void AtTheEndOfTheSetACollectedMissionIsPaidOnce()
		{
			Fresh.Round(() =>
			{
				foreach (Mission m in MissionData.Data.Skip(3)) m.StoreAsCompleted();
				MissionSystem.IncrementProgression(MissionData.Data[0].GID, 9);
			});
			MissionController.Instance.CarPass(VehicleType.Sports);
			Command("touch");
			ToGameOver(GameManager.Instance);
			Assert.Equal("COLLECT 500", Text("Txt_Mission1_txt_collectValue"));
			int coins = Coins();
			CollectAndNext();
			Assert.Equal(coins + 500, Coins());

			Command("press Retry");
			Host.Run(1);
			Command("touch");
			ToGameOver(GameManager.Instance);
			Assert.DoesNotContain("MISSION COMPLETE", Show());
			coins = Coins();
			Command("press Menu");
			Assert.Equal(coins, Coins());
			typeof(MissionSystem).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			MissionSystem.Initialize();
			Assert.Equal(new[] { -1, 1, 2 }, Slots());
			Assert.False(MissionSystem.GetMissionComplete(0));
		}

		// A mission credit too small for a frame's step still counts up to its end on the summary.
		[Fact]
		public void ASmallCreditCountsUpToItsEndOnTheSummary()
		{
			GameManager game = Round();
			Command("touch");
			ToGameOver(game);
			int cash = int.Parse(Text("Txt_GOCash").Replace(",", ""));
			TextManager.Instance.AddCreditsFromMission(10);
			RunUntil(() => Text("Txt_GOCash") == (cash + 10).ToString("N0"), 2);
		}

		// A banner already shown, asked for again while another shows, lets the next mission's banner through.
		[Fact]
		public void QueuedBannersShowInTurnPastOneAlreadyShown()
		{
			Round();
			string[] names = Enumerable.Range(0, 3).Select(i => MissionSystem.GetMissionName(i).ToUpper()).ToArray();
			MissionSystem.IncrementProgression(MissionSystem.GetMissionGID(0), 100);
			RunUntil(() => Text("Txt_PopupTitle") == names[0], 1);
			MissionSystem.IncrementProgression(MissionSystem.GetMissionGID(1), 100);
			RunUntil(() => Text("Txt_PopupTitle") == names[1], 20);
			MissionSystem.IncrementProgression(MissionSystem.GetMissionGID(0), 1);
			MissionSystem.IncrementProgression(MissionSystem.GetMissionGID(2), 100);
			RunUntil(() => Text("Txt_PopupTitle") == names[2], 10);
		}

		[Fact]
		public void CrashingAUsPoliceCarAdvancesNoPassGoal()
		{
			int burglars = Array.FindIndex(MissionData.Data, m => m.GID == "PASS_POLICE");
			Fresh.Start("Game_Traditional", () =>
			{
				for (int i = 0; i < burglars; i++) MissionData.Data[i].StoreAsCompleted();
				MissionSystem.AdvanceMission(0);
			});
			Host.Run(1);
			Assert.Equal("PASS_POLICE", MissionSystem.GetMissionGID(0));
			MissionController.Instance.CarCrash(VehicleType.AmericanPolice);
			Assert.Equal(0, PlayerPrefs.GetFloat("ActiveMissionProgress1"));
			MissionController.Instance.CarPass(VehicleType.AmericanPolice);
			Assert.Equal(1, PlayerPrefs.GetFloat("ActiveMissionProgress1"));
		}

		// Kills reported within a consecutive mission's window add up; a window of none counts nothing.
		[Fact]
		public void ConsecutiveKillsAddUpWithinTheWindow()
		{
			Fresh.App();
			Mission m = new Mission("Chain", "Kill {0}", "KILL", "CONSECUTIVE", 3, 2, 500, 1);
			m.Reset();
			m.ReportConsecutive(1);
			m.ReportConsecutive(1);
			Assert.False(m.HasCompletedThisSession);
			m.ReportConsecutive(2);
			Assert.True(m.HasCompletedThisSession);

			Mission none = new Mission("None", "Kill {0}", "KILL", "CONSECUTIVE", 1, 0, 500, 1);
			none.Reset();
			none.ReportConsecutive(5);
			Assert.False(none.HasCompletedThisSession);
		}

		[Fact]
		public void AdvancingFillsTheSlotWithTheFirstMissionNeitherCompletedNorHeld()
		{
			Fresh.App();
			MissionSystem.Initialize();
			PlayerPrefs.SetInt(MissionData.Data[3].Name, 1);
			MissionSystem.IncrementProgression(MissionData.Data[1].GID, MissionData.Data[1].Param1);
			MissionSystem.AdvanceMission(1);
			Assert.Equal(4, PlayerPrefs.GetInt("ActiveMissionIndex2"));
			Assert.Equal(MissionData.Data[4].Name, MissionSystem.GetMissionName(1));
			Assert.Equal(0, PlayerPrefs.GetFloat("ActiveMissionProgress2"));
			Assert.False(MissionSystem.GetMissionComplete(1));

			// With every mission done, advancing starts the whole set again.
			foreach (Mission m in MissionData.Data) m.StoreAsCompleted();
			MissionSystem.AdvanceMission(0);
			Assert.Equal(new[] { 0, 1, 2 }, Slots());
			Assert.Equal(0, PlayerPrefs.GetInt(MissionData.Data[0].Name));
			Assert.False(MissionSystem.GetMissionComplete(1));

			// While the other two slots hold the last unfinished missions, the set does not restart and the slot is emptied.
			foreach (Mission m in MissionData.Data.Skip(3)) m.StoreAsCompleted();
			MissionData.Data[0].StoreAsCompleted();
			MissionSystem.AdvanceMission(0);
			Assert.Equal(new[] { -1, 1, 2 }, Slots());
			Assert.Equal(1, PlayerPrefs.GetInt(MissionData.Data[5].Name));
			Assert.Equal(MissionSystem.TotalCount - 2, MissionSystem.CompletedCount);
		}
	}
}

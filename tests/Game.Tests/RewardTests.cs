/*
 * Plays through the reward and sharing flows. Video popups grant a timed score multiplier or tap
 * bombs, and share buttons in the options, the high-score popup and mission rows pay coins. Popup
 * finds the open popup and Shown checks for an active object by name. Menu starts the first scene
 * and runs eight steps so its buttons exist. Console output and Host.openedUrls are read to check
 * share, mail and link actions, and Random is seeded before rounds so the scoring is repeatable.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	// Video rewards and sharing, as a new user meets them in the player's scenes.
	public class RewardTests
	{
		/// <summary>
		/// FindObjectOfType skips inactive objects, so this returns null once the popup is gone,
		/// which the dismiss check below relies on.
		/// </summary>
		static PopupController Popup() { return UnityEngine.Object.FindObjectOfType<PopupController>(); }

		/// <summary>
		/// activeInHierarchy requires every parent to be active too, so children of a hidden panel
		/// do not count as shown.
		/// </summary>
		static bool Shown(string name) { return Host.Objects.Any(g => g.name == name && g.activeInHierarchy); }

		static void Menu()
		{
			Fresh.Start(Player.Scenes.First);
			Host.Run(8);
		}

		[Fact]
		public void ABonusVideoDoublesTheNextRoundSurvivesAPauseAndIsLimitedPerScene()
		{
			Menu();
			Command("press BonusPressed");
			Assert.Equal(PopupManager.PopupType.Multiplier_Video, Popup().Type);
			Command("press OnConfirm");
			Assert.Equal(PopupManager.PopupType.Multiplier_Video_Complete, Popup().Type);
			// RemainingBonus holds seconds: one hour is 3600, less the one already counted, giving
			// 3599.
			Assert.Equal(3599, PlayerPrefs.GetInt("RemainingBonus"));
			// The stored expiry must parse to about an hour from now. The window allows for the
			// time the test itself takes.
			Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("ActiveBonusExpiration")) - DateTime.Now).TotalSeconds, 3590, 3601);
			Command("press OnConfirm");
			Host.Run(1);
			// A second video in the scene extends the bonus; the third request gets the limit's message.
			Command("press BonusPressed");
			Assert.True(Shown("ExtendBonus"));
			Command("press OnConfirm");
			Command("press OnConfirm");
			Host.Run(1);
			Command("press BonusPressed");
			Assert.Contains("tooManyVideoViewsObject", Player.Scenes.Popups());
			Command("press InstantlyDismiss");
			Assert.Null(Popup());

			// With the bonus running, Play goes straight to the game, whose timer shows.
			Command("press PlayGame");
			// Waits for the scene switch before reading GameManager.Instance, which belongs to the
			// game scene.
			RunUntil(() => Host.Scene == "Game_Traditional", 3);
			// Seeding right after the load makes the traffic the same on each run, so the score
			// rebuilt below matches.
			UnityEngine.Random.InitState(3);
			Host.Run(1);
			GameManager game = GameManager.Instance;
			Assert.True(game.IsBonusScoreEnabled);
			Assert.True(Shown("Txt_BonusTimer"));
			Command("press RightButtonLogic");
			Command("press RightButtonLogic");
			Host.Run(4);
			// Waits until no vehicle on a lane the player does not control sits between positions
			// 10 and 70, before the touch starts the player's cars.
			RunUntil(() => game.lanes.Where(l => !l.playerControlled).SelectMany(l => l.vehicles.Cast<VehicleController>()).All(v => v.position < 10 || v.position > 70), 10);
			Command("touch");
			// The first cars through score twice their points for the time they waited, and twice their cash.
			VehicleController[] cars = null;
			float[] waited = null;
			// Until the first score arrives, each frame snapshots the player lanes' cars and their
			// wait times. The last snapshot before the score turns positive is what the expected
			// totals are rebuilt from.
			RunUntil(() =>
			{
				if (game.score > 0) return true;
				cars = game.lanes.Where(l => l.playerControlled).SelectMany(l => l.vehicles.Cast<VehicleController>()).ToArray();
				waited = cars.Select(v => v.waited).ToArray();
				return false;
			}, 5);
			int points = 0, cash = 0;
			for (int i = 0; i < cars.Length; i++)
				if (cars[i].survived)
				{
					// f is the share of the maximum wait still left. For example, with maxWaitTime
					// 10 and waited 4, f = 0.6 and a car earns max(0.6 × maxPoints, minPoints). A
					// car that never waited has f = 1 and its points are doubled.
					float f = 1 - Mathf.Min(game.maxWaitTime, waited[i]) / game.maxWaitTime;
					points += (int)(Mathf.Max(f * cars[i].maxPoints, cars[i].minPoints) * (f == 1 ? 2 : 1));
					cash += cars[i].PlayValue;
				}
			// The active bonus doubles both totals again, on top of the per-car doubling.
			Assert.Equal(2 * points, game.score);
			Assert.Equal(2 * cash, game.iCashEarned);

			Command("pause");
			// Read while paused, the stored remaining time must still be within ten seconds of the
			// full hour.
			Assert.InRange(PlayerPrefs.GetInt("RemainingBonus"), 3590, 3600);
			Command("resume");
			Assert.True(BonusScoreController.HasRemainingBonusTime);
			Assert.True(Shown("Txt_BonusTimer"));
		}

		// The bonus badge's wiggle swings its amount (1 degree) either side of where it started.
		[Fact]
		public void TheBonusWiggleSwingsEvenlyAboutItsStart()
		{
			Fresh.App();
			RotationWiggle wiggle = new GameObject("Wiggle").AddComponent<RotationWiggle>();
			float least = 0, most = 0;
			for (int i = 0; i < 300; i++)
			{
				Host.Frame();
				// eulerAngles.z is given in 0..360, so angles over 180 are shifted down by 360.
				// For example, 359 becomes -1, which lets the minimum fall below zero.
				float z = wiggle.transform.eulerAngles.z > 180 ? wiggle.transform.eulerAngles.z - 360 : wiggle.transform.eulerAngles.z;
				least = Math.Min(least, z);
				most = Math.Max(most, z);
			}
			// Over 300 frames the swing must reach about one degree on each side, with a small
			// tolerance either way.
			Assert.InRange(most, 0.9f, 1.05f);
			Assert.InRange(least, -1.05f, -0.9f);
		}

		[Fact]
		public void ABombVideoFromTheShopAdds25TapBombs()
		{
			Menu();
			Command("press BringInShopFromMenu");
			Command("press BringInBomb");
			int bombs = PowerupManager.Instance.GetUses();
			Command("press GetBombs");
			Assert.Equal(PopupManager.PopupType.Bomb_Video, Popup().Type);
			Command("press OnConfirm");
			Assert.Equal(PopupManager.PopupType.Bomb_Video_Complete, Popup().Type);
			// Tap bombs are counted in the Powerup_Uses_AfterTouch pref. The video adds 25 to the
			// count read before it.
			Assert.Equal(bombs + 25, PlayerPrefs.GetInt("Powerup_Uses_AfterTouch"));
			Assert.Equal("25 TAP BOMBS", GameObject.Find("ReceivedBombsDescription").GetComponent<SpriteText>().Text);
		}

		[Fact]
		public void SharingFromTheOptionsTheHiScoreAndACompletedMission()
		{
			// Share and mail actions are checked through console output, so Console.Out is
			// redirected here and restored in finally, even if an assertion fails.
			StringWriter console = new StringWriter();
			TextWriter was = Console.Out;
			Console.SetOut(console);
			try
			{
				Menu();
				Command("press BringInOptions");
				Command("press ShareFacebook");
				Assert.Contains("Facebook share:", console.ToString());
				Command("press ShareTwitter");
				Assert.Equal(PopupManager.PopupType.Twitter, Popup().Type);
				Command("press RightButtonLogic");
				Assert.Equal("Twitter", EtceteraAndroid.OpenAlertTitle);
				Command("alert OK");
				Command("press Feedback");
				Assert.Contains("Email to " + CopyScript.Instance.GetFeedback.mailAddress, console.ToString());
				Command("press Review");
				// openedUrls records opened addresses in order, so Last is the one this press
				// opened, built from AppController's AppID.
				Assert.Equal("market://details?id=" + AppController.Instance.AppID, Host.openedUrls.Last());
				Command("press MoreGamesOptions");
				Assert.StartsWith("https://play.google.com/store/apps/developer", Host.openedUrls.Last());
				Command("press BringInMenuFromOptions");
				Host.Run(1);
				// Going offline makes the leaderboard button answer with an alert. The finally
				// block restores reachability in case the test stops before the online command.
				Command("offline");
				Command("press OpenLeaderboards");
				Assert.Equal("No Connection", EtceteraAndroid.OpenAlertTitle);
				Command("alert OK");
				Command("online");

				// The fourth round of a session may set a record: a crash, five tap bombs for the second mission.
				for (int i = 0; i < 3; i++) Command("load Game_Traditional");
				// After three loads through commands, the fourth round is loaded with Host.LoadNow
				// and seeded with 3, as in the bonus test.
				Host.LoadNow("Game_Traditional");
				UnityEngine.Random.InitState(3);
				Host.Run(1);
				Command("press RightButtonLogic");
				Command("press RightButtonLogic");
				Host.Run(4);
				Command("touch");
				RunUntil(() => GameManager.Instance.GameOver, 60);
				RunUntil(() => PopupManager.Instance.CurrentPopup, 3);
				Command("press RightButtonLogic");
				// Five touches, two steps apart, spend five tap bombs after the crash, which
				// completes the mission at index 1.
				for (int i = 0; i < 5; i++) { Command("touch"); Host.Run(2); }
				Assert.True(MissionSystem.GetMissionComplete(1));
				Command("press BringInGameOver");
				Assert.Equal(PopupManager.PopupType.HiScore, Popup().Type);
				// The high score's label starts with '@', which is stripped so the number alone
				// can be looked for in the share text.
				string best = GameObject.Find("hiScoreText").GetComponent<SpriteText>().Text.TrimStart('@');
				Command("press Facebook LorezPopup(Clone)");
				// Only output after the last "Facebook share:" belongs to this press. Its third
				// line is the title, which must begin with "I " and contain the score.
				string share = console.ToString().Substring(console.ToString().LastIndexOf("Facebook share:"));
				Assert.StartsWith("  title: I ", share.Split('\n')[2]);
				Assert.Contains(best, share.Split('\n')[2]);
				Command("press Twitter LorezPopup(Clone)");
				Assert.Equal("Twitter", EtceteraAndroid.OpenAlertTitle);
				Command("alert OK");

				Host.Run(5);
				Assert.Contains("  Txt_RecordDamage: NEW RECORD\n", Show());	// the record marker of the damage, not of the score
				Assert.DoesNotContain("Txt_RecordScore", Show());
				Command("press Collect Mission2");
				Host.Run(3);
				int coins = DallaVo.CurrencyManager.GetCurrency();
				Command("press Twitter Mission2");
				Assert.Equal(PopupManager.PopupType.Twitter, Popup().Type);
				Command("press RightButtonLogic");
				Command("alert OK");
				// Sharing the completed mission through the first service pays 1000 coins.
				Assert.Equal(coins + 1000, DallaVo.CurrencyManager.GetCurrency());
				// Facebook pays it once more, once; an uncompleted mission's button does nothing.
				Command("press Facebook Mission2");
				Command("press Facebook Mission2");
				Command("press Facebook Mission1");
				Host.Run(3);
				// Two presses on the same service and one on an uncompleted mission add only 1000
				// more. The game-over label also counts the mission's own coins and is formatted
				// with N0 group separators.
				Assert.Equal(coins + 2000, DallaVo.CurrencyManager.GetCurrency());
				Assert.Equal((coins + 2000 + MissionSystem.GetMissionCoins(1)).ToString("N0"), Text("Txt_GOCurrency"));
			}
			finally
			{
				Host.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Console.SetOut(was);
			}
		}
	}
}

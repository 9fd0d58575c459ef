/*
 * Drives the game's scenes through text commands and checks what a player could actually reach. A
 * press goes through only for a button that is currently on screen, a held arrow moves the shop's
 * scroll list, and pausing stops frames from running. Each test starts from Fresh.Start with prefs
 * set in its callback and advances time with Host.Run. It then issues Command strings and reads
 * Show's text dump of the screen. The order of presses matters, because each press brings in the
 * panel the next one needs.
 */
using System.Linq;
using DallaVo;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	// The player's input as a phone has it: buttons, a held arrow, the app in the background.
	public class PlayerTests
	{
		[Fact]
		public void OnlyAButtonOnScreenIsPressedAndAHeldArrowScrollsTheShop()
		{
			Fresh.Start(Player.Scenes.First, () => PlayerPrefs.SetInt("FirstTime", 1));
			Host.Run(8);
			// 500000 coins are enough for any item clicked here, so a refused press shows the
			// button was not on screen, not that the item cost too much.
			CurrencyManager.AddCurrency(500000);
			Command("press BringInShopFromMenu");
			Command("press BringInVehicle");
			UIScrollList list = Object.FindObjectOfType<UIScrollList>();
			int snapped = list.SnappedItem.Index;
			Command("hold Right 1");
			// Holding Right for one unit must move the snapped item more than three places. Index
			// is zero-based while the dump counts from one, hence the +1.
			Assert.True(list.SnappedItem.Index > snapped + 3);
			Assert.Contains("list ShopList: item " + (list.SnappedItem.Index + 1) + " of ", Show());

			// An item scrolled off is not on screen until the arrows bring it back.
			Assert.NotEqual("Tank(Clone)", list.SnappedItem.gameObject.name);
			Assert.Equal("no button on screen calls Click_Main on Tank(Clone)\n", Command("press Click_Main Tank(Clone)"));
			Assert.StartsWith("no button on screen calls", Command("press PlayGame"));
			// The balance still being 500000 shows that the refused presses bought nothing.
			Assert.Equal(500000, CurrencyManager.GetCurrency());
			// ClickItem returns empty text on success, and the Tank's price is taken: 500000 -
			// 130000 = 370000.
			Assert.Equal("", ClickItem("Tank(Clone)"));
			Assert.Equal(370000, CurrencyManager.GetCurrency());

			// Back from a round, the shop's panel waits off screen behind the main menu.
			Command("press BringInMenuBackwards");
			Host.Run(1);
			Command("press PlayGame");
			Command("press CancelPressed");
			Host.Run(3);
			Command("press Pause");
			Command("press Menu");
			Host.Run(4);
			Assert.Equal("Menu", MenuNav.Instance.PanelManager.CurrentPanel.name);
			Assert.Contains("panels: Menu\n", Show());
			// Show is read again for each check, so every assertion sees the screen as it is after
			// the four Host.Run steps above.
			Assert.DoesNotContain("ShopBalance", Show());
			Assert.DoesNotContain("ShopList", Show());
			Assert.DoesNotContain("(BringInMenuBackwards)", Show());
			Assert.StartsWith("no button on screen calls", Command("press UnlockAll"));
		}

		[Fact]
		public void NoFramesRunInTheBackgroundAndThePauseShowsTheSavedSound()
		{
			Fresh.Start("Game_Traditional", () => { PlayerPrefs.SetInt("FirstTime", 1); PlayerPrefs.SetInt("Sound", 1); });
			Host.Run(4);
			// Vehicle positions from every lane are snapshotted in lane order. After pausing and
			// waiting 3, the same sequence must match element by element, so no frame moved them.
			float[] lanes = GameManager.Instance.lanes.SelectMany(l => l.vehicles.Cast<VehicleController>()).Select(v => v.position).ToArray();
			Command("pause");
			Command("wait 3");
			Assert.Equal(lanes, GameManager.Instance.lanes.SelectMany(l => l.vehicles.Cast<VehicleController>()).Select(v => v.position));
			Command("resume");

			Command("press Pause");
			// With the Sound pref at 1, the pause panel is expected to read SOUND OFF, and no
			// SOUND ON text may appear anywhere.
			Assert.Contains("  Txt_SoundOff: SOUND OFF\n", Show());
			Assert.DoesNotContain("SOUND ON", Show());
		}
	}
}

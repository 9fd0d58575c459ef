/*
 * Exercises purchases through PurchaseManager. GoogleIAB is told which product ids count as paid,
 * and the tests check the coins, unlock prefs and alerts that follow. Menu marks the given ids in
 * the Fresh.Start callback, so they are paid before the menu scene runs, while the tests can also
 * mark ids later.
 */
using System.Linq;
using DallaVo;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Purchases through PurchaseManager as the menu scene joins it, with the Google billing stand-in.
	public class StoreTests
	{
		static void Menu(params string[] owned)
		{
			Fresh.Start(Player.Scenes.First, () => { foreach (string sku in owned) GoogleIAB.MarkPaid(sku); });
			Host.Run(8);
		}

		[Fact]
		public void ACoinPackAddsItsCoinsOnlyWhenPaid()
		{
			Menu();
			Player.Program.Command("press BringInShopFromMenu");
			Player.Program.Command("press BringInCredits");
			Player.Program.Command("press CreditsOne");
			Assert.Equal("Purchase Failed", EtceteraAndroid.OpenAlertTitle);
			Player.Program.Command("alert OK");
			// Unpaid, the press adds no coins and PurchaseMade stays 0.
			Assert.Equal(0, CurrencyManager.GetCurrency());
			Assert.Equal(0, PlayerPrefs.GetInt("PurchaseMade"));

			GoogleIAB.MarkPaid(PurchaseManager.Instance.PICredits1);
			Player.Program.Command("press CreditsOne");
			// Once its id is paid, the first pack adds 65000 coins, shown with a group separator
			// in the coin shop.
			Assert.Equal(65000, PlayerPrefs.GetInt("CurrencyManager_Currency"));
			Assert.Contains("CoinShopBalance: " + 65000.ToString("N0"), Player.Program.Show());
			Assert.Equal(1, PlayerPrefs.GetInt("PurchaseMade"));
		}

		[Fact]
		public void APaidUnlockAllUnlocksEveryVehicleAndLevel()
		{
			Menu();
			GoogleIAB.MarkPaid(PurchaseManager.Instance.PIUnlockAll1);
			Player.Program.Command("press BringInShopFromMenu");
			Player.Program.Command("press BringInUnlock");
			Assert.Equal("", Player.Program.Command("press UnlockAll"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockAll"));
			// Every shop item's UnlockedItem key must be set, along with the level and vehicle
			// checks.
			Assert.All(ShopItemHandler.Instance.ShopItems, i => Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItem" + i.name)));
			Assert.True(ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Tourist));
			Assert.True(ShopItemHandler.Instance.IsVehicleUnlocked(VehicleType.Tank));
		}

		[Fact]
		public void AnOwnedUnlockIsSyncedAtStartAndRestoredByRestore()
		{
			// The id comes from an instance built by Activator, where true permits a non-public
			// parameterless constructor.
			Menu(((PurchaseManager)System.Activator.CreateInstance(typeof(PurchaseManager), true)).PIUnlockAll1);
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockAll"));

			// Prefs are cleared after the start-up sync, so the restore has to write UnlockAll and
			// the per-item keys again.
			Host.ClearPrefs();
			Player.Program.Command("press BringInOptions");
			Player.Program.Command("press RestoreTransactions");
			Assert.Equal("Success", EtceteraAndroid.OpenAlertTitle);
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockAll"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemTank"));
		}
	}
}

/*
 * Walks the shop through the menu and game scenes: buying and toggling vehicles, buying cities
 * through a popup, and the offers that follow rounds or a level mission. Menu seeds Random with 3
 * and adds coins. Popup reads the type of the one active popup. Play and Round chain the presses a
 * round needs, ending back in the shop. The discount test depends on the exact number of rounds,
 * because the banner and the offer appear on particular visits.
 */
using System;
using System.Linq;
using DallaVo;
using Prime31;
using UnityEngine;
using Xunit;
using static Player.Program;
using static Game.Tests.Fresh;

namespace Game.Tests
{
	// The shop's vehicle and city items, and the offers after rounds, through the menu and game scenes.
	public class ShopTests
	{
		static void Menu(int coins)
		{
			Fresh.Start(Player.Scenes.First);
			UnityEngine.Random.InitState(3);
			Host.Run(8);
			CurrencyManager.AddCurrency(coins);
		}

		static PopupManager.PopupType? Popup()
		{
			// SingleOrDefault gives null when no popup is active and throws if two are active, so
			// every check also proves that popups do not stack.
			return Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<PopupController>()).Where(c => c != null).Select(c => (PopupManager.PopupType?)c.Type).SingleOrDefault();
		}

		// Play from the main menu (the first time: skip the bonus video and read the tutorials).
		static void Play(bool first)
		{
			Command("press PlayGame");
			if (first) Command("press CancelPressed");
			Host.Run(3);
			if (first) { Command("press RightButtonLogic"); Command("press RightButtonLogic"); }
		}

		// A round to its end, then the game-over summary's shop button; back on the menu after the shop.
		static void Round(bool first, bool offer = false)
		{
			Play(first);
			Host.Run(2);
			Command("touch");
			RunUntil(() => GameManager.Instance.GameOver, 60);
			Host.Run(3);
			// Any popup open after the crash is closed with its right button before the summary is
			// brought in.
			if (PopupManager.Instance.CurrentPopup) Command("press RightButtonLogic");
			Command("press BringInGameOver");
			Host.Run(4);
			if (PopupManager.Instance.CurrentPopup) Command("press ExitButtonLogic");	// a record's popup
			Command("press MenuVehicleShop");
			if (offer)	// the menu blocks input while the offer is about to open: leaving the shop at once is refused
				Assert.Equal("input is blocked: press takes nothing\n", Command("press BringInMenuBackwards"));
			Host.Run(4);
		}

		[Fact]
		public void AVehicleIsBoughtWithCoinsToggledAndSpawnedAndOneTooDearOpensTheCoinShop()
		{
			Menu(45000);
			Command("press BringInShopFromMenu");
			Command("press BringInVehicle");
			ClickItem("Luxury(Clone)");
			// 45000 minus the Luxury's price leaves 15000. Buying also unlocks and selects it, and
			// the shop label shows the balance with a group separator.
			Assert.Equal(15000, CurrencyManager.GetCurrency());
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemLuxury"));
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedItemLuxury"));
			Assert.Equal("15,000", UIController_Menu.Instance.ShopCurrencyText.Text);

			ClickItem("Sports(Clone)");
			// The Sports costs more than the 15000 left, so an alert opens. Its Buy Coins answer
			// opens the Money panel and leaves the Sports locked.
			Assert.Equal("Not enough Coins", EtceteraAndroid.OpenAlertTitle);
			Command("alert Buy Coins");
			Assert.Equal("Money", MenuNav.Instance.PanelManager.CurrentPanel.name);
			Assert.Equal(0, PlayerPrefs.GetInt("UnlockedItemSports"));

			Command("press BringInShopFromCredits");
			// Clicking an owned vehicle toggles its selection: the first click clears it, the
			// second sets it again.
			ClickItem("Luxury(Clone)");
			Assert.Equal(0, PlayerPrefs.GetInt("SelectedItemLuxury"));
			ClickItem("Luxury(Clone)");
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedItemLuxury"));
			Command("press BringInMenuBackwards");
			Host.Run(1);
			Play(true);
			// Waits, bounded by 60, for a Luxury to appear in the round's traffic.
			RunUntil(() => GameManager.Instance.lanes.SelectMany(l => l.vehicles.Cast<VehicleController>()).Any(v => v.type == VehicleType.Luxury), 60);
		}

		[Fact]
		public void ACityIsBoughtThroughItsPopupSelectedAndPlayed()
		{
			Menu(500000);
			Command("press BringInShopFromMenu");
			Command("press BringInCity");
			ClickItem("Classic(Clone)");
			Assert.Equal(PopupManager.PopupType.Shop_Classic, Popup());
			// The popup's buy button shows the price, and pressing it takes 500000 to 350000.
			Assert.Equal("150,000", Text("rightButtonHelveticaText"));
			Command("press RightButtonLogic");
			Assert.Equal(350000, CurrencyManager.GetCurrency());
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemClassic"));
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedItemClassic"));

			ClickItem("Traditional(Clone)");
			// Only one city stays selected: picking Traditional clears Classic, and picking
			// Classic clears Traditional.
			Assert.Equal(0, PlayerPrefs.GetInt("SelectedItemClassic"));
			ClickItem("Classic(Clone)");
			Assert.Equal(0, PlayerPrefs.GetInt("SelectedItemTraditional"));
			Command("press BringInMenuBackwards");
			Host.Run(1);
			Play(true);
			// The selected city decides which game scene Play loads.
			Assert.Equal("Game_Classic", Host.Scene);
		}

		// The shop opened from the game-over screen five times, with the Classic level's mission in the first slot.
		static void ShopVisitsWithALevelMission(bool classicUnlocked)
		{
			// Missions before MULTI_CLASSIC are stored as completed, and AdvanceMission(0) then
			// moves slot 0 on to it.
			int renovation = Array.FindIndex(MissionData.Data, m => m.GID == "MULTI_CLASSIC");
			Fresh.Start(Player.Scenes.First, () =>
			{
				MissionSystem.Initialize();
				foreach (Mission m in MissionData.Data.Take(renovation)) m.StoreAsCompleted();
				MissionSystem.AdvanceMission(0);
				PlayerPrefs.SetInt("FirstTime", 1);
				PlayerPrefs.SetInt("AffordableSeen", 1);
				if (classicUnlocked) ShopItemHandler.Instance.UnlockLevel(ShopItemHandler.Levels.Classic);
			});
			UnityEngine.Random.InitState(2);
			Host.Run(8);
			for (int i = 0; i < 5; i++)
			{
				InitialMenuPanelController.shopVehicleActive = true;
				Command("load Menu_Traditional");
				Host.Run(2);
			}
		}

		// A level mission's locked level is offered with the city list on it; an unlocked one offers nothing.
		[Fact]
		public void ALevelMissionOffersItsLevelOnlyWhileItIsLocked()
		{
			ShopVisitsWithALevelMission(false);
			Assert.Equal(PopupManager.PopupType.Shop_Offer, Popup());
			Assert.Equal("Classic", PopupEvaluation.Instance.OfferedItem.name);
			// Besides the popup, the city list is scrolled so the offered level is the snapped
			// item.
			Assert.Equal("Classic(Clone)", UnityEngine.Object.FindObjectOfType<UIScrollList>().SnappedItem.gameObject.name);

			ShopVisitsWithALevelMission(true);
			Assert.Null(Popup());
			Assert.False(PopupEvaluation.Instance.Eligible);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AfterRoundsTheShopDropsABannerThenOffersADiscount(bool missOut)
		{
			Menu(500000);
			for (int i = 0; i < 6; i++)
			{
				if (i > 0)
				{
					Command("press BringInMenuBackwards");
					Host.Run(1);
				}
				// Only round 0 passes the first-time steps, and only round 5 expects input to be
				// blocked by the coming offer.
				Round(i == 0, i == 5);
				if (i == 0) Command("press RightButtonLogic");	// the shop tutorial's free coins
				if (i == 1)
				{
					Assert.Null(Popup());
					// On the second visit there is no popup; instead the banner's y equals the UI
					// camera's orthographic size minus 90, and it carries text.
					Assert.Equal(UIController_Menu.Instance.UICamera.orthographicSize - 90, GameObject.Find("DropDown").transform.position.y);
					Assert.NotEqual("", Text("DropDownText"));
				}
			}
			Assert.Equal(PopupManager.PopupType.Shop_Offer, Popup());
			Assert.Equal("Shop", MenuNav.Instance.PanelManager.CurrentPanel.name);
			Assert.Equal(VehicleType.JetCar, PopupEvaluation.Instance.OfferedItem.vehicleType);
			// The JetCar is offered at 187,500, the same amount deducted when it is bought below.
			Assert.Equal("NOW :   187,500", Text("offers_nowText"));
			// The left button switches between the offer and the miss popup, and exiting the offer
			// also leads to the miss popup.
			Command("press LeftButtonLogic");
			Assert.Equal(PopupManager.PopupType.Shop_Miss, Popup());
			Command("press LeftButtonLogic");
			Assert.Equal(PopupManager.PopupType.Shop_Offer, Popup());
			Command("press ExitButtonLogic");
			Assert.Equal(PopupManager.PopupType.Shop_Miss, Popup());
			if (missOut)
			{
				Command("press ExitButtonLogic");	// the offer is missed for good
				Host.Run(1);
				Assert.Null(Popup());
				Assert.False(PopupEvaluation.Instance.Eligible);
				return;
			}
			Command("press LeftButtonLogic");

			int coins = CurrencyManager.GetCurrency();
			// The balance is cut to 100000, below 187500, so buying opens the coin popup instead.
			CurrencyManager.RemoveCurrency(coins - 100000);
			Command("press RightButtonLogic");
			Assert.Equal(PopupManager.PopupType.Shop_Coins, Popup());
			Command("press CreditsOne currencyParent");	// its coin packs buy through the store, which answers unpaid
			Assert.Equal("Purchase Failed", EtceteraAndroid.OpenAlertTitle);
			Command("alert OK");
			Command("press ExitButtonLogic");
			Assert.Equal(PopupManager.PopupType.Shop_Offer, Popup());
			CurrencyManager.AddCurrency(coins - 100000);
			Command("press RightButtonLogic");
			// With the coins restored, buying deducts exactly the offer price and unlocks the
			// JetCar.
			Assert.Equal(coins - 187500, CurrencyManager.GetCurrency());
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemJetCar"));
		}
	}
}

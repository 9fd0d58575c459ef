/*
 * Checks the rules kept by the mission, coin and shop singletons directly, reading PlayerPrefs
 * keys instead of going through scenes. xUnit makes a new instance for each test, so the
 * constructor's Fresh.App call runs before every one of them.
 */
using DallaVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RulesTests
	{
		public RulesTests() { Fresh.App(); }

		[Fact]
		public void MissionProgressAndCompletionAreKeptUnderTheirKeys()
		{
			MissionSystem.Initialize();
			// Initialize puts missions 0, 1 and 2 into the three active slots.
			Assert.Equal(new[] { 0, 1, 2 }, new[] { PlayerPrefs.GetInt("ActiveMissionIndex1"), PlayerPrefs.GetInt("ActiveMissionIndex2"), PlayerPrefs.GetInt("ActiveMissionIndex3") });
			Mission first = MissionData.Data[0];
			int completed = -1;
			MissionSystem.didCompleteMission += i => completed = i;

			// One short of Param1, progress is stored, the completion flag keyed by the mission's
			// Name stays 0, and the event does not fire.
			MissionSystem.IncrementProgression(first.GID, first.Param1 - 1);
			Assert.Equal(first.Param1 - 1, PlayerPrefs.GetFloat("ActiveMissionProgress1"));
			Assert.Equal(0, PlayerPrefs.GetInt(first.Name));
			Assert.Equal(-1, completed);

			// The last step completes the mission: its flag becomes 1 and the event reports slot
			// 0.
			MissionSystem.IncrementProgression(first.GID, 1);
			Assert.Equal(1, PlayerPrefs.GetInt(first.Name));
			Assert.Equal(0, completed);
		}

		[Fact]
		public void CoinsAreAddedSpentOnlyWhenAffordableAndCapped()
		{
			CurrencyManager.AddCurrency(50);
			// Removing 51 from a balance of 50 is refused and leaves the stored 50 as it was.
			Assert.False(CurrencyManager.CanSpendCurrency(51));
			CurrencyManager.RemoveCurrency(51);
			Assert.Equal(50, PlayerPrefs.GetInt("CurrencyManager_Currency"));
			CurrencyManager.RemoveCurrency(50);
			Assert.Equal(0, CurrencyManager.GetCurrency());
			// The accumulated total counts coins ever added, so spending them leaves it at 50.
			Assert.Equal(50, CurrencyManager.GetAccumulatedCurrency());

			CurrencyManager.AddCurrency(2050000000);
			CurrencyManager.AddCurrency(60000000);
			// 2050000000 + 60000000 would be 2110000000, so the stored balance stops at the
			// 2100000000 cap.
			Assert.Equal(2100000000, PlayerPrefs.GetInt("CurrencyManager_Currency"));
		}

		[Fact]
		public void UnlockingSelectsAndSelectingALevelDeselectsTheOthers()
		{
			ShopItemHandler shop = ShopItemHandler.Instance;
			shop.UnlockVehicle(VehicleType.Tank);
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemTank"));
			Assert.True(shop.IsVehicleSelected(VehicleType.Tank));
			// Toggling an unlocked, selected vehicle clears its SelectedItem key.
			shop.ToggleSelectedVehicle(VehicleType.Tank);
			Assert.Equal(0, PlayerPrefs.GetInt("SelectedItemTank"));

			shop.UnlockLevel(ShopItemHandler.Levels.Classic);
			shop.UnlockLevel(ShopItemHandler.Levels.Historic);
			// Unlocking a level also selects it and clears the others, so after Classic and then
			// Historic only Historic stays selected.
			Assert.Equal(0, PlayerPrefs.GetInt("SelectedItemClassic"));
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedItemHistoric"));
			Assert.Equal("Historic", shop.SelectedLevel);
		}
	}
}

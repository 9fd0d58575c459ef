using System.Linq;
using DallaVo;
using UnityEngine;
using Xunit;
using static Player.Program;

namespace Game.Tests
{
	// The player's input as a phone has it: buttons, a held arrow, the app in the background.
	public class PlayerTests
	{
		[Fact]
		public void OnlyAButtonOnScreenIsPressedAndAHeldArrowScrollsTheShop()
		{
			Fresh.Start(Player.Scenes.First);
			Host.Run(8);
			Command("press BringInShopFromMenu");
			Command("press BringInVehicle");
			UIScrollList list = Object.FindObjectOfType<UIScrollList>();
			int snapped = list.SnappedItem.Index;
			Assert.Equal("no button on screen calls SetBought on Micro(Clone)\n", Command("press SetBought Micro(Clone)"));
			Assert.StartsWith("no button on screen calls", Command("press PlayGame"));
			Assert.Equal(0, PlayerPrefs.GetInt("UnlockedItemMicro"));
			Assert.Equal(0, CurrencyManager.GetCurrency());

			Command("hold Right 1");
			Assert.True(list.SnappedItem.Index > snapped + 3);
			Assert.Contains("list ShopList: item " + (list.SnappedItem.Index + 1) + " of ", Show());
		}

		[Fact]
		public void NoFramesRunInTheBackgroundAndThePauseShowsTheSavedSound()
		{
			Fresh.Start("Game_Traditional", () => { PlayerPrefs.SetInt("FirstTime", 1); PlayerPrefs.SetInt("Sound", 1); });
			Host.Run(4);
			float[] lanes = GameManager.Instance.lanes.SelectMany(l => l.vehicles.Cast<VehicleController>()).Select(v => v.position).ToArray();
			Command("pause");
			Command("wait 3");
			Assert.Equal(lanes, GameManager.Instance.lanes.SelectMany(l => l.vehicles.Cast<VehicleController>()).Select(v => v.position));
			Command("resume");

			Command("press Pause");
			Assert.Contains("  Txt_SoundOff: SOUND OFF\n", Show());
			Assert.DoesNotContain("SOUND ON", Show());
		}
	}
}

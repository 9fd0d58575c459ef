/*
 * Checks that the player's first scene leads to a menu scene whose landing panel hands over to the
 * main menu after Start is pressed.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void TheLoadingSceneLoadsAMenuWhoseLandingEndsOnTheMainMenu()
		{
			Fresh.Start(Player.Scenes.First);
			Host.Run(1);
			Assert.Contains(Host.Scene, Player.Menus.Scenes);
			Assert.Null(GameObject.Find("Loading"));
			Assert.Null(GameObject.FindWithTag("Landing"));
			Assert.Equal("Landing", MenuNav.Instance.PanelManager.CurrentPanel.name);
			Assert.True(GameObject.Find("Start").activeInHierarchy);

			Player.Program.Command("press StartMenu");
			// GameObject.Find sees only active objects, so this holds as soon as the press hides
			// or removes the landing panel, before any frame runs.
			Assert.False(GameObject.Find("LorezMenu(Clone)/Panels/Landing"));
			Host.Run(4.5f);
			Assert.Equal("Menu", MenuNav.Instance.PanelManager.CurrentPanel.name);
			Assert.Equal(1f, AudioListener.volume);
			Assert.Contains("MoreGames: " + PlayerPrefs.GetString("AB_MoreGames"), Player.Program.Show());
		}
	}
}

// Stand-in for the game's Unity scenes and prefabs, built in code in their plainest form: the objects
// and components the scripts look up, with the tags, names and field values they need.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public const string First = "Loading";

		public static void Register()
		{
			Host.RegisterScene(First, Loading);
			Host.RegisterScene("FyberTest", () => Build.Obj("FyberTest").AddComponent<FyberTest>());
			RegisterMenus();
			RegisterGames();
		}

		// The loading scene: LoadLevelWithTrunc loads a Menu_* scene and truncates its bar.
		static void Loading()
		{
			GameObject g = Build.Obj("Loading");
			LoadLevelWithTrunc l = g.AddComponent<LoadLevelWithTrunc>();
			l.sprite = Build.Child<PackedSprite>(g.transform, "LoadingBar");
		}

		// The popups that are up: the active popup layouts' names, and the video limit's message.
		public static IEnumerable<string> Popups()
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BasePopupLayout>()).Select(p => p.name)
				.Concat(Host.Objects.SelectMany(g => g.GetComponents<PopupController>()).Where(c => c.tooManyVideoViewsObject.activeInHierarchy).Select(c => c.tooManyVideoViewsObject.name));
		}

		static partial void RegisterMenus();
		static partial void RegisterGames();
	}
}

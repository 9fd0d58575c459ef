using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// A new install: cleared PlayerPrefs, the game's statics as they were at load, singletons rebuilt.
	public static class Fresh
	{
		const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<FieldInfo, object> pristine;

		// A new install started as the phone starts it: the player's scenes, then the named scene; setUp
		// first writes the save or the store's state that the install starts from.
		public static void Start(string scene, Action setUp = null)
		{
			App();
			if (setUp != null) setUp();
			Player.Scenes.Register();
			Host.Start(scene);
		}

		// A round of Game_Traditional past its tutorials, one second in, from seed 3; setUp as for Start.
		public static void Round(Action setUp = null)
		{
			Start("Game_Traditional", () => { PlayerPrefs.SetInt("FirstTime", 1); PlayerPrefs.SetInt("FirstCrash", 1); if (setUp != null) setUp(); });
			UnityEngine.Random.InitState(3);
			Host.Run(1);
		}

		public static void App()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
			Debug.quiet = true;
			UnityEngine.Random.InitState(1);
			Host.ClearPrefs();
			Host.Start("__none__");
			Prime31.GoogleIAB.ClearPaid();
			Type[] types = typeof(GameManager).Assembly.GetTypes().Concat(typeof(Prime31.GoogleIAB).Assembly.GetTypes().Where(t => t.Namespace != "UnityEngine"))
				.Where(t => !t.ContainsGenericParameters).ToArray();
			IEnumerable<FieldInfo> fields = types.SelectMany(t => t.GetFields(Statics)).Where(f => !f.IsLiteral && !f.IsInitOnly);
			if (pristine == null) pristine = fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
			foreach (KeyValuePair<FieldInfo, object> p in pristine) p.Key.SetValue(null, Copy(p.Value));
			foreach (Type t in types.Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(DallaVo.SingletonBase<>)))
			{
				object instance = t.BaseType.GetProperty("Instance").GetValue(null);
				t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(instance, null);
			}
		}

		public static void RunUntil(Func<bool> done, float seconds)
		{
			Host.Run(seconds, done);
			Assert.True(done());
		}

		// Taps a shop item's main button once the arrows have scrolled the list to it, as a player does.
		public static string ClickItem(string item)
		{
			UIScrollList list = UnityEngine.Object.FindObjectOfType<UIScrollList>();
			string arrow = "Right";
			for (int i = 0; i < 2 * list.Count + 2 && list.SnappedItem.gameObject.name != item; i++)
				if (Player.Program.Command("hold " + arrow + " 0.1") != "") arrow = "Left";
			return Player.Program.Command("press Click_Main " + item);
		}

		// The text of the one active object with that name.
		public static string Text(string name) { return Host.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<SpriteText>().Text).Single(); }

		// Plain data is copied so that a test's changes never reach the pristine values.
		static object Copy(object v)
		{
			if (v == null || v is string || v is Delegate || v is UnityEngine.Object || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Array) { Array a = (Array)((Array)v).Clone(); for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i)), i); return a; }
			if (v is IList && v.GetType().IsGenericType) { IList l = (IList)Activator.CreateInstance(v.GetType()); foreach (object x in (IList)v) l.Add(Copy(x)); return l; }
			if (v.GetType().Assembly != typeof(GameManager).Assembly || v.GetType().IsValueType) return v;
			object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			for (Type t = v.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, Copy(f.GetValue(v)));
			return n;
		}
	}
}

// Stand-in for the Unity player on the phone: registers the scenes and prefabs, loads the first scene,
// runs frames at a fixed step and reads typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		// Seconds of frames run after each action, so that what it starts can be seen; they stop once the
		// menu blocks input, so that a tap at once after it falls in the blocked time.
		public const float Settle = 0.5f;

		public static int Main(string[] args)
		{
			Scenes.Register();
			Host.Start(Scenes.First);
			Host.Run(1);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				if (line == "quit") break;
				Console.Write(Command(line));
			}
			Host.Quit();
			return 0;
		}

		// Runs one typed command and returns what it prints.
		public static string Command(string line)
		{
			string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string arg = p.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : null;
			// EZ GUI ignores input while a UIManager of the scene blocks it.
			if ((p[0] == "press" || p[0] == "hold") && Blocked())
				return "input is blocked: " + p[0] + " takes nothing\n";
			switch (p[0])
			{
				case "press":
					if (!Press(p[1], p.Length > 2 ? p[2] : null)) return "no button on screen calls " + p[1] + (p.Length > 2 ? " on " + p[2] : "") + "\n";
					break;
				case "hold":
					UIButton held = Buttons().FirstOrDefault(b => b.name == p[1]);
					if (held == null) return "no button " + p[1] + " on screen\n";
					held.controlState = UIButton.CONTROL_STATE.PRESSED;
					Host.Run(F(p[2]));
					held.controlState = UIButton.CONTROL_STATE.NORMAL;
					break;
				case "touch":
					Host.Touch(p.Length > 2 ? new Vector2(F(p[1]), F(p[2])) : new Vector2(Screen.width / 2f, Screen.height / 2f));
					break;
				case "key": Host.Key(Input.ParseKey(arg)); break;
				case "alert":
					if (!Prime31.EtceteraAndroid.AnswerAlert(arg)) return "no open alert has the button " + arg + "\n";
					break;
				case "click": Host.ClickGUI(arg); break;
				case "wait": Host.Run(F(arg)); return "";
				case "show": return Show();
				case "pause": Host.Pause(true); return "";
				case "resume": Host.Pause(false); break;
				case "offline": Host.reachability = NetworkReachability.NotReachable; return "";
				case "online": Host.reachability = NetworkReachability.ReachableViaLocalAreaNetwork; return "";
				case "load": Application.LoadLevel(arg); break;
				default: return "unknown command: " + p[0] + "\n";
			}
			Host.Run(Settle, Blocked);
			return "";
		}

		static bool Blocked() { return Host.Objects.Any(g => g.GetComponents<UIManager>().Any(m => m.blockInput)); }

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// The buttons on screen, as the prefabs wire them: not faded out.
		static IEnumerable<UIButton> Buttons() { return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UIButton>()).Where(b => b.color.a > 0 && OnScreen(b.gameObject)); }

		// A tap on a button wired to that method (on the named button or script object), which calls
		// the method by name on its script, as an EZ GUI button does.
		public static bool Press(string method, string objectName)
		{
			UIButton button = Buttons().FirstOrDefault(b => b.methodToInvoke == method && b.scriptWithMethodToInvoke != null &&
				(objectName == null || b.name == objectName || b.scriptWithMethodToInvoke.name == objectName));
			if (button == null) return false;
			MonoBehaviour script = button.scriptWithMethodToInvoke;
			MethodInfo m = null;
			for (Type t = script.GetType(); m == null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
				m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			Host.OnInput(() =>
			{
				try { m.Invoke(script, null); }
				catch (TargetInvocationException e) { Console.Error.WriteLine("Exception in " + method + ": " + e.InnerException); }
			});
			return true;
		}

		// On screen, for an active object: not parked above the view, not inside a scroll list item other
		// than the snapped one, and not waiting off screen in a panel manager's panel.
		static bool OnScreen(GameObject g) { return !Scrolled(g) && !Games.Parked(g) && !Waiting(g); }

		// Inside a scroll list item other than the snapped one: off the screen.
		static bool Scrolled(GameObject g)
		{
			for (Transform t = g.transform; t.parent != null; t = t.parent)
			{
				UIScrollList l = t.parent.GetComponent<UIScrollList>();
				if (l != null && (l.SnappedItem == null || l.SnappedItem.gameObject != t.gameObject)) return true;
			}
			return false;
		}

		// Under a panel manager's panel other than its current one (or a panel inside it): a panel manager
		// shows one of its panels; the others wait off screen.
		static bool Waiting(GameObject g)
		{
			for (Transform t = g.transform; t.parent != null; t = t.parent)
			{
				UIPanelManager m = t.parent.GetComponent<UIPanelManager>();
				UIPanelBase p = t.GetComponent<UIPanelBase>();
				if (m != null && p != null && m.CurrentPanel != p) return true;
			}
			return false;
		}

		// What the screen would show: the scene, the shown panels, the open alert and every visible text.
		public static string Show()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.AppendLine("scene: " + Host.Scene);
			foreach (string line in Games.Round()) s.AppendLine(line);
			GameObject[] live = Host.Objects.Where(g => g.activeInHierarchy).ToArray();
			string[] panels = live.SelectMany(g => g.GetComponents<UIPanelBase>()).Where(p => OnScreen(p.gameObject)).Select(p => p.name).ToArray();
			if (panels.Length > 0) s.AppendLine("panels: " + string.Join(", ", panels));
			foreach (UIPanelManager m in live.SelectMany(g => g.GetComponents<UIPanelManager>()))
				if (m.CurrentPanel != null) s.AppendLine("current panel of " + m.name + ": " + m.CurrentPanel.name);
			foreach (PopupController c in live.SelectMany(g => g.GetComponents<PopupController>())) s.AppendLine("popup type: " + c.Type);
			foreach (string popup in Scenes.Popups()) s.AppendLine("popup: " + popup);
			foreach (UIScrollList l in live.SelectMany(g => g.GetComponents<UIScrollList>()).Where(l => OnScreen(l.gameObject)))
				if (l.SnappedItem != null) s.AppendLine("list " + l.name + ": item " + (l.SnappedItem.Index + 1) + " of " + l.Count + ", " + l.SnappedItem.gameObject.name);
			string[] buttons = Buttons().Select(b => b.name + (b.scriptWithMethodToInvoke != null ? " (" + b.methodToInvoke + ")" : "")).ToArray();
			if (buttons.Length > 0) s.AppendLine("buttons: " + string.Join(", ", buttons));
			s.AppendLine("sound volume: " + AudioListener.volume + (PlayerPrefs.HasKey("Sound") ? ", Sound key: " + PlayerPrefs.GetInt("Sound") : ""));
			if (Prime31.EtceteraAndroid.OpenAlertTitle != null)
				s.AppendLine("alert: " + Prime31.EtceteraAndroid.OpenAlertTitle + " - " + Prime31.EtceteraAndroid.OpenAlertMessage +
					" [" + string.Join("] [", Prime31.EtceteraAndroid.OpenAlertButtons) + "]");
			foreach (SpriteText t in live.SelectMany(g => g.GetComponents<SpriteText>()).Where(t => OnScreen(t.gameObject)))
				if (!string.IsNullOrEmpty(t.Text) && t.color.a > 0) s.AppendLine("  " + t.name + ": " + t.Text.Replace("\n", " / "));
			foreach (string label in Host.GUILabels) s.AppendLine("  [" + label + "]");
			return s.ToString();
		}
	}
}

// Stand-in for the Unity engine's Input: touches, keys and mouse of the current frame, as the host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A press queued by Press becomes a Began touch for finger 0 at the first query of a frame,
	/// then an Ended touch the next frame. Keys stay set until EndFrame.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape, Return, Space, Menu, Home, A, O }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Touch> touchList = new List<Touch>();
		static Vector2 pending;
		static bool pressPending, lifting, down;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled = true;

		public static Touch[] touches { get { Prepare(); return touchList.ToArray(); } }
		public static int touchCount { get { Prepare(); return touchList.Count; } }
		public static Touch GetTouch(int i) { Prepare(); return touchList[i]; }
		public static bool GetMouseButtonDown(int b) { Prepare(); return b == 0 && down && !lifting && touchList.Count > 0 && touchList[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int b) { Prepare(); return b == 0 && lifting; }
		public static bool GetMouseButton(int b) { Prepare(); return b == 0 && down; }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		public static bool GetKeyDown(string k) { return keysDown.Contains(Parse(k)); }
		public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports the frame a key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode k) { return false; }
		static KeyCode Parse(string k) { KeyCode c; return System.Enum.TryParse(k, true, out c) ? c : KeyCode.None; }
		public static KeyCode ParseKey(string k) { return Parse(k); }

		// The touch set by the host begins this frame and ends the next.
		internal static void Press(Vector2 p) { pending = p; pressPending = true; }

		static int frame = -1;
		static void Prepare()
		{
			if (frame == Time.frameCount) return;
			frame = Time.frameCount;
			touchList.Clear();
			if (pressPending)
			{
				pressPending = false; down = true; lifting = false;
				mousePosition = pending;
				touchList.Add(new Touch { fingerId = 0, position = pending, phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.deltaTime });
			}
			else if (down)
			{
				down = false; lifting = true;
				touchList.Add(new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Ended, tapCount = 1, deltaTime = Time.deltaTime });
			}
			else lifting = false;
		}

		internal static void EndFrame() { Prepare(); keysDown.Clear(); }
		internal static void Clear() { touchList.Clear(); pressPending = down = lifting = false; keysDown.Clear(); frame = -1; }
	}
}

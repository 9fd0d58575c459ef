// Stand-in for the Unity engine's player loop: object lifetimes, messages, coroutines, invokes,
// cloning of prefabs, scene loading and the frame order (Start, FixedUpdate, Update, coroutines,
// LateUpdate, OnGUI, end-of-frame destroys and loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool buildingAsset, loading;
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingOp;
		internal static bool inFixed;
		internal static List<Action> later = new List<Action>(), input = new List<Action>();
		static float fixedAccumulator;

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }

		static IEnumerable<MonoBehaviour> Behaviours(GameObject g) { return g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList(); }

		internal static List<Behaviour> EnabledBehaviours(GameObject g)
		{
			if (!g.inScene || loading) return new List<Behaviour>();
			return g.transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => Behaviours(t.gameObject)).Where(b => b.selfEnabled).Cast<Behaviour>().ToList();
		}

		internal static void ActivationChanged(GameObject g, List<Behaviour> before)
		{
			if (!g.inScene || loading) return;
			foreach (Transform t in g.transform.SelfAndDescendants().ToList())
				if (t.gameObject.activeInHierarchy)
					foreach (MonoBehaviour b in Behaviours(t.gameObject)) Wake(b);
			List<Behaviour> after = EnabledBehaviours(g);
			foreach (Behaviour b in before) if (!after.Contains(b)) Disable((MonoBehaviour)b, true);
			foreach (Behaviour b in after) if (!before.Contains(b)) Send(b, "OnEnable", null);
		}

		static void Disable(MonoBehaviour b, bool deactivated)
		{
			Send(b, "OnDisable", null);
			if (deactivated) { foreach (Coroutine c in b.coroutines) c.done = true; }
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Send(b, "Awake", null);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !c.go.inScene || loading || !c.go.activeInHierarchy) return;
			Wake(b);
			if (b.selfEnabled && !b.destroyed) Send(b, "OnEnable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !b.go.inScene || loading || !b.go.activeInHierarchy) return;
			if (b.selfEnabled) { Wake(m); Send(m, "OnEnable", null); }
			else Disable(m, false);
		}

		static MethodInfo Find(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(i => i.Name == name && i.GetParameters().Length <= 1).OrderByDescending(i => i.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}

		internal static object Call(object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Report(target, name, e.InnerException); return null; }
		}

		internal static void Report(object target, string name, Exception e)
		{
			string where = target is Object ? ((Object)target).name + "." + target.GetType().Name + "." + name : name;
			Host.errors.Add(where + ": " + e);
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		// Sends a message to a component; true when it has the method.
		internal static bool Send(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			object r = Call(c, name, arg);
			if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Waiting(Coroutine c)
		{
			object w = c.waitFor;
			if (w == null) return false;
			if (w is Coroutine) return !((Coroutine)w).done;
			if (w is AsyncOperation) return !((AsyncOperation)w).isDone;
			if (w is WaitForSeconds) return Time.time < c.resumeAt;
			// Only these three wait; any other yielded value, WaitForEndOfFrame and
			// WaitForFixedUpdate included, lets the coroutine go on at the next coroutine pass,
			// which follows Update, where Unity resumes those two after rendering and after the
			// physics step.
			return false;
		}

		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done)
			{
				if (c.owner.destroyed || c.owner.go.destroyed) { c.done = true; break; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(c.owner, c.method ?? "coroutine", e); c.done = true; break; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				c.waitFor = y;
				return;
			}
		}

		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToList())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform.SelfAndDescendants().Reverse().ToList())
				{
					GameObject x = t.gameObject;
					bool on = x.activeInHierarchy;
					foreach (MonoBehaviour b in Behaviours(x))
					{
						if (x.inScene && on && b.selfEnabled) Disable(b, true);
						if (x.inScene && b.awoken) Send(b, "OnDestroy", null);
					}
					foreach (Component c in x.components) c.destroyed = true;
					x.destroyed = true;
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				objects.RemoveAll(x => x.destroyed);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.go); return; }
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null && comp.go.inScene)
				{
					if (b.isActiveAndEnabled) Disable(b, true);
					if (b.awoken) Send(b, "OnDestroy", null);
				}
				comp.go.components.Remove(comp);
			}
			o.destroyed = true;
		}

		// Copies a prefab or scene object with its hierarchy, pointing references inside it at the copy.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) { Object o = original.CloneShallow(); o.name = original.name + "(Clone)"; return o; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			loading = true;
			List<GameObject> made = new List<GameObject>();
			foreach (Transform t in src.transform.SelfAndDescendants())
			{
				GameObject s = t.gameObject;
				GameObject n = new GameObject(s.name) { tag = s.tag, layer = s.layer, selfActive = s.selfActive };
				map[s] = n;
				map[t] = n.transform;
				made.Add(n);
				foreach (Component c in s.components.Skip(1))
				{
					Component nc = n.AddComponent(c.GetType());
					map[c] = nc;
				}
			}
			foreach (KeyValuePair<Object, Object> p in map.ToList())
			{
				if (p.Key is Transform)
				{
					Transform a = (Transform)p.Key, b = (Transform)p.Value;
					b.localPosition = a.localPosition; b.localRotation = a.localRotation; b.localScale = a.localScale;
					// The clone's root gets no parent and keeps the source's local position, so a
					// copy of a nested object without a given position lands at that offset from
					// the world origin, where Unity keeps the original's world position.
					if (a != src.transform) { b.parentT = (Transform)map[a.parentT]; b.parentT.children.Add(b); }
				}
				else if (p.Key is Component) CopyFields(p.Key, p.Value, map);
			}
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			if (pos.HasValue) root.transform.localPosition = pos.Value;
			if (rot.HasValue) root.transform.localRotation = rot.Value;
			loading = wasLoading;
			if (root.inScene && !loading) AwakeAll(made);
			return map[original];
		}

		internal static void AwakeAll(List<GameObject> made)
		{
			foreach (GameObject g in made.ToList())
				if (g.activeInHierarchy && !g.destroyed)
					foreach (MonoBehaviour b in Behaviours(g))
					{
						if (b.awoken) continue;
						Wake(b);
						if (b.selfEnabled && !b.destroyed && g.activeInHierarchy) Send(b, "OnEnable", null);
					}
		}

		static readonly Type[] core = { typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(object a, object b, Dictionary<Object, Object> map)
		{
			if (a is Behaviour) ((Behaviour)b).selfEnabled = ((Behaviour)a).selfEnabled;
			bool stub = a.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = a.GetType(); t != null && !core.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!stub && !t.Assembly.Equals(typeof(Engine).Assembly) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(b, Copy(f.GetValue(a), map, 0));
				}
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (depth > 6) return v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array n = (Array)arr.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Copy(x, map, depth + 1));
				return n;
			}
			if (t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly)
			{
				object n = Activator.CreateInstance(t, true);
				for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
					foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			// Anything else, such as a Dictionary, is shared by reference between original and
			// copy, where Unity does not serialize it and the copy keeps its own initial value.
			return v;
		}

		// Builds a registered scene: objects first, then Awake and OnEnable, then OnLevelWasLoaded.
		internal static void LoadScene(string name)
		{
			Action build;
			if (!Host.scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(g);
			destroys.RemoveAll(d => d.Key.destroyed);
			List<GameObject> old = Live().ToList();
			loading = true;
			try { build(); }
			finally { loading = false; }
			Application.loadedLevelName = name;
			Application.loadedLevel = Host.sceneOrder.IndexOf(name);
			Time.timeSinceLevelLoad = 0;
			AwakeAll(Live().Where(g => !old.Contains(g)).ToList());
			Broadcast("OnLevelWasLoaded", Application.loadedLevel);
			// What the scene's Awakes destroyed (duplicate singletons) is gone before the first frame's Start.
			DestroyDue();
		}

		// Sends a message to every enabled behaviour on an active object; the frame's own messages only
		// to those that have started.
		static void Each(string message, object arg = null, bool startedOnly = true)
		{
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour b in Behaviours(g))
						if (b.selfEnabled && (b.started || !startedOnly) && !b.destroyed && g.activeInHierarchy) Send(b, message, arg);
		}

		internal static void Broadcast(string message, object arg) { Each(message, arg, false); }

		internal static void Frame(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.frameCount++;
			foreach (Action a in later.ToList()) { later.Remove(a); a(); }
			foreach (GameObject g in Live())
				foreach (MonoBehaviour b in Behaviours(g))
					if (!b.started && b.awoken && b.selfEnabled && g.activeInHierarchy && !b.destroyed) { b.started = true; Send(b, "Start", null); }
			fixedAccumulator += Time.deltaTime;
			// No cap on catch-up steps: a long frame runs every fixed step it owes, where Unity
			// stops at Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixed = true;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				inFixed = false;
			}
			foreach (Action a in input.ToList()) { input.Remove(a); a(); }
			Each("Update");
			foreach (GameObject g in Live())
				foreach (MonoBehaviour b in Behaviours(g))
				{
					foreach (Coroutine c in b.coroutines.ToList())
						if (!c.done && !Waiting(c)) Advance(c);
					b.coroutines.RemoveAll(c => c.done);
					foreach (KeyValuePair<string, float> i in b.invokes.ToList())
						if (i.Value <= Time.time && b.invokes.Remove(i))
						{
							float rate;
							if (b.repeats.TryGetValue(i.Key, out rate)) b.invokes.Add(new KeyValuePair<string, float>(i.Key, Time.time + rate));
							if (!b.destroyed) Call(b, i.Key, null);
						}
				}
			Each("LateUpdate");
			Host.BeginGUI();
			Each("OnGUI");
			DestroyDue();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = null; pendingOp = null;
				LoadScene(level);
				if (op != null) op.isDone = true;
			}
			Input.EndFrame();
		}

		internal static void Reset()
		{
			foreach (GameObject g in Live().Where(g => g.transform.parent == null)) DestroyNow(g);
			objects.Clear();
			destroys.Clear();
			later.Clear();
			input.Clear();
			pendingLevel = null; pendingOp = null;
			fixedAccumulator = 0;
			Time.time = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			AudioListener.volume = 1;
			Input.Clear();
			Physics.Reset();
		}
	}
}

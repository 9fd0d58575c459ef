// Stand-in for the Unity editor's scenes and prefabs: helpers that build objects in code, set
// serialized fields by name and fill unset references the way a prefab's inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Build
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static GameObject Obj(string name, Transform parent = null, string tag = null)
		{
			GameObject g = new GameObject(name);
			if (tag != null) g.tag = tag;
			if (parent != null) g.transform.parent = parent;
			return g;
		}

		public static T Child<T>(Transform parent, string name, string tag = null) where T : Component
		{
			return Obj(name, parent, tag).AddComponent<T>();
		}

		// A button wired as an EZ GUI prefab wires it: the script and the method that a tap calls.
		public static T Wire<T>(T button, MonoBehaviour script, string method) where T : UIButton
		{
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
			return button;
		}

		public static UIButton Button(Transform parent, string name, MonoBehaviour script, string method)
		{
			return Wire(Child<UIButton>(parent, name), script, method);
		}

		// One button a method, each named after its method.
		public static void Buttons(Transform parent, MonoBehaviour script, params string[] methods)
		{
			foreach (string m in methods) Button(parent, "Btn_" + m, script, m);
		}

		public static FieldInfo Field(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			throw new MissingFieldException(name);
		}

		// Sets a serialized field by name, private ones too.
		public static T Set<T>(T target, string field, object value)
		{
			Field(target.GetType(), field).SetValue(target, value);
			return target;
		}

		public static object Get(object target, string field) { return Field(target.GetType(), field).GetValue(target); }

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
		}

		// Fills every unset serialized reference: a GameObject or component gets a child object of that
		// name carrying it, art gets a blank placeholder, a null array an empty one.
		public static T Fill<T>(T c, params string[] skip) where T : Component
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || skip.Contains(f.Name)) continue;
					object v = f.GetValue(c);
					if (v is UnityEngine.Object && (UnityEngine.Object)v != null) continue;
					if (f.FieldType.IsArray && v == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array a = (Array)v;
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) == null || (UnityEngine.Object)a.GetValue(i) == null) a.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, c.transform), i);
					}
					else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(c, Make(f.FieldType, f.Name, c.transform));
				}
			return c;
		}

		public static UnityEngine.Object Make(Type t, string name, Transform parent)
		{
			if (t == typeof(GameObject)) return Obj(name, parent);
			if (typeof(Component).IsAssignableFrom(t)) return t == typeof(Transform) ? Obj(name, parent).transform : Obj(name, parent).AddComponent(t);
			return Art(t, name);
		}

		// A blank placeholder for missing art: clips, textures, materials.
		public static UnityEngine.Object Art(Type t, string name)
		{
			if (t.IsAbstract || t == typeof(UnityEngine.Object)) t = typeof(Texture2D);
			UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
			o.name = name;
			return o;
		}
	}
}

// Stand-in for the Unity engine's cameras, audio, rendering, particles and animation: state only,
// no sound and no picture. Missing art (clips, textures, materials) is a blank placeholder object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Components hold plain state and time stamps. Audio and animation count as playing until
	/// Time.time passes the end time set at Play. Camera maps screen and world points from its
	/// transform and the screen size.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		/// <summary>
		/// Uses the whole screen, ignores rect and cannot be set. Unity's aspect follows the
		/// camera's pixel rect and can be assigned.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		// Half extents of the view at distance d: orthographic size, or the field of view's spread.
		Vector2 Half(float d)
		{
			float h = orthographic ? orthographicSize : d * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector2(h * aspect, h);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector2 half = Half(p.z);
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			return transform.position + transform.right * nx * half.x + transform.up * ny * half.y + transform.forward * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			Vector2 half = Half(l.z);
			return new Vector3((l.x / half.x + 1) / 2 * Screen.width, (l.y / half.y + 1) / 2 * Screen.height, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { name = "clip"; }
	}
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, minDistance = 1, maxDistance = 500, panLevel, spread, dopplerLevel;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		float endsAt = -1;
		/// <summary>
		/// With no clip, Play makes this true until Stop, while Unity does not play a source that
		/// has no clip.
		/// </summary>
		public bool isPlaying { get { return endsAt >= 0 && (loop || clip == null || clip.length <= 0 || Time.time < endsAt); } }
		public void Play() { endsAt = Time.time + (clip == null ? 0 : clip.length); time = 0; }
		/// <summary>
		/// The delay is ignored and playback counts from now, unlike Unity, which waits the given
		/// number of samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
		public void Stop() { endsAt = -1; }
		/// <summary>
		/// Acts as Stop in this stub. A later Play restarts at time 0, while Unity keeps the paused
		/// position.
		/// </summary>
		public void Pause() { endsAt = -1; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
	public class Texture : Object { public int width = 1, height = 1; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Shader shader;
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		/// <summary>
		/// Copies only color, texture, shader and name. Named properties, texture offset and scale
		/// are left at their defaults, while Unity copies them all.
		/// </summary>
		public Material(Material m) { color = m.color; mainTexture = m.mainTexture; shader = m.shader; name = m.name; }
		public Material(Shader s) { shader = s; }
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; props[n] = c; }
		public Color GetColor(string n) { object v; return n == "_Color" ? color : props.TryGetValue(n, out v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) ? (float)v : 0; }
		public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; props[n] = t; }
		public Texture GetTexture(string n) { object v; return n == "_MainTex" ? mainTexture : props.TryGetValue(n, out v) ? (Texture)v : null; }
		public void SetTextureOffset(string n, Vector2 o) { if (n == "_MainTex") mainTextureOffset = o; }
		public Vector2 GetTextureOffset(string n) { return mainTextureOffset; }
	}
	public class Renderer : Component
	{
		Material[] mats;
		public bool enabled = true, castShadows, receiveShadows;
		public Material material
		{
			get { if (mats == null || mats.Length == 0) mats = new[] { new Material() }; return mats[0]; }
			set { if (mats == null || mats.Length == 0) mats = new[] { value }; else mats[0] = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { if (mats == null) material.ToString(); return mats; } set { mats = value; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time; }
	public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public void SetVertexCount(int n) { } }
	public class Mesh : Object { public Bounds bounds; }
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1, range = 10; public LightType type; }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float emissionRate = 10, startSpeed = 5, startSize = 1, startLifetime = 5, duration = 5, playbackSpeed = 1;
		public Color startColor = Color.white;
		bool playing;
		public int particleCount { get; private set; }
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play() { playing = true; }
		public void Play(bool children) { Play(); }
		public void Stop() { playing = false; }
		public void Stop(bool children) { Stop(); }
		public void Pause() { playing = false; }
		public void Clear() { particleCount = 0; }
		public void Clear(bool children) { Clear(); }
		public void Emit(int count) { particleCount += count; }
		public bool IsAlive() { return playing || particleCount > 0; }
		public bool IsAlive(bool children) { return IsAlive(); }
		public void Simulate(float t) { }
	}
	public class ParticleEmitter : Component { public bool emit = true; public float minEmission, maxEmission; public void Emit() { } public void Emit(int n) { } public void ClearParticles() { } }
	public class ParticleAnimator : Component { public bool autodestruct; }
	public class ParticleRenderer : Renderer { }

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer, StopAll }
	public class AnimationClip : Object { public float length = 1; public WrapMode wrapMode; }
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight, normalizedTime;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0 : clip.length; } }
	}
	// Animation keeps which clip plays and for how long; it moves nothing.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string current;
		float endsAt;
		public AnimationState this[string n] { get { return State(n); } }
		AnimationState State(string n)
		{
			AnimationState s;
			if (!states.TryGetValue(n, out s))
				states[n] = s = new AnimationState { name = n, clip = clip != null && clip.name == n ? clip : new AnimationClip { name = n } };
			return s;
		}
		public void AddClip(AnimationClip c, string n) { State(n).clip = c; }
		public int GetClipCount() { return states.Count; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode m) { return Play(); }
		public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }
		public bool Play(string n, PlayMode m)
		{
			AnimationState s = State(n);
			current = n;
			s.enabled = true; s.time = 0;
			endsAt = Time.time + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
			return true;
		}
		public void CrossFade(string n) { Play(n); }
		public void CrossFade(string n, float t) { Play(n); }
		public void Stop() { current = null; }
		public void Stop(string n) { if (current == n) current = null; }
		public void Rewind() { }
		public void Sample() { }
		public bool isPlaying { get { return current != null && (State(current).wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop || Time.time < endsAt); } }
		public bool IsPlaying(string n) { return current == n && isPlaying; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}
}

// Stand-in for the Unity engine (UnityEngine): the built-in components (camera, renderers, colliders, animation, audio,
// particles, lights, text meshes) keep the values the game sets; nothing is rendered, played or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera mainCamera { get { return main; } }
		/// <summary>
		/// Unity's Camera.current is the camera now rendering and is null outside rendering; here
		/// it is always the main camera.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		/// <summary>
		/// aspect stays 16:9 whatever the screen size, where Unity derives it from the camera's
		/// pixel rect until it is set.
		/// </summary>
		public float depth, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, aspect = 16f / 9f;
		public bool orthographic;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		/// <summary>
		/// The camera's rect is ignored: pixel size and pixel rect are the whole screen, unlike in
		/// Unity.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public void Render() { }

		// An orthographic or perspective projection of the screen, as far as the game asks where things are on it.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			if (orthographic)
				return new Vector3(0.5f + l.x / (2f * orthographicSize * aspect), 0.5f + l.y / (2f * orthographicSize), l.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (l.z == 0f ? 1f : l.z);
			return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * hh * aspect, (v.y - 0.5f) * 2f * hh, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 from = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			Vector3 to = ScreenToWorldPoint(new Vector3(s.x, s.y, farClipPlane));
			return new Ray(from, to - from);
		}
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] m_materials = { new Material() };
		public bool enabled = true, castShadows, receiveShadows, isVisible = true;
		public int sortingOrder, lightmapIndex = -1;
		public Bounds bounds;
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		/// <summary>
		/// Unity's material getter gives the renderer its own copy; here material and
		/// sharedMaterial are the same object, so a change reaches every renderer sharing it.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
		public Transform rootBone;
		public bool updateWhenOffscreen;
	}
	public class LineRenderer : Renderer
	{
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}
	public class TrailRenderer : Renderer { public float time, startWidth, endWidth; }
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
		public Font font;
		public Color color = Color.white;
		public Vector2 pixelOffset;
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>
		/// A zero-size box at the transform position, not the world bounds of the collider's shape
		/// as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Looks only on this GameObject, where Unity also finds a Rigidbody on a parent.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1; }
	public class MeshCollider : Collider { public Mesh sharedMesh; }
	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public float mass = 1f;
		public void AddForce(Vector3 force) { }
	}
	public enum ForceMode { Force, Impulse }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	// Nothing is simulated: a ray hits only what the host has named as under the pointer (Physics.pointerTarget).
	public static class Physics
	{
		public static Collider pointerTarget;
		public const int DefaultRaycastLayers = -5;
		/// <summary>
		/// Unity's default overloads skip the Ignore Raycast layer (DefaultRaycastLayers); these
		/// pass -1, so every layer can be hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
		/// <summary>
		/// The distance limit is ignored, and the hit point is the collider's position with a zero
		/// normal rather than a point on its surface.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			Collider c = pointerTarget;
			if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
			hit.collider = c;
			hit.point = c.transform.position;
			hit.distance = Vector3.Distance(ray.origin, hit.point);
			return true;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, -1); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, -1); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			RaycastHit h;
			return Raycast(ray, out h, distance, layerMask) ? new[] { h } : new RaycastHit[0];
		}
		public static bool Linecast(Vector3 start, Vector3 end) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { hit = default(RaycastHit); return false; }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) { hit = default(RaycastHit); return false; }
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Unity returns -1 for an unknown name; here each new name gets the next layer from 8 up,
		/// so "Enemy" and then "Player" become 8 and 9.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(s_names, layerName);
			if (i >= 0) return i;
			i = Layers.IndexOf(layerName);
			if (i < 0) { Layers.Add(layerName); i = Layers.Count - 1; }
			return 8 + i;
		}
		public static string LayerToName(int layer) { return layer < 8 ? (layer < s_names.Length ? s_names[layer] : "") : layer - 8 < Layers.Count ? Layers[layer - 8] : ""; }
		static readonly List<string> Layers = new List<string>();
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class Motion : Object { }
	public class AnimationClip : Motion
	{
		public float length = 1f, frameRate = 30f;
		public WrapMode wrapMode;
		public void SetCurve(string path, Type type, string property, AnimationCurve curve) { }
		public void AddEvent(AnimationEvent e) { }
	}
	public class AnimationEvent { public string functionName; public float time; public string stringParameter; public int intParameter; }

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public WrapMode wrapMode;
		public float time, speed = 1f, weight, normalizedTime;
		public bool enabled;
		public int layer;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	// Plays nothing: it keeps the clips and which one is playing; a clip that doesn't loop ends after its length.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		[SerializeField] List<AnimationState> m_states = new List<AnimationState>();
		AnimationState m_playing;
		float m_started;

		public AnimationState this[string name] { get { return m_states.FirstOrDefault(s => s.name == name); } }
		public int GetClipCount() { return m_states.Count; }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
		public void AddClip(AnimationClip c, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState { clip = c, name = newName, wrapMode = c != null ? c.wrapMode : WrapMode.Default });
		}
		public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame) { AddClip(c, newName); }
		public void RemoveClip(string name) { m_states.RemoveAll(s => s.name == name); }
		public void RemoveClip(AnimationClip c) { m_states.RemoveAll(s => s.clip == c); }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public bool isPlaying { get { return Current() != null; } }
		public bool IsPlaying(string name) { AnimationState s = Current(); return s != null && s.name == name; }
		AnimationState Current()
		{
			if (m_playing == null) return null;
			WrapMode w = m_playing.wrapMode != WrapMode.Default ? m_playing.wrapMode : wrapMode;
			if ((w == WrapMode.Once || w == WrapMode.Default) && Time.time - m_started >= m_playing.length) m_playing = null;
			return m_playing;
		}
		public bool Play() { return clip != null ? Play(clip.name) : false; }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null && clip != null && clip.name == name) { AddClip(clip, name); s = this[name]; }
			if (s == null) return false;
			m_playing = s; m_started = Time.time; s.time = 0f; s.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		/// <summary>
		/// Nothing is queued: the clip starts at once and replaces the one playing, where Unity
		/// waits for that one to finish.
		/// </summary>
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState CrossFadeQueued(string name) { Play(name); return this[name]; }
		public void Blend(string name) { }
		public void Blend(string name, float weight) { }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing != null && m_playing.name == name) m_playing = null; }
		public void Rewind() { m_started = Time.time; }
		public void Sample() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		public int priority = 128;
		float m_started = -1f;
		public bool isPlaying { get { return m_started >= 0f && clip != null && (loop || Time.time - m_started < clip.length); } }
		public void Play() { m_started = Time.time; }
		/// <summary>
		/// The delay is ignored; Unity waits that many samples before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { m_started = -1f; }
		/// <summary>
		/// Pause works the same as Stop here: Unity keeps the position and resumes from it on the
		/// next Play, while this stub starts over.
		/// </summary>
		public void Pause() { m_started = -1f; }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, shadowStrength = 1f, range = 10f;
	}
	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance;
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float size, lifetime, startLifetime, rotation;
			public Color32 color;
		}
		public float duration = 5f, emissionRate = 10f, gravityModifier, startSize = 1f, startSpeed = 5f, startLifetime = 5f, playbackSpeed = 1f;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public Color startColor = Color.white;
		Particle[] m_particles = new Particle[0];
		bool m_playing;
		public bool isPlaying { get { return m_playing; } }
		public int particleCount { get { return m_particles.Length; } }
		public int GetParticles(Particle[] particles) { int n = Math.Min(particles.Length, m_particles.Length); Array.Copy(m_particles, particles, n); return n; }
		public void SetParticles(Particle[] particles, int size) { m_particles = particles.Take(size).ToArray(); }
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren) { m_playing = false; }
		public void Clear() { m_particles = new Particle[0]; }
		/// <summary>
		/// Adds no particles, unlike Unity, so particleCount changes only through SetParticles or
		/// Clear.
		/// </summary>
		public void Emit(int count) { }
		public void Simulate(float t) { }
	}

	public class Projector : Behaviour { public Material material; public float orthographicSize; }
}

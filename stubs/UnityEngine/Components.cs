// Stand-in of the Unity engine (not the engine itself): cameras and plain holders of what the game sets on
// renderers, materials, meshes, text, sound, animation and particles. Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }

		// Orthographic: viewport (0..1) maps to the camera's view box, z is the distance along its forward.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Transform t = transform;
			return t.position + t.right * ((v.x - 0.5f) * 2f * orthographicSize * aspect) + t.up * ((v.y - 0.5f) * 2f * orthographicSize) + t.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			return new Vector3(Vector3.Dot(d, t.right) / (2f * orthographicSize * aspect) + 0.5f, Vector3.Dot(d, t.up) / (2f * orthographicSize) + 0.5f, Vector3.Dot(d, t.forward));
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
		public Ray ViewportPointToRay(Vector3 v) { return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward); }
		public void SetReplacementShader(Shader s, string tag) { }
		public void ResetReplacementShader() { }
	}

	public class Texture : Object { public int width = 1, height = 1; public TextureWrapMode wrapMode; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
	}
	public enum TextureWrapMode { Repeat, Clamp }
	public class Font : Object { public Material material; }
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue;
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader s) { shader = s; }
		public Material(Material m) { CopyFrom(m); }
		void CopyFrom(Material m)
		{
			name = m.name; shader = m.shader; color = m.color; mainTexture = m.mainTexture;
			mainTextureOffset = m.mainTextureOffset; mainTextureScale = m.mainTextureScale; renderQueue = m.renderQueue;
			props = new Dictionary<string, object>(m.props);
		}
		public bool HasProperty(string p) { return p == "_Color" || p == "_MainTex" || props.ContainsKey(p); }
		public void SetColor(string p, Color c) { if (p == "_Color") color = c; else props[p] = c; }
		public Color GetColor(string p) { object v; return p == "_Color" ? color : props.TryGetValue(p, out v) ? (Color)v : Color.clear; }
		public void SetFloat(string p, float f) { props[p] = f; }
		public float GetFloat(string p) { object v; return props.TryGetValue(p, out v) ? (float)v : 0f; }
		public void SetTexture(string p, Texture t) { if (p == "_MainTex") mainTexture = t; else props[p] = t; }
		public Texture GetTexture(string p) { object v; return p == "_MainTex" ? mainTexture : props.TryGetValue(p, out v) ? (Texture)v : null; }
		public void SetTextureOffset(string p, Vector2 o) { if (p == "_MainTex") mainTextureOffset = o; else props[p + "_ST"] = o; }
		public Vector2 GetTextureOffset(string p) { object v; return p == "_MainTex" ? mainTextureOffset : props.TryGetValue(p + "_ST", out v) ? (Vector2)v : Vector2.zero; }
		public void SetTextureScale(string p, Vector2 s) { if (p == "_MainTex") mainTextureScale = s; else props[p + "_SC"] = s; }
	}

	public class Renderer : Component
	{
		bool on = true;
		Material shared = new Material((Shader)null);
		bool own;
		public bool enabled { get { return on; } set { on = value; } }
		public bool castShadows, receiveShadows;
		public int sortingOrder;
		/// <summary>Set by the host: whether a camera sees it.</summary>
		public bool isVisible = true;
		// As the engine does: the first read of material gives this renderer its own copy.
		public Material material
		{
			get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
			set { shared = value; own = true; }
		}
		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return new[] { shared }; } set { if (value.Length > 0) sharedMaterial = value[0]; } }
		public Bounds bounds
		{
			get
			{
				Collider c = GetComponent<Collider>();
				if (c != null) return c.bounds;
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds l = f != null && f.sharedMesh != null && f.sharedMesh.vertices.Length > 0 ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return new Bounds(transform.TransformPoint(l.center), Vector3.Scale(l.size, transform.lossyScale));
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public void SetPosition(int i, Vector3 p) { }
		public void SetVertexCount(int n) { }
		public void SetWidth(float a, float b) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
	}
	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh sharedMesh { get { return m; } set { m = value; } }
		public Mesh mesh { get { if (m == null) m = new Mesh(); return m; } set { m = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f, lineSpacing = 1f;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public FontStyle fontStyle;
	}
	public enum TextAlignment { Left, Center, Right }
	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material;
		public Vector2 pixelOffset;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
	}
	public class GUITexture : Behaviour { public Texture texture; public Rect pixelInset; public Color color; }

	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f, range = 10f; }

	public class AudioClip : Object { public float length = 1f; }
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, panLevel = 1f, pan;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume;
		bool playing;
		/// <summary>Every clip this source was asked to play, in order.</summary>
		public List<AudioClip> Played = new List<AudioClip>();
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; Played.Add(clip); }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { Played.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { Played.Add(c); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend, Additive }
	public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; public float frameRate = 30f; }
	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, weight, length = 1f;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationClip clip;
		public AnimationBlendMode blendMode;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}
	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		/// <summary>The state last asked to play.</summary>
		public string Playing;
		public AnimationState this[string n]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(n, out s)) states[n] = s = new AnimationState { name = n };
				return s;
			}
		}
		public bool isPlaying { get { return Playing != null; } }
		public bool IsPlaying(string n) { return Playing == n; }
		public bool Play() { Playing = clip != null ? clip.name : ""; return true; }
		public bool Play(string n) { Playing = n; this[n].enabled = true; this[n].time = 0; return true; }
		public bool Play(string n, PlayMode m) { return Play(n); }
		public void CrossFade(string n) { Play(n); }
		public void CrossFade(string n, float fade) { Play(n); }
		public void CrossFade(string n, float fade, PlayMode m) { Play(n); }
		public AnimationState PlayQueued(string n) { Play(n); return this[n]; }
		public void Blend(string n) { }
		public void Stop() { Playing = null; }
		public void Stop(string n) { if (Playing == n) Playing = null; }
		public void Sample() { }
		public void AddClip(AnimationClip c, string n) { this[n].clip = c; }
		public AnimationClip GetClip(string n) { return this[n].clip; }
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float emissionRate = 10f, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startDelay, playbackSpeed = 1f, duration = 5f, time, gravityModifier;
		public Color startColor = Color.white;
		public int particleCount, maxParticles = 1000;
		bool playing;
		float playedAt;
		// As the engine does: a system that does not loop stops once its duration and its particles' lifetime have passed.
		public bool isPlaying { get { return playing && (loop || Time.time < playedAt + duration + startLifetime); } }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { playing = true; playedAt = Time.time; }
		public void Play(bool children) { Play(); }
		public void Stop() { playing = false; }
		public void Stop(bool children) { Stop(); }
		public void Pause() { playing = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int n) { particleCount += n; }
		public void Simulate(float t) { }
	}
}

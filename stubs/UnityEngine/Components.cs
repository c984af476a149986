// Stand-in of the Unity engine (not the engine itself): cameras and plain holders of what the game sets on
// renderers, materials, meshes, text, sound, animation and particles. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, nearClipPlane = 0.3f;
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
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
		public void SetReplacementShader(Shader s, string tag) { }
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D() { }
	}
	public class Font : Object { }
	public class Shader : Object { }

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
		public void SetFloat(string p, float f) { props[p] = f; }
		public float GetFloat(string p) { object v; return props.TryGetValue(p, out v) ? (float)v : 0f; }
		public void SetTexture(string p, Texture t) { if (p == "_MainTex") mainTexture = t; else props[p] = t; }
	}

	public class Renderer : Component
	{
		bool on = true;
		Material shared = new Material((Shader)null);
		bool own;
		public bool enabled { get { return on; } set { on = value; } }
		/// <summary>Set by the host: whether a camera sees it.</summary>
		public bool isVisible = true;
		// As the engine does: the first read of material gives this renderer its own copy.
		public Material material
		{
			get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
			set { shared = value; own = true; }
		}
		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public void RecalculateBounds() { }
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
	}
	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { if (m == null) m = new Mesh(); return m; } set { m = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
	}
	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material;
		public int fontSize;
		public Color color = Color.white;
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		bool playing;
		/// <summary>Every clip this source was asked to play, in order.</summary>
		public List<AudioClip> Played = new List<AudioClip>();
		/// <summary>The volume scale of the last one-shot.</summary>
		public float ShotVolume;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; Played.Add(clip); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { Played.Add(c); ShotVolume = volumeScale; }
	}

	public class AnimationClip : Object { }
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		/// <summary>The state last asked to play.</summary>
		public string Playing;
		public bool isPlaying { get { return Playing != null; } }
		public bool Play() { Playing = clip != null ? clip.name : ""; return true; }
		public void Stop() { Playing = null; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true;
		public float emissionRate = 10f, startLifetime = 5f, duration = 5f;
		public int particleCount;
		bool playing;
		float playedAt;
		// As the engine does: a system that does not loop stops once its duration and its particles' lifetime have passed.
		public bool isPlaying { get { return playing && (loop || Time.time < playedAt + duration + startLifetime); } }
		public void Play() { playing = true; playedAt = Time.time; }
		public void Stop() { playing = false; }
		public void Emit(int n) { particleCount += n; }
	}
}

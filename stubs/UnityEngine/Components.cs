// Stand-in for the engine's built-in components and assets (UnityEngine). Nothing is drawn or heard:
// each keeps the values set on it, so the scripts and the tests can read them back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Art, sound and fonts are blank placeholders with a name.</summary>
	public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
	public class AudioClip : Object { public float length; public AudioClip() { } public AudioClip(string name) { this.name = name; } }
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
	public class Font : Object { }
	public class Material : Object { public Color color = Color.white; public Texture mainTexture; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1;
		public Font font;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
	}

	public class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth, endWidth;
		public bool useWorldSpace = true;
		public int positionCount
		{
			get { return positions.Count; }
			set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	/// <summary>Keeps its parameters and the last state played; no animation runs.</summary>
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string playedState;
		public float speed = 1;
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void Play(string stateName) { playedState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { playedState = stateName; }
	}

	public class Animation : Behaviour
	{
		public string playedClip;
		public bool isPlaying { get { return playedClip != null; } }
		public bool Play() { playedClip = string.Empty; return true; }
		public bool Play(string clip) { playedClip = clip; return true; }
		public void Stop() { playedClip = null; }
	}

	/// <summary>Keeps its clip, mute and volume, whether it plays, and the one-shot clips it was given.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float pitch = 1;
		private bool playing;
		private float startedAt;
		/// <summary>True from Play until the clip's length has passed.</summary>
		public bool isPlaying { get { return playing && clip != null && Time.time - startedAt < clip.length; } private set { playing = value; } }
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		/// <summary>Starts the clip; a disabled source stays silent, as the engine's does.</summary>
		public void Play() { if (!enabled) return; playing = true; startedAt = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic = true;
		public float aspect = 16f / 9f;
		public float fieldOfView = 60;
		public Color backgroundColor = Color.black;
		/// <summary>The active object tagged MainCamera.</summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
		public void ResetAspect() { aspect = (float)Screen.width / Screen.height; }
	}

	public class AudioListener : Behaviour { public static float volume = 1; public static bool pause; }

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }
	public class Rigidbody2D : Component { public Vector2 velocity; public float gravityScale = 1; public bool isKinematic; }
}

namespace UnityEngine
{
	public struct RaycastHit2D { public Collider2D collider; public Transform transform { get { return collider?.transform; } } }
}

// Only imported by the scripts; none of its members is called.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { }
}

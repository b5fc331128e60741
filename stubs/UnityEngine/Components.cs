// Stand-in for the engine's built-in components and assets (UnityEngine). Nothing is drawn or heard:
// each keeps the values set on it, so the scripts and the tests can read them back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Art and sound are blank placeholders with a name.</summary>
	public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
	public class AudioClip : Object { public float length; public AudioClip() { } public AudioClip(string name) { this.name = name; } }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();
		public Color startColor = Color.white, endColor = Color.white;
		public int positionCount
		{
			get { return positions.Count; }
			set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	/// <summary>Keeps its parameters and the last state played; no animation runs.</summary>
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string playedState;
		public float speed = 1;
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public void Play(string stateName) { playedState = stateName; }
	}

	/// <summary>Keeps its clip, mute and volume, whether it plays, and the one-shot clips it was given.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float pitch = 1;
		private bool playing;
		private float startedAt;
		/// <summary>True from Play until the clip's length has passed.</summary>
		public bool isPlaying { get { return playing && clip != null && Time.time - startedAt < clip.length; } private set { playing = value; } }
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		/// <summary>Starts the clip; a disabled source stays silent, as the engine's does.</summary>
		public void Play() { if (!enabled) return; playing = true; startedAt = Time.time; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9f;
		/// <summary>The active object tagged MainCamera.</summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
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

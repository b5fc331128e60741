// Stand-in for the game engine's player loop (UnityEngine), which is not rebuilt here. It keeps the
// scene's objects, calls the scripts' messages (Awake, OnEnable, Start, FixedUpdate, Update,
// OnDisable, OnDestroy), runs coroutines on a simulated clock, and applies destroys and level loads
// at the end of a frame. Engine is the host: the start example and the tests call it to advance
// frames, click objects and clear the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		private static readonly List<Component> asleep = new List<Component>();
		private static bool loading;

		/// <summary>Seconds of game time one frame takes at timeScale 1.</summary>
		public static float FrameTime = 0.02f;
		/// <summary>Addresses given to Application.OpenURL, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitCalled;

		/// <summary>Clears the scene, the clock and the records, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.destroyed = true;
			objects.Clear(); asleep.Clear(); coroutines.Clear(); Errors.Clear(); destroyQueue.Clear(); loads.Clear(); OpenedURLs.Clear();
			QuitCalled = false;
			FrameTime = 0.02f;
			Time.time = Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
			Application.loadedLevelName = string.Empty;
			Application.platform = RuntimePlatform.WindowsEditor;
			Application.persistentDataPath = null;
			Application.dataPath = null;
			Application.streamingAssetsPath = null;
			PlayerPrefs.Reload();
			TouchScreenKeyboard.Opened.Clear();
		}

		/// <summary>Loads a scene as the engine does: sets loadedLevelName, lets build create the scene's
		/// objects, then wakes their scripts in the order they were added (Awake, OnEnable).</summary>
		public static void LoadScene(string level, Action build)
		{
			Application.loadedLevelName = level;
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (Component c in asleep.ToList()) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
			asleep.Clear();
		}

		/// <summary>Makes an object and its children a prefab: an asset outside the scene, which only
		/// Instantiate copies (the copies are active scene objects).</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject o in Subtree(go)) o.asset = true;
			return go;
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, then the end of the frame.</summary>
		public static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
				if (Alive(b) && b.enabled) { b.started = true; Guard(b, "Start"); }
			if (Time.timeScale > 0) foreach (MonoBehaviour b in Running().ToList()) if (Alive(b) && b.enabled && b.started) Guard(b, "FixedUpdate");
			foreach (MonoBehaviour b in Running().ToList()) if (Alive(b) && b.enabled && b.started) Guard(b, "Update");
			foreach (Coroutine c in coroutines.ToList()) if (!(c.waitingOn is WaitForEndOfFrame) && Ready(c)) Step(c);
			foreach (Coroutine c in coroutines.ToList()) if (c.waitingOn is WaitForEndOfFrame) Step(c);
			EndOfFrame();
		}

		/// <summary>Exceptions thrown by scripts during frames and coroutines. As in the engine, each is
		/// recorded and the game goes on (a coroutine that threw ends).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		private static void Guard(MonoBehaviour b, string message)
		{
			try { b.Call(message); }
			catch (Exception e) { Errors.Add(e); }
		}

		public static void Frames(int count) { for (int n = 0; n < count; n++) Frame(); }

		/// <summary>Runs frames until the given seconds of frame time have passed (paused time counts too).</summary>
		public static void Run(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 0.001f)); }

		/// <summary>Clicks an object as a touch would: OnMouseDown then OnMouseUp on each of its scripts,
		/// only while it is active and has an enabled Collider or Collider2D. Returns whether it was hit.</summary>
		public static bool Click(GameObject go)
		{
			if (!go || !go.activeInHierarchy) return false;
			if (!go.components.Any(c => !c.destroyed && ((c is Collider2D c2 && c2.enabled) || (c is Collider c3 && c3.enabled)))) return false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (Alive(b)) b.Call("OnMouseDown");
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (Alive(b)) b.Call("OnMouseUp");
			return true;
		}
		public static bool Click(string path) { return Click(GameObject.Find(path)); }

		/// <summary>Calls OnApplicationQuit on every script, as the player does when it closes.</summary>
		public static void Quit() { foreach (MonoBehaviour b in Running().ToList()) b.Call("OnApplicationQuit"); }

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed && !o.asset); }
		private static IEnumerable<MonoBehaviour> Running()
		{
			return LiveObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken);
		}
		private static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || b.awoken || c.gameObject.asset) return;
			if (loading) { if (!asleep.Contains(b)) asleep.Add(b); return; }
			b.awoken = true;
			b.Call("Awake");
			if (b.enabled && Alive(b)) b.Call("OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			// A child that is inactive itself keeps its subtree out of the change.
			foreach (GameObject o in Subtree(go, true).ToList())
			{
				foreach (Component c in o.components.ToList())
				{
					if (!(c is MonoBehaviour b)) continue;
					if (active) { if (!b.awoken) Wake(b); else if (b.enabled) b.Call("OnEnable"); }
					else { if (b.awoken && b.enabled) b.Call("OnDisable"); StopCoroutines(r => r.Owner == b); }
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour b, bool enabled) { b.Call(enabled ? "OnEnable" : "OnDisable"); }

		private static IEnumerable<GameObject> Subtree(GameObject go, bool activeChildrenOnly = false)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				if (!activeChildrenOnly || t.gameObject.activeSelf)
					foreach (GameObject o in Subtree(t.gameObject, activeChildrenOnly)) yield return o;
		}

		internal static void QueueDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		private static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				foreach (GameObject o in Subtree(go).ToList())
				{
					foreach (Component c in o.components.ToList()) DestroyComponent(c, active && o.activeInHierarchy);
					o.destroyed = true;
				}
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Component c) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		private static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				StopCoroutines(r => r.Owner == b);
				if (active && b.enabled) b.Call("OnDisable");
				if (active) b.Call("OnDestroy");
			}
			c.destroyed = true;
		}

		private static void EndOfFrame()
		{
			foreach (var entry in destroyQueue.Where(e => e.Value <= Time.time).ToList()) { destroyQueue.Remove(entry); DestroyNow(entry.Key); }
			foreach (AsyncOperation load in loads.ToList())
			{
				loads.Remove(load);
				foreach (GameObject go in objects.Where(o => !o.destroyed && o.transform.parent == null && !o.keptOnLoad).ToList()) DestroyNow(go);
				objects.RemoveAll(o => o.destroyed);
				Application.loadedLevelName = load.scene;
				load.isDone = true;
				load.progress = 1;
			}
		}

		internal static AsyncOperation LoadLevel(string name)
		{
			var op = new AsyncOperation { scene = name, progress = 0.9f };
			loads.Add(op);
			return op;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { Owner = owner, Routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		private static bool Ready(Coroutine c)
		{
			switch (c.waitingOn)
			{
				case WaitForSeconds w: return Time.frameCount > c.yieldFrame && Time.time >= c.resumeAt;
				case Coroutine other: return other.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount > c.yieldFrame;
			}
		}

		private static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (!Alive(c.Owner)) { StopCoroutines(r => r == c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Errors.Add(e); StopCoroutines(r => r == c); return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						// A coroutine waiting on this one goes on at once, in the same frame.
						c.done = true;
						coroutines.Remove(c);
						foreach (Coroutine parent in coroutines.Where(p => p.waitingOn == c).ToList()) Step(parent);
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingOn = current;
				c.yieldFrame = Time.frameCount;
				if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		/// <summary>Copies an object with its children and its components' field values, as Instantiate does.</summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				CopyFields(pair.Key, pair.Value, map);
			if (copy.activeInHierarchy) foreach (GameObject o in Subtree(copy).ToList()) if (o.activeInHierarchy) foreach (Component c in o.components.ToList()) Wake(c);
			return original is GameObject ? copy : (Object)map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.activeSelf_ = source.activeSelf_;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = engineType || (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0);
					if (!serialized || f.Name.Contains("awoken") || f.Name.Contains("started")) continue;
					object value = f.GetValue(from);
					if (value is System.Array array && array.GetType().GetElementType() != null)
					{
						var copy = (System.Array)array.Clone();
						for (int i = 0; i < copy.Length; i++) { object e = copy.GetValue(i); if (e != null && map.TryGetValue(e, out object m)) copy.SetValue(m, i); }
						value = copy;
					}
					else if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
					f.SetValue(to, value);
				}
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal int yieldFrame;
		internal float resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}
}

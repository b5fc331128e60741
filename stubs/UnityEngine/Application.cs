// Stand-in for the engine's application services (UnityEngine): level loading, paths, platform,
// screen, PlayerPrefs kept in a file, WWW downloads and the on-screen keyboard. Quit and OpenURL are
// recorded in Engine; nothing is opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, Android }
	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Application
	{
		/// <summary>The scene now loaded; the host sets it for the scene it builds.</summary>
		public static string loadedLevelName = string.Empty;
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static bool runInBackground;
		private static string persistent, data, streaming;

		public static string persistentDataPath
		{
			get { return persistent ?? Path.Combine(Path.GetTempPath(), "SharpBrain", "persistent"); }
			set { persistent = value; }
		}
		public static string dataPath { get { return data ?? AppContext.BaseDirectory; } set { data = value; } }
		/// <summary>The streaming assets shipped with the game, copied beside the program.</summary>
		public static string streamingAssetsPath { get { return streaming ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } set { streaming = value; } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(name); }
		public static void Quit() { Engine.QuitCalled = true; Engine.Quit(); }
		public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); }
	}

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout;
	}

	/// <summary>Integer preferences kept in a file under persistentDataPath, one "key\tvalue" a line.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;
		private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { values = null; }
		private static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2))
						values[Uri.UnescapeDataString(p[0])] = int.Parse(p[1]);
				return values;
			}
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + p.Value));
		}
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
	}

	/// <summary>A download: http and https through HttpClient, file paths and file://, and
	/// jar:file://&lt;apk&gt;!/assets/&lt;name&gt; read from that zip. Other schemes end in an error.</summary>
	public class WWW
	{
		private static readonly HttpClient http = new HttpClient();
		private readonly Task<byte[]> task;
		public WWW(string url)
		{
			// Local files, and schemes that can't be opened, are done at once; web downloads go on meanwhile.
			task = url.StartsWith("http://") || url.StartsWith("https://") ? Task.Run(() => Fetch(url)) : Fetch(url);
		}

		private async Task<byte[]> Fetch(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://")) return await Download(url);
			if (url.StartsWith("jar:file://"))
			{
				string[] parts = url.Substring("jar:file://".Length).Split(new[] { "!/" }, 2, StringSplitOptions.None);
				using (ZipArchive zip = ZipFile.OpenRead(parts[0]))
				using (var s = new MemoryStream())
				{
					ZipArchiveEntry entry = zip.GetEntry(parts[1]) ?? throw new FileNotFoundException(parts[1]);
					using (Stream e = entry.Open()) e.CopyTo(s);
					return s.ToArray();
				}
			}
			if (url.StartsWith("file://")) return File.ReadAllBytes(new Uri(url).LocalPath);
			if (!url.Contains("://")) return File.ReadAllBytes(url);
			throw new NotSupportedException("Unsupported URL scheme: " + url);
		}

		// The bytes received so far and the whole length, for progress.
		private long received, length;

		private async Task<byte[]> Download(string url)
		{
			using (HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
			{
				response.EnsureSuccessStatusCode();
				length = response.Content.Headers.ContentLength ?? 0;
				using (Stream body = await response.Content.ReadAsStreamAsync())
				using (var data = new MemoryStream())
				{
					var buffer = new byte[81920];
					for (int n; (n = await body.ReadAsync(buffer, 0, buffer.Length)) > 0; received += n) data.Write(buffer, 0, n);
					return data.ToArray();
				}
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1 : length > 0 ? (float)received / length : 0; } }
		public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		/// <summary>The texts the keyboard was opened with, in order.</summary>
		public static readonly List<string> Opened = new List<string>();
		public string text;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { Opened.Add(text); return new TouchScreenKeyboard { text = text }; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
	}
}

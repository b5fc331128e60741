using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine with its own persistent folder, and helpers that create the
/// objects a scene's scripts look up, as the engine does when it loads a scene.
/// </summary>
public abstract class Scene : IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "SharpBrainTests", Guid.NewGuid().ToString("N"));
	private readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	protected Scene()
	{
		Engine.Reset();
		Application.persistentDataPath = dir;
		PLevels.training = false;
		ForgetDatabase();
	}

	/// <summary>Drops SharpBrain_DB's shared connection, as a restart of the game does.</summary>
	protected static void ForgetDatabase()
	{
		typeof(SharpBrain_DB).GetField("conn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
	}

	public void Dispose()
	{
		Engine.Reset();
		ForgetDatabase();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	/// <summary>Starts the player afresh, as a new run with no saved preferences.</summary>
	protected void Restart()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(dir, Guid.NewGuid().ToString("N"));
	}

	/// <summary>Creates the object at path ("A/B/C"), with its missing parents, and adds components.</summary>
	protected GameObject Make(string path, params Type[] components)
	{
		GameObject go = null;
		string sofar = null;
		foreach (string part in path.Split('/'))
		{
			sofar = sofar == null ? part : sofar + "/" + part;
			if (!made.TryGetValue(sofar, out GameObject next) || !next)
			{
				next = new GameObject(part);
				if (go != null) next.transform.SetParent(go.transform, false);
				made[sofar] = next;
			}
			go = next;
		}
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected T Make<T>(string path, params Type[] more) where T : Component
	{
		return (T)Make(path, more.Prepend(typeof(T)).ToArray()).GetComponent(typeof(T));
	}

	protected static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

	protected static Sprite[] Sprites(int n, string prefix = "sprite") { return Enumerable.Range(0, n).Select(i => new Sprite(prefix + i)).ToArray(); }
	protected static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(i => new AudioClip("clip" + i)).ToArray(); }

	/// <summary>The camera tagged MainCamera with its AudioSource, found by every scene.</summary>
	protected GameObject MainCamera()
	{
		GameObject cam = Make("Main Camera", typeof(UnityEngine.Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		return cam;
	}

	/// <summary>The persistent level runner, with its timer text and background.</summary>
	protected PLevels Runner()
	{
		Make("pLevels/Time", typeof(TextMesh), typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
		Make("pLevels/BG", typeof(SpriteRenderer));
		var p = Make<PLevels>("pLevels");
		p.levelsTiming = 60;
		p.lvlsScore = new int[5];
		p.wrongAnswer = Clips(2);
		p.correctAnswer = new AudioClip("correct");
		return p;
	}

	/// <summary>Goes from the menu into a level scene: pLevels is kept, and the scene holds the camera,
	/// the playing blocker, the Correct and Incorrect feedback and what build adds.</summary>
	protected void Level(string name, Action build)
	{
		MainMenu();
		Application.LoadLevel(name);
		Engine.Frame();
		Engine.LoadScene(name, () =>
		{
			MainCamera();
			Make("Music_Sound", typeof(AudioSource));
			Make("PlayingBlocker", typeof(BoxCollider2D));
			Make("Correct", typeof(Animator));
			foreach (string degree in new[] { "Quick", "Slow", "VerySlow", "OK" }) Make("Correct/" + degree, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
			Make("Incorrect", typeof(Animator));
			Completed();
			build();
		});
	}

	/// <summary>The level-completed panel, which renames itself GameCompleted.</summary>
	protected void Completed()
	{
		GameObject panel = Make("GameCompletedPanel", typeof(GameCompleted), typeof(Animator), typeof(BoxCollider2D));
		panel.tag = "GameCompleted";
		panel.GetComponent<GameCompleted>().letGo = Clips(2);
		Make("GameCompletedPanel/Ads").SetActive(false);
	}

	/// <summary>A tappable answer: sprite, collider and script, with the BG that flashes on a tap.</summary>
	protected GameObject Choice(string path, Type script)
	{
		Make(path + "/BG", typeof(SpriteRenderer));
		return Make(path, typeof(SpriteRenderer), typeof(BoxCollider2D), script);
	}

	/// <summary>Plays the game's tutorial until it has answered right by itself.</summary>
	protected static void AnswersByItself()
	{
		var pLevels = Get<PLevels>("pLevels");
		RunUntil(() => Heard(pLevels.correctAnswer));
	}

	/// <summary>The tutorial overlay of a level, whose Awake puts the level's game in tutorial mode.</summary>
	protected void Tutorial()
	{
		Make("Tutorials", typeof(Tutorials), typeof(AudioSource));
		Make("Tutorials/TheTuto").SetActive(false);
		Make("MenuSlider");
		Make("Subject_Ar/Subject", typeof(TextMesh), typeof(MeshRenderer));
		Make("Subject_Ar/Subject_BG", typeof(SpriteRenderer));
	}

	/// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
	protected static void RunUntil(Func<bool> condition, float seconds = 30)
	{
		for (float t = 0; !condition(); t += Engine.FrameTime)
		{
			Assert.True(t < seconds, "the condition did not come true in " + seconds + " s; " + string.Join("\n", Engine.Errors));
			Engine.Frame();
		}
	}

	protected static int Score { get { var p = Get<PLevels>("pLevels"); return p.lvlsScore[p.currentLevel]; } }
	protected static bool Blocked { get { return Get<Collider2D>("PlayingBlocker").enabled; } }
	/// <summary>Whether the level's countdown shows, as it does once the game has called SetTimer.</summary>
	protected static bool Timing { get { return Get<MeshRenderer>("pLevels/Time").enabled; } }
	protected static bool Heard(AudioClip clip) { return Get<AudioSource>("Main Camera").oneShots.Contains(clip); }

	/// <summary>The twenty levels, four for each category in the order Logic, Visual, Focus, Math, Memory.</summary>
	protected static readonly string[] Levels = {
		"Balance", "MagicRule", "Reflection", "CorrectPath",
		"Fading", "LargestObject", "Mosaic", "Colors",
		"Distance", "Expression", "FastService", "Ascending",
		"Arithmetic", "ArithProgression", "Numbers", "TheBiggest",
		"Arrows", "Sequence", "MissingTile", "Order" };
	protected static readonly string[] Categories = { "Logic", "Visual", "Focus", "Math", "Memory" };
	protected static int Target(int level) { return 20 + level; }

	/// <summary>The loading screen that PLevels.LoadScene animates.</summary>
	protected void Loading()
	{
		Make("Loading", typeof(Animator));
		Make("Loading/Border", typeof(SpriteRenderer));
		Make("Loading/Text", typeof(TextMesh));
	}

	/// <summary>The SharpBrain_Main menu: its buttons, the training panels of the five categories, the
	/// level runner, the loading screen and the camera.</summary>
	protected void MainMenu()
	{
		Engine.LoadScene("SharpBrain_Main", () =>
		{
			MainCamera();
			Loading();
			Make("Music_Sound", typeof(AudioSource));
			Make("Training_Scene", typeof(Animator));
			Make("Training_Scene/Stars/Txt", typeof(TextMesh));
			Make("SpecialTests_Scene", typeof(Animator));
			Make("Buttons", typeof(Animator));
			var complete = Make<SB_MainMenuButtons>("Buttons/CompleteTest", typeof(SpriteRenderer), typeof(BoxCollider2D));
			complete.levelsNames = Levels;
			complete.lvlsTargetedScore = new int[20];
			complete.lvlsScoreInc = new int[20];
			for (int i = 0; i < 20; i++) { complete.lvlsTargetedScore[i] = Target(i); complete.lvlsScoreInc[i] = 5; }
			var unlocked = new Sprite("unlocked");
			foreach (string b in new[] { "Training", "SpecialTests", "Charts" })
				Make<SB_MainMenuButtons>("Buttons/" + b, typeof(SpriteRenderer), typeof(BoxCollider2D)).icon_unlocked = unlocked;
			Make("Exit/Screen_Exit", typeof(BoxCollider2D));
			Make<SB_MainMenuButtons>("Exit", typeof(SpriteRenderer), typeof(BoxCollider2D));
			foreach (string b in new[] { "Settings/Reset", "Settings/Reset/Confirmation/Reset_Yes", "Settings/Reset/Confirmation/Reset_No", "Settings/OpenAll", "Settings/GoBack", "Instructions/ShowInstNextTime_No" })
				Make<SB_MainMenuButtons>(b, typeof(BoxCollider2D)).icon_locked = new Sprite("locked");
			foreach (string b in new[] { "Settings/Reset", "Settings/Reset/Confirmation/Reset_Yes", "Settings/Reset/Confirmation/Reset_No" })
				Make(b + "/MenuButtonHeader_Back", typeof(SpriteRenderer));
			Make("Settings/Reset/Confirmation", typeof(Animator));
			Make("Instructions", typeof(Animator));
			var scenes = new Animator[5];
			for (int c = 0; c < 5; c++)
			{
				scenes[c] = Make<Animator>(Categories[c] + "_Scene");
				for (int b = 0; b < 4; b++)
				{
					string button = Categories[c] + "_Scene/Button" + (b + 1) + "/" + Levels[c * 4 + b];
					Make(button, typeof(Training_Buttons), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false;
					Make(button + "/Locked", typeof(SpriteRenderer));
					Make(button + "/Locked/TargetedStars/Txt", typeof(TextMesh));
				}
			}
			foreach (string c in Categories) Make("Training/" + c, typeof(Training_Buttons), typeof(BoxCollider2D));
			foreach (Training_Buttons t in UnityEngine.Object.FindObjectsOfType(typeof(Training_Buttons)))
			{
				t.scenes = scenes;
				t.loadingBorders = Sprites(5, "border");
			}
			Runner();
		});
	}
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ArabicSupport;
using UnityEngine;
using Xunit;

/// <summary>The app menu, logos, expansion download, intro, speech bubbles, charts, instructions and small screen scripts.</summary>
public class ScreensTests : Scene
{
	/// <summary>
	/// The app menu keeps its state in the Scene animator's Animate integer.
	/// </summary>
	private static int Animate { get { return Get<Animator>("Scene").GetInteger("Animate"); } }

	private void AppMenu()
	{
		// Each button carries a Scenes script, so any of them can be clicked to drive that
		// animator.
		Engine.LoadScene("Main", () =>
		{
			MainCamera();
			Loading();
			Make("Scene", typeof(Animator));
			Make("ComingSoon", typeof(Animator));
			foreach (string b in new[] { "Kids", "Brain", "G.K", "Kids_GoBack", "Brain_GoBack", "G.K_GoBack", "Brain_SharpBrain", "G.K_Wordock", "Kids_AR" })
				Make(b, typeof(Scenes), typeof(SpriteRenderer), typeof(BoxCollider2D));
		});
		Engine.Frame();
	}

	[Fact]
	public void App_menu_opens_each_category_goes_back_and_loads_the_games()
	{
		AppMenu();
		Assert.Equal(1, Animate);
		// A category click sets Animate to 2 at once and to the category's state after 0.5 s. Its
		// GoBack then gives ten times that state, for example Brain 4 → 40.
		foreach (var (button, state) in new[] { ("Kids", 3), ("Brain", 4), ("G.K", 5) })
		{
			Engine.Click(button);
			Engine.Run(0.2f);
			Assert.Equal(2, Animate);
			Engine.Run(0.5f);
			Assert.Equal(state, Animate);
			Engine.Click(button + "_GoBack");
			Engine.Run(0.2f);
			Assert.Equal(state * 10, Animate);
		}
		Engine.Click("Brain_SharpBrain");
		Engine.Run(1);
		// Entering SharpBrain turns its intro on for the next menu load.
		Assert.Equal(1, SPlayerPrefs.GetInt("SharpBrain_ShowIntro"));
		Assert.Equal("SharpBrain_Main", Application.loadedLevelName);

		foreach (var (button, scene) in new[] { ("G.K_Wordock", "Wordock_Main"), ("Kids_AR", "AR_Animals_Main") })
		{
			AppMenu();
			Engine.Click(button);
			Engine.Run(0.3f);
			// These games show the loading screen first and load their scene about a second later.
			Assert.Equal(1, Get<Animator>("Loading").GetInteger("Show"));
			Engine.Run(1);
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void Logo_shows_the_play_sound_screen_after_its_animation()
	{
		Engine.LoadScene("Logo", () =>
		{
			var logo = Make<Logo>("Logo", typeof(Animator));
			logo.screenPlaySound = Make("ScreenPlaySound");
			logo.screenPlaySound.SetActive(false);
		});
		// Find skips inactive objects, so the play-sound screen is still hidden at 7 s and appears
		// by 7.2 s, once the logo is gone.
		Engine.Run(7);
		Assert.Null(GameObject.Find("ScreenPlaySound"));
		Engine.Run(0.2f);
		Assert.True(GameObject.Find("ScreenPlaySound"));
		Assert.Null(GameObject.Find("Logo"));
		// −1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Assert.Equal(-1, Screen.sleepTimeout);
	}

	private void FlashScene()
	{
		MainCamera();
		// The logo parts start fully transparent, so a later test can see them reach full alpha.
		Make("Logo/Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		Make("Logo/Text", typeof(TextMesh)).GetComponent<TextMesh>().color = new Color(1, 1, 1, 0);
		Make("Ball");
		var flash = Make<Logo_JS>("TheFlash");
		Make("TheFlash/Lightning");
		// Ball becomes the prefab for the lightning ball. timeScale 0.3 and loopCount 2 are the
		// values the sweep test looks for.
		flash.lightningBall = Engine.Prefab(GameObject.Find("Ball")).transform;
		flash.goToScene = "Main";
		flash.speed = 20; flash.div = 4; flash.loopCount = 2;
		flash.timeScale = 0.3f; flash.slowMotionDist = 3;
		flash.borders = new Vector2(10, -10);
		flash.logoShowSpeedFactor = 1; flash.showEffAfterAlpha = 0.5f;
		flash.finalEffects = new[] { Make("Effects/Explosion") };
		flash.finalEffects[0].SetActive(false);
	}

	[Fact]
	public void The_lightning_sweeps_slows_down_shows_the_logo_and_loads_its_scene()
	{
		Engine.LoadScene("Logo", FlashScene);
		int turns = 0;
		bool slowed = false;
		float x = 0, dx = -1;
		RunUntil(() =>
		{
			if (!GameObject.Find("TheFlash")) return true;
			float now = Get<Transform>("TheFlash").position.x;
			// A turn is counted whenever x rises after a fall. dx starts at −1, so a rise on the
			// very first moves also counts.
			if (dx < 0 && now > x) turns++;
			if (now != x) dx = now - x;
			x = now;
			slowed |= Time.timeScale == 0.3f;
			return false;
		});
		// Two turns match loopCount 2, and the time scale must be back to 1 once the scene has
		// changed.
		Assert.Equal(2, turns);
		Assert.True(slowed);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void With_an_expansion_loader_the_logo_waits_for_the_scenes()
	{
		// A LoadFromOBB object makes the logo hold after its effects until scenesLoaded is set.
		Engine.LoadScene("Logo", () => { FlashScene(); Make("LoadFromOBB"); });
		RunUntil(() => GameObject.Find("Effects/Explosion"));
		Engine.Run(5);
		// The alpha is compared to one decimal place.
		Assert.Equal(1f, Get<SpriteRenderer>("Logo/Sprite").color.a, 1);
		Assert.Equal("Logo", Application.loadedLevelName);
		Get<Logo_JS>("TheFlash").scenesLoaded = true;
		Engine.Run(0.1f);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void The_expansion_file_is_downloaded_then_the_QCAR_files_are_copied()
	{
		string here = Directory.GetCurrentDirectory();
		string work = Path.Combine(Application.persistentDataPath, "work");
		Directory.CreateDirectory(Path.Combine(work, "assets", "QCAR"));
		string[] qcar = { "Animals_AR.dat", "Animals_AR.xml", "Chimie.dat", "Chimie.xml", "unity.txt" };
		foreach (string f in qcar) File.WriteAllText(Path.Combine(work, "assets", "QCAR", f), f);
		var listener = new HttpListener();
		// The port is chosen at random between 20000 and 59999.
		int port = new System.Random().Next(20000, 60000);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (HttpListenerException) { return; }
				// The server sends 100000 zero bytes only for the expansion file's path and
				// answers 404 for any other path.
				byte[] body = c.Request.Url.AbsolutePath == "/assets/main.7.com.example.brain.obb" ? new byte[100000] : null;
				c.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		try
		{
			// The loader writes to the relative sdcard path, so the working directory is moved
			// into the temporary folder and restored in finally.
			Directory.SetCurrentDirectory(work);
			Application.platform = RuntimePlatform.Android;
			Application.streamingAssetsPath = Path.Combine(work, "assets");
			// Reloads the Logo scene with a fresh loader aimed at the given address on the local
			// server. It returns the loader's TextMesh, where progress and messages appear.
			TextMesh Start(string address)
			{
				Application.LoadLevel("Logo");
				Engine.Frame();
				Engine.LoadScene("Logo", () =>
				{
					FlashScene();
					var loader = Make<LoadFromOBB>("LoadFromOBB", typeof(TextMesh));
					loader.packageName = "com.example.brain";
					loader.bundleID = "7";
					loader.downloadURL = "http://127.0.0.1:" + port + address;
				});
				Engine.Frame();
				return Get<TextMesh>("LoadFromOBB");
			}

			// The download runs in real time, beside the simulated clock.
			void RunUntilDone(Func<bool> condition)
			{
				// Polls frames every 2 ms of wall time and fails after 20 s, reporting the
				// engine's errors.
				for (var watch = System.Diagnostics.Stopwatch.StartNew(); !condition(); System.Threading.Thread.Sleep(2))
				{
					Assert.True(watch.ElapsedMilliseconds < 20000, string.Join("\n", Engine.Errors));
					Engine.Frame();
				}
			}

			// A wrong folder yields a 404 message and leaves no file on disk.
			TextMesh progress = Start("/missing/");
			RunUntilDone(() => progress.text.Contains("404"));
			Assert.False(File.Exists("sdcard/Android/obb/com.example.brain/main.7.com.example.brain.obb"));

			progress = Start("/assets/");
			// The progress text starts with %. The Obb preference reaching 1 marks the end of the
			// download, and the file must then hold the full 100000 bytes.
			Assert.StartsWith("%", progress.text);
			RunUntilDone(() => SPlayerPrefs.GetInt("Obb") == 1);
			Assert.Equal(ArabicFixer.Fix("انتهت عملية التحميل، من فضلك قم بإعادة تشغيل التطبيقة.", false, false), progress.text);
			Assert.Equal(100000, new FileInfo("sdcard/Android/obb/com.example.brain/main.7.com.example.brain.obb").Length);

			// Clearing Obb while the file is already present gives a different message and no new
			// download.
			SPlayerPrefs.SetInt("Obb", 0);
			progress = Start("/assets/");
			Assert.Equal(ArabicFixer.Fix("انتهت عملية شحن الملفات المحملة، من فضلك قم بإعادة تشغيل التطبيقة.", false, false), progress.text);

			// The next start copies the QCAR files from streaming assets into
			// persistentDataPath/QCAR and lets the logo carry on.
			progress = Start("/assets/");
			RunUntilDone(() => Get<Logo_JS>("TheFlash").scenesLoaded);
			Assert.Equal(ArabicFixer.Fix("كل شيء تمام، سيتم تشغيل التطبيقة عاديا", false, false), progress.text);
			foreach (string f in qcar) Assert.Equal(f, File.ReadAllText(Path.Combine(Application.persistentDataPath, "QCAR", f)));
		}
		finally
		{
			Directory.SetCurrentDirectory(here);
			listener.Stop();
		}
	}

	private void IntroScene()
	{
		Application.LoadLevel("SharpBrain_Main");
		Engine.Frame();
		Engine.LoadScene("SharpBrain_Main", () =>
		{
			MainCamera();
			Make("Music_Sound", typeof(AudioSource));
			Make("Instructions", typeof(Animator));
			Make("DoYouKnow", typeof(Animator));
			// The texts are given raw, and the intro writes them back through ArabicFixer as it
			// shows each one.
			Make("IntroScreen/Intro/Text1", typeof(TextMesh)).GetComponent<TextMesh>().text = "\u0645\u0631\u062D\u0628\u0627";
			Make("IntroScreen/Intro/Text2", typeof(TextMesh)).GetComponent<TextMesh>().text = "\u0628\u064A\u062A";
			Make("IntroScreen/Intro/BG", typeof(SpriteRenderer));
			Make("IntroScreen/Intro", typeof(LogoIntro), typeof(BoxCollider2D));
			Make("IntroScreen/Start", typeof(LogoIntro), typeof(SpriteRenderer), typeof(BoxCollider2D));
		});
	}

	[Fact]
	public void The_intro_fades_its_texts_one_by_one_then_hides_and_starts_the_music()
	{
		IntroScene();
		// Both texts start empty and the music starts off. At 0.5 s Text1 is shown partway through
		// its fade while Text2 still waits.
		Assert.Equal(string.Empty, Get<TextMesh>("IntroScreen/Intro/Text1").text);
		Assert.False(Get<AudioSource>("Music_Sound").enabled);
		Engine.Run(0.5f);
		Assert.Equal(ArabicFixer.Fix("\u0645\u0631\u062D\u0628\u0627", false, false), Get<TextMesh>("IntroScreen/Intro/Text1").text);
		Assert.InRange(Get<TextMesh>("IntroScreen/Intro/Text1").color.a, 0.1f, 0.9f);
		Assert.Equal(string.Empty, Get<TextMesh>("IntroScreen/Intro/Text2").text);
		RunUntil(() => Get<TextMesh>("IntroScreen/Intro/Text2").text != string.Empty);
		Assert.Equal("\uFE96\uFEF4\uFE91", Get<TextMesh>("IntroScreen/Intro/Text2").text);
		// Once the intro object is gone, the music must be on.
		RunUntil(() => !GameObject.Find("IntroScreen/Intro"));
		Assert.True(Get<AudioSource>("Music_Sound").enabled);
	}

	[Fact]
	public void A_tap_skips_the_intro_and_Start_opens_the_instructions_or_the_tip()
	{
		IntroScene();
		Engine.Run(0.5f);
		// A tap at 0.5 s removes the intro within 0.6 s and starts the music.
		Engine.Click("IntroScreen/Intro");
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("IntroScreen/Intro"));
		Assert.True(Get<AudioSource>("Music_Sound").enabled);

		// By default Start opens Instructions. With SharpBrain_ShowInstNextTime at 0 it opens
		// DoYouKnow instead, and in both cases the other panel is no longer found.
		Engine.Click("IntroScreen/Start");
		Engine.Run(0.2f);
		Assert.Equal(1, Get<Animator>("Instructions").GetInteger("Show"));
		Assert.Null(GameObject.Find("DoYouKnow"));
		Assert.Null(GameObject.Find("IntroScreen"));

		SPlayerPrefs.SetInt("SharpBrain_ShowInstNextTime", 0);
		IntroScene();
		Engine.Click("IntroScreen/Start");
		Engine.Run(0.2f);
		Assert.Equal(1, Get<Animator>("DoYouKnow").GetInteger("Show"));
		Assert.Null(GameObject.Find("Instructions"));

		// With SharpBrain_ShowIntro at 0, none of the three panels is found right after loading.
		SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 0);
		IntroScene();
		Assert.Null(GameObject.Find("IntroScreen"));
		Assert.Null(GameObject.Find("Instructions"));
		Assert.Null(GameObject.Find("DoYouKnow"));
	}
}

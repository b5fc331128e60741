/*
 * Drives the game's button, music, sharing and popup scripts through the simulated engine. Each
 * test builds a scene from named objects with Make, loads it with Level or Engine.LoadScene,
 * clicks objects by path with Engine.Click and advances time with Engine.Frame or Engine.Run. It
 * then checks the time scale, audio mute and playing states, stored preferences, animator
 * integers, opened URLs and the loaded scene name. The Button and Hud helpers put a sprite
 * renderer and a box collider beside each script. Several tests repeat the same steps for two
 * script variants and call Restart between passes. Preferences are written before a scene's first
 * frame, so the scripts see them when they set themselves up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>In-level buttons, play buttons, slide menu, music, store and share buttons, game over and the video popup.</summary>
public class ButtonsTests : Scene
{
	/// <summary>
	/// The sprites carry the names "on", "off", "play" and "pause", so an assertion can tell which
	/// one a button shows, e.g. "off" on MusicOff after the music is muted.
	/// </summary>
	private static readonly Sprite On = new Sprite("on"), Off = new Sprite("off"), PlaySprite = new Sprite("play"), PauseSprite = new Sprite("pause");

	/// <summary>
	/// Casts the component returned by Button, so scene setups can use the script's fields
	/// directly.
	/// </summary>
	private static T Button<T>(GameObject go) where T : Component { return (T)Button(go, typeof(T)); }
	/// <summary>
	/// The collider gives Engine.Click something to hit, and the renderer is there for scripts that
	/// swap sprites; the script type is added last and returned.
	/// </summary>
	private static Component Button(GameObject go, System.Type script)
	{
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent(script);
	}

	/// <summary>
	/// Every HUD button gets the same script type, and each click in the tests produces a different
	/// action depending on which object was clicked.
	/// </summary>
	private void Hud(System.Type script)
	{
		// Pausing enables this collider and playing disables it again.
		Make("HUD/PlayingBlocker", typeof(BoxCollider2D));
		foreach (string b in new[] { "Pause", "SoundOn", "MusicOn", "GoToMain", "Restart", "Ooops", "GameRules" })
		{
			Component c = Button(Make("HUD/" + b), script);
			// GetField with ?. skips any sprite field the script does not declare, so one list
			// serves OnPlayButtons, OnPlayButtons_ and Comp_OnPlayButtons.
			foreach (var (field, value) in new[] { ("play", PlaySprite), ("pause", PauseSprite), ("soundOn", On), ("soundOff", Off), ("musicOn", On), ("musicOff", Off) })
				script.GetField(field)?.SetValue(c, value);
		}
	}

	/// <summary>Pause stops time and turns the HUD's blocker on; Play undoes both.</summary>
	private static void PausesAndPlays()
	{
		// Hud makes no object named Play, so the later click on HUD/Play only works once clicking
		// Pause has left an object under that path.
		Engine.Click("HUD/Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Get<Collider2D>("HUD/PlayingBlocker").enabled);
		Engine.Click("HUD/Play");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Get<Collider2D>("HUD/PlayingBlocker").enabled);
	}

	[Fact]
	public void In_level_buttons_restore_pause_toggle_sound_and_music_and_leave_the_level()
	{
		// With sound 0 and music 1 stored before the level loads, the first frame leaves a
		// SoundOff button and mutes only the camera source.
		SPlayerPrefs.SetInt("SoundState", 0);
		SPlayerPrefs.SetInt("MusicState", 1);
		Level("Numbers", () => Hud(typeof(Comp_OnPlayButtons)));
		Engine.Frame();
		Assert.True(GameObject.Find("HUD/SoundOff"));
		Assert.True(Get<AudioSource>("Main Camera").mute);
		Assert.False(Get<AudioSource>("Music_Sound").mute);

		PausesAndPlays();

		// Clicking the off-state button unmutes the camera and stores 1; the music button then
		// goes from MusicOn to MusicOff with the "off" sprite.
		Engine.Click("HUD/SoundOff");
		Assert.False(Get<AudioSource>("Main Camera").mute);
		Assert.Equal(1, SPlayerPrefs.GetInt("SoundState"));
		Engine.Click("HUD/MusicOn");
		Assert.True(Get<AudioSource>("Music_Sound").mute);
		Assert.Equal(0, SPlayerPrefs.GetInt("MusicState"));
		Assert.Equal("off", Get<SpriteRenderer>("HUD/MusicOff").sprite.name);

		// Training mode with a started timer makes the time spent count. After 3 s of play,
		// leaving from pause stores between 2 and 4 seconds, removes the PLevels object, clears
		// ShowIntro and loads SharpBrain_Main.
		PLevels.training = true;
		Get<PLevels>("pLevels").SetTimer();
		Engine.Run(3);
		Loading();
		Engine.Click("HUD/Pause");
		Engine.Click("HUD/GoToMain");
		Engine.Run(1);
		Assert.InRange(SPlayerPrefs.GetInt("SB_TimePlayed_Numbers"), 2, 4);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(PLevels)));
		Assert.Equal(0, SPlayerPrefs.GetInt("SharpBrain_ShowIntro"));
		Assert.Equal("SharpBrain_Main", Application.loadedLevelName);
	}

	[Fact]
	public void In_level_buttons_reload_clear_levels_replay_the_rules_and_reopen_the_instructions()
	{
		// The stored maximum of 3 is raised to 5 by loading level 5, and the level text shows the
		// scene's number; clicking LevelCleared then loads OTD_Level6.
		SPlayerPrefs.SetInt("OTD_MaxLevel", 3);
		Engine.LoadScene("OTD_Level5", () =>
		{
			MainCamera();
			Make("Music_Sound", typeof(AudioSource));
			Make("BG/LvlNumGUI/Num", typeof(TextMesh));
			Button<Comp_OnPlayButtons>(Make("LevelCleared"));
		});
		Engine.Frame();
		Assert.Equal(5, SPlayerPrefs.GetInt("OTD_MaxLevel"));
		Assert.Equal("5", Get<TextMesh>("BG/LvlNumGUI/Num").text);
		Engine.Click("LevelCleared");
		Engine.Frame();
		Assert.Equal("OTD_Level6", Application.loadedLevelName);

		// Restart and Ooops both bring the time scale back from 0 to 1 and reload Numbers; the HUD
		// being gone shows that the scene really reloaded.
		foreach (string b in new[] { "Restart", "Ooops" })
		{
			Level("Numbers", () => Hud(typeof(Comp_OnPlayButtons)));
			Time.timeScale = 0;
			Engine.Click("HUD/" + b);
			Engine.Frame();
			Assert.Equal(1, Time.timeScale);
			Assert.Null(GameObject.Find("HUD"));
			Assert.Equal("Numbers", Application.loadedLevelName);
		}

		Level("Numbers", () => { Hud(typeof(Comp_OnPlayButtons)); Loading(); });
		// The score and tutorial counters get non-default values so the GameRules click can be
		// seen resetting them: the counter goes from 21 to 1, TutoJustShown goes to 0 and the
		// score goes from 7 to 0.
		Get<PLevels>("pLevels").lvlsScore[0] = 7;
		SPlayerPrefs.SetInt("TutoShown_Numbers", 21);
		SPlayerPrefs.SetInt("TutoJustShown", 1);
		// The reference is kept from before the click, because a destroyed Unity object compares
		// as false while GameObject.Find would return null.
		GameObject hud = GameObject.Find("HUD");
		Engine.Click("HUD/Pause");
		Engine.Click("HUD/GameRules");
		Engine.Run(1);
		Assert.False(hud);
		Assert.Equal(1, SPlayerPrefs.GetInt("TutoShown_Numbers"));
		Assert.Equal(0, SPlayerPrefs.GetInt("TutoJustShown"));
		Assert.Equal(0, Score);
		Assert.Equal("Numbers", Application.loadedLevelName);

		Restart();
		// Outside a Numbers level, GameRules also reloads the current scene; here that is
		// OTD_Level2.
		Engine.LoadScene("OTD_Level2", () => { MainCamera(); Loading(); Make("Music_Sound", typeof(AudioSource)); Button<Comp_OnPlayButtons>(Make("GameRules")); });
		GameObject rules = GameObject.Find("GameRules");
		Engine.Click(rules);
		Engine.Run(1);
		Assert.False(rules);
		Assert.Equal("OTD_Level2", Application.loadedLevelName);

		Engine.LoadScene("Kids_Drawing", () =>
		{
			MainCamera();
			Make("Music_Sound", typeof(AudioSource));
			Make("DrawingScene");
			Make("Instructions/1").SetActive(false);
			foreach (string a in new[] { "AnswerYES", "AnswerNO" }) Make("Instructions/ShowInstNextTime/" + a, typeof(Drawing_ShowInstructions));
			// Instructions carries Drawing_ShowInstructions and a collider, and its two answer
			// children carry the same script.
			Make("Instructions", typeof(Drawing_ShowInstructions), typeof(BoxCollider2D));
			Make("Slide", typeof(Animator));
			Button<MenuSlider>(Make("Slide/Menu/+"));
			Button<Comp_OnPlayButtons>(Make("Slide/Menu/ShowInstructions"));
		});
		// This is stored after LoadScene but before any frame runs, so 0 is what the instructions
		// script reads during the next two frames.
		SPlayerPrefs.SetInt("Drawing_ShowInstNextTime", 0);
		Engine.Frames(2);
		// GameObject.Find skips inactive objects, so a null result only shows that Instructions is
		// no longer active.
		Assert.Null(GameObject.Find("Instructions"));
		Engine.Click("Slide/Menu/+");
		Assert.Equal(1, Get<Animator>("Slide").GetInteger("Show"));
		// ShowInstructions stores 1, makes the inactive first page findable again and closes the
		// slide menu that + opened.
		Engine.Click("Slide/Menu/ShowInstructions");
		Engine.Frame();
		Assert.Equal(1, SPlayerPrefs.GetInt("Drawing_ShowInstNextTime"));
		Assert.True(GameObject.Find("Instructions/1"));
		Assert.Equal(0, Get<Animator>("Slide").GetInteger("Show"));
	}

	[Fact]
	public void Leaving_other_scenes_goes_to_their_own_menus()
	{
		// Each scene's GoToMain leads to a different menu scene; the music object is named MusicBG
		// here, not Music_Sound.
		foreach (var (scene, menu) in new[] { ("Wordock_Demo", "Wordock_Main"), ("OTD_Level2", "OTD_MainMenu"), ("Letters_Writing", "Kids_Letters_Main"), ("Kids_Paint", "Main") })
		{
			Engine.LoadScene(scene, () => { MainCamera(); Loading(); Make("MusicBG", typeof(AudioSource)); Button<Comp_OnPlayButtons>(Make("GoToMain")); });
			Engine.Frame();
			Engine.Click("GoToMain");
			Engine.Run(1);
			Assert.Equal(menu, Application.loadedLevelName);
		}
	}

	/// <summary>
	/// Builds a scene with a music player of three 1-second tracks, so a full cycle of tracks takes
	/// 3 s. Each extra type in more is added to a HUD object made as the parent of a
	/// PlayingBlocker.
	/// </summary>
	private void MusicScene(string scene, params System.Type[] more)
	{
		Engine.LoadScene(scene, () =>
		{
			MainCamera();
			// A new object each time, as each scene has its own player.
			var music = new GameObject("Music_Sound", typeof(AudioSource), typeof(MusicSound)).GetComponent<MusicSound>();
			music.music = Enumerable.Range(0, 3).Select(i => new AudioClip("track" + i) { length = 1 }).ToArray();
			music.playedMusic = new AudioClip[3];
			foreach (System.Type t in more) Make("HUD/PlayingBlocker", typeof(BoxCollider2D)).transform.parent.gameObject.AddComponent(t);
		});
	}

	[Fact]
	public void Play_buttons_pause_toggle_the_music_and_leave()
	{
		// Both variants get identical steps; the only difference checked is that OnPlayButtons_
		// enables the Loading collider when leaving.
		foreach (System.Type script in new[] { typeof(OnPlayButtons), typeof(OnPlayButtons_) })
		{
			SPlayerPrefs.SetInt("SoundState", 1);
			// The music player from this first load of Numbers carries over into the HUD load that
			// follows, as the music test shows for scene loads.
			MusicScene("Numbers");
			Engine.LoadScene("Numbers", () => { Hud(script); Make("Loading", typeof(SpriteRenderer), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false; Make("pLevels"); });
			Engine.Run(0.5f);
			PausesAndPlays();
			// SoundOn disables MusicSound, stops the music source and mutes the camera. SoundOff
			// undoes all three, and SoundState is 1 again afterwards.
			Engine.Click("HUD/SoundOn");
			Assert.False(Get<MusicSound>("Music_Sound").enabled);
			Assert.False(Get<AudioSource>("Music_Sound").isPlaying);
			Assert.True(Get<AudioSource>("Main Camera").mute);
			Engine.Click("HUD/SoundOff");
			Assert.True(Get<MusicSound>("Music_Sound").enabled);
			Assert.True(Get<AudioSource>("Music_Sound").isPlaying);
			Assert.Equal(1, SPlayerPrefs.GetInt("SoundState"));
			Engine.Click("HUD/GoToMain");
			Assert.Equal(script == typeof(OnPlayButtons_), Get<Collider2D>("Loading").enabled);
			Engine.Frame();
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Null(GameObject.Find("pLevels"));
			Restart();
		}
		// A third pass checks that Restart under OnPlayButtons reloads Numbers without the HUD.
		MusicScene("Numbers");
		Engine.LoadScene("Numbers", () => Hud(typeof(OnPlayButtons)));
		Engine.Click("HUD/Restart");
		Engine.Frame();
		Assert.Equal("Numbers", Application.loadedLevelName);
		Assert.Null(GameObject.Find("HUD"));
	}

	[Fact]
	public void The_slide_menu_opens_and_closes_and_its_items_mute_pause_and_leave()
	{
		// With MusicState 0 stored beforehand, the first frame mutes the music source and gives
		// the Sound item the "off" sprite.
		SPlayerPrefs.SetInt("MusicState", 0);
		Engine.LoadScene("Quiz", () =>
		{
			MainCamera();
			Make("Music_Sound", typeof(AudioSource), typeof(MusicSound));
			Make("Slide", typeof(Animator));
			Button<MenuSlider>(Make("Slide/Menu/+"));
			Make("Items", typeof(Animator));
			Make("Items/Slider", typeof(Animator));
			foreach (string b in new[] { "Slider", "Sound", "Slider_Hide", "Play_Pause", "GoToMain" })
			{
				var item = Button<SliderItems>(Make("Items/" + b));
				item.soundOn = On; item.soundOff = Off; item.play = PlaySprite; item.pause = PauseSprite;
			}
			Get<SpriteRenderer>("Items/Play_Pause").sprite = PauseSprite;
			Get<MusicSound>("Music_Sound").music = new[] { new AudioClip("track") { length = 60 } };
			Get<MusicSound>("Music_Sound").playedMusic = new AudioClip[1];
		});
		Engine.Frame();
		Assert.True(Get<AudioSource>("Music_Sound").mute);
		Assert.Equal("off", Get<SpriteRenderer>("Items/Sound").sprite.name);
		// The + button toggles Show on the Slide animator, from 1 to 0 on a second click.
		Engine.Click("Slide/Menu/+");
		Assert.Equal(1, Get<Animator>("Slide").GetInteger("Show"));
		Engine.Click("Slide/Menu/+");
		Assert.Equal(0, Get<Animator>("Slide").GetInteger("Show"));

		Engine.Click("Items/Slider");
		Assert.Equal(1, Get<Animator>("Items/Slider").GetInteger("ShowHide"));
		// Items starts at 0, so it is set to 1 here to make Slider_Hide's reset to 0 visible.
		Get<Animator>("Items").SetInteger("ShowHide", 1);
		Engine.Click("Items/Slider_Hide");
		Assert.Equal(0, Get<Animator>("Items").GetInteger("ShowHide"));
		// The first Sound click turns both music and sound on (1, 1) and starts playback. The
		// second click turns both off (0, 0), mutes the camera and disables MusicSound.
		Engine.Click("Items/Sound");
		Assert.False(Get<AudioSource>("Music_Sound").mute);
		Assert.True(Get<AudioSource>("Music_Sound").isPlaying);
		Assert.Equal((1, 1), (SPlayerPrefs.GetInt("MusicState"), SPlayerPrefs.GetInt("SoundState")));
		Engine.Click("Items/Sound");
		Assert.True(Get<AudioSource>("Main Camera").mute);
		Assert.False(Get<MusicSound>("Music_Sound").enabled);
		Assert.Equal((0, 0), (SPlayerPrefs.GetInt("MusicState"), SPlayerPrefs.GetInt("SoundState")));
		// Play_Pause toggles the time scale between 0 and 1.
		Engine.Click("Items/Play_Pause");
		Assert.Equal(0, Time.timeScale);
		Engine.Click("Items/Play_Pause");
		Assert.Equal(1, Time.timeScale);
		Engine.Click("Items/GoToMain");
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void Music_plays_every_clip_before_any_again_survives_loads_and_is_not_doubled()
	{
		// Three 1-second clips: after 2.5 s all three are in playedMusic. One second later only
		// one entry is left, so the history is cleared once every clip has played.
		MusicScene("Numbers");
		var music = Get<MusicSound>("Music_Sound");
		Engine.Run(2.5f);
		Assert.Equal(3, music.playedMusic.Where(c => c != null).Distinct().Count());
		Engine.Run(1);
		Assert.Single(music.playedMusic, c => c != null);

		// Loading another scene that builds its own player must leave one MusicSound, and that one
		// is the first player.
		GameObject first = GameObject.Find("Music_Sound");
		Application.LoadLevel("Order");
		Engine.Frame();
		MusicScene("Order");
		Engine.Frames(2);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MusicSound)));
		Assert.True(first);

		// Going to MainMenu destroys the carried-over player, and exactly one player remains.
		Application.LoadLevel("MainMenu");
		Engine.Frame();
		MusicScene("MainMenu");
		Engine.Frames(2);
		Assert.False(first);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MusicSound)));

		Application.LoadLevel("SharpBrain_Main");
		Engine.Frame();
		Engine.LoadScene("SharpBrain_Main", () =>
		{
			MainCamera();
			// MusicSound_ with a disabled AudioSource still gets its clip assigned but does not
			// play it.
			var music = new GameObject("Music_Sound", typeof(AudioSource), typeof(MusicSound_)).GetComponent<MusicSound_>();
			music.music = new[] { new AudioClip("track") { length = 60 } };
			music.playedMusic = new AudioClip[1];
			music.GetComponent<AudioSource>().enabled = false;
		});
		Engine.Frames(2);
		Assert.Equal("track", Get<AudioSource>("Music_Sound").clip.name);
		Assert.False(Get<AudioSource>("Music_Sound").isPlaying);
	}

	private void Store(System.Type script)
	{
		Engine.LoadScene("SharpBrain_Main", () =>
		{
			MainCamera();
			Make("About_", typeof(Animator));
			Make("Copyrights_", typeof(Animator));
			Make("Menu", typeof(Animator));
			foreach (string b in new[] { "GoBack", "About", "Copyrights", "_Amazon", "_Facebook", "_Gmail", "_PlayStore", "_Rate", "_Twitter", "_Website", "_Youtube" })
			{
				// Every menu entry shares one script. GetField is used without ?., so each variant
				// must declare all seven fields or SetValue is called on null.
				Component c = Button(Make("Menu/" + b), script);
				foreach (var (field, value) in new[] { ("gamePackage", "com.example.brain"), ("facebookPage", "examplepage"), ("email", "team@example.com"), ("playStorePublisher", "Example"), ("twitterUsername", "example"), ("websiteURL", "http://example.com"), ("youtubeChannelURL", "http://youtube.example/c") })
					script.GetField(field).SetValue(c, value);
			}
		});
	}

	[Fact]
	public void About_and_store_buttons_open_panels_and_fall_back_to_web_addresses()
	{
		foreach (System.Type script in new[] { typeof(SB_Play_Buttons_Main), typeof(Play_Buttons_Main_) })
		{
			Store(script);
			// Clicks are spaced 0.2 s apart. About opens its panel and opens no URL, and Gmail
			// opens the keyboard with the address instead of a URL.
			foreach (string b in new[] { "About", "_Amazon", "_Facebook", "_PlayStore", "_Rate", "_Twitter", "_Website", "_Youtube", "_Gmail" }) { Engine.Click("Menu/" + b); Engine.Run(0.2f); }
			Assert.Equal(1, Get<Animator>("About_").GetInteger("Show"));
			// There are seven URLs in click order. PlayStore opens a publisher search and Rate
			// opens the app's details page, both built from the package and publisher fields.
			Assert.Equal(new[] {
				"http://www.amazon.com/gp/mas/dl/android?p=com.example.brain&showAll=1", "https://www.facebook.com/examplepage",
				"http://play.google.com/store/search?q=pub:Example", "http://play.google.com/store/apps/details?id=com.example.brain",
				"https://twitter.com/example", "http://example.com", "http://youtube.example/c" }, Engine.OpenedURLs);
			Assert.Equal(new[] { "team@example.com" }, TouchScreenKeyboard.Opened);
			Get<Animator>("Menu").SetInteger("Show", 1);
			if (script == typeof(Play_Buttons_Main_))
			{
				Engine.Click("Menu/Copyrights");
				Engine.Run(0.2f);
				Assert.Equal(1, Get<Animator>("Copyrights_").GetInteger("Show"));
				Assert.Equal(0, Get<Animator>("Menu").GetInteger("Show"));
				Get<Animator>("Menu").SetInteger("Show", 1);
			}
			Engine.Click("Menu/GoBack");
			Engine.Run(0.2f);
			Assert.Equal(0, Get<Animator>("Menu").GetInteger("Show"));
			Restart();
		}
	}

	[Fact]
	public void Game_over_buttons_act_on_release()
	{
		Engine.LoadScene("Wordock_Level", () =>
		{
			MainCamera();
			Loading();
			foreach (string b in new[] { "PlayAgain", "GoToMainMenu" }) { Make(b + "/BG", typeof(SpriteRenderer)); Button<GameOverButtons>(Make(b)); }
		});
		// 0.05 s after the click, the PlayAgain background is at alpha 0.3. About 0.1 s later the
		// level has reloaded and the button is gone.
		Engine.Click("PlayAgain");
		Engine.Run(0.05f);
		Assert.Equal(0.3f, Get<SpriteRenderer>("PlayAgain/BG").color.a, 3);
		Engine.Run(0.1f);
		Assert.Equal("Wordock_Level", Application.loadedLevelName);
		Assert.Null(GameObject.Find("PlayAgain"));

		Engine.LoadScene("Wordock_Level", () => { MainCamera(); Loading(); Make("GoToMainMenu/BG", typeof(SpriteRenderer)); Button<GameOverButtons>(Make("GoToMainMenu")); });
		Engine.Click("GoToMainMenu");
		Engine.Run(1);
		Assert.Equal("Wordock_Main", Application.loadedLevelName);
	}

	[Fact]
	public void Sharing_opens_the_feed_dialog_with_the_post_and_the_five_scores()
	{
		MainMenu();
		// The five scores are set on PLevels from the main menu and read by the sharing script in
		// the chart scene.
		Get<PLevels>("pLevels").lvlsScore = new[] { 10, 20, 30, 40, 50 };
		Engine.LoadScene("Tests_Chart", () =>
		{
			var share = Button<SocialSharing>(Make("facebook_share"));
			share.fbAppID = "42"; share.fbPostLink = "http://example.com/a b"; share.fbPostTitle = "Sharp & Brain";
			share.fbPostCaption = "caption"; share.playStorePublisher = "Example";
		});
		Engine.Frame();
		Engine.Click("facebook_share");
		string url = Engine.OpenedURLs.Single();
		// The link and title are form-encoded: the space becomes + and & becomes %26.
		Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=42&link=http%3A%2F%2Fexample.com%2Fa+b&name=Sharp+%26+Brain&caption=caption&description=", url);
		// The description is cut from between its parameter and redirect_uri. + is turned back
		// into a space first, because Uri.UnescapeDataString leaves + unchanged.
		string description = System.Uri.UnescapeDataString(url.Split("&description=")[1].Split("&redirect_uri=")[0].Replace("+", " "));
		// There is one line per score, each with a label, " : " and the score, in the order the
		// scores were stored.
		Assert.Equal("* \u0645\u0646\u0637\u0642 : 10\n* \u0631\u0624\u064A\u0629 : 20\n* \u062A\u0631\u0643\u064A\u0632 : 30\n* \u0631\u064A\u0627\u0636\u064A\u0627\u062A : 40\n* \u0630\u0627\u0643\u0631\u0629 : 50\n", description);
		Assert.EndsWith("&redirect_uri=http%3A%2F%2Fplay.google.com%2Fstore%2Fsearch%3Fq%3Dpub%3AExample", url);
	}

	[Fact]
	public void The_video_popup_finds_the_panels_of_the_scenes_language()
	{
		foreach (string lang in new[] { "Eng", "Ar" })
		{
			Engine.LoadScene("Quiz", () =>
			{
				// The InArabic marker object exists only in the Arabic pass, and the panels carry
				// the matching language suffix; with both panels present, no error is logged.
				if (lang == "Ar") Make("InArabic");
				Make("RewardedVideoPopup/WatchNow_" + lang);
				Make("RewardedVideoPopup/RewardedVideoUnavailable_" + lang);
				Make("Stars", typeof(RewardedVideoPopUp));
			});
			Engine.Frame();
			Assert.Empty(Engine.Errors);
			Application.LoadLevel("Quiz");
			Engine.Frame();
		}
		// With InArabic present but only the English panel made, the popup throws a single
		// NullReferenceException, which shows it looks up the _Ar panels.
		Engine.LoadScene("Quiz", () => { Make("InArabic"); Make("RewardedVideoPopup/WatchNow_Eng"); Make("Stars", typeof(RewardedVideoPopUp)); });
		Engine.Frame();
		Assert.IsType<System.NullReferenceException>(Engine.Errors.Single());
	}
}

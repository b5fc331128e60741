/*
 * Each test loads a scene through Engine.LoadScene, whose builder lambda makes the scene's objects
 * by slash path with Make. It then advances time with Engine.Frame, Frames or Run, taps objects
 * with Engine.Click, and reads results through Get, GameObject.Find, animator integers, sprite
 * colours and SPlayerPrefs. Expected Arabic text is always built with ArabicFixer.Fix, so the
 * asserts check that shaping happened without writing shaped forms by hand. GameObject.Find skips
 * inactive objects, so a null result here means an object is gone or hidden.
 */
using System.Linq;
using ArabicSupport;
using UnityEngine;
using Xunit;

/// <summary>Speech bubbles, brain charts, the instructions panel and the small screen scripts.</summary>
public class BubblesAndChartsTests : Scene
{
	private const string Beit = "\u0628\u064A\u062A", Kataba = "\u0643\u062A\u0628";

	/// <summary>
	/// Puts a TextMesh child named Text under the path and a TextWriter with a BoxCollider2D on the
	/// path itself, which the tests click; maxLength 12 is the line width the wrapping test checks.
	/// </summary>
	private TextWriter Bubble(string path, params string[] messages)
	{
		Make(path + "/Text", typeof(TextMesh));
		var bubble = Make<TextWriter>(path, typeof(BoxCollider2D));
		bubble.messages = messages;
		bubble.maxLength = 12;
		return bubble;
	}

	[Fact]
	public void A_bubble_types_its_message_shaped_and_wrapped_right_to_left()
	{
		// Three copies of the two words give a six-word message, long enough to need several
		// 12-character lines.
		string message = string.Join(" ", Enumerable.Repeat(Beit + " " + Kataba, 3));
		Engine.LoadScene("BrainCharts", () => { MainCamera(); Bubble("Doctor/SpeachBubble1", message); });
		Engine.Frames(2);
		var text = Get<TextMesh>("Doctor/SpeachBubble1/Text");
		// After two frames only the first letter and a space are shown, shaped on their own, so
		// the message is typed out a letter at a time.
		Assert.Equal(ArabicFixer.Fix(Beit.Substring(0, 1) + " ", false, false).Trim(), text.text.Trim());
		Engine.Run(2);
		string[] lines = text.text.Split('\n');
		Assert.True(lines.Length > 1);
		// After two more seconds the whole message is typed, and every line, trimmed, fits in 12
		// characters.
		Assert.All(lines, l => Assert.True(l.Trim().Length <= 12, l));
		// Lines run right to left, so the message's first word, Beit, ends the first line when it
		// is read left to right.
		Assert.Equal(ArabicFixer.Fix(Beit, false, false), lines[0].Trim().Split(' ').Last());
		// Sorting both word lists checks that wrapping only moves words between lines and never
		// drops, splits or adds one.
		Assert.Equal(ArabicFixer.Fix(message, false, false).Split(' ').OrderBy(w => w), text.text.Split(' ', '\n').Where(w => w != "").OrderBy(w => w));
	}

	[Fact]
	public void Outside_the_main_menu_taps_cycle_the_messages_and_DoYouKnow_shows_a_fact()
	{
		Engine.LoadScene("BrainCharts", () => { MainCamera(); Bubble("Doctor/SpeachBubble1", "\u0627", "\u0628", "\u062A"); });
		Engine.Run(0.5f);
		var text = Get<TextMesh>("Doctor/SpeachBubble1/Text");
		// The messages are alef, beh, teh; each tap shows the next one and the tap after the last
		// wraps round to alef.
		foreach (string shown in new[] { "\u0628", "\u062A", "\u0627" })
		{
			Engine.Click("Doctor/SpeachBubble1");
			Engine.Run(0.5f);
			Assert.Equal(ArabicFixer.Fix(shown, false, false), text.text.Trim());
		}
		Application.LoadLevel("SharpBrain_Main");
		Engine.Frame();
		// The DoYouKnow bubble starts with one empty message, and after a frame messages[0] holds
		// a non-empty fact whose first shaped word is shown after three seconds.
		Engine.LoadScene("SharpBrain_Main", () => { MainCamera(); Bubble("DoYouKnow/SpeachBubble1", ""); });
		Engine.Frame();
		string fact = Get<TextWriter>("DoYouKnow/SpeachBubble1").messages[0];
		Assert.False(string.IsNullOrEmpty(fact));
		Engine.Run(3);
		Assert.Contains(ArabicFixer.Fix(fact, false, false).Split(' ')[0], Get<TextMesh>("DoYouKnow/SpeachBubble1/Text").text);
	}

	private static Color Body(string button) { return Get<SpriteRenderer>("Buttons/" + button + "/MenuButtonBody").color; }

	[Fact]
	public void On_the_main_menu_taps_step_the_tour_over_the_menu_buttons()
	{
		Engine.LoadScene("SharpBrain_Main", () =>
		{
			MainCamera();
			Make("Sound", typeof(SpriteRenderer));
			Make("ShowInstNextTime", typeof(Animator));
			Make("Buttons", typeof(Animator));
			foreach (string b in new[] { "CompleteTest", "Training", "SpecialTests", "Charts" })
			{
				foreach (string part in new[] { "MenuButtonHeader_Front", "MenuButtonHeader_Back", "MenuButtonBody" }) Make("Buttons/" + b + "/" + part, typeof(SpriteRenderer));
				Make("Buttons/" + b + "/Text", typeof(TextMesh));
			}
			Make("Instructions", typeof(Animator));
			Make("Instructions/BG", typeof(SpriteRenderer));
			Make("Instructions/SpeachBubble1/SpeachBubble", typeof(SpriteRenderer));
			Make("Instructions/SpeachBubble1/SpeachBubbleTail", typeof(SpriteRenderer));
			Bubble("Instructions/SpeachBubble1", Beit, Kataba);
			// The second bubble starts inactive; the asserts show it takes the taps once the first
			// bubble is gone.
			Bubble("Instructions/SpeachBubble2", Enumerable.Range(0, 10).Select(i => Beit + i).ToArray()).gameObject.SetActive(false);
		});
		Engine.Run(0.5f);
		Engine.Click("Instructions/SpeachBubble1");
		Engine.Run(0.5f);
		Engine.Click("Instructions/SpeachBubble1");
		Engine.Run(2);
		// Two taps go through the first bubble's two messages, after which it is gone, Buttons has
		// Beside set to 1 and CompleteTest is gray.
		Assert.Equal(1, Get<Animator>("Buttons").GetInteger("Beside"));
		Assert.Null(GameObject.Find("Instructions/SpeachBubble1"));
		Assert.Equal(Color.gray, Body("CompleteTest"));
		// Each pair gives the button that must be gray and the one that must be white again after
		// a tap, with null meaning no check: taps 2, 4 and 5 highlight Training, SpecialTests and
		// Charts in turn, and tap 6 turns Charts back to white.
		foreach (var (button, previous) in new[] { (null, (string)null), ("Training", "CompleteTest"), (null, null), ("SpecialTests", "Training"), ("Charts", "SpecialTests"), (null, "Charts") })
		{
			Engine.Click("Instructions/SpeachBubble2");
			Engine.Run(0.5f);
			if (button != null) Assert.Equal(Color.gray, Body(button));
			if (previous != null) Assert.Equal(Color.white, Body(previous));
		}
		// The seventh tap ends the tour: ShowInstNextTime gets Show 1, Beside goes back to 0 and
		// Instructions is gone.
		Engine.Click("Instructions/SpeachBubble2");
		Engine.Run(1);
		Assert.Equal(1, Get<Animator>("ShowInstNextTime").GetInteger("Show"));
		Assert.Equal(0, Get<Animator>("Buttons").GetInteger("Beside"));
		Assert.Null(GameObject.Find("Instructions"));
	}

	[Theory]
	[InlineData(0.02f)]
	[InlineData(1 / 30f)]
	public void Brain_charts_grow_the_bars_page_through_the_last_scores_and_show_the_statistics(float frameTime)
	{
		// The theory runs at 50 and 30 frames a second, so the bars and pages must come out the
		// same at either frame time.
		Engine.FrameTime = frameTime;
		// The all-time scores add up to 12 + 7 + 0 + 30 + 3 = 52, the expected total; the fourth
		// one, 30, is the one asserted for Math.
		int[] allTime = { 12, 7, 0, 30, 3 };
		for (int c = 0; c < 5; c++) SPlayerPrefs.SetInt("Score_AllTime_" + Categories[c], allTime[c]);
		// Balance 3725 s plus Numbers 100 s make 3825 s, shown as 01:03:45, and Balance, the
		// larger, is the most played game.
		SPlayerPrefs.SetInt("SB_TimePlayed_Balance", 3725);
		SPlayerPrefs.SetInt("SB_TimePlayed_Numbers", 100);
		SPlayerPrefs.SetInt("Numbers", 1000);
		// Three correct of four answers gives %75, and one fast answer of three correct gives %33.
		SPlayerPrefs.SetInt("SB_CorrectAnswers", 3);
		SPlayerPrefs.SetInt("SB_WrongAnswers", 1);
		SPlayerPrefs.SetInt("SB_FastAnswers", 1);
		SharpBrain_DB.OpenDB("SharpBrain.db");
		// Logic gets 10 and 20 and TotalScore gets 30, which the by-category pages show as "10",
		// "20", "" and later "30", "".
		SharpBrain_DB.InsertScore("Logic", 10);
		SharpBrain_DB.InsertScore("Logic", 20);
		SharpBrain_DB.InsertScore("TotalScore", 30);
		Engine.LoadScene("BrainCharts", () =>
		{
			MainCamera();
			var menu = Make<SB_MainMenuButtons>("CompleteTest_Don'tForgetToUpdateIt!!!");
			menu.levelsNames = Levels;
			menu.lvlsTargetedScore = Enumerable.Range(0, 20).Select(Target).ToArray();
			Bubble("Doctor/SpeachBubble1", Beit, Kataba, Beit);
			Make("Chart_AllTime/TotalScore", typeof(TextMesh));
			Transform[] columns = Categories.Select(c => Make("Chart_AllTime/Columns/" + c).transform).ToArray();
			Transform[] texts = Categories.Select(c => Make("Chart_AllTime/Texts/" + c, typeof(TextMesh)).transform).ToArray();
			Make("Chart_ByCategory/Category", typeof(TextMesh));
			for (int i = 0; i <= 10; i++)
			{
				Make("Chart_ByCategory/" + i, typeof(LineRenderer)).GetComponent<LineRenderer>().positionCount = 2;
				// Points 0 to 10 stand along y = -1 at x = i, and only points 1 to 10 get a score
				// text and a dot.
				Get<Transform>("Chart_ByCategory/" + i).position = new Vector3(i, -1, 0);
				if (i == 0) continue;
				Make("Chart_ByCategory/Score_" + i, typeof(TextMesh));
				Make("Chart_ByCategory/Point_" + i, typeof(SpriteRenderer));
			}
			foreach (string t in new[] { "TimePlayed", "GamesUnlocked", "CorrectAnswerRatio", "FastAnswerRatio", "MostPlayedCategory", "MostPlayedGame" })
				Make("Chart_Stats/" + t, typeof(TextMesh));
			// The charts are found before two of them are deactivated, since Find skips inactive
			// objects.
			Transform[] charts = { GameObject.Find("Chart_AllTime").transform, GameObject.Find("Chart_ByCategory").transform, GameObject.Find("Chart_Stats").transform };
			charts[1].gameObject.SetActive(false);
			charts[2].gameObject.SetActive(false);
			// The three objects share the same arrays, so whichever is clicked steps the same
			// charts; PrevChart's collider starts disabled on the first chart.
			foreach (string o in new[] { "BrainCharts", "NextChart", "PrevChart" })
			{
				var chart = Make<BrainCharts>(o, typeof(SpriteRenderer), typeof(BoxCollider2D));
				chart.lvlsColumns = columns;
				chart.lvlsScoreTxt = texts;
				chart.lvlsScore_ = new int[5];
				chart.charts = charts;
				chart.levelsNamesAr = Levels;
			}
			Get<Collider2D>("PrevChart").enabled = false;
		});
		Engine.Run(5);
		Assert.Equal("52", Get<TextMesh>("Chart_AllTime/TotalScore").text);
		Assert.Equal("30", Get<TextMesh>("Chart_AllTime/Texts/Math").text);

		Engine.Click("NextChart");
		Engine.Run(3);
		Assert.True(Get<Collider2D>("PrevChart").enabled);
		Assert.Equal(ArabicFixer.Fix("\u0627\u0644\u0645\u0646\u0637\u0642", false, false), Get<TextMesh>("Chart_ByCategory/Category").text);
		Assert.Equal(new[] { "10", "20", "" }, new[] { 1, 2, 3 }.Select(i => Get<TextMesh>("Chart_ByCategory/Score_" + i).text));
		// Five more taps take the by-category chart from its first page, Logic, to the sixth,
		// TotalScore.
		for (int page = 2; page <= 6; page++) { Engine.Click("NextChart"); Engine.Run(2); }
		Assert.Equal("30", Get<TextMesh>("Chart_ByCategory/Score_1").text);
		Assert.Equal("", Get<TextMesh>("Chart_ByCategory/Score_2").text);

		Engine.Click("NextChart");
		Engine.Run(0.5f);
		Assert.Equal("01:03:45", Get<TextMesh>("Chart_Stats/TimePlayed").text);
		Assert.Equal("1", Get<TextMesh>("Chart_Stats/GamesUnlocked").text);
		Assert.Equal("%75", Get<TextMesh>("Chart_Stats/CorrectAnswerRatio").text);
		Assert.Equal("%33", Get<TextMesh>("Chart_Stats/FastAnswerRatio").text);
		Assert.Equal(ArabicFixer.Fix("\u0627\u0644\u0645\u0646\u0637\u0642", false, false), Get<TextMesh>("Chart_Stats/MostPlayedCategory").text);
		Assert.Equal("Balance", Get<TextMesh>("Chart_Stats/MostPlayedGame").text);
		// On the statistics chart, the last one, NextChart's collider is disabled; one tap back
		// enables it again and shows the by-category chart.
		Assert.False(Get<Collider2D>("NextChart").enabled);

		Engine.Click("PrevChart");
		Engine.Run(0.5f);
		Assert.True(Get<Collider2D>("NextChart").enabled);
		Assert.True(GameObject.Find("Chart_ByCategory"));
	}

	/// <summary>
	/// The six pages start inactive; the test below shows the first one appears after the scene's
	/// first frame.
	/// </summary>
	private void InstructionsScene()
	{
		Application.LoadLevel("Letters_Writing");
		Engine.Frame();
		Engine.LoadScene("Letters_Writing", () =>
		{
			MainCamera();
			for (int p = 1; p <= 6; p++) Make("Instructions/" + p).SetActive(false);
			Make("Instructions/ShowInstNextTime", typeof(Animator));
			foreach (string a in new[] { "AnswerYES", "AnswerNO" }) Make("Instructions/ShowInstNextTime/" + a, typeof(Drawing_ShowInstructions), typeof(SpriteRenderer), typeof(BoxCollider2D));
			Make("Instructions", typeof(Drawing_ShowInstructions), typeof(BoxCollider2D)).GetComponent<Collider2D>().enabled = false;
		});
		Engine.Frame();
	}

	[Fact]
	public void The_instructions_page_on_taps_then_ask_whether_to_show_them_next_time()
	{
		InstructionsScene();
		Assert.True(GameObject.Find("Instructions/1"));
		for (int page = 2; page <= 6; page++)
		{
			// No time runs between taps, so each tap hides the old page and shows the next at
			// once.
			Engine.Click("Instructions");
			Assert.Null(GameObject.Find("Instructions/" + (page - 1)));
			Assert.True(GameObject.Find("Instructions/" + page));
		}
		Engine.Click("Instructions");
		Assert.Equal(1, Get<Animator>("Instructions/ShowInstNextTime").GetInteger("Show"));
		// YES stores 1 in Letters_Writing_ShowInstNextTime and NO stores 0; with 0 stored, the
		// next load of the scene has no Instructions at all.
		Engine.Click("Instructions/ShowInstNextTime/AnswerYES");
		Engine.Run(1.1f);
		Assert.Null(GameObject.Find("Instructions"));
		Assert.Equal(1, SPlayerPrefs.GetInt("Letters_Writing_ShowInstNextTime"));

		InstructionsScene();
		Engine.Click("Instructions/ShowInstNextTime/AnswerNO");
		Engine.Run(1.1f);
		Assert.Equal(0, SPlayerPrefs.GetInt("Letters_Writing_ShowInstNextTime"));
		InstructionsScene();
		Assert.Null(GameObject.Find("Instructions"));
	}

	[Fact]
	public void A_GUIText_is_reshaped_when_its_text_changes_and_only_then()
	{
		// The text mixes a word, an Arabic comma and a number; after three frames the label holds
		// the shaped text, and a new text set later is shaped in its turn.
		string text = Beit + "\u060C 12";
		Engine.LoadScene("Quiz", () => Make("Label", typeof(GUIText), typeof(JavaScriptSetArabicText)).GetComponent<GUIText>().text = text);
		Engine.Frames(3);
		var label = Get<GUIText>("Label");
		Assert.Equal(ArabicFixer.Fix(text, false, false), label.text);
		label.text = Kataba;
		Engine.Frames(3);
		Assert.Equal("\uFE90\uFE98\uFEDB", label.text);
	}

	[Fact]
	public void Score_shows_the_players_height_plus_the_bonus()
	{
		Engine.LoadScene("Game", () =>
		{
			// The player stands at y = -12.7 with a bonus of 5, and the expected 17 is 12 plus
			// that bonus.
			Make("Player").transform.position = new Vector3(0, -12.7f, 0);
			Make<Score>("Score", typeof(GUIText)).bonus = 5;
		});
		Engine.Frame();
		Assert.Equal("Score : 17", Get<GUIText>("Score").text);
	}

	[Fact]
	public void The_camera_keeps_a_4_to_3_aspect_and_a_landscape_screen()
	{
		// The screen starts in portrait; after one frame both camera scripts have turned it to
		// LandscapeLeft and set each camera's aspect to 1.33.
		Screen.orientation = ScreenOrientation.Portrait;
		Engine.LoadScene("Game", () => { Make("Camera", typeof(UnityEngine.Camera), typeof(CameraAspect)); Make("Camera2", typeof(UnityEngine.Camera), typeof(CameraAspect1_33)); });
		Engine.Frame();
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Equal(1.33f, Get<UnityEngine.Camera>("Camera").aspect);
		Assert.Equal(1.33f, Get<UnityEngine.Camera>("Camera2").aspect);
	}
}

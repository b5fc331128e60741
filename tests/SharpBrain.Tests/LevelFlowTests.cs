/*
 * Checks PLevels, the runner shared by every level: its countdown and warning sound, score updates
 * and the completed panel. It also covers the five-level test queue ending on the results chart,
 * and the chart's averages, stars and bars. The remaining tests cover the Back and Next buttons,
 * tutorials for each listed game and the fast-answer counter. State passes through SPlayerPrefs
 * and the PLevels.training static, so tests set prefs before acting and read them afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level runner's timer, the level-completed panel, the test results and tutorials.</summary>
public class LevelFlowTests : Scene
{
	[Fact]
	public void The_timer_counts_down_warns_at_ten_seconds_and_completes_the_level_once()
	{
		Level("Numbers", () => { });
		var pLevels = Get<PLevels>("pLevels");
		pLevels.timeOut = new AudioClip("timeOut");
		pLevels.SetTimer();
		Engine.Run(5);
		// Five seconds in, the clock shows 56, so 46 seconds more leaves 10, the point where
		// timeOut must first be heard.
		Assert.Equal("56", Get<TextMesh>("pLevels/Time").text);
		// The number after Correct_ is added to the score.
		pLevels.StartCoroutine(pLevels.UpdateScore("Correct_12"));
		Assert.Equal(12, Score);
		Assert.False(Heard(pLevels.timeOut));
		Engine.Run(46);
		Assert.True(Heard(pLevels.timeOut));
		Engine.Run(10);
		Assert.True(Blocked);
		Assert.Equal(1, Get<Animator>("GameCompleted").GetInteger("Animate"));
		Assert.InRange(SPlayerPrefs.GetInt("SB_TimePlayed_Numbers"), 60, 62);
		// Once the level is completed, further scores are ignored and a second LevelCompleted
		// leaves the saved play time unchanged.
		pLevels.StartCoroutine(pLevels.UpdateScore("Correct"));
		Assert.Equal(12, Score);
		Engine.Run(5);
		pLevels.LevelCompleted();
		Assert.InRange(SPlayerPrefs.GetInt("SB_TimePlayed_Numbers"), 60, 62);
	}

	[Fact]
	public void After_each_level_the_panel_saves_the_score_and_loads_the_next_then_the_chart()
	{
		MainMenu();
		Engine.Click("Buttons/CompleteTest");
		Engine.Run(1.5f);
		var pLevels = Get<PLevels>("pLevels");
		string[] queue = pLevels.pLevels.Cast<string>().ToArray();
		for (int level = 0; level < 5; level++)
		{
			Assert.Equal(queue[level], Application.loadedLevelName);
			// Each queued level is rebuilt with only a blocker and the completed panel.
			Engine.LoadScene(queue[level], () => { MainCamera(); Make("PlayingBlocker", typeof(BoxCollider2D)); Completed(); });
			pLevels.SetTimer();
			// Level index i scores i + 1, so each saved value shows which level stored it.
			pLevels.StartCoroutine(pLevels.UpdateScore("Correct_" + (level + 1)));
			Engine.Run(62);
			// 62 seconds outlasts the timer; the first four panels are clicked to go on, and the
			// fifth leads to the chart with currentLevel reset to 0.
			if (level < 4) { Engine.Click("GameCompleted"); Engine.Run(0.2f); }
			Assert.Equal(level + 1, SPlayerPrefs.GetInt(queue[level]));
		}
		Assert.Equal("Tests_Chart", Application.loadedLevelName);
		Assert.Equal(0, pLevels.currentLevel);
	}

	[Fact]
	public void The_results_chart_averages_all_time_scores_stores_them_awards_stars_and_grows_the_bars()
	{
		MainMenu();
		var pLevels = Get<PLevels>("pLevels");
		pLevels.lvlsScore = new[] { 30, 10, 0, 50, 25 };
		foreach (int t in new[] { 30, 20, 20, 40, 30 }) pLevels.targetedLvlsScore.Push(t);
		SPlayerPrefs.SetInt("Score_AllTime_Logic", 10);
		Application.LoadLevel("Tests_Chart");
		Engine.Frame();
		Engine.LoadScene("Tests_Chart", () =>
		{
			MainCamera();
			Make("Music_Sound", typeof(AudioSource));
			Make<TextMesh>("TotalScore");
			var chart = Make<Tests_Chart>("Chart");
			chart.lvlsColumns = Categories.Select(c => Make("Columns/" + c).transform).ToArray();
			chart.lvlsScoreTxt = Categories.Select(c => Make("Texts/" + c, typeof(TextMesh)).transform).ToArray();
			chart.lvlsScore_ = new int[5];
		});
		Engine.Run(8);
		// The stored Logic all-time score of 10 and this run's 30 give (10 + 30) / 2 = 20.
		Assert.Equal(20, SPlayerPrefs.GetInt("Score_AllTime_Logic"));
		Assert.Equal(50, SPlayerPrefs.GetInt("Score_AllTime_Math"));
		Assert.Equal(new[] { 30 }, SharpBrain_DB.GetLast10TimesScore("Logic"));
		// The total is the sum of the five scores: 30 + 10 + 0 + 50 + 25 = 115.
		Assert.Equal(new[] { 115 }, SharpBrain_DB.GetLast10TimesScore("TotalScore"));
		Assert.Equal(10, SPlayerPrefs.GetInt("Stars"));
		Assert.Equal("50", Get<TextMesh>("Texts/Math").text);
		// Eight seconds of growth leave the Logic bar at 30 × 0.028 = 0.84 high.
		Assert.Equal(30 * 0.028f, Get<Transform>("Columns/Logic").localScale.y, 4);
		Assert.Equal("115", Get<TextMesh>("TotalScore").text);
		Assert.True(Get<AudioSource>("Music_Sound").isPlaying || Get<AudioSource>("Music_Sound").clip == null);
	}

	[Fact]
	public void Back_hides_its_menu_and_Next_turns_the_intro_off_and_returns_to_the_main_menu()
	{
		MainMenu();
		Engine.LoadScene("MindReader", () =>
		{
			MainCamera();
			Loading();
			Make("Menu", typeof(Animator)).GetComponent<Animator>().SetInteger("Show", 1);
			Make("Menu/back", typeof(Next_Back_Btns), typeof(SpriteRenderer), typeof(BoxCollider2D));
			Make("Next", typeof(Next_Back_Btns), typeof(SpriteRenderer), typeof(BoxCollider2D));
		});
		Engine.Click("Menu/back");
		Engine.Run(0.2f);
		Assert.Equal(0, Get<Animator>("Menu").GetInteger("Show"));
		SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 1);
		Engine.Click("Next");
		Engine.Run(1);
		// Next removes PLevels, clears the intro flag and loads the main menu.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(PLevels)));
		Assert.Equal(0, SPlayerPrefs.GetInt("SharpBrain_ShowIntro"));
		Assert.Equal("SharpBrain_Main", Application.loadedLevelName);
	}

	// Each level's game, by the object name Tutorials looks it up with.
	private static readonly (string level, string obj, Type game)[] Games = {
		("Balance", "BalanceControl", typeof(Balance)), ("Expression", "Expressions", typeof(MakeMe)),
		("MagicRule", "MagicRule", typeof(MagicRule)), ("Reflection", "Reflection", typeof(Reflection)),
		("Fading", "Fading1", typeof(Fading1)), ("Numbers", "Numbers", typeof(Numbers)),
		("CorrectPath", "CorrectPath", typeof(CorrectPath)), ("FastService", "FastService", typeof(FastService)),
		("ArithProgression", "MathArithProgress", typeof(MathArithProgress)), ("Arithmetic", "Arithmetic", typeof(Arithmetic)),
		("Distance", "Distance", typeof(Distance)), ("TheBiggest", "TheBiggest", typeof(TheBiggest)),
		("Arrows", "Memory1", typeof(Memory1)), ("MissingTile", "MissingTile", typeof(MissingTile)),
		("Order", "Order", typeof(Order)), ("Sequence", "Sequence", typeof(Sequence)),
		("Ascending", "Ascending", typeof(Ascending)), ("LargestObject", "LargestObject", typeof(LargestObject)),
		("Mosaic", "Mosaic", typeof(Mosaic)), ("Colors", "Colors", typeof(Colors)) };

	[Fact]
	public void A_first_play_shows_the_tutorial_and_puts_each_named_game_in_tutorial_mode()
	{
		// Every level is built with Tutorial() and the generic objects several games look up, plus
		// its game under the name it is found by.
		foreach (var (level, obj, game) in Games)
		{
			Level(level, () =>
			{
				Tutorial();
				Make("Start_Counter_Blue");
				Make("Docks");
				Make("Word", typeof(SpriteRenderer));
				for (int d = 1; d <= 6; d++) Make("Dock" + d, typeof(SpriteRenderer));
				Make(obj, game);
			});
			// tutorialMode is read by reflection, so each listed game type needs a public field of
			// that name holding a bool.
			Assert.True((bool)game.GetField("tutorialMode").GetValue(GameObject.Find(obj).GetComponent(game)), level);
			Assert.True(PLevels.training);
			Assert.True(GameObject.Find("Tutorials/TheTuto"));
			Assert.Null(GameObject.Find("MenuSlider"));
			Assert.Null(GameObject.Find("Start_Counter_Blue"));
			Assert.True(Get<AudioSource>("Main Camera").mute);
			Restart();
		}
	}

	[Fact]
	public void The_tutorials_Start_button_counts_the_view_and_reloads_the_level_without_it()
	{
		Level("Quiz", () => { Tutorial(); Make("Tutorials/TheTuto/Start", typeof(Tutorials), typeof(SpriteRenderer), typeof(BoxCollider2D)); });
		Assert.True(GameObject.Find("Tutorials/TheTuto"));
		Engine.Click("Tutorials/TheTuto/Start");
		Engine.Run(0.2f);
		// The view is counted under TutoShown_ plus the level name, training is switched off and
		// Quiz is reloaded; rebuilt with Tutorial() again, the tutorial no longer appears.
		Assert.Equal(1, SPlayerPrefs.GetInt("TutoShown_Quiz"));
		Assert.False(PLevels.training);
		Assert.Equal("Quiz", Application.loadedLevelName);
		Engine.LoadScene("Quiz", () => { MainCamera(); Tutorial(); });
		Assert.Null(GameObject.Find("Tutorials/TheTuto"));
		Assert.Equal(0, SPlayerPrefs.GetInt("TutoJustShown"));
	}

	[Fact]
	public void A_fast_answer_counts_once_each_time_its_sprite_shows_and_not_in_a_tutorial()
	{
		Level("Quiz", () => Make("Correct/Quick", typeof(Correct_Quick)));
		var quick = Get<SpriteRenderer>("Correct/Quick");
		quick.enabled = false;
		// The sprite is shown twice, for three frames and then again after one frame hidden. Each
		// showing counts once, however many frames it stays visible.
		Engine.Frames(3);
		quick.enabled = true;
		Engine.Frames(3);
		quick.enabled = false;
		Engine.Frames(1);
		quick.enabled = true;
		Engine.Frames(3);
		Assert.Equal(2, SPlayerPrefs.GetInt("SB_FastAnswers"));

		Level("Quiz", () => { Tutorial(); Make("Correct/Quick", typeof(Correct_Quick)); });
		Engine.Frames(3);
		// In a tutorial the count stays at 2.
		Assert.Equal(2, SPlayerPrefs.GetInt("SB_FastAnswers"));
	}
}

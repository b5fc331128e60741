/*
 * Drives the SharpBrain_Main menu built by Scene.MainMenu through clicks and simulated time, then
 * checks preferences, texts, animator integers and the loaded scene. Each test seeds SPlayerPrefs
 * before calling MainMenu, so the menu finds those values when it loads. Unlocked is the shared
 * check that a level's training button can be tapped and shows the unlocked sprite.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The SharpBrain_Main menu: complete test, training and the other menu buttons.</summary>
public class MenuTests : Scene
{
	private static bool Unlocked(int level)
	{
		// The level index picks the button path: level 14 gives Categories[3] "Math", Button(14 %
		// 4 + 1) = Button3 and Levels[14], so "Math_Scene/Button3/Numbers".
		GameObject button = GameObject.Find(Categories[level / 4] + "_Scene/Button" + (level % 4 + 1) + "/" + Levels[level]);
		return button.GetComponent<Collider2D>().enabled && Get<SpriteRenderer>(button.name + "/Locked").sprite.name == "unlocked";
	}

	[Fact]
	public void Complete_test_queues_the_first_level_under_target_of_each_block_and_loads_the_first()
	{
		// Balance holds exactly its target of 20, so it counts as passed and MagicRule becomes the
		// Logic block's entry. Every Visual level is then given 1000.
		SPlayerPrefs.SetInt("Balance", Target(0));
		for (int i = 4; i < 8; i++) SPlayerPrefs.SetInt(Levels[i], 1000);
		MainMenu();
		Assert.Equal(0, SPlayerPrefs.GetInt("MagicRule"));
		Assert.True(SPlayerPrefs.HasKey("Stars"));
		// Level 5's target, 20 + 5 = 25, appears on its locked button's TargetedStars text.
		Assert.Equal(Target(5).ToString(), Get<TextMesh>("Visual_Scene/Button2/LargestObject/Locked/TargetedStars/Txt").text);

		// Training is set on first, so the assertion below shows that the complete test turns it
		// off.
		PLevels.training = true;
		// The button is clicked twice, 0.2 s apart, and both clicks must be accepted.
		Assert.True(Engine.Click("Buttons/CompleteTest"));
		Engine.Run(0.2f);
		Assert.True(Engine.Click("Buttons/CompleteTest"));
		Engine.Run(1.5f);
		var pLevels = Get<PLevels>("pLevels");
		// One level is queued per block, with targets 21, 27, 28, 32 and 36 from Target (20 +
		// index). Colors is queued even though every Visual level holds 1000.
		Assert.Equal(new object[] { "MagicRule", "Colors", "Distance", "Arithmetic", "Arrows" }, pLevels.pLevels.Cast<object>());
		Assert.Equal(new object[] { Target(1), Target(7), Target(8), Target(12), Target(16) }, pLevels.targetedLvlsScore.Cast<object>());
		Assert.False(PLevels.training);
		Assert.Equal("MagicRule", Application.loadedLevelName);
	}

	[Fact]
	public void Training_unlocks_the_passed_levels_and_a_level_button_loads_its_level()
	{
		// Numbers (level 14) at its target of 34 opens that button, while ArithProgression (level
		// 13) has no score and stays locked.
		SPlayerPrefs.SetInt("Numbers", Target(14));
		SPlayerPrefs.SetInt("Stars", 10);
		MainMenu();
		Engine.Click("Buttons/Training");
		Engine.Run(0.2f);
		Assert.True(Unlocked(14));
		Assert.False(Unlocked(13));
		Assert.Equal("10", Get<TextMesh>("Training_Scene/Stars/Txt").text);
		Assert.Equal(1, Get<Animator>("Training_Scene").GetInteger("Show"));
		Assert.True(PLevels.training);

		Engine.Click("Training/Math");
		Engine.Run(0.2f);
		Assert.Equal(1, Get<Animator>("Math_Scene").GetInteger("Show"));

		Engine.Click("Math_Scene/Button3/Numbers");
		Engine.Run(0.2f);
		// Math is category 3, so the loading border is border3, the fourth of the five sprites the
		// menu gives each Training_Buttons.
		Assert.Equal("border3", Get<SpriteRenderer>("Loading/Border").sprite.name);
		Assert.Equal(new Color(0.88235295f, 0.10980392f, 0.10980392f), Get<TextMesh>("Loading/Text").color);
		Engine.Run(1);
		Assert.Equal("Numbers", Application.loadedLevelName);
	}

	[Fact]
	public void Reset_asks_then_relocks_every_level_and_OpenAll_unlocks_them()
	{
		MainMenu();
		Engine.Click("Settings/OpenAll");
		Engine.Run(0.2f);
		Assert.All(Enumerable.Range(0, 20), i => Assert.True(Unlocked(i)));
		// Order is level 19, the last one, and OpenAll gives it 5000.
		Assert.Equal(5000, SPlayerPrefs.GetInt("Order"));

		Engine.Click("Settings/Reset");
		Engine.Run(0.2f);
		// Reset alone only shows the confirmation. No hides it and keeps the scores, and only Yes
		// zeroes them.
		Assert.Equal("Show", Get<Animator>("Settings/Reset/Confirmation").playedState);
		Engine.Click("Settings/Reset/Confirmation/Reset_No");
		Engine.Run(0.2f);
		Assert.Equal("Hide", Get<Animator>("Settings/Reset/Confirmation").playedState);
		Assert.Equal(5000, SPlayerPrefs.GetInt("Order"));

		Engine.Click("Settings/Reset/Confirmation/Reset_Yes");
		Engine.Run(0.2f);
		Assert.Equal(0, SPlayerPrefs.GetInt("Order"));
		// After Yes only the colliders are checked, so every level button must be untappable
		// again.
		Assert.All(Enumerable.Range(0, 20), i => Assert.False(GameObject.Find(Categories[i / 4] + "_Scene/Button" + (i % 4 + 1) + "/" + Levels[i]).GetComponent<Collider2D>().enabled));
	}

	[Fact]
	public void SpecialTests_Charts_Exit_GoBack_and_ShowInstNextTime_No()
	{
		MainMenu();
		Engine.Click("Buttons/SpecialTests");
		Engine.Run(0.2f);
		Assert.Equal(1, Get<Animator>("SpecialTests_Scene").GetInteger("Show"));

		SPlayerPrefs.SetInt("SharpBrain_ShowInstNextTime", 1);
		Engine.Click("Instructions/ShowInstNextTime_No");
		Engine.Run(0.2f);
		Assert.Equal(0, SPlayerPrefs.GetInt("SharpBrain_ShowInstNextTime"));

		// Exit shows its screen first and calls quit only after about another 0.7 s.
		Engine.Click("Exit");
		Engine.Run(0.2f);
		Assert.True(GameObject.Find("Exit/Screen_Exit"));
		Assert.False(Engine.QuitCalled);
		Engine.Run(0.7f);
		Assert.True(Engine.QuitCalled);

		Engine.Click("Buttons/Charts");
		Engine.Run(1.5f);
		Assert.Equal("BrainCharts", Application.loadedLevelName);

		MainMenu();
		Engine.Click("Settings/GoBack");
		Engine.Run(1.5f);
		// GoBack removes the persistent level runner before returning to the app menu.
		Assert.Empty(Object.FindObjectsOfType(typeof(PLevels)));
		Assert.Equal("Main", Application.loadedLevelName);
	}
}

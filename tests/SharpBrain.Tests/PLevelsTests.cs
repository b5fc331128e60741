/*
 * Checks PLevels.UpdateScore's arithmetic on the first queued level of a fresh complete test,
 * where every increment is 5.
 */
using UnityEngine;
using Xunit;

public class PLevelsTests : Scene
{
	/// <summary>From the menu's complete test into its first level, whose answers score.</summary>
	[Fact]
	public void UpdateScore_correct_adds_the_increment_and_wrong_subtracts_it_less_two_not_below_zero()
	{
		MainMenu();
		Engine.Click("Buttons/CompleteTest");
		Engine.Run(1);
		// With no saved scores, Balance is the first level under its target.
		Assert.Equal("Balance", Application.loadedLevelName);
		Engine.LoadScene("Balance", () => { MainCamera(); });
		var pLevels = Get<PLevels>("pLevels");
		pLevels.SetTimer();

		// Traced with increment 5: a correct answer takes 0 to 5, a wrong one takes 5 − (5 − 2) =
		// 2, a second wrong clamps at 0, and "Correct_4|noWait" adds 4.
		pLevels.StartCoroutine(pLevels.UpdateScore("Correct"));
		Assert.Equal(5, pLevels.lvlsScore[0]);
		pLevels.StartCoroutine(pLevels.UpdateScore("Incorrect"));
		Assert.Equal(2, pLevels.lvlsScore[0]);
		pLevels.StartCoroutine(pLevels.UpdateScore("Incorrect"));
		Assert.Equal(0, pLevels.lvlsScore[0]);
		pLevels.StartCoroutine(pLevels.UpdateScore("Correct_4|noWait"));
		Assert.Equal(4, pLevels.lvlsScore[0]);
		Engine.Run(1);
		Assert.Equal(2, SPlayerPrefs.GetInt("SB_CorrectAnswers"));
		Assert.Equal(2, SPlayerPrefs.GetInt("SB_WrongAnswers"));
	}
}

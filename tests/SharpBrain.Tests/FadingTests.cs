/*
 * Builds the Fading level from three dock groups of 2, 3 and 4 docks, each with a disabled picture
 * script and a clickable Choice. The tests take the enabled picture scripts as the current round
 * and expect exactly one farthest picture. Clicking its choice scores 5 and any other choice
 * scores 2, and tutorial mode answers by itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FadingTests : Scene
{
	private void FadingScene()
	{
		var docks = new Transform[3];
		for (int r = 2; r <= 4; r++)
		{
			docks[r - 2] = Make("Docks_" + r).transform;
			for (int i = 1; i <= r; i++)
			{
				string d = "Docks_" + r + "/Dock_" + r + "_" + i;
				Make(d, typeof(Animator));
				Make(d + "/Sprites/Dock", typeof(SpriteRenderer), typeof(Fading1_Dock)).GetComponent<Fading1_Dock>().enabled = false;
				Make(d + "/Choice", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Fading1_Choice));
				Make(d + "/Choice/BG", typeof(SpriteRenderer));
			}
		}
		var fading = Make<Fading1>("Fading1");
		fading.docks = docks;
		fading.sprites = Sprites(8);
		fading.answerDegreesTime = new float[] { 2, 4 };
	}

	private static Fading1_Dock[] Round()
	{
		// The pictures start disabled, so the enabled ones are the docks the level put into play.
		return Object.FindObjectsOfType(typeof(Fading1_Dock)).Cast<Fading1_Dock>().Where(d => d.enabled).ToArray();
	}

	/// <summary>
	/// Goes from Dock up through Sprites to the dock root, then down to its Choice.
	/// </summary>
	private static GameObject ChoiceOf(Fading1_Dock dock) { return dock.transform.parent.parent.Find("Choice").gameObject; }

	[Fact]
	public void The_choice_under_the_farthest_picture_scores_Correct_and_another_Incorrect()
	{
		Level("Fading", FadingScene);
		RunUntil(() => !Blocked);
		Fading1_Dock[] round = Round();
		Assert.InRange(round.Length, 2, 4);
		Engine.Run(0.5f);
		// After 0.5 s, isFarthest and isFarthest_ must each pick exactly one dock.
		Assert.Single(round, d => d.isFarthest());
		Assert.Single(round, d => d.isFarthest_());
		Engine.Click(ChoiceOf(round.Single(d => d.isFarthest())));
		Assert.Equal(5, Score);

		RunUntil(() => !Blocked);
		Engine.Click(ChoiceOf(Round().First(d => !d.isFarthest())));
		Assert.Equal(2, Score);
	}

	[Fact]
	public void In_tutorial_mode_the_level_answers_by_itself_and_scores_Correct()
	{
		Level("Fading", () => { FadingScene(); Tutorial(); });
		Assert.True(Get<Fading1>("Fading1").tutorialMode);
		RunUntil(() => Get<Animator>("Correct").GetInteger("Show") == 1);
		Engine.Run(0.5f);
		Assert.True(Heard(Get<PLevels>("pLevels").correctAnswer));
	}
}

/*
 * Runs the Host program's entry point with one button name and checks the lines it prints.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start example, run as README's command runs it.</summary>
public class HostTests : Scene
{
	/// <summary>
	/// Console.Out is swapped for a StringWriter and put back in finally, so a throwing entry point
	/// does not leave later output captured.
	/// </summary>
	private static string Start(string button)
	{
		var output = new StringWriter();
		System.IO.TextWriter console = Console.Out;
		Console.SetOut(output);
		try { System.Reflection.Assembly.Load("Host").EntryPoint.Invoke(null, new object[] { new[] { button } }); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void CompleteTest_with_no_saved_scores_loads_the_first_queued_level()
	{
		Assert.EndsWith("level: Balance" + Environment.NewLine, Start("CompleteTest"));
	}

	[Fact]
	public void Exit_shows_the_exit_screen_and_quits()
	{
		string shown = Start("Exit");
		Assert.Contains("active: Exit/Screen_Exit", shown);
		Assert.Contains("the game quit", shown);
	}

	[Fact]
	public void Training_unlocks_the_levels_that_reached_their_target_and_shows_the_stars()
	{
		// A saved Numbers score of 35 unlocks Numbers, while Balance, with none saved, stays
		// locked.
		SPlayerPrefs.SetInt("Numbers", 35);
		SPlayerPrefs.SetInt("Stars", 15);
		string shown = Start("Training");
		Assert.Contains("unlocked: Numbers", shown);
		Assert.DoesNotContain("unlocked: Balance", shown);
		Assert.Contains("Training_Scene/Stars/Txt: 15", shown);
		Assert.EndsWith("level: SharpBrain_Main" + Environment.NewLine, shown);
	}
}

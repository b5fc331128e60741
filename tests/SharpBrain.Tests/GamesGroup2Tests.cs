/*
 * Plays seven games through scenes built in code. Each puzzle test creates the objects its game
 * finds by path and waits for input to unblock. It then clicks a right answer for a score of 5,
 * and a wrong one in the next round for 2. Right answers are read from static fields on the choice
 * and dock classes, such as pShape, num and pDocks, so each helper must run after a round is
 * dealt. Each puzzle test then rebuilds its level with Tutorial() added, while the MindReader
 * tests step their screens with OK buttons and end on the main menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>MagicRule, MakeMe, MathArithProgress, Memory1, MissingTile, MindReader and MindReader2.</summary>
public class GamesGroup2Tests : Scene
{
	private static readonly float[] Degrees = { 2, 4 };
	/// <summary>
	/// True when the Correct animator's Show is 1; the tutorial runs of the games answered in
	/// several clicks wait on this.
	/// </summary>
	private static bool CorrectShown { get { return Get<Animator>("Correct").GetInteger("Show") == 1; } }

	private void MagicRuleScene()
	{
		Make("Shapes", typeof(Animator));
		for (int s = 1; s <= 3; s++) { Make("Shapes/LeftShapes/Shape" + s, typeof(SpriteRenderer)); Make("Shapes/RightShapes/Shape" + s, typeof(SpriteRenderer)); }
		Make("MagicRule_Choices", typeof(Animator));
		for (int c = 1; c <= 4; c++) Choice("MagicRule_Choices/Choice_" + c, typeof(MagicRule_Choice));
		var game = Make<MagicRule>("MagicRule");
		game.sprites = Sprites(5, "shape");
		game.colors = new[] { Color.red, Color.green, Color.blue, Color.yellow };
		game.answerDegreesTime = Degrees;
	}

	/// <summary>
	/// Returns the first choice whose sprite and colour both match the hidden shape when right is
	/// true, or the first that differs in either when it is false; First throws if no choice fits.
	/// </summary>
	private static GameObject MagicChoice(bool right)
	{
		SpriteRenderer hidden = MagicRule_Choice.pShape;
		return Enumerable.Range(1, 4).Select(c => GameObject.Find("MagicRule_Choices/Choice_" + c))
			.First(c => (c.GetComponent<SpriteRenderer>().sprite == hidden.sprite && c.GetComponent<SpriteRenderer>().color == hidden.color) == right);
	}

	[Fact]
	public void MagicRule_takes_the_hidden_shape_in_its_colour()
	{
		Level("MagicRule", MagicRuleScene);
		RunUntil(() => !Blocked);
		// Once the round is ready the hidden shape's renderer is off, so the answer is known only
		// from MagicRule_Choice.pShape.
		Assert.False(MagicRule_Choice.pShape.enabled);
		Engine.Click(MagicChoice(true));
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		Engine.Click(MagicChoice(false));
		// A wrong answer costs 3, taking the score from 5 to 2.
		Assert.Equal(2, Score);

		Level("MagicRule", () => { MagicRuleScene(); Tutorial(); });
		AnswersByItself();
	}

	private void ExpressionScene()
	{
		Make("Faces/ExpressionsTxt", typeof(TextMesh));
		Make("Expressions_Choices", typeof(Animator));
		// Choice sets of two, three and four are built, Choice_2_1 to Choice_4_4, nine objects in
		// all.
		for (int n = 2; n <= 4; n++) for (int i = 1; i <= n; i++) Choice("Expressions_Choices/Choice_" + n + "_" + i, typeof(MakeMe_Choice));
		var game = Make<MakeMe>("Faces/Expressions");
		game.faces = Sprites(6, "face");
		// A face's label is its sprite name plus " name", so a face named X is shown as "X name"
		// and the test can check the text against currentFace.
		game.facesNames = game.faces.Select(f => f.name + " name").ToArray();
		game.answerDegreesTime = Degrees;
	}

	/// <summary>
	/// Only choices with their collider on and a sprite set are considered; the sprite test uses
	/// Unity's null check, so empty slots are skipped.
	/// </summary>
	private static GameObject Face(bool right)
	{
		MakeMe game = Get<MakeMe>("Expressions");
		return UnityEngine.Object.FindObjectsOfType(typeof(MakeMe_Choice)).Cast<MakeMe_Choice>().Select(c => c.gameObject)
			.First(c => c.GetComponent<Collider2D>().enabled && c.GetComponent<SpriteRenderer>().sprite && (c.GetComponent<SpriteRenderer>().sprite == game.currentFace) == right);
	}

	[Fact]
	public void MakeMe_takes_the_face_that_the_name_shows()
	{
		Level("Expression", ExpressionScene);
		RunUntil(() => Get<Animator>("Expressions_Choices").GetInteger("Show") == 1 && !Blocked);
		MakeMe game = Get<MakeMe>("Expressions");
		Assert.Equal(game.currentFace.name + " name", Get<TextMesh>("Faces/ExpressionsTxt").text);
		Engine.Click(Face(true));
		Assert.Equal(5, Score);
		RunUntil(() => Get<Animator>("Expressions_Choices").GetInteger("Show") == 1 && !Blocked);
		Engine.Click(Face(false));
		Assert.Equal(2, Score);

		Level("Expression", () => { ExpressionScene(); Tutorial(); });
		AnswersByItself();
	}

	private void ArithProgressionScene()
	{
		Make("InArabic");
		Make("Subject_Ar/Subject", typeof(TextMesh));
		Make("DockBG_Eff");
		Make("Dock", typeof(SpriteRenderer));
		var game = Make<MathArithProgress>("MathArithProgress");
		game.docks = Enumerable.Range(1, 9).Select(d => Make("Dock/DockTxt_" + d, typeof(TextMesh), typeof(BoxCollider2D), typeof(MathArithProg_Dock)).transform).ToArray();
		game.answerDegreesTime = Degrees;
	}

	/// <summary>
	/// Finds the first dock showing number whose collider is still on, skipping docks that are no
	/// longer clickable.
	/// </summary>
	private static GameObject Numbered(int number)
	{
		return Enumerable.Range(1, 9).Select(d => GameObject.Find("Dock/DockTxt_" + d)).First(d => d.GetComponent<TextMesh>().text == number.ToString() && d.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void MathArithProgress_takes_the_chain_in_order_from_the_start_number()
	{
		Level("ArithProgression", ArithProgressionScene);
		RunUntil(() => Timing && !Blocked);
		Assert.StartsWith("\u0627\u062D\u0633\u0628", Get<TextMesh>("Subject_Ar/Subject").text);
		// The chain's length is unknown, so the expected next number, MathArithProg_Dock.num, is
		// clicked until the score moves; blocked input fails the test with the engine errors
		// listed.
		while (Score == 0)
		{
			Assert.False(Blocked, string.Join("\n", Engine.Errors));
			Engine.Click(Numbered(MathArithProg_Dock.num));
		}
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		// A wrong answer is the first enabled dock whose value is not the expected one; int.Parse
		// needs each enabled dock's text to be an integer.
		int wrong = Enumerable.Range(1, 9).Select(d => GameObject.Find("Dock/DockTxt_" + d)).Where(d => d.GetComponent<Collider2D>().enabled)
			.Select(d => int.Parse(d.GetComponent<TextMesh>().text)).First(n => n != MathArithProg_Dock.num);
		Engine.Click(Numbered(wrong));
		Assert.Equal(2, Score);

		Level("ArithProgression", () => { ArithProgressionScene(); Tutorial(); });
		RunUntil(() => CorrectShown);
	}

	private void ArrowsScene()
	{
		var game = Make<Memory1>("Memory1");
		game.docks = Enumerable.Range(1, 25).Select(d =>
		{
			GameObject dock = Make("Grid/" + d, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Memory1_Dock));
			// Five docks to a row, two units apart, with rows going downward: dock 7 gives (7-1)%5
			// = 1 and -(6)/5 = -1, so it sits at (2, -2).
			dock.transform.position = new Vector3((d - 1) % 5 * 2, -(d - 1) / 5 * 2, 0);
			return dock.transform;
		}).ToArray();
		game.startSprite = new Sprite("start"); game.normal = new Sprite("normal");
		game.up = new Sprite("up"); game.down = new Sprite("down"); game.left = new Sprite("left"); game.right = new Sprite("right");
		game.diffTime = new[] { 0.5f };
		game.answerDegreesTime = Degrees;
	}

	[Fact]
	public void Memory1_takes_the_hidden_path_of_arrows_in_order()
	{
		Level("Arrows", ArrowsScene);
		RunUntil(() => !Blocked);
		// The path's first entry is the start dock, so the checks and clicks all skip it.
		Transform[] path = Memory1_Dock.pDocks.Cast<Transform>().ToArray();
		Assert.InRange(path.Length, 2, 8);
		Assert.All(path.Skip(1), d => Assert.Equal("normal", d.GetComponent<SpriteRenderer>().sprite.name));
		foreach (Transform dock in path.Skip(1)) Engine.Click(dock.gameObject);
		Assert.Equal(5, Score);
		Assert.All(path.Skip(1), d => Assert.Contains(d.GetComponent<SpriteRenderer>().sprite.name, new[] { "up", "down", "left", "right" }));
		RunUntil(() => !Blocked);
		path = Memory1_Dock.pDocks.Cast<Transform>().ToArray();
		// Any enabled dock other than path[1], the first step after the start, counts as wrong.
		Engine.Click(Get<Memory1>("Memory1").docks.First(d => d != path[1] && d.GetComponent<Collider2D>().enabled).gameObject);
		Assert.Equal(2, Score);

		Level("Arrows", () => { ArrowsScene(); Tutorial(); });
		RunUntil(() => CorrectShown);
	}

	private void MissingTileScene()
	{
		Make("Subject_Eng/Subject", typeof(TextMesh));
		Make("Docks", typeof(Animator));
		Make("Docks/Factory");
		for (int n = 1; n <= 6; n++) for (int d = 1; d <= n; d++) Make("Docks/Docks/Docks_" + n + "/Dock_" + d, typeof(SpriteRenderer));
		Make("MissingTile_Choices", typeof(Animator));
		Make("MissingTile_Choices/Choices_BG");
		for (int n = 3; n <= 6; n++) for (int c = 1; c <= n; c++) Choice("MissingTile_Choices/Choices_" + n + "/Choice_" + c, typeof(MissingTile_Choice));
		var game = Make<MissingTile>("MissingTile");
		game.sprites = Sprites(14, "picture");
		game.answerDegreesTime = Degrees;
	}

	private static GameObject[] Offered()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(MissingTile_Choice)).Cast<MissingTile_Choice>().Select(c => c.gameObject).Where(c => c.GetComponent<Collider2D>().enabled).ToArray();
	}

	[Fact]
	public void MissingTile_takes_each_removed_picture()
	{
		Level("MissingTile", MissingTileScene);
		RunUntil(() => Timing && !Blocked);
		Assert.True(Get<TextMesh>("Subject_Eng/Subject").text == "Find the missing tile", string.Join("\n", Engine.Errors));
		// Each removed picture is clicked from the offered choices and earns 5, so three removed
		// pictures give 15.
		Sprite[] removed = MissingTile_Choice.pDocks.Cast<Sprite>().ToArray();
		foreach (Sprite picture in removed)
		{
			Engine.Click(Offered().First(c => c.GetComponent<SpriteRenderer>().sprite == picture));
			Engine.Run(0.2f);
		}
		Assert.Equal(5 * removed.Length, Score);
		Assert.True(CorrectShown);
		RunUntil(() => !Blocked);
		int before = Score;
		// Wrong is the first offered picture not among the removed ones, and it costs 3 from the
		// current score.
		Engine.Click(Offered().First(c => !MissingTile_Choice.pDocks.Contains(c.GetComponent<SpriteRenderer>().sprite)));
		Assert.Equal(before - 3, Score);

		Level("MissingTile", () => { MissingTileScene(); Tutorial(); });
		RunUntil(() => CorrectShown, 60);
	}

	[Fact]
	public void MindReader_steps_the_intro_with_OK_and_then_returns_to_the_menu()
	{
		MainMenu();
		Application.LoadLevel("MindReader");
		Engine.Frame();
		Transform[] boxes = null;
		// All four MindReader objects share the same nineteen messages, thirteen boxes and
		// particles prefab; boxes is kept so the test can check which survive.
		Engine.LoadScene("MindReader", () =>
		{
			MainCamera();
			Loading();
			Make("PlayingBlocker", typeof(BoxCollider2D));
			Make("Particles");
			Transform particles = Engine.Prefab(GameObject.Find("Particles")).transform;
			boxes = Enumerable.Range(0, 13).Select(b => Make("Boxes/Box" + b).transform).ToArray();
			foreach (string o in new[] { "MindReader_1_Eng", "MindReader_2_Eng", "OK_Eng", "OK_Ar" })
			{
				var reader = Make<MindReader>(o, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
				reader.messages = Sprites(19, "message");
				reader.boxes = boxes;
				reader.destroyBoxParticles = particles;
			}
		});
		Engine.Frame();
		Assert.Null(GameObject.Find("OK_Ar"));
		Assert.Equal(1, Get<Animator>("MindReader_1_Eng").GetInteger("Show"));
		// Set to 1 so the final OK can be seen to reset it.
		SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 1);
		// Each step waits for input to unblock, clicks OK_Eng once, then waits for MindReader.k to
		// change, until it reaches 12.
		while (MindReader.k < 12)
		{
			int step = MindReader.k;
			RunUntil(() => !Blocked);
			Engine.Click("OK_Eng");
			RunUntil(() => MindReader.k != step);
		}
		// Destroyed boxes test false through Unity's null check, leaving only index 5.
		Assert.Equal(new[] { 5 }, Enumerable.Range(0, 13).Where(b => boxes[b]));
		Assert.Equal("message18", Get<SpriteRenderer>("MindReader_1_Eng").sprite.name);
		RunUntil(() => !Blocked);
		Engine.Click("OK_Eng");
		Engine.Run(1);
		Assert.Equal(0, SPlayerPrefs.GetInt("SharpBrain_ShowIntro"));
		Assert.Equal("SharpBrain_Main", Application.loadedLevelName);
	}

	[Fact]
	public void MindReader2_deals_replaces_the_cards_makes_one_vanish_and_shows_the_trick()
	{
		var cards = Sprites(20, "card");
		// Every MindReader2 gets the same twenty cards, the first ten as red and the rest as
		// black; the OK and deck colliders start off so the test can wait for the game to enable
		// them.
		Engine.LoadScene("MindReader2", () =>
		{
			MainCamera();
			Loading();
			Make("Trick", typeof(Animator));
			Make("Trick/ShowTheTrick", typeof(MindReader2), typeof(SpriteRenderer), typeof(BoxCollider2D));
			Make("ShowTheTrick_", typeof(MindReader2), typeof(BoxCollider2D));
			Make("OK", typeof(MindReader2), typeof(SpriteRenderer), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false;
			for (int c = 1; c <= 5; c++)
			{
				Make("Cards/Card" + c + "/Card/Front", typeof(SpriteRenderer));
				Make("Cards/Card" + c + "/Card", typeof(Animator));
				Make("Cards/Card" + c + "/CardDisappearEff", typeof(Animator)).GetComponent<Animator>().enabled = false;
			}
			var deck = Make<MindReader2>("Cards", typeof(Animator), typeof(BoxCollider2D));
			deck.GetComponent<BoxCollider2D>().enabled = false;
			foreach (MindReader2 m in UnityEngine.Object.FindObjectsOfType(typeof(MindReader2)))
			{
				m.cardsSprites = cards;
				m.redCards = cards.Take(10).ToArray();
				m.blackCards = cards.Skip(10).ToArray();
			}
		});
		Sprite[] Dealt() { return Enumerable.Range(1, 5).Select(c => Get<SpriteRenderer>("Cards/Card" + c + "/Card/Front").sprite).ToArray(); }
		Engine.Frame();
		Sprite[] first = Dealt();
		Assert.Equal(5, first.Distinct().Count());
		Assert.Equal(2, first.Count(c => MindReader2.rCards.Contains(c)));
		RunUntil(() => Get<Collider2D>("OK").enabled);
		Engine.Click("OK");
		RunUntil(() => Get<Collider2D>("Cards").enabled);
		// The new deal after OK shares no card with the first.
		Assert.Empty(Dealt().Intersect(first));
		Engine.Click("Cards");
		Engine.Run(9);
		// GameObject.Find returns null for the Card that vanished, so four of the five remain.
		Assert.Equal(4, Enumerable.Range(1, 5).Count(c => GameObject.Find("Cards/Card" + c + "/Card")));
		Engine.Click("Trick/ShowTheTrick");
		Engine.Run(0.2f);
		Assert.Equal(6, Get<Animator>("Trick").GetInteger("Animate"));
		SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 1);
		Engine.Click("ShowTheTrick_");
		Engine.Run(1);
		Assert.Equal(0, SPlayerPrefs.GetInt("SharpBrain_ShowIntro"));
		Assert.Equal("SharpBrain_Main", Application.loadedLevelName);
	}
}

/*
 * Plays six more games through scenes built in code. Each test waits for the game's timer and
 * unblocked input, then clicks answers read from static fields on the choice classes. A right
 * answer scores 5, or twice the sequence length in Sequence, and a wrong one takes 3. Enabled<T>
 * narrows the choices to those whose colliders are on. Each test ends by rebuilding its level with
 * Tutorial() added.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Mosaic, Numbers, Order, Reflection, Sequence and TheBiggest.</summary>
public class GamesGroup3Tests : Scene
{
	private static readonly float[] Degrees = { 2, 4 };
	/// <summary>
	/// Five colours shared by Order and Reflection.
	/// </summary>
	private static readonly Color[] Colours = { Color.red, Color.green, Color.blue, Color.yellow, Color.cyan };

	/// <summary>
	/// Every object carrying T whose collider is enabled, in FindObjectsOfType order.
	/// </summary>
	private static GameObject[] Enabled<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Select(c => c.gameObject).Where(c => c.GetComponent<Collider2D>().enabled).ToArray();
	}

	/// <summary>
	/// Rows of two and four tiles are built twice, once under Docks and once under pDocks where the
	/// rebuilt row appears; choices start with colliders off for the game to turn on.
	/// </summary>
	private void MosaicScene()
	{
		Make("Docks", typeof(Animator));
		foreach (int r in new[] { 2, 4 })
			foreach (string row in new[] { "Docks", "pDocks" })
			{
				Make("Docks/" + row + "/Docks" + r + "/Docks" + r + "_BG", typeof(SpriteRenderer));
				for (int i = 1; i <= r; i++) Make("Docks/" + row + "/Docks" + r + "/Docks_" + r + "_" + i, typeof(SpriteRenderer));
			}
		Make("Mosaic_Choices", typeof(Animator));
		Make("Mosaic_Choices/Choices_BG");
		foreach (int r in new[] { 2, 4 }) for (int c = 1; c <= r; c++) Choice("Mosaic_Choices/Choices_" + r + "/Choice_" + c, typeof(Mosaic_Choice)).GetComponent<Collider2D>().enabled = false;
		var game = Make<Mosaic>("Mosaic");
		game.sprites1 = Sprites(6, "tile");
		game.sprites2 = Sprites(6, "stone");
		game.unknown = new Sprite("unknown");
		game.answerDegreesTime = Degrees;
	}

	[Fact]
	public void Mosaic_is_rebuilt_left_to_right_from_the_shuffled_tiles()
	{
		Level("Mosaic", MosaicScene);
		// Waits for a round, snapshots pDocks, clicks the enabled choice showing each tile in that
		// order and returns the snapshot.
		object[] Rebuild()
		{
			RunUntil(() => Timing && !Blocked);
			object[] tiles = Mosaic_Choice.pDocks.Cast<object>().ToArray();
			foreach (object tile in tiles)
			{
				Engine.Click(Enabled<Mosaic_Choice>().First(c => c.GetComponent<SpriteRenderer>().sprite == tile));
				Engine.Run(0.1f);
			}
			return tiles;
		}
		object[] row = Rebuild();
		Assert.Equal(5 * row.Length, Score);
		// The rebuilt row lands in the pDocks slots for its length: a four-tile row fills
		// Docks/pDocks/Docks4/Docks_4_1 to Docks_4_4.
		Assert.Equal(row, Enumerable.Range(1, row.Length).Select(i => (object)Get<SpriteRenderer>("Docks/pDocks/Docks" + row.Length + "/Docks_" + row.Length + "_" + i).sprite));
		RunUntil(() => !Blocked);
		// A row of one tile repeated has no wrong choice: it is rebuilt and the next row is taken.
		while (Mosaic_Choice.pDocks.Cast<object>().Distinct().Count() == 1) { Rebuild(); RunUntil(() => !Blocked); }
		int before = Score;
		// Any enabled choice not showing the first tile is wrong.
		Engine.Click(Enabled<Mosaic_Choice>().First(c => c.GetComponent<SpriteRenderer>().sprite != Mosaic_Choice.pDocks[0]));
		Assert.Equal(before - 3, Score);

		Level("Mosaic", () => { MosaicScene(); Tutorial(); });
		RunUntil(() => Get<Animator>("Correct").GetInteger("Show") == 1);
	}

	private void NumbersScene()
	{
		Make("Show_Dock", typeof(Animator));
		Make("NumberDocks", typeof(Animator));
		var game = Make<Numbers>("Numbers");
		game.numbersTxt = Enumerable.Range(1, 3).Select(d => Make<SpriteRenderer>("NumberDocks/Number" + d)).ToArray();
		game.sprites = Sprites(10, "digit");
		// Two zeros, unlike the shared array the other games get.
		game.answerDegreesTime = new float[2];
		Make("Numbers_Choices", typeof(Animator));
		// Each choice gets a TextMesh for its number.
		for (int c = 1; c <= 3; c++) Choice("Numbers_Choices/Choice_" + c, typeof(Numbers_Choice)).AddComponent<TextMesh>();
	}

	private static GameObject NumberChoice(bool right)
	{
		return Enumerable.Range(1, 3).Select(c => GameObject.Find("Numbers_Choices/Choice_" + c)).First(c => (c.GetComponent<TextMesh>().text == Numbers_Choice.num) == right);
	}

	[Fact]
	public void Numbers_takes_the_number_that_the_shown_digits_make()
	{
		Level("Numbers", NumbersScene);
		RunUntil(() => Timing && !Blocked);
		// The shown digits are taken from each sprite name after its fifth character and sorted,
		// and they must equal the sorted characters of the answer. For example, names ending 3, 1
		// and 7 give "137", which an answer of "371" also sorts to.
		string digits = string.Concat(Get<Numbers>("Numbers").numbersTxt.Select(d => d.sprite.name.Substring(5)).OrderBy(d => d));
		Assert.Equal(digits, string.Concat(Numbers_Choice.num.OrderBy(d => d)));
		// Three different texts, so a wrong choice always exists.
		Assert.Equal(3, Enumerable.Range(1, 3).Select(c => Get<TextMesh>("Numbers_Choices/Choice_" + c).text).Distinct().Count());
		Engine.Click(NumberChoice(true));
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		Engine.Click(NumberChoice(false));
		Assert.Equal(2, Score);

		Level("Numbers", () => { NumbersScene(); Tutorial(); });
		AnswersByItself();
	}

	private void OrderScene()
	{
		Make("Subject_Eng/Subject", typeof(TextMesh));
		Make("Subject_Eng/OrderTxt", typeof(TextMesh));
		for (int r = 2; r <= 4; r++) for (int d = 1; d <= r; d++) Make("Docks/Docks" + r + "/Dock" + d, typeof(SpriteRenderer));
		Make("Order_Choices", typeof(Animator));
		Make("Order_Choices/Choices_BG");
		// Choice sets of two to four start with colliders off.
		for (int r = 2; r <= 4; r++) for (int c = 1; c <= r; c++) Choice("Order_Choices/Choices_" + r + "/Choice_" + c, typeof(Order_Choice)).GetComponent<Collider2D>().enabled = false;
		var game = Make<Order>("Order");
		game.sprites = Sprites(4, "shape");
		game.colors = Colours;
		game.answerDegreesTime = Degrees;
	}

	/// <summary>
	/// Returns the first enabled choice whose sprite and colour both match Order_Choice's static
	/// sprite and color when asked is true, or differ in either when it is false.
	/// </summary>
	private static GameObject Shown(bool asked)
	{
		return Enabled<Order_Choice>().First(c => (c.GetComponent<SpriteRenderer>().sprite == Order_Choice.sprite && c.GetComponent<SpriteRenderer>().color == Order_Choice.color) == asked);
	}

	[Fact]
	public void Order_takes_the_shape_shown_in_the_asked_place()
	{
		Level("Order", OrderScene);
		RunUntil(() => Timing && !Blocked);
		Assert.Contains(Get<TextMesh>("Subject_Eng/OrderTxt").text, new[] { "1st", "2nd", "3rd", "4th" });
		Engine.Click(Shown(true));
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		Engine.Click(Shown(false));
		Assert.Equal(2, Score);

		Level("Order", () => { OrderScene(); Tutorial(); });
		AnswersByItself();
	}

	private void ReflectionScene()
	{
		Make("Docks", typeof(Animator));
		Make("Docks/Dock_Left", typeof(SpriteRenderer));
		Make("Docks/Dock_Right", typeof(SpriteRenderer));
		Make("Reflection_Choices", typeof(Animator));
		for (int c = 1; c <= 4; c++)
		{
			Make("Reflection_Choices/Choice_" + c, typeof(SpriteRenderer));
			// Each slot has a drawn Choice_c and a separate clickable BG_c carrying the collider
			// and Reflection_Choice.
			Make("Reflection_Choices/BG_" + c, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Reflection_Choice));
		}
		var game = Make<Reflection>("Reflection");
		game.sprites = Sprites(4, "shape");
		game.spriteSameRef_Y = game.sprites.Take(1).ToArray();
		game.colors = Colours;
		// Eight rotations in 45-degree steps.
		game.angles = new[] { 0, 45, 90, 135, 180, 225, 270, 315 };
		game.unknown = new Sprite("unknown");
		game.answerDegreesTime = Degrees;
	}

	// The slot whose shape is flipped, as the mirror image is, or another.
	private static int MirrorSlot(bool mirrored) { return Enumerable.Range(1, 4).First(c => (Get<Transform>("Reflection_Choices/Choice_" + c).localScale.x < 0) == mirrored); }
	/// <summary>
	/// Returns the clickable background of the flipped slot, or of the first unflipped one.
	/// </summary>
	private static GameObject Mirror(bool right) { return GameObject.Find("Reflection_Choices/BG_" + MirrorSlot(right)); }

	[Fact]
	public void Reflection_takes_the_mirror_image_of_the_shape()
	{
		Level("Reflection", ReflectionScene);
		RunUntil(() => Timing && !Blocked);
		int mirrored = MirrorSlot(true);
		var image = Get<SpriteRenderer>("Reflection_Choices/Choice_" + mirrored);
		Assert.Equal(Get<SpriteRenderer>("Docks/Dock_Left").sprite, image.sprite);
		// Euler angles are floats in 0 to 360, so the rotation is rounded before comparing:
		// 44.99998 becomes 45.
		Assert.Equal(Reflection_Choice.angle, Mathf.RoundToInt(image.transform.localEulerAngles.z));
		Engine.Click(Mirror(true));
		Engine.Run(0.1f);
		Assert.Equal(5, Score);
		// After the right click the mirror image also shows on the right dock.
		Assert.Equal(image.sprite, Get<SpriteRenderer>("Docks/Dock_Right").sprite);
		RunUntil(() => !Blocked);
		Engine.Click(Mirror(false));
		Assert.Equal(2, Score);

		Level("Reflection", () => { ReflectionScene(); Tutorial(); });
		AnswersByItself();
	}

	private void SequenceScene()
	{
		Make("Subject_Eng/Subject", typeof(TextMesh));
		for (int d = 1; d <= 4; d++) Make("Docks/Dock" + d, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Sequence_Dock));
		Make<Sequence>("Sequence");
	}

	[Fact]
	public void Sequence_repeated_whole_scores_twice_its_length()
	{
		Level("Sequence", SequenceScene);
		// Two rounds whose sequences are one and then two docks long.
		for (int length = 1; length <= 2; length++)
		{
			RunUntil(() => Timing && !Blocked);
			Assert.Equal("Repeat the sequence", Get<TextMesh>("Subject_Eng/Subject").text);
			Assert.Equal(length, Get<Sequence>("Sequence").seq.length);
			// Sequence entries name dock numbers, so each entry picks one of Docks/Dock1 to Dock4;
			// the array is copied before clicking.
			foreach (object dock in Get<Sequence>("Sequence").seq.Cast<object>().ToArray())
			{
				RunUntil(() => !Blocked);
				Engine.Click("Docks/Dock" + dock);
			}
			Engine.Run(0.5f);
		}
		// Each full repeat scores twice its length: 2 for the first round and 4 for the second.
		Assert.Equal(2 + 4, Score);
		RunUntil(() => !Blocked);
		// seq[0] % 4 + 1 is always a different dock: 4 gives 1 and 2 gives 3; the wrong click
		// takes 6 down to 3.
		Engine.Click("Docks/Dock" + ((int)Get<Sequence>("Sequence").seq[0] % 4 + 1));
		Assert.Equal(3, Score);

		Level("Sequence", () => { SequenceScene(); Tutorial(); });
		RunUntil(() => Get<Animator>("Correct").GetInteger("Show") == 1);
	}

	private void TheBiggestScene()
	{
		Make("Subject", typeof(TextMesh));
		for (int n = 3; n <= 7; n++)
			for (int t = 1; t <= n; t++)
			{
				Make("Docks" + n + "/Tile" + t + "/Txt", typeof(TextMesh));
				Make("Docks" + n + "/Tile" + t, typeof(Animator), typeof(TextMesh), typeof(BoxCollider2D), typeof(TheBiggest_Dock));
			}
		Make<TheBiggest>("TheBiggest").answerDegreesTime = Degrees;
	}

	/// <summary>
	/// The tiles of the shown set, those whose animator Show is 1.
	/// </summary>
	private static GameObject[] Tiles() { return UnityEngine.Object.FindObjectsOfType(typeof(TheBiggest_Dock)).Cast<TheBiggest_Dock>().Where(d => d.GetComponent<Animator>().GetInteger("Show") == 1).Select(d => d.gameObject).ToArray(); }

	[Fact]
	public void TheBiggest_takes_the_largest_values_in_turn()
	{
		Level("TheBiggest", TheBiggestScene);
		RunUntil(() => Timing && !Blocked);
		var game = Get<TheBiggest>("TheBiggest");
		GameObject first = Tiles().First(t => t.GetComponent<TheBiggest_Dock>().myNum == game.max);
		string txt = first.transform.Find("Txt").GetComponent<TextMesh>().text;
		// The largest tile's text is a sum such as "3+4", whose parts add up to game.max.
		Assert.Equal(game.max, txt.Split('+').Sum(int.Parse));
		Assert.Equal(Tiles().Max(t => t.GetComponent<TheBiggest_Dock>().myNum), game.max);
		// game.max is read on each pass, so each click takes the current largest until the score
		// changes.
		while (Score == 0)
		{
			Assert.False(Blocked);
			Engine.Click(Tiles().First(t => t.GetComponent<TheBiggest_Dock>().myNum == game.max));
		}
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		Engine.Click(Tiles().First(t => t.GetComponent<TheBiggest_Dock>().myNum != game.max));
		Assert.Equal(2, Score);

		Level("TheBiggest", () => { TheBiggestScene(); Tutorial(); });
		AnswersByItself();
	}
}

/*
 * Plays seven mini-games through the shared Scene helpers. Each test builds the game's objects and
 * waits until input is no longer Blocked. It then answers correctly and expects Score 5, answers
 * wrongly and expects 2, and finally reloads with Tutorial() and checks AnswersByItself. The right
 * answer is read from the game's own state, such as Arithmetic_Dock.pNum,
 * Ascending_Dock.pDocksOrderByTag, Balance.heaviest, Distance_Choice.dist or
 * LargestObject.getMaxIndex. This makes the tests work for whatever round the game deals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Arithmetic, Ascending, Balance, Colors, Distance, FastService and LargestObject.</summary>
public class GamesGroup1Tests : Scene
{
	/// <summary>
	/// This value is passed as answerDegreesTime to the games that take it.
	/// </summary>
	private static readonly float[] Degrees = { 2, 4 };

	private void ArithmeticScene()
	{
		Make<TextMesh>("EquationTxt");
		// The digit docks are named 0 to 9, so a digit maps straight to the path "Digits/<d>".
		for (int d = 0; d <= 9; d++) Make("Digits/" + d, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Arithmetic_Dock));
		Make<Arithmetic>("Arithmetic").answerDegreesTime = Degrees;
	}

	/// <summary>
	/// Handles 0 to 99, entering the tens digit first with 0.1 s between digits; 47 clicks
	/// Digits/4, waits, then clicks Digits/7.
	/// </summary>
	private static void Enter(int number)
	{
		if (number >= 10) { Engine.Click("Digits/" + number / 10); Engine.Run(0.1f); }
		Engine.Click("Digits/" + number % 10);
	}

	[Fact]
	public void Arithmetic_takes_the_hidden_number_tens_first()
	{
		Level("Arithmetic", ArithmeticScene);
		RunUntil(() => !Blocked);
		Assert.Contains("?", Get<TextMesh>("EquationTxt").text);
		Enter(Arithmetic_Dock.pNum);
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		Assert.Contains("?", Get<TextMesh>("EquationTxt").text);
		// The wrong digit is one above the first digit to be entered: pNum 47 gives 5, and pNum 9
		// gives 10, which % 10 turns into Digits/0.
		int wrong = Arithmetic_Dock.pNum >= 10 ? Arithmetic_Dock.pNum / 10 + 1 : Arithmetic_Dock.pNum + 1;
		Engine.Click("Digits/" + wrong % 10);
		Engine.Run(0.2f);
		Assert.Equal(2, Score);

		Level("Arithmetic", () => { ArithmeticScene(); Tutorial(); });
		AnswersByItself();
	}

	private void AscendingScene()
	{
		foreach (string colour in new[] { "Red", "Blue", "Orange", "Green" })
		{
			Make(colour, typeof(Ascending_Dock));
			for (int i = 1; i <= 13; i++)
				Make(colour + "/" + colour + "_" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Ascending_Dock)).tag = colour + "Dock";
		}
		Make<Ascending>("Ascending").answerDegreesTime = Degrees;
	}

	[Fact]
	public void Ascending_takes_the_colours_from_fewest_markers_to_most()
	{
		Level("Ascending", AscendingScene);
		// The null-conditional keeps the wait going until the order list exists and holds all four
		// tags.
		RunUntil(() => !Blocked && Ascending_Dock.pDocksOrderByTag?.length == 4);
		string[] order = Ascending_Dock.pDocksOrderByTag.Cast<string>().ToArray();
		int[] counts = order.Select(tag => GameObject.FindGameObjectsWithTag(tag).Count(d => d.GetComponent<SpriteRenderer>().enabled)).ToArray();
		// The order must run from fewest visible markers to most, with four different counts.
		Assert.Equal(counts.OrderBy(c => c), counts);
		Assert.Equal(4, counts.Distinct().Count());
		foreach (string tag in order) Engine.Click(GameObject.FindGameObjectsWithTag(tag).First(d => d.GetComponent<Collider2D>().enabled));
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		// Clicking the second colour first is the wrong answer.
		string second = (string)Ascending_Dock.pDocksOrderByTag[1];
		Engine.Click(GameObject.FindGameObjectsWithTag(second).First(d => d.GetComponent<Collider2D>().enabled));
		Assert.Equal(2, Score);

		Level("Ascending", () => { AscendingScene(); Tutorial(); });
		AnswersByItself();
	}

	private void BalanceScene()
	{
		var balance = Make<Balance>("BalanceControl");
		balance.cases = new bool[8];
		balance.answerDegreesTime = Degrees;
		balance.balanceEqu = new Sprite("equal");
		balance.fruits = Sprites(9, "fruit"); balance.toons = Sprites(9, "toon"); balance.coffee = Sprites(9, "coffee");
		balance.animals = Sprites(9, "animal"); balance.balls = Sprites(9, "ball"); balance.studies = Sprites(9, "study");
		balance.balancePrefabs = new Transform[3];
		balance.balancePos = new Vector3[3];
		balance.balance = new Transform[3];
		for (int b = 0; b < 3; b++)
		{
			string root = "BalancePrefab" + b;
			Make(root, typeof(Animator));
			Make(root + "/Balance", typeof(SpriteRenderer));
			// Each balance side has slot groups of 1 to 4 items, 10 renderers per side.
			for (int n = 1; n <= 4; n++)
				for (int i = 1; i <= n; i++)
				{
					Make(root + "/Balance/Lightest/Lightest_" + n + "_" + i, typeof(SpriteRenderer));
					Make(root + "/Balance/Heaviest/Heaviest_" + n + "_" + i, typeof(SpriteRenderer));
				}
			balance.balancePrefabs[b] = Engine.Prefab(GameObject.Find(root)).transform;
			balance.balance[b] = Make("Balance" + b, typeof(Animator)).transform;
		}
		Make("ChoicesPrefab", typeof(Animator));
		for (int n = 2; n <= 7; n++)
			for (int j = 1; j <= n; j++) Choice("ChoicesPrefab/Choice_" + n + "_" + j, typeof(Balance_Choice)).GetComponent<Collider2D>().enabled = false;
		balance.choicesPrefab = Engine.Prefab(GameObject.Find("ChoicesPrefab")).transform;
		Make("Balance_Choices", typeof(Animator));
	}

	private static GameObject[] BalanceChoices()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Balance_Choice)).Cast<Balance_Choice>().Select(c => c.gameObject).Where(c => c.GetComponent<Collider2D>().enabled).ToArray();
	}

	[Fact]
	public void Balance_takes_the_heaviest_item()
	{
		Level("Balance", BalanceScene);
		RunUntil(() => !Blocked);
		Sprite heaviest = Get<Balance>("BalanceControl").heaviest;
		Assert.Contains(BalanceChoices(), c => c.GetComponent<SpriteRenderer>().sprite == heaviest);
		// The answer comes 1.8 s after test_StartTime, and at that time Correct/Quick is expected
		// to be shown.
		RunUntil(() => Time.time - Get<Balance>("BalanceControl").test_StartTime >= 1.8f);
		Engine.Click(BalanceChoices().First(c => c.GetComponent<SpriteRenderer>().sprite == heaviest));
		Engine.Run(0.5f);
		Assert.Equal(5, Score);
		Assert.True(Get<SpriteRenderer>("Correct/Quick").enabled);
		RunUntil(() => !Blocked);
		heaviest = Get<Balance>("BalanceControl").heaviest;
		Engine.Click(BalanceChoices().First(c => c.GetComponent<SpriteRenderer>().sprite != heaviest));
		Engine.Run(0.1f);
		Assert.Equal(2, Score);

		Level("Balance", () => { BalanceScene(); Tutorial(); });
		AnswersByItself();
	}

	private void ColorsScene()
	{
		Make("Correct", typeof(SpriteRenderer));
		Make("Incorrect", typeof(SpriteRenderer));
		Make("Word", typeof(SpriteRenderer));
		// Each of the nine docks also carries Colors with the same word sprites as the controller.
		for (int d = 1; d <= 9; d++) Make("Docks/Dock" + d, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Colors)).GetComponent<Colors>().words = Sprites(9, "word");
		Make<Colors>("Colors").words = Sprites(9, "word");
	}

	private static GameObject ColorDock(bool named)
	{
		// The index of the shown word in words picks a colour: 0 black through 7 yellow, with any
		// later index getting the custom colour. For example, words[5] gives red, and named=true
		// returns the first red dock while false returns the first dock of another colour.
		Color named_ = Get<Colors>("Colors").words.Select((w, i) => (w, i)).First(p => p.w == Get<SpriteRenderer>("Word").sprite).i switch
		{
			0 => Color.black, 1 => Color.blue, 2 => Color.gray, 3 => Color.green, 4 => Color.magenta,
			5 => Color.red, 6 => Color.white, 7 => Color.yellow, _ => new Color(1f, 0.627451f, 0f)
		};
		return Enumerable.Range(1, 9).Select(d => GameObject.Find("Docks/Dock" + d)).First(d => (d.GetComponent<SpriteRenderer>().color == named_) == named);
	}

	[Fact]
	public void Colors_takes_the_dock_of_the_colour_the_word_names()
	{
		Level("Colors", ColorsScene);
		RunUntil(() => !Blocked);
		Engine.Click(ColorDock(true));
		Engine.Run(0.2f);
		Assert.Equal(5, Score);
		// Colors does not block after a correct answer, so the wrong click can follow immediately.
		Assert.False(Blocked);
		Engine.Click(ColorDock(false));
		Engine.Run(0.2f);
		Assert.Equal(2, Score);

		Level("Colors", () => { ColorsScene(); Tutorial(); });
		AnswersByItself();
	}

	private void DistanceScene()
	{
		Make("Scene", typeof(Animator));
		foreach (string who in new[] { "Tom", "Jerry" }) { Make("Scene/" + who + "/" + who + "_Pos", typeof(TextMesh)); Make("Scene/" + who + "/" + who, typeof(Animator)); }
		Make("SceneCut", typeof(Animator));
		Make("Distance_Choices", typeof(Animator));
		for (int c = 1; c <= 3; c++) Choice("Distance_Choices/Choice_" + c, typeof(Distance_Choice)).AddComponent<TextMesh>();
		Make<Distance>("Distance").answerDegreesTime = Degrees;
	}

	private static GameObject DistanceChoice(bool right)
	{
		// Compares each choice's text with dist written as a string.
		return Enumerable.Range(1, 3).Select(c => GameObject.Find("Distance_Choices/Choice_" + c)).First(c => (c.GetComponent<TextMesh>().text == Distance_Choice.dist.ToString()) == right);
	}

	[Fact]
	public void Distance_takes_the_gap_between_Tom_and_Jerry()
	{
		Level("Distance", DistanceScene);
		RunUntil(() => !Blocked);
		Engine.Click(DistanceChoice(true));
		Assert.Equal(5, Score);
		RunUntil(() => !Blocked);
		Engine.Click(DistanceChoice(false));
		Assert.Equal(2, Score);

		Level("Distance", () => { DistanceScene(); Tutorial(); });
		AnswersByItself();
	}

	private void FastServiceScene()
	{
		for (int o = 1; o <= 4; o++)
		{
			Make("Order" + o, typeof(Animator));
			Make("Order" + o + "/Order_/PlateSP");
			Make("Order" + o + "/Order_/Text", typeof(TextMesh));
			Make("Order" + o + "/Order_/Timer/PointerSP");
		}
		GameObject count = Make("Count");
		foreach (string n in new[] { "0", "1", "2" }) Make("Count/" + n, typeof(TextMesh), typeof(BoxCollider2D), typeof(FastService_Dock)).GetComponent<FastService_Dock>().count = count;
		foreach (var (dock, item) in new[] { ("Dock1", "Apple"), ("Dock10", "Sausage"), ("Dock5", "Egg") })
		{
			Make(dock, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FastService_Dock)).GetComponent<FastService_Dock>().count = count;
			Make(dock + "/" + item, typeof(SpriteRenderer));
		}
		Make("FryingPan", typeof(Animator), typeof(BoxCollider2D), typeof(FastService_Dock)).GetComponent<FastService_Dock>().count = count;
		foreach (string cooked in new[] { "Fried_Egg", "2Fried_Eggs" }) Make("FryingPan/" + cooked).SetActive(false);
		count.SetActive(false);
		var service = Make<FastService>("FastService");
		Make("FastService/Pointer", typeof(FastService_Dock)).SetActive(false);
		service.plates = new[] { "Plate_Sausage", "Plate_Sausages" }.Select(p =>
		{
			Make(p, typeof(BoxCollider2D), typeof(FastService_Dock));
			Make(p + "/Plate", typeof(SpriteRenderer));
			if (p == "Plate_Sausage") Make(p + "/Sausage", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
			else for (int i = 1; i <= 2; i++) Make(p + "/Sausages/" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
			return Engine.Prefab(GameObject.Find(p)).transform;
		}).ToArray();
		service.texts = new[] { "\u0646\u0642\u0627\u0646\u0642", "\u0646\u0642\u0627\u0646\u0642\u060C\u0627\u062B\u0646\u0627\u0646" };
	}

	[Fact]
	public void FastService_serves_a_plate_prepared_from_its_ingredient_and_count()
	{
		// A fixed 1/30 s frame makes the pointer's turn per second measurable.
		Engine.FrameTime = 1 / 30f;
		Level("FastService", FastServiceScene);
		RunUntil(() => Get<Animator>("Order1").GetInteger("Show") == 1 && GameObject.Find("Order1/Order_/Timer/Pointer(Clone)"));
		float angle = Get<Transform>("Order1/Order_/Timer/Pointer(Clone)").localEulerAngles.z;
		Engine.Run(1);
		// Adding 360 before % 360 handles wrap-around: 5° before and 355° after gives (5 − 355 +
		// 360) % 360 = 10.
		Assert.Equal(10, (angle - Get<Transform>("Order1/Order_/Timer/Pointer(Clone)").localEulerAngles.z + 360) % 360, 1);
		// The egg dock is picked twice, with counts 1 and then 0, before frying; after 2 s the
		// two-egg result is not found.
		foreach (string n in new[] { "1", "0" })
		{
			Engine.Click("Dock5");
			Engine.Click("Count/" + n);
			Engine.Run(0.2f);
		}
		Engine.Click("FryingPan");
		Engine.Run(2);
		Assert.False(GameObject.Find("FryingPan/2Fried_Eggs"));
		// Plate_Sausages means the order wants two sausages, and Plate_Sausage means one.
		Transform plate = Get<Transform>("Order1/Order_").Cast<Transform>().First(t => t.name.StartsWith("Plate_"));
		Assert.NotEqual(string.Empty, Get<TextMesh>("Order1/Order_/Text").text);
		bool two = plate.name == "Plate_Sausages";
		Engine.Click("Dock10");
		Assert.True(GameObject.Find("Count"));
		// The wrong count comes first: serving it scores 0 and plays Dock10's wrong sound, and the
		// right count then scores 5 and closes the order.
		Engine.Click("Count/" + (two ? 1 : 2));
		Engine.Run(0.2f);
		Engine.Click(plate.gameObject);
		Assert.Equal(0, Score);
		Assert.True(Heard(Get<FastService_Dock>("Dock10").wrong));
		Engine.Click("Dock10");
		Engine.Click("Count/" + (two ? 2 : 1));
		Engine.Run(0.2f);
		Engine.Click(plate.gameObject);
		Assert.Equal(5, Score);
		Assert.Equal(0, Get<Animator>("Order1").GetInteger("Show"));

		Level("FastService", () => { FastServiceScene(); Tutorial(); });
		AnswersByItself();
		// After the automatic answer, orders 2 to 4 are opened by hand, and running until order 1
		// reopens must log no errors.
		foreach (int o in new[] { 2, 3, 4 }) Get<Animator>("Order" + o).SetInteger("Show", 1);
		RunUntil(() => Get<Animator>("Order1").GetInteger("Show") == 1);
		Assert.Empty(Engine.Errors);
	}

	private void LargestObjectScene()
	{
		Make("Shape", typeof(SpriteRenderer));
		var game = Make<LargestObject>("LargestObject");
		// The Shape object becomes the prefab that the game instantiates as its shapes.
		game.instance = Engine.Prefab(GameObject.Find("Shape")).transform;
		for (int d = 1; d <= 6; d++) Make("Dock" + d, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LargestObject));
	}

	private static GameObject ColourDock(bool largest)
	{
		int max = Get<LargestObject>("LargestObject").getMaxIndex();
		// The wrong colour is the next entry after the largest one, wrapping around; with 3
		// colours and max 2 it takes entry 0.
		Color colour = (Color)LargestObject.usedColors[largest ? max : (max + 1) % LargestObject.usedColors.Count];
		return Enumerable.Range(1, 6).Select(d => GameObject.Find("Dock" + d)).First(d => d.GetComponent<SpriteRenderer>().color == colour);
	}

	[Fact]
	public void LargestObject_takes_the_dock_of_the_largest_shapes_colour()
	{
		Level("LargestObject", LargestObjectScene);
		RunUntil(() => LargestObject.instances.Count >= 2);
		int shapes = LargestObject.instances.Count;
		Engine.Click(ColourDock(true));
		Assert.Equal(5, Score);
		// A correct answer removes one shape from instances.
		Assert.Equal(shapes - 1, LargestObject.instances.Count);
		RunUntil(() => LargestObject.instances.Count >= 2);
		Engine.Click(ColourDock(false));
		Assert.Equal(2, Score);

		Level("LargestObject", () => { LargestObjectScene(); Tutorial(); });
		AnswersByItself();
	}
}

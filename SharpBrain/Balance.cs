/*
 * Runs one round of a balance-scale puzzle. Each test resets the scene, picks one of eight layouts
 * at random, fills the scales' item slots with sprites from one random category, then lays out
 * answer choices. In the answers, the sprite held in heaviest sits in a random slot among the
 * distinct lighter sprites. Start runs the first test, and NewTest always runs Reset, then one or
 * two SetBalance calls, then SetChoices. The fields heaviest, heaviest2, lightest, lightestsCount
 * and lightests carry state between SetBalance calls within a test, and Reset clears them.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Balance : MonoBehaviour
{
	/// <summary>
	/// NewTest sets one random entry true after Reset clears them all; entries 0 to 7 each select a
	/// layout, and any entry past 7 selects none.
	/// </summary>
	public bool [] cases;
	public UnityEngine.Transform [] balancePrefabs;
	public UnityEngine.Vector3 [] balancePos;
	/// <summary>
	/// Reset rebuilds each entry from balancePrefabs and balancePos at the same index, so all three
	/// arrays need the same length.
	/// </summary>
	public UnityEngine.Transform [] balance;
	public UnityEngine.Transform choicesPrefab;
	public UnityEngine.Sprite [] fruits;
	public UnityEngine.Sprite [] toons;
	public UnityEngine.Sprite [] coffee;
	public UnityEngine.Sprite [] animals;
	public UnityEngine.Sprite [] balls;
	public UnityEngine.Sprite [] studies;
	public float [] answerDegreesTime;
	public UnityEngine.Sprite balanceEqu;
	public UnityEngine.Sprite heaviest;
	public float test_StartTime;

	private UnityEngine.Sprite [] sprites;
	/// <summary>
	/// Holds the six sprite arrays pushed by Start; Reset copies one of them into sprites for each
	/// test.
	/// </summary>
	private UnityScript.Lang.Array categories ;
	private UnityEngine.Sprite lightest;
	/// <summary>
	/// Count chosen by the latest SetBalance call; case 3 reads it to give the second scale one
	/// more item than the first.
	/// </summary>
	private int lightestsCount;
	/// <summary>
	/// Loop counters shared by SetBalance, SetChoices and Reset; each loop resets them before use,
	/// so no value carries across calls.
	/// </summary>
	private int i;
	private int j;
	private UnityEngine.Transform choices;
	/// <summary>
	/// Distinct lighter sprites placed this test; their count plus one selects the Choice_ group.
	/// </summary>
	private UnityScript.Lang.Array lightests ;
	private bool exists;
	private UnityEngine.Transform choice;
	/// <summary>
	/// Set only in cases 4 and 5, to the first scale's lighter sprite, so the second scale's
	/// lighter item must differ from it.
	/// </summary>
	private UnityEngine.Sprite heaviest2;
	/// <summary>
	/// Two balance indices, 0 and 2 in random order, filled by Reset.
	/// </summary>
	private UnityScript.Lang.Array side ;
	private int maxHeaviestCount;
	private UnityEngine.Collider2D playingBlocker;
	/// <summary>
	/// When set, Start skips its delay, the blocker stays enabled, and NewTest triggers the
	/// heaviest sprite's choice itself.
	/// </summary>
	[HideInInspector]
	public bool tutorialMode;
	private Balance_Choice theChoice;
	public 		Balance() {
		categories = new UnityScript.Lang.Array();
		lightests = new UnityScript.Lang.Array();
		side = new UnityScript.Lang.Array();
	}
		
	public virtual IEnumerator Start () {
		choices = GameObject.Find ("Balance_Choices").transform;
		categories.Push (fruits);
		categories.Push (toons);
		categories.Push (coffee);
		categories.Push (animals);
		categories.Push (balls);
		categories.Push (studies);
		playingBlocker = GameObject.Find ("PlayingBlocker").GetComponent<Collider2D>();
		if (!tutorialMode) yield return new WaitForSeconds (2.5f);
		// The timer starts only after the first test is fully laid out.
		yield return StartCoroutine (NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}
	
	public virtual IEnumerator NewTest () {
		yield return StartCoroutine (Reset ());
		cases[UnityEngine.Random.Range(0, cases.Length)] = true;
		// After Reset exactly one entry is true, so only its branch runs: a random index of 2
		// makes cases[0] and cases[1] compare false and runs case 2.
		var selected = true;
		if (selected == cases[0])
		{
			SetBalance(1, 1, 3, false, false, false, false);
		}
		else if (selected == cases[1])
		{
			SetBalance((int)side[0], 1, 3, false, false, false, false);
			SetBalance((int)side[1], 1, 3, false, false, false, false);
		}
		else if (selected == cases[2])
		{
			((SpriteRenderer)balance[1].Find("Balance").GetComponent(typeof(SpriteRenderer))).sprite = balanceEqu;
			// Lifts the heavy pan to the light pan's height to match the equal-balance sprite.
			var y = balance[1].Find("Balance/Lightest").position.y;
			var v = balance[1].Find("Balance/Heaviest").position;
			v.y = y;
			balance[1].Find("Balance/Heaviest").position = v;
			SetBalance(1, 2, 3, false, false, false, false);
		}
		else if (selected == cases[3])
		{
			// The first call keeps one repeated lighter sprite; the second swaps sides, putting
			// heaviest on the light pan and one more copy of that lighter sprite on the heavy pan.
			SetBalance((int)side[0], 1, 2, false, true, false, false);
			SetBalance((int)side[1], lightestsCount + 1, lightestsCount + 1, true, true, false, false);
		}
		else if (selected == cases[4])
		{
			// The second scale's heavy slot gets the first scale's lighter sprite, and its own
			// lighter item must differ from both.
			SetBalance((int)side[0], 1, 1, false, false, false, false);
			SetBalance((int)side[1], 1, 1, false, false, true, false);
		}
		else if (selected == cases[5])
		{
			((SpriteRenderer)balance[(int)side[1]].Find("Balance").GetComponent(typeof(SpriteRenderer))).sprite = balanceEqu;
			// Takes the height from balance[1]'s Lightest holder, not from the side scale itself.
			var lightestY = balance[1].Find("Balance/Lightest").position.y;
			var heaviestPos = balance[(int)side[1]].Find("Balance/Heaviest").position;
			heaviestPos.y = lightestY;
			balance[(int)side[1]].Find("Balance/Heaviest").position = heaviestPos;
			SetBalance((int)side[0], 1, 1, false, false, false, false);
			SetBalance((int)side[1], 1, 1, false, false, true, false);
		}
		else if (selected == cases[6])
		{
			// Range(1, 3) yields 1 or 2 heavy copies; the light side then gets that many up to 3
			// copies of one sprite.
			maxHeaviestCount = UnityEngine.Random.Range(1, 3);
			SetBalance(1, maxHeaviestCount, 3, false, true, false, true);
		}
		else if (selected == cases[7])
		{
			maxHeaviestCount = UnityEngine.Random.Range(1, 4);
			SetBalance(1, maxHeaviestCount, maxHeaviestCount, false, true, false, true);
		}
		SetChoices ();
		if (tutorialMode) {
			while(!theChoice) yield return null;
			StartCoroutine (theChoice.OnMouseDown_());
		}
	}
	
	/// <summary>
	/// Fills one scale's slots. case3, case4 and case6 choose what goes on the heavy pan.
	/// sameLightest makes every light slot reuse one sprite, chosen once per test. Slots are found
	/// by name as Holder_{count}_{position}.
	/// </summary>
	public virtual void SetBalance (int index, int minItemsCount, int maxItemsCount, bool case3, bool sameLightest, bool case4, bool case6) {
		// A coin flip mirrors the scale horizontally.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			var flippedX = balance[index].Find("Balance").localScale.x * -1;
			var scale = balance[index].Find("Balance").localScale;
			scale.x = flippedX;
			balance[index].Find("Balance").localScale = scale;
		}
		if (case3)
		{
			((SpriteRenderer)balance[index].Find("Balance/Lightest/Lightest_1_1").GetComponent(typeof(SpriteRenderer))).sprite = heaviest;
		}
		else if (case4)
		{
			heaviest2 = ((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_1_1").GetComponent(typeof(SpriteRenderer))).sprite = lightest;
		}
		else if (case6)
		{
			// The first call in a test picks heaviest; later calls reuse it.
			if ((heaviest == null))
			{
				heaviest = ((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_" + maxHeaviestCount + "_1").GetComponent(typeof(SpriteRenderer))).sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
			}
			else
			{
				((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_" + maxHeaviestCount + "_1").GetComponent(typeof(SpriteRenderer))).sprite = heaviest;
			}
			i = 2;
			while (i <= maxHeaviestCount)
			{
				((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_" + maxHeaviestCount + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = heaviest;
				i++;
			}
		}
		else
		{
			if ((heaviest == null))
			{
				heaviest = ((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_1_1").GetComponent(typeof(SpriteRenderer))).sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
			}
			else
			{
				((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_1_1").GetComponent(typeof(SpriteRenderer))).sprite = heaviest;
			}
		}
		// Range's upper bound is exclusive, so min 1 and max 3 give 1, 2 or 3.
		lightestsCount = UnityEngine.Random.Range(minItemsCount, maxItemsCount + 1);
		if (!sameLightest)
		{
			i = 1;
			while (i <= lightestsCount)
			{
				lightest = sprites[UnityEngine.Random.Range(0, sprites.Length)];
				// Rerolls until the sprite differs from both heavy sprites.
				while (lightest == heaviest || lightest == heaviest2)
				{
					lightest = sprites[UnityEngine.Random.Range(0, sprites.Length)];
				}
				exists = false;
				j = 0;
				// Only sprites not already listed are added, so each appears once among the
				// choices.
				while (j < lightests.length)
				{
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(lightests[j], lightest))
					{
						exists = true;
					}
					j++;
				}
				if (!exists)
				{
					lightests.Push(lightest);
				}
				((SpriteRenderer)balance[index].Find("Balance/Lightest/Lightest_" + lightestsCount + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = lightest;
				i++;
			}
		}
		else
		{
			// Picks and records the shared lighter sprite only on the first call of a test.
			if ((lightest == null))
			{
				lightest = sprites[UnityEngine.Random.Range(0, sprites.Length)];
				while (lightest == heaviest)
				{
					lightest = sprites[UnityEngine.Random.Range(0, sprites.Length)];
				}
				lightests.Push(lightest);
			}
			i = 1;
			while (i <= lightestsCount)
			{
				// In case 3 the lighter sprites go into the heavy pan's slots.
				if (!case3)
				{
					((SpriteRenderer)balance[index].Find("Balance/Lightest/Lightest_" + lightestsCount + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = lightest;
				}
				else
				{
					((SpriteRenderer)balance[index].Find("Balance/Heaviest/Heaviest_" + lightestsCount + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = lightest;
				}
				i++;
			}
		}
		((Animator)balance[index].GetComponent(typeof(Animator))).SetInteger("Show", 1);
	}
	
	public virtual void SetChoices () {
		// With two lighter sprites, group Choice_3 is used and heaviest takes slot 1, 2 or 3.
		choice = choices.Find("Choice_" + (lightests.length + 1) + "_" + UnityEngine.Random.Range(1, lightests.length+2));
		((SpriteRenderer)choice.GetComponent(typeof(SpriteRenderer))).sprite = heaviest;
		choice.GetComponent<Collider2D>().enabled = true;
		((SpriteRenderer)choice.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = true;
		theChoice = (Balance_Choice)choice.GetComponent(typeof(Balance_Choice));
		i = 0;
		while (i < lightests.length)
		{
			j = 1;
			while (j <= lightests.length+1)
			{
				choice = choices.Find("Choice_" + (lightests.length + 1) + "_" + j);
				// Each lighter sprite fills the first slot whose sprite is still unset; with
				// heaviest in slot 2, they land in slots 1 and 3.
				if (!((SpriteRenderer)choice.GetComponent(typeof(SpriteRenderer))).sprite)
				{
					((SpriteRenderer)choice.GetComponent(typeof(SpriteRenderer))).sprite = (Sprite)lightests[i];
					choice.GetComponent<Collider2D>().enabled = true;
					((SpriteRenderer)choice.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = true;
					break;
				}
				j++;
			}
			i++;
		}
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
		// Unblocks input and records the start time once the choices are shown.
		if (!tutorialMode) playingBlocker.enabled = false;
		test_StartTime = Time.time;
	}
	
	/// <summary>
	/// Hides everything, waits, rebuilds the scales and choices from prefabs, and clears per-test
	/// state.
	/// </summary>
	public virtual IEnumerator Reset () {
		i = 0;
		while (i < balance.Length)
		{
			((Animator)balance[i].GetComponent(typeof(Animator))).SetInteger("Show", 0);
			i++;
		}
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
		// Gives the hide animations a second before the objects are destroyed.
		yield return new WaitForSeconds (1f);
		i = 0;
		while (i < balance.Length)
		{
			GameObject.Destroy (balance[i].gameObject);
			balance[i] = UnityEngine.Object.Instantiate (balancePrefabs[i], balancePos[i], UnityEngine.Quaternion.identity);
			i++;
		}
		i = 0;
		while (i < cases.Length)
		{
			cases[i] = false;
			i++;
		}
		GameObject.Destroy (choices.gameObject);
		choices = UnityEngine.Object.Instantiate (choicesPrefab, new UnityEngine.Vector3(0, -7.841885f, 0), UnityEngine.Quaternion.identity);
		lightests.Clear ();
		side.Clear ();
		// side[0] is 0 or 2 and side[1] is the other index.
		side.Push(2 * UnityEngine.Random.Range(0, 2));
		if ((int)side[0] != 0) {
			side.Push(0);
		}
		else {
			side.Push(2);
		}
		sprites = (UnityEngine.Sprite[])categories[UnityEngine.Random.Range(0, categories.length)];
		// SetBalance picks new sprites only when these are null, so clearing them forces fresh
		// picks each test.
		heaviest = null;
		heaviest2 = null;
		lightest = null;
		theChoice = null;
	}
	
}

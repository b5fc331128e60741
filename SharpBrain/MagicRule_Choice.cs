/*
 * Handles a click on one answer tile in a shape-matching round. The pick counts as correct only
 * when the tile's sprite and tint both equal those of the shared static pShape renderer, which
 * must be assigned before any click. The result is reported to the PLevels score coroutine, and
 * feedback plays: a background flash, the Correct or Incorrect animator and, for correct picks, a
 * speed rating. The coroutine then waits for MagicRule to build the next round. Start must run
 * first, because it caches every scene object the click path uses.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MagicRule_Choice : MonoBehaviour
{
	private Animator correct;
	private Animator incorrect;
	private SpriteRenderer correctDegree;
	private Collider2D playingBlocker;
	private MagicRule magicRule;
	private SpriteRenderer rend;
	[NonSerialized]
	public static SpriteRenderer pShape;
	private SpriteRenderer bg;

	public virtual void Start()
	{
		correct = (Animator) GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator) GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		magicRule = (MagicRule) GameObject.Find("MagicRule").GetComponent(typeof(MagicRule));
		rend = (SpriteRenderer) GetComponent(typeof(SpriteRenderer));
	}

	public virtual IEnumerator OnMouseDown()
	{
		float tapTime = Time.time;
		// The blocker collider is switched on at the moment of the tap and stays on through the
		// whole feedback sequence below.
		playingBlocker.enabled = true;
		if (rend.sprite == pShape.sprite && rend.color == pShape.color)
		{
			StartCoroutine(((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
			bg.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			// A correct pick also reveals the target shape itself.
			pShape.enabled = true;
			correct.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			// Elapsed time is taken at the tap, before the 0.4 s of feedback waits above. With
			// answerDegreesTime {2, 4}, a pick 2.6 s after the round started rates Slow.
			if (tapTime - magicRule.test_StartTime <= magicRule.answerDegreesTime[0])  correctDegree = (SpriteRenderer) correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
			else if (tapTime - magicRule.test_StartTime <= magicRule.answerDegreesTime[1])  correctDegree = (SpriteRenderer) correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
			else correctDegree = (SpriteRenderer) correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
			// The rating sprite shows for 1 s and is hidden before the animator hides the Correct
			// panel.
			correctDegree.enabled = true;
			yield return new WaitForSeconds(1f);
			correctDegree.enabled = false;
			correct.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		else
		{
			StartCoroutine(((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			bg.color = Color.red;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			// The two waits add up to the same total as the correct branch (0.07 + 0.33 + 1 + 0.33
			// = 1.73 s), so both outcomes take equally long before the next round.
			yield return new WaitForSeconds(1f);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		// Yielding on NewTest means this coroutine ends only once MagicRule has finished setting
		// up the next round.
		yield return StartCoroutine(magicRule.NewTest());
	}

	/// <summary>
	/// Simulates a tap 1.5 s later by starting the same click sequence; that sequence is not
	/// awaited, so this coroutine finishes as soon as it starts it.
	/// </summary>
	public virtual IEnumerator OnMouseDown_()
	{
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(OnMouseDown());
	}
}

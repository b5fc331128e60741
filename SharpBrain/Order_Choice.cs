/*
 * Handles a tap on one answer choice. The choice counts as correct when its sprite and tint both
 * equal the static target sprite and color, which every choice shares. A tap reports Correct or
 * Incorrect to the PLevels score coroutine, flashes the BG green or red, and shows the matching
 * feedback animator; a correct answer also shows a speed rating. Once the feedback ends it waits
 * on Order's NewTest coroutine, and the PlayingBlocker collider stays enabled from the tap onward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Order_Choice : MonoBehaviour
{
	[NonSerialized]
	public static Sprite sprite;
	[NonSerialized]
	public static Color color;
	private Animator correct;
	private Animator incorrect;
	private SpriteRenderer correctDegree;
	private Collider2D playingBlocker;
	private Order order;
	private SpriteRenderer bg;
	private SpriteRenderer rend;
	public virtual void Start()
	{
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		order = (Order)GameObject.Find("Order").GetComponent(typeof(Order));
		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		rend = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
	}

	public virtual IEnumerator OnMouseDown()
	{
		// Captured before any wait, so the feedback delays below do not count toward the speed
		// rating.
		float tapTime = Time.time;
		playingBlocker.enabled = true;
		if (rend.sprite == sprite && rend.color == color)
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
			bg.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			correct.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			// The time from Order's test start picks the rating. With thresholds of 2 and 4
			// seconds, a tap at 3 seconds shows Slow.
			if (tapTime - order.test_StartTime <= order.answerDegreesTime[0]) correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer)); else if (tapTime - order.test_StartTime <= order.answerDegreesTime[1]) correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer)); else correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
			correctDegree.enabled = true;
			yield return new WaitForSeconds(1f);
			correctDegree.enabled = false;
			correct.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		else
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			bg.color = Color.red;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			yield return new WaitForSeconds(1f);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		yield return StartCoroutine(order.NewTest());
	}

	/// <summary>
	/// Replays the tap after 1.5 seconds as a separate coroutine, so this coroutine does not wait
	/// for the feedback.
	/// </summary>
	public virtual IEnumerator OnMouseDown_()
	{
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(OnMouseDown());
	}

}

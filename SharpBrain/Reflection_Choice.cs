/*
 * Handles a tap on one of the four choice backgrounds. A tile with myAngle other than -1 is the
 * correct one, so the tap scores Correct, shows the shape in the right dock and displays a speed
 * rating. Any other tile scores Incorrect. In both cases the marker is cleared and
 * Reflection.NewTest starts the next round.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Reflection_Choice : MonoBehaviour
{
	private Animator correct;

	private Animator incorrect;

	private SpriteRenderer correctDegree;

	private Collider2D playingBlocker;

	private Reflection reflection;

	private SpriteRenderer rend;

	[NonSerialized]
	public static int angle;

	private SpriteRenderer rightDock;

	private SpriteRenderer choice;

	private int i;

	/// <summary>
	/// -1 means wrong; SetChoices gives the correct tile the round's angle.
	/// </summary>
	public int myAngle = -1;

	public virtual void Start()
	{
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		reflection = (Reflection)GameObject.Find("Reflection").GetComponent(typeof(Reflection));
		rightDock = (SpriteRenderer)GameObject.Find("Docks/Dock_Right").GetComponent(typeof(SpriteRenderer));
		// Pairs with the Choice named by this object's last character, so BG_3 uses Choice_3; only
		// single-digit suffixes work.
		choice = (SpriteRenderer)this.transform.root.Find("Choice_" + this.name[this.name.Length - 1]).GetComponent(typeof(SpriteRenderer));
		rend = (SpriteRenderer)this.GetComponent(typeof(SpriteRenderer));
		myAngle = -1;
	}

	public virtual IEnumerator OnMouseDown()
	{
		float tapTime = Time.time;
		// Enabling the blocker stops further taps until NewTest disables it again.
		playingBlocker.enabled = true;
		if (myAngle != -1)
		{
			rend.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			rend.color = Color.black;
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
			rightDock.transform.localEulerAngles = new Vector3(rightDock.transform.localEulerAngles.x, rightDock.transform.localEulerAngles.y, 0);
			rightDock.color = choice.color;
			rightDock.sprite = choice.sprite;
			correct.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			// With limits 2 and 4, a tap 3 seconds after test_StartTime fails the first test and
			// passes the second, showing Slow.
			if (!(tapTime - reflection.test_StartTime > reflection.answerDegreesTime[0]))
			{
				correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
			}
			else if (!(tapTime - reflection.test_StartTime > reflection.answerDegreesTime[1]))
			{
				correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
			}
			else
			{
				correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
			}
			correctDegree.enabled = true;
			yield return new WaitForSeconds(1f);
			correctDegree.enabled = false;
			correct.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		else
		{
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			rend.color = Color.red;
			yield return new WaitForSeconds(0.07f);
			rend.color = Color.black;
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			yield return new WaitForSeconds(1f);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
		}
		// Cleared before NewTest so this tile counts as wrong unless SetChoices picks it again.
		myAngle = -1;
		yield return StartCoroutine(reflection.NewTest());
	}

	/// <summary>
	/// Tutorial path from ChoiceMouseDown: waits 1.5 seconds, then runs the normal tap handler.
	/// </summary>
	public virtual IEnumerator OnMouseDown_()
	{
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(OnMouseDown());
	}
}

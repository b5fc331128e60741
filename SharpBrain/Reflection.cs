/*
 * Runs one round of a mirror-image matching puzzle, with a shape on the left dock and four choices
 * to pick from. NewTest first calls Reset to hide and clear the previous round. It then draws a
 * sprite, colour and angle and shows them on the docks. SetChoices places one mirrored copy among
 * three unmirrored copies at other angles, and input is enabled once the animations finish. Round
 * state is shared across these calls: rnd, g, pAngles and test_StartTime, the last of which
 * Reflection_Choice reads.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Reflection : MonoBehaviour
{
	public Sprite[] sprites;

	public Sprite[] spriteSameRef_Y;

	public Color[] colors;

	public int[] angles;

	public Sprite unknown;

	/// <summary>
	/// Two elapsed-time limits in seconds that Reflection_Choice uses to rate a correct answer as
	/// quick, slow or very slow.
	/// </summary>
	public float[] answerDegreesTime;

	/// <summary>
	/// Time.time when the current round became answerable.
	/// </summary>
	public float test_StartTime;

	private Sprite sprite;

	private int angle;

	private Transform docks;

	private SpriteRenderer leftDock;

	private SpriteRenderer choice;

	private Transform choices;

	private int i;

	private Color color;

	/// <summary>
	/// 0 normally, or 180 when the round's sprite is in spriteSameRef_Y; angle + g is one more
	/// rotation a distractor may not use.
	/// </summary>
	private int g;

	private Collider2D playingBlocker;

	private Reflection_Choice reflection_Choice;

	/// <summary>
	/// Rotations already taken or ruled out this round; SetChoices fills it and Reset empties it.
	/// </summary>
	private UnityScript.Lang.Array pAngles = new UnityScript.Lang.Array();

	/// <summary>
	/// Slot 1 to 4 of the correct choice, or 0 before the first round, in which case Reset skips
	/// its undo step.
	/// </summary>
	private int rnd;

	[HideInInspector]
	public bool tutorialMode;

	/// <summary>
	/// Outside tutorial mode, waits 2.5 seconds before disabling the blocker collider so taps reach
	/// the choices; the level timer starts only after the first round is built.
	/// </summary>
	public virtual IEnumerator Start()
	{
		docks = GameObject.Find("Docks").transform;
		leftDock = (SpriteRenderer)docks.Find("Dock_Left").GetComponent(typeof(SpriteRenderer));
		choices = GameObject.Find("Reflection_Choices").transform;
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		reflection_Choice = (Reflection_Choice)choices.Find("BG_1").GetComponent(typeof(Reflection_Choice));
		if (!tutorialMode)
		{
			yield return new WaitForSeconds(2.5f);
			GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
		}
		yield return StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public virtual IEnumerator NewTest()
	{
		yield return StartCoroutine(Reset());
		sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
		color = colors[UnityEngine.Random.Range(0, colors.Length)];
		angle = angles[UnityEngine.Random.Range(0, angles.Length)];
		if (Boo.Lang.Runtime.RuntimeServices.op_Member(sprite, spriteSameRef_Y))
		{
			g = 180;
		}
		// Dock_Right is a child of docks and gets -angle, which cancels the parent's turn, so only
		// the left dock appears rotated.
		docks.localEulerAngles = new Vector3(docks.localEulerAngles.x, docks.localEulerAngles.y, angle);
		leftDock.sprite = sprite;
		leftDock.color = color;
		docks.Find("Dock_Right").localEulerAngles = new Vector3(docks.Find("Dock_Right").localEulerAngles.x, docks.Find("Dock_Right").localEulerAngles.y, -angle);
		((Animator)docks.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		yield return new WaitForSeconds(0.33f);
		Transform theChoice = SetChoices();
		yield return new WaitForSeconds(0.2f);
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
		Reflection_Choice.angle = angle;
		yield return new WaitForSeconds(0.417f);
		if (!tutorialMode)
		{
			playingBlocker.enabled = false;
		}
		test_StartTime = Time.time;
		// In tutorial mode the blocker stays on and the correct choice is tapped automatically
		// through ChoiceMouseDown.
		if (tutorialMode)
		{
			ChoiceMouseDown(theChoice);
		}
	}

	public virtual void ChoiceMouseDown(Transform theChoice)
	{
		StartCoroutine(((Reflection_Choice)theChoice.GetComponent(typeof(Reflection_Choice))).OnMouseDown_());
	}

	public virtual Transform SetChoices()
	{
		// Range with int bounds excludes the maximum, so rnd is 1 to 4.
		rnd = UnityEngine.Random.Range(1, 5);
		choice = (SpriteRenderer)choices.Find("Choice_" + rnd).GetComponent(typeof(SpriteRenderer));
		choice.sprite = sprite;
		choice.color = color;
		choice.transform.localEulerAngles = new Vector3(choice.transform.localEulerAngles.x, choice.transform.localEulerAngles.y, angle);
		// Negating x scale mirrors this choice; it is the only flipped one, and Reset flips it
		// back.
		choice.transform.localScale = new Vector3(choice.transform.localScale.x * -1, choice.transform.localScale.y, choice.transform.localScale.z);
		Transform result = choices.Find("BG_" + rnd).transform;
		((Reflection_Choice)choices.Find("BG_" + rnd).GetComponent(typeof(Reflection_Choice))).myAngle = angle;
		// Rules out the correct angle and its quarter, half and three-quarter turns, each also
		// minus 360; for angle 90 this lists 90, -270, 180, -180, 0, 360, -360, 0, -90, -450, 270,
		// -90.
		pAngles.Push(angle);
		pAngles.Push(angle - 360);
		pAngles.Push(angle + 90);
		pAngles.Push(angle + 90 - 360);
		pAngles.Push(angle - 90);
		pAngles.Push(angle + 270);
		pAngles.Push(angle - 90 - 360);
		pAngles.Push(angle + 270 - 360);
		pAngles.Push(angle - 180);
		pAngles.Push(angle - 180 - 360);
		pAngles.Push(angle + 180);
		pAngles.Push(angle + 180 - 360);
		i = 0;
		while (i < 3)
		{
			// Draws slots until one has no sprite; Reset emptied all four and the correct slot is
			// already filled.
			int slot = UnityEngine.Random.Range(1, 5);
			choice = (SpriteRenderer)choices.Find("Choice_" + slot).GetComponent(typeof(SpriteRenderer));
			for (; (bool)choice.sprite; slot = UnityEngine.Random.Range(1, 5))
			{
				choice = (SpriteRenderer)choices.Find("Choice_" + slot).GetComponent(typeof(SpriteRenderer));
			}
			choice.color = color;
			choice.sprite = sprite;
			// Redraws until the angle is neither angle + g nor listed, then records it so the
			// three distractors differ; angles needs three such values for this to finish.
			int num = angles[UnityEngine.Random.Range(0, angles.Length)];
			while (num == angle + g || Boo.Lang.Runtime.RuntimeServices.op_Member(num, pAngles))
			{
				num = angles[UnityEngine.Random.Range(0, angles.Length)];
			}
			pAngles.Push(num);
			choice.transform.localEulerAngles = new Vector3(choice.transform.localEulerAngles.x, choice.transform.localEulerAngles.y, num);
			i++;
		}
		return result;
	}

	/// <summary>
	/// Hides docks and choices, waiting 0.417 seconds for the hide animation before changing their
	/// content.
	/// </summary>
	public virtual IEnumerator Reset()
	{
		((Animator)docks.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
		yield return new WaitForSeconds(0.417f);
		if (rnd != 0)
		{
			((Reflection_Choice)choices.Find("BG_" + rnd).GetComponent(typeof(Reflection_Choice))).myAngle = -1;
			choices.Find("Choice_" + rnd).localScale = new Vector3(choices.Find("Choice_" + rnd).localScale.x * -1, choices.Find("Choice_" + rnd).localScale.y, choices.Find("Choice_" + rnd).localScale.z);
		}
		// SetChoices' slot search treats an empty sprite as a free slot.
		i = 1;
		while (i <= 4)
		{
			((SpriteRenderer)choices.Find("Choice_" + i).GetComponent(typeof(SpriteRenderer))).sprite = null;
			i++;
		}
		((SpriteRenderer)docks.Find("Dock_Right").GetComponent(typeof(SpriteRenderer))).sprite = unknown;
		((SpriteRenderer)docks.Find("Dock_Right").GetComponent(typeof(SpriteRenderer))).color = Color.white;
		// g and pAngles must start fresh for each round.
		g = 0;
		pAngles.Clear();
	}
}

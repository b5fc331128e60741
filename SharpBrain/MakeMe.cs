/*
 * Runs a face-matching round. A random face name is shown, the matching sprite goes into one
 * random slot among 2 to 4 choice slots named "Choice_<count>_<n>" under "<name>_Choices", and the
 * other slots get distinct random faces. The time the round starts is recorded in test_StartTime
 * for speed ratings. NewTest always awaits Reset first; Reset hides and empties the current slots
 * and then picks the slot count for the round about to be built. In tutorial mode the blocker is
 * left on and the correct slot's delayed tap is triggered automatically.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MakeMe : MonoBehaviour
{
	/// <summary>
	/// faces and facesNames are parallel arrays: an index drawn from facesNames.Length is also used
	/// on faces.
	/// </summary>
	public Sprite[] faces;
	public String[] facesNames;
	public Sprite currentFace;
	[HideInInspector]
	public bool tutorialMode;
	public float[] answerDegreesTime;
	public float test_StartTime;
	private TextMesh faceName;
	private String fName;
	private int index;
	private Transform choices;
	private Sprite otherFace;
	private int choicesCount;
	private int i;
	private SpriteRenderer choice;
	private Array choiceFaces = new Array();

	/// <summary>
	/// Outside tutorial mode the round starts after 2.5 s. The level timer is started only after
	/// the first round is fully set up.
	/// </summary>
	public virtual IEnumerator Start()
	{
		faceName = (TextMesh)transform.parent.Find(this.name + "Txt").GetComponent(typeof(TextMesh));
		choices = GameObject.Find(this.name + "_Choices").transform;
		if (!tutorialMode)
		{
			GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
			yield return new WaitForSeconds(2.5f);
		}
		yield return StartCoroutine(NewTest());
		((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public virtual IEnumerator NewTest()
	{
		yield return StartCoroutine(Reset());
		index = UnityEngine.Random.Range(0, facesNames.Length);
		// The else binds to the inner if, so both x-scale adjustments apply only on the object
		// named "MakeMe".
		if (this.name == "MakeMe") if (index == 2)
		{
			var temp_scale = faceName.transform.localScale;
			var temp_scale_x = 0.2261609f;
			temp_scale.x = temp_scale_x;
			faceName.transform.localScale = temp_scale;
		}
		else if (index == 7)
		{
			var temp_scale = faceName.transform.localScale;
			var temp_scale_x = 0.1924773f;
			temp_scale.x = temp_scale_x;
			faceName.transform.localScale = temp_scale;
		}
		faceName.text = facesNames[index];
		currentFace = faces[index];
		// choicesCount comes from the preceding Reset. Range(1, count + 1) yields 1..count, so
		// with count 3 the answer lands in one of Choice_3_1 to Choice_3_3.
		choice = (SpriteRenderer) choices.Find("Choice_" + choicesCount + "_" + UnityEngine.Random.Range( 1, choicesCount + 1 )).GetComponent(typeof(SpriteRenderer));
		choice.sprite = currentFace;
		choice.GetComponent<Collider2D>().enabled = true;
		choiceFaces.Push(choice.sprite);
		Transform theChoice = choice.transform;
		for (i = 1; i <= choicesCount; i++)
		{
			choice = (SpriteRenderer) choices.Find("Choice_" + choicesCount + "_" + i).GetComponent(typeof(SpriteRenderer));
			// Reset left every slot with a null sprite, so this fills only the empty slots and
			// skips the one already holding the answer.
			if (!(bool) choice.sprite)
			{
				otherFace = faces[UnityEngine.Random.Range(0, faces.Length)];
				while (RuntimeServices.op_Member(otherFace, choiceFaces)) otherFace = faces[UnityEngine.Random.Range(0, faces.Length)];
				choice.sprite = otherFace;
				choice.GetComponent<Collider2D>().enabled = true;
				choiceFaces.Push(choice.sprite);
			}
		}
		((Animator) choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted) GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
		test_StartTime = Time.time;
		// In tutorial mode the correct choice taps itself after its delay.
		if (tutorialMode) ChoiceMouseDown(theChoice);
		else GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
	}

	public virtual void ChoiceMouseDown(Transform theChoice)
	{
		StartCoroutine(((MakeMe_Choice) theChoice.GetComponent(typeof(MakeMe_Choice))).OnMouseDown_());
	}

	public virtual IEnumerator Reset()
	{
		((Animator) choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted) GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
		yield return new WaitForSeconds(0.5f);
		// These are the slots of the previous count. On the first call choicesCount is still 0, so
		// nothing is cleared.
		for (i = 1; i <= choicesCount; i++)
		{
			choice = (SpriteRenderer) choices.Find("Choice_" + choicesCount + "_" + i).GetComponent(typeof(SpriteRenderer));
			choice.sprite = null;
			choice.GetComponent<Collider2D>().enabled = false;
		}
		// The integer Range excludes its upper bound, so the next round has 2, 3 or 4 slots.
		choicesCount = UnityEngine.Random.Range(2, 5);
		choiceFaces.Clear();
	}
}

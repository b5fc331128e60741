/*
 * A tappable answer choice in a face-matching quiz. Start must run first: it resolves every
 * reference by scene object name. A tap compares this choice's sprite with MakeMe's current face,
 * reports Correct or Incorrect to PLevels, flashes the choice, and plays the matching result
 * animation; a correct answer also shows a speed rating. The coroutine then runs MakeMe.NewTest
 * and waits for it to finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MakeMe_Choice : MonoBehaviour {

	private SpriteRenderer rend;
	private Animator correct;
	private Animator incorrect;
	private MakeMe makeMe;
	private SpriteRenderer correctDegree;

	private Collider2D playingBlocker;

	public virtual void Start () {
		// Choices whose root is named "MakeMe_Choices" use the MakeMe on the "MakeMe" object; a
		// choice under any other root uses the one on "Expressions".
		if(transform.root.name == "MakeMe_Choices") makeMe = GameObject.Find("MakeMe").GetComponent(typeof(MakeMe)) as MakeMe;
		else makeMe = GameObject.Find("Expressions").GetComponent(typeof(MakeMe)) as MakeMe;
		rend = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		correct = GameObject.Find("Correct").GetComponent(typeof(Animator)) as Animator;
		incorrect = GameObject.Find("Incorrect").GetComponent(typeof(Animator)) as Animator;

		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
	}

	public virtual IEnumerator OnMouseDown () {
		float tapTime = Time.time;
		// The shared PlayingBlocker collider is turned on before the first yield, so it is already
		// active during the whole feedback sequence.
		playingBlocker.enabled = true;

		// This is a reference comparison: the choice counts as correct only when it shows the very
		// sprite asset that MakeMe holds as currentFace.
		if(rend.sprite == makeMe.currentFace) {
			StartCoroutine((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).UpdateScore("Correct"));

			rend.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			rend.color = Color.white;

			correct.SetInteger("Show",1);
			yield return new WaitForSeconds(0.33f);
			// Elapsed time is measured at the tap, before the 0.4 s of flash and animation delay.
			// With limits of 3 and 6, a tap at 2.7 s rates Quick.
			if(tapTime - makeMe.test_StartTime <= makeMe.answerDegreesTime[0]) correctDegree = correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
			else if(tapTime - makeMe.test_StartTime <= makeMe.answerDegreesTime[1]) correctDegree = correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
			else correctDegree = correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
			// The chosen rating sprite stays visible for 1 s, and then the animation is set back
			// to 0.
			correctDegree.enabled = true;
			yield return new WaitForSeconds(1);
			correctDegree.enabled = false;
			correct.SetInteger("Show",0);
			yield return new WaitForSeconds(0.33f);
		}
		else {
			StartCoroutine((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).UpdateScore("Incorrect"));
			rend.color = Color.red;
			yield return new WaitForSeconds(0.07f);
			rend.color = Color.white;

			incorrect.SetInteger("Show",1);
			yield return new WaitForSeconds(0.33f);
			
			// The incorrect branch keeps the same 0.33 + 1 + 0.33 s timing as the correct one but
			// shows no rating sprite.
			yield return new WaitForSeconds(1);

			incorrect.SetInteger("Show",0);
			yield return new WaitForSeconds(0.33f);
		}
		// Because this yields on NewTest, OnMouseDown completes only after the next test has been
		// set up.
		yield return StartCoroutine(makeMe.NewTest());
	}

	public virtual IEnumerator OnMouseDown_ () {

		// Replays a tap after a 1.5 s delay by running the same OnMouseDown sequence.
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(OnMouseDown());
	}
}

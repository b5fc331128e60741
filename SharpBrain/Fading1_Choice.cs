/*
 * Handles a tap on one dock's choice. It blocks input and asks the sibling Fading1_Dock whether
 * this dock is the right one. It reports the result to PLevels, then flashes the background and
 * plays the matching feedback animation. A correct answer also shows a speed rating taken from
 * Fading1's thresholds. Every path ends by starting Fading1's next round.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Fading1_Choice : MonoBehaviour {

	private Animator	correct;
	private Animator	incorrect;
	private SpriteRenderer			correctDegree;
	private Collider2D	playingBlocker;

	private Fading1		fading1;
	private SpriteRenderer 	bg;

	// Use this for initialization
	public	void Start () {
		correct		= (Animator)GameObject.Find ("Correct").GetComponent (typeof(Animator));
		incorrect	= (Animator)GameObject.Find ("Incorrect").GetComponent (typeof(Animator));
		fading1		= (Fading1)GameObject.Find ("Fading1").GetComponent (typeof(Fading1));
		bg			= (SpriteRenderer)transform.Find ("BG").GetComponent (typeof(SpriteRenderer));
		playingBlocker = GameObject.Find ("PlayingBlocker").GetComponent<Collider2D>();
	}

	public IEnumerator OnMouseDown () {
		// Taken before any feedback runs, so the feedback time does not count toward the speed
		// rating.
		float tapTime = Time.time;
		// Stays enabled until Fading1.NewTest unblocks input for the next round.
		playingBlocker.enabled = true;

		// Correctness is judged by the Fading1_Dock under the same Dock_ parent as this choice.
		if (((Fading1_Dock)transform.parent.Find ("Sprites/Dock").GetComponent (typeof(Fading1_Dock))).isFarthest ()) {
		
			StartCoroutine (((PLevels)GameObject.Find ("pLevels").GetComponent (typeof(PLevels))).UpdateScore ("Correct"));

			bg.color = Color.green;
			yield return new WaitForSeconds (.07f);
			bg.color = Color.black;

			correct.SetInteger ("Show", 1);

			yield return new WaitForSeconds (.33f);

			// With thresholds 2 and 4, an answer after 3 seconds rates Slow; the time is taken at the
			// tap, before the 0.4 seconds of feedback.
			if (tapTime - fading1.test_StartTime <= fading1.answerDegreesTime[0]) correctDegree = (SpriteRenderer)correct.transform.Find ("Quick").GetComponent (typeof(SpriteRenderer));
			else if (tapTime - fading1.test_StartTime <= fading1.answerDegreesTime[1]) correctDegree = (SpriteRenderer)correct.transform.Find ("Slow").GetComponent (typeof(SpriteRenderer));
			else correctDegree = (SpriteRenderer)correct.transform.Find ("VerySlow").GetComponent (typeof(SpriteRenderer));

			correctDegree.enabled = true;
			yield return new WaitForSeconds (1f);
			correctDegree.enabled = false;

			correct.SetInteger ("Show", 0);

			yield return new WaitForSeconds (.33f);
		} else {
			StartCoroutine (((PLevels)GameObject.Find ("pLevels").GetComponent (typeof(PLevels))).UpdateScore ("Incorrect"));

			bg.color = Color.red;
			yield return new WaitForSeconds (.07f);
			bg.color = Color.black;

			incorrect.SetInteger ("Show", 1);
			yield return new WaitForSeconds (.33f);

			// Together with the 0.33 seconds above, this matches the time that correct feedback
			// spends before it closes.
			yield return new WaitForSeconds (1f);

			incorrect.SetInteger ("Show", 0);
			yield return new WaitForSeconds (.33f);
		}
		// Waiting here lets NewTest finish hiding this round before the coroutine ends.
		yield return StartCoroutine (fading1.NewTest ());
	}

	public IEnumerator OnMouseDown_ () {
		// Used by tutorial mode, so the automatic tap comes 1.5 seconds after the round is ready.
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (OnMouseDown ());
	}
}

/*
 * Digit buttons on the answer dock check taps against the hidden value in the static pNum. All
 * instances share the static k, the number of digits still to enter, which Arithmetic.NewTest
 * sets. Two-digit answers take the tens digit first and then the ones digit. A wrong digit, or the
 * last right one, ends the question through Incorrect or Correct, and both then start a new test.
 * OnMouseDown_ and NextNumMouseDown replay the right taps for the tutorial.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Arithmetic_Dock : MonoBehaviour {

	[System.NonSerialized]
	public static int pNum;

	private Animator correct;
	private Animator incorrect;
	private SpriteRenderer correctDegree;
	
	private Arithmetic arithmetic;
	private Collider2D playingBlocker;
	
	
	[System.NonSerialized]
	public static int k;

	private SpriteRenderer rend;
	
	
	public void Awake() {
		// Resets the shared digit count, so taps made before the first NewTest match neither
		// branch and do nothing.
		k = 0;
	}
	
	
	public void Start () {
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
		playingBlocker = GameObject.Find ("PlayingBlocker").GetComponent<Collider2D>();
		arithmetic = (Arithmetic)GameObject.Find("Arithmetic").GetComponent(typeof(Arithmetic));
		rend = (SpriteRenderer)this.GetComponent(typeof(SpriteRenderer));
	}
	
	
	
	
	
	public IEnumerator OnMouseDown () {

		if (k == 1) {		
		
			playingBlocker.enabled = true;
		
			// The object name is parsed as the dock's digit, so every dock must be named by a
			// single digit. With k = 1, only the ones digit is left to check.
			if (int.Parse(this.name) == pNum % 10){	
				arithmetic.UpdateText(0, true);
				((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).PlayDockCorrectSnd();
				yield return StartCoroutine(Correct());
			}
			else{
				yield return StartCoroutine(Incorrect());
			}
		}
		
		
		
		else if (k == 2) {
			// This is the first of two digits. A match shows the tens digit in the slot and
			// decrements k, so the next tap is checked against pNum % 10. The blocker stays off so
			// that tap can land.
			if (int.Parse(this.name) == pNum / 10){	
				
				rend.color = Color.green;
				yield return new WaitForSeconds (0.07f);
				rend.color = Color.white;

				arithmetic.UpdateText(int.Parse(this.name), false);
				k--;
				((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).PlayDockCorrectSnd();		
			}

			else {

				playingBlocker.enabled = true;
				yield return StartCoroutine(Incorrect());
			}
		}

	}
	
	
	
	public IEnumerator OnMouseDown_ () {

		// Snapshots k before OnMouseDown decrements it, so the follow-up tap still runs for
		// two-digit answers.
		var _k = k;

		if (this.name == ((pNum.ToString().Length != 1 ? pNum/10 : pNum%10) + string.Empty)) yield return new WaitForSeconds (1.2f);
		StartCoroutine (OnMouseDown());

		if (_k == 2) {
			// The 0.5 s wait outlasts the 0.07 s flash that comes before k drops to 1, so the
			// second dock is then checked as the ones digit.
			yield return new WaitForSeconds (0.5f);
			NextNumMouseDown(_k);
		}
	}
		

	public void NextNumMouseDown (int _k) {
		StartCoroutine(((Arithmetic_Dock)GameObject.Find(((pNum % 10) + string.Empty)).GetComponent(typeof(Arithmetic_Dock))).OnMouseDown_());
	}



	public IEnumerator Correct () {
		// Captured before the feedback waits, so the speed grade covers only the time to answer.
		float tapTime = Time.time;

		StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));

		rend.color = Color.green;
		yield return new WaitForSeconds (0.07f);
		rend.color = Color.white;
		correct.SetInteger("Show",1);
		yield return new WaitForSeconds (0.33f);



		// Grades by elapsed time. With thresholds 3 and 6, an answer after 4 s shows Slow and one
		// after 7 s shows VerySlow.
		if (tapTime - arithmetic.test_StartTime <= arithmetic.answerDegreesTime[0])
        	correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
		
		else if (tapTime - arithmetic.test_StartTime <= arithmetic.answerDegreesTime[1])
        	correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
		
		else
        	correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));

		correctDegree.enabled = true;
		yield return new WaitForSeconds (1f);		
		correctDegree.enabled = false;
		correct.SetInteger("Show",0);


		yield return new WaitForSeconds (0.33f);
		yield return StartCoroutine(arithmetic.NewTest());

	}



	public IEnumerator Incorrect () {

		StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));

		rend.color = Color.red;
		yield return new WaitForSeconds (0.07f);
		rend.color = Color.white;
		incorrect.SetInteger("Show",1);
		yield return new WaitForSeconds (0.33f);
		yield return new WaitForSeconds (1f);
		incorrect.SetInteger("Show",0);
		yield return new WaitForSeconds (0.33f);

		// Both outcomes end by starting the next question, which turns the blocker back off
		// outside tutorial mode.
		yield return StartCoroutine(arithmetic.NewTest());
	}

	
}

/*
 * Runs a fill-in-the-blank arithmetic quiz. It builds a random equation, hides one of its three
 * numbers and shows the result on a TextMesh. It then passes the hidden value and its digit count
 * to Arithmetic_Dock through static fields. Dock taps check digits against that value and call
 * UpdateText, and after each answer they start NewTest again, so the two classes loop one question
 * at a time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Arithmetic : MonoBehaviour {

	/// <summary>
	/// Thresholds in seconds that Arithmetic_Dock.Correct uses to grade speed; it reads indexes 0
	/// and 1, so at least two entries are needed.
	/// </summary>
	public float [] answerDegreesTime;
	/// <summary>
	/// Time.time when the current question appeared; Correct subtracts it from the tap time.
	/// </summary>
	public float test_StartTime;

	private int num1;
	private int num2; 
	private int result; 
	private string op;
	/// <summary>
	/// Which slot SetText hid: 0 is the first operand, 1 the second, anything else the result.
	/// UpdateText reads it to place typed digits.
	/// </summary>
	private int r;
	private int n;

	private TextMesh equationTxt;
	private int pNum;
	private Collider2D playingBlocker;


	[HideInInspector]
	public bool tutorialMode;



	
	public IEnumerator Start() {
		equationTxt = (TextMesh)GameObject.Find("EquationTxt").GetComponent(typeof(TextMesh));
		playingBlocker = GameObject.Find ("PlayingBlocker").GetComponent<Collider2D>();

		// Tutorial mode skips the 2.5 s lead-in.
		if (!tutorialMode) yield return new WaitForSeconds (2.5f);
		StartCoroutine(NewTest());
		
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}
	


	public IEnumerator NewTest () {

		num1 = Random.Range (0,30);
		num2 = Random.Range (0,30);
		n = Random.Range (0,4);			

		// Every case keeps the hidden value between 0 and 99, so it has one or two digits: sums
		// reach 58, differences 29, products 99 and quotients 9.
		switch (n) {
		case 0:
			result = num1 + num2;
			op = "+";
			break;

		case 1:
			// Ordering the operands keeps the difference non-negative, e.g. 5 and 12 give 12 - 5 =
			// 7.
			var temp = num1;
			num1 = Mathf.Max(num1,num2);
			num2 = Mathf.Min(temp,num2);
			result = num1 - num2;
			op = "-";
			break;

		case 2:
			num1 = Random.Range (1,12);
			num2 = Random.Range (1,10);
			result = num1 * num2;
			op = "×";
			break;

		case 3:
			// Building num1 as a multiple of num2 makes the division exact: num2 = 4 and factor 6
			// give 24 ÷ 4 = 6.
			num2 = Random.Range (1,10);
			num1 = num2 * Random.Range (1,10);
			result = num1 / num2;
			op = "÷";
			break;
		}

		SetText();
		

		Arithmetic_Dock.pNum = pNum;
		// k is the number of digits to tap, so 47 gives k = 2 and the first tap is checked against
		// the tens digit.
		Arithmetic_Dock.k = pNum.ToString().Length;
		
		if (!tutorialMode) playingBlocker.enabled = false;

		test_StartTime = Time.time;

		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).trainingClick);

		if (tutorialMode) DockMouseDown();

		yield break;
	}
	

	
	public void DockMouseDown () {
		// Finds the dock object named after the first digit to enter, which is the tens digit for
		// two-digit values (47 gives "4") and otherwise the single digit.
		StartCoroutine(((Arithmetic_Dock)GameObject.Find(((pNum.ToString().Length != 1 ? pNum/10 : pNum%10) + string.Empty)).GetComponent(typeof(Arithmetic_Dock))).OnMouseDown_());
	}
	
	
	
	public void SetText () {
		r = Random.Range (0,3);

		if (r == 0) {
			pNum = num1;
			equationTxt.text = "? " + op + " " + num2 + " = " + result;
		}

		else if (r == 1) {
			pNum = num2;
			equationTxt.text = num1 + " " + op + " ? = " + result;
		}

		else {
			pNum = result;
			equationTxt.text = num1 + " " + op + " " + num2 + " = ?";
		}

	}



	public void UpdateText (int new_pNum, bool answerCompleted) {

		// A finished answer restores the full equation; otherwise new_pNum goes into the slot
		// chosen by r.
		if (answerCompleted) equationTxt.text = num1 + " " + op + " " + num2 + " = " + result;
		else if (r == 0) equationTxt.text = new_pNum + " " + op + " " + num2 + " = " + result;
		else if (r == 1) equationTxt.text = num1 + " " + op + " " + new_pNum + " = " + result;
		else equationTxt.text = num1 + " " + op + " " + num2 + " = " + new_pNum;

	}


}

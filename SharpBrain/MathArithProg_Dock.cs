/*
 * A numbered dock in an arithmetic-progression exercise, where docks must be tapped in sequence.
 * Three statics are shared by every dock: num is the next expected value, route is the step added
 * after each correct tap, and maxNum is the final value. A wrong tap, or a correct tap on maxNum,
 * reports the score, plays feedback, resets all docks, waits for MathArithProgress.NewTest, and
 * then releases PlayingBlocker. OnMouseDown_ and NextDockMouseDown chain simulated taps along an
 * array of dock Transforms.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MathArithProg_Dock : MonoBehaviour {

	private MathArithProgress mathArithProgress;

	[System.NonSerialized]
	public static int num;
	[System.NonSerialized]
	public static int maxNum;
	[System.NonSerialized]
	public static int route;

	private Transform dockBGEff;
	private Transform root;
	private Animator correct;
	private Animator incorrect;
	private SpriteRenderer correctDegree;

	private Collider2D playingBlocker;

	public virtual void Start () {
		mathArithProgress = GameObject.Find("MathArithProgress").GetComponent(typeof(MathArithProgress)) as MathArithProgress;
		dockBGEff = GameObject.Find("DockBG_Eff").transform;
		correct = GameObject.Find("Correct").GetComponent(typeof(Animator)) as Animator;
		incorrect = GameObject.Find("Incorrect").GetComponent(typeof(Animator)) as Animator;
		root = transform.root;

		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
	}

	public virtual IEnumerator OnMouseDown () {
		float tapTime = Time.time;
		// This dock's collider is disabled before the check, so it cannot be tapped again. Reset
		// turns all dock colliders back on.
		GetComponent<Collider2D>().enabled = false;
		// The dock's TextMesh text is parsed as an integer and compared with the shared expected
		// value.
		if(UnityScript.Lang.UnityBuiltins.parseInt((GetComponent(typeof(TextMesh)) as TextMesh).text) == num) {
			(root.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = mathArithProgress.clicked;
			// The highlight effect moves to the dock root's x and y, while its own z is kept.
			dockBGEff.position = new Vector3(root.position.x, root.position.y, dockBGEff.position.z);
			(GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).PlayDockCorrectSnd();

			// Example: with num 3, route 2 and maxNum 9, taps on 3, 5 and 7 only advance num, and
			// the tap on 9 ends the sequence.
			if(num == maxNum) {
				playingBlocker.enabled = true;
				StartCoroutine((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).UpdateScore("Correct"));
				correct.SetInteger("Show",1);
				yield return new WaitForSeconds(0.33f);
				if(tapTime - mathArithProgress.test_StartTime <= mathArithProgress.answerDegreesTime[0]) correctDegree = correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
				else if(tapTime - mathArithProgress.test_StartTime <= mathArithProgress.answerDegreesTime[1]) correctDegree = correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
				else correctDegree = correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
				correctDegree.enabled = true;
				yield return new WaitForSeconds(1);
				correctDegree.enabled = false;
				correct.SetInteger("Show",0);
				yield return new WaitForSeconds(0.33f);
				
				Reset();
				yield return StartCoroutine(mathArithProgress.NewTest());
				// Only the final correct tap and a wrong tap touch PlayingBlocker; intermediate
				// correct taps leave it as it was.
				playingBlocker.enabled = false;
			}
			else num += route;
		}
		else {
			StartCoroutine((GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).UpdateScore("Incorrect"));
			playingBlocker.enabled = true;
			(root.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = mathArithProgress.wrong;
			incorrect.SetInteger("Show",1);
			yield return new WaitForSeconds(0.33f);
			
			yield return new WaitForSeconds(1);

			incorrect.SetInteger("Show",0);
			yield return new WaitForSeconds(0.33f);
			
			Reset();
			yield return StartCoroutine(mathArithProgress.NewTest());
			playingBlocker.enabled = false;
		}
	}

	public virtual IEnumerator OnMouseDown_ (UnityScript.Lang.Array pDocks, int i) {
		// Only the dock at index 1 waits 1.5 s before its tap. Every dock in the chain triggers
		// the next dock 0.7 s after starting its own tap.
		if(i == 1) yield return new WaitForSeconds(1.5f);
		StartCoroutine(OnMouseDown());

		yield return new WaitForSeconds(0.7f);
		NextDockMouseDown(pDocks, i);
	}

	public virtual void NextDockMouseDown (UnityScript.Lang.Array pDocks, int i) {
		// The chain stops once i+1 reaches pDocks.Count. Each element must be a Transform that
		// carries a MathArithProg_Dock.
		if(i+1 < pDocks.Count) StartCoroutine(((pDocks[i+1] as Transform).GetComponent(typeof(MathArithProg_Dock)) as MathArithProg_Dock).OnMouseDown_(pDocks, i+1));
	}

	public virtual void Reset () {
		// Reset uses mathArithProgress.docks rather than a passed array. It restores each dock
		// root's normal sprite and re-enables that dock's collider.
		var pDocks = mathArithProgress.docks;
		for(var i=0; i<pDocks.Length; ++i) {
			(pDocks[i].transform.root.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = mathArithProgress.normal;
			pDocks[i].GetComponent<Collider2D>().enabled = true;
		}
	}
}

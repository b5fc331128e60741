/*
 * Runs rounds of a picking test. Each round fills 2 to 4 docks with distinct random sprites and
 * staggers their show animations. It then turns on each dock's Fading1_Dock and unblocks input.
 * Fading1_Choice ends a round and calls NewTest for the next one, and NewTest hides the previous
 * round through Reset first. In tutorial mode the input blocker stays on and the right choice is
 * tapped automatically.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Fading1 : MonoBehaviour {

	/// <summary>
	/// Indexed by r - 2, so it needs entries for rounds of 2, 3 and 4 sprites.
	/// </summary>
	public	Transform[] docks;
	public Sprite[] sprites;
	public float[]	answerDegreesTime;

	public float 		test_StartTime;

	private int			i;
	private int			r;
	private Transform		dock;
	private Sprite			sprite;
	/// <summary>
	/// Sprites already used in this round. With fewer than r distinct sprites, the redraw loop
	/// cannot finish.
	/// </summary>
	private UnityScript.Lang.Array pSprites = new UnityScript.Lang.Array ();

	private Collider2D	playingBlocker;


	[HideInInspector]
	public bool tutorialMode;

	// Use this for initialization
	public IEnumerator Start () {

		playingBlocker = GameObject.Find ("PlayingBlocker").GetComponent<Collider2D>();

		// Tutorial mode starts with no delay.
		if (!tutorialMode) yield return new WaitForSeconds (2.5f);

		pSprites.Clear ();
		yield return StartCoroutine (NewTest ());
		((PLevels)GameObject.Find ("pLevels").GetComponent (typeof(PLevels))).SetTimer ();
	}

	public IEnumerator NewTest () {
		// dock is null only before the first round. Reset has to run before r is redrawn, because
		// it hides the docks of the old r.
		if (dock) yield return StartCoroutine (Reset ());

		// The integer upper bound is exclusive, so r is 2, 3 or 4.
		r = Random.Range (2, 5);

		dock = docks[r - 2];

		for (i = 1; i <= r; i++) {
			sprite = sprites[Random.Range (0, sprites.Length)];
			while (Boo.Lang.Runtime.RuntimeServices.op_Member (sprite, pSprites)) sprite = sprites[Random.Range (0, sprites.Length)];
			pSprites.Push (sprite);
			((SpriteRenderer)dock.Find ("Dock_" + r + "_" + i + "/Sprites/Dock").GetComponent (typeof(SpriteRenderer))).sprite = sprite;
			((SpriteRenderer)dock.Find ("Dock_" + r + "_" + i + "/Choice").GetComponent (typeof(SpriteRenderer))).sprite = sprite;
			((Animator)dock.Find ("Dock_" + r + "_" + i).GetComponent (typeof(Animator))).SetInteger ("Show", 1);

			yield return new WaitForSeconds (.15f);
		}

		yield return new WaitForSeconds (.5f);

		for (i = 1; i <= r; i++) ((Fading1_Dock)dock.Find ("Dock_" + r + "_" + i + "/Sprites/Dock").GetComponent (typeof(Fading1_Dock))).enabled = true;

		yield return new WaitForSeconds (.5f);

		// The blocker collider takes taps until here. Fading1_Choice turns it back on once a
		// choice is tapped.
		if (!tutorialMode) playingBlocker.enabled = false;
		// Fading1_Choice measures answer speed from this time.
		test_StartTime = Time.time;
		if (tutorialMode) ChoiceMouseDown ();
	}

	public void ChoiceMouseDown () {
		for (int j = 1; j <= r; j++) {
			// Takes the first dock whose Fading1_Dock reports isFarthest_ and runs its choice's
			// delayed tap.
			if (((Fading1_Dock)dock.Find ("Dock_" + r + "_" + j + "/Sprites/Dock").GetComponent (typeof(Fading1_Dock))).isFarthest_ ()) {
				StartCoroutine (((Fading1_Choice)dock.Find ("Dock_" + r + "_" + j + "/Choice").GetComponent (typeof(Fading1_Choice))).OnMouseDown_ ());
				break;
			}
		}
	}

	public IEnumerator Reset () {
		pSprites.Clear ();
		playingBlocker.enabled = true;
		for (i = 1; i <= r; i++) {
			((Animator)dock.Find ("Dock_" + r + "_" + i).GetComponent (typeof(Animator))).SetInteger ("Show", 0);
			((Fading1_Dock)dock.Find ("Dock_" + r + "_" + i + "/Sprites/Dock").GetComponent (typeof(Fading1_Dock))).enabled = false;
			yield return new WaitForSeconds (.15f);
		}
		yield return new WaitForSeconds (1f);
	}
}

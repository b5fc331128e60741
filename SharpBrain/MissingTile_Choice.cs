/*
 * Handles a tappable choice tile in a missing-tile puzzle: a tap counts as correct when the tile's
 * sprite is in the shared pDocks array, so the tile flashes green, hides itself and stops taking
 * taps while the shared counter k advances. On the last correct tap, or on any wrong tap, the
 * board is blocked, k goes back to 1, a Correct or Incorrect animation plays and
 * MissingTile.NewTest starts the next round. OnMouseDown_ and DockMouseDown chain through a choice
 * array, tapping each tile in turn with delays.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class MissingTile_Choice : MonoBehaviour
{
	private Animator correct;
	private Animator incorrect;
	
	private SpriteRenderer correctDegree;
	
	private Collider2D playingBlocker;
	
	private MissingTile missingTile;
	
	private SpriteRenderer bg;
	private SpriteRenderer rend;
	private Sprite sprite;
	
	[System.NonSerialized]
	public static Array pDocks;
	[System.NonSerialized]
	public static int k = 1;

	

	public virtual void Awake () {
		k =1;
	}

	public virtual void Start ()  {
		correct = (Animator) GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator) GameObject.Find("Incorrect").GetComponent(typeof(Animator));

		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		
		missingTile = (MissingTile) GameObject.Find("MissingTile").GetComponent(typeof(MissingTile));
		
		bg = (SpriteRenderer) transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		rend = (SpriteRenderer) GetComponent(typeof(SpriteRenderer));
	}

	public virtual IEnumerator OnMouseDown ()  {
		// Taken before any wait, so the speed grade measures the tap itself, not the animation
		// delays.
		float tapTime = Time.time;
		if(((IList) pDocks).Contains(rend.sprite)) {
			StartCoroutine(((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
			bg.color = Color.green;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;

			((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = null;
			((Collider2D) GetComponent(typeof(Collider2D))).enabled = false;
			((SpriteRenderer) transform.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = false;
			
			// k counts this tap too: with three pDocks entries, the third correct tap ends the
			// round.
			if(k == pDocks.length) { //last
				playingBlocker.enabled = true;
				k =1;
				correct.SetInteger("Show", 1);
				yield return new WaitForSeconds(0.33f);
				// With thresholds of 2 and 4 seconds and 3 seconds elapsed, the first test fails
				// and the second passes, so Slow is shown.
				if(tapTime - missingTile.test_StartTime <= missingTile.answerDegreesTime[0])
					correctDegree = (SpriteRenderer) correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
				else if(tapTime - missingTile.test_StartTime <= missingTile.answerDegreesTime[1])
					correctDegree = (SpriteRenderer) correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
				else
					correctDegree = (SpriteRenderer) correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
				correctDegree.enabled = true;
				yield return new WaitForSeconds(1);
				correctDegree.enabled = false;
				correct.SetInteger("Show", 0);
				yield return new WaitForSeconds(0.33f);				
				yield return StartCoroutine(missingTile.NewTest());	
				yield break; //prevent executing other stuff
			}
			else
				k ++;
		}
		else {
			StartCoroutine(((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			playingBlocker.enabled = true;
			k =1;
			
			bg.color = Color.red;
			yield return new WaitForSeconds(0.07f);
			bg.color = Color.black;
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);
			
			yield return new WaitForSeconds(1);
			
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
			yield return StartCoroutine(missingTile.NewTest());	
		}
	}
	
	public virtual IEnumerator OnMouseDown_(int i, Transform[] theChoices) {
		var _k = k;
		// Only the first tile in the chain waits 1.5 seconds.
		if(i == 0) yield return new WaitForSeconds(1.5f);
		
		StartCoroutine(OnMouseDown()); //get into the loop if they have the same pDock
		
		// StartCoroutine runs OnMouseDown only up to its first wait, and a correct tap increments
		// k after that wait, so this check sees k from before this tap.
		if(k == pDocks.length) //that means that we finished all loops... no need to continue the rest
			yield break;
		
		yield return new WaitForSeconds(0.7f);
		// After 0.7 seconds the next tile in theChoices is tapped; i + 1 must stay inside the
		// array.
		DockMouseDown(i + 1, theChoices);
	}
	
	public virtual void DockMouseDown(int i, Transform[] theChoices) {
		// Runs on the next tile's own component, so that tile's sprite is the one tested.
		StartCoroutine(((MissingTile_Choice) theChoices[i].GetComponent(typeof(MissingTile_Choice))).OnMouseDown_(i, theChoices));
	}
}

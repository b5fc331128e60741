/*
 * Checks each dock click against the shared tag order built by Ascending, with the static k as the
 * index of the expected color. A right color hides its docks and advances k. The last right color,
 * or any wrong one, shows feedback, resets k to 0 and starts a new round. OnMouseDown_ replays
 * clicks automatically for the tutorial.
 */
using UnityEngine;
using System.Collections;
using System;

public class Ascending_Dock : MonoBehaviour 
{
	Collider2D playingBlocker;
	[NonSerialized] public static UnityScript.Lang.Array pDocksOrderByTag;
	/// <summary>
	/// Shared by all docks, and each instance's Awake sets it to 0.
	/// </summary>
	[NonSerialized] public static int k;
	Animator correct;
	Animator incorrect;
	SpriteRenderer correctDegree;
	Ascending ascending;
	GameObject dock;
	int i;

	public virtual void Awake() 
	{
		k = 0;
	}

	public virtual void Start() 
	{
		ascending = (Ascending)GameObject.Find("Ascending").GetComponent(typeof(Ascending));
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
		incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));

	}

	public virtual IEnumerator OnMouseDown()
	{
		float tapTime = Time.time;
		if(tag == pDocksOrderByTag[k] as string)
		{
			// Hides every dock of the tapped color, not only the clicked one.
			foreach(GameObject dock in GameObject.FindGameObjectsWithTag(tag))
			{
				((SpriteRenderer)dock.GetComponent(typeof(SpriteRenderer))).enabled = false;
				dock.GetComponent<Collider2D>().enabled = false;
			}

			((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).PlayDockCorrectSnd();
			if(k == pDocksOrderByTag.length - 1)//correct
			{
				// The collider stays enabled through the feedback and is disabled only after
				// NewTest finishes.
				playingBlocker.enabled = true;
				StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
				correct.SetInteger("Show", 1);
				yield return new WaitForSeconds(0.33f);
				
				//CORRECT TIME
				if(tapTime - ascending.test_StartTime <= ascending.answerDegreesTime[0]) correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
				else if(tapTime - ascending.test_StartTime <= ascending.answerDegreesTime[1]) correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
				else correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));			
				// With thresholds 3 and 6, a tap 4 seconds after test_StartTime shows Slow, and
				// one at 7 seconds shows VerySlow.
				correctDegree.enabled = true;

				yield return new WaitForSeconds(1f);
				correctDegree.enabled = false;

				correct.SetInteger("Show", 0);
				yield return new WaitForSeconds(0.33f);

				// Cleared before NewTest so the new round expects index 0.
				k=0;
				yield return StartCoroutine(ascending.NewTest());
				playingBlocker.enabled = false;
			}
			else k++;
		}
		else//wrong
		{
			k = 0;
			StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
			playingBlocker.enabled = true;
			incorrect.SetInteger("Show", 1);
			yield return new WaitForSeconds(0.33f);

			yield return new WaitForSeconds(1f);
			incorrect.SetInteger("Show", 0);
			yield return new WaitForSeconds(0.33f);
			yield return StartCoroutine(ascending.NewTest());
			playingBlocker.enabled = false;
		}
	}

	public virtual IEnumerator OnMouseDown_()
	{
		// k is 0 only on a round's first tap, which waits 1.5 seconds.
		if(k==0) yield return new WaitForSeconds(1.5f);//wait for start do the same things
		yield return StartCoroutine(OnMouseDown());
		// k is 0 again once the round ended, right or wrong. NewTest then starts its own chain
		// through Ascending.DockMouseDown, so this chain stops.
		if(k==0) yield break;
		yield return new WaitForSeconds(1);
		if(k < pDocksOrderByTag.length) DockMouseDown();
	}

	public virtual void DockMouseDown()
	{
		StartCoroutine(((Ascending_Dock)GameObject.FindGameObjectWithTag((string)pDocksOrderByTag[ k ]).GetComponent(typeof(Ascending_Dock))).OnMouseDown_());
	}
}

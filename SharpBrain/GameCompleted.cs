/*
 * Runs the level-completed panel: Start plays a countdown cue, Show animates the panel in and arms
 * a click, and the click saves the score through the PLevels object and loads the next scene. The
 * state flag is set only by Show and cleared first thing in a click, so each Show allows one save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameCompleted : MonoBehaviour
{
	private PLevels pLevels;
	private bool state;
	public AudioClip startTestCounting;
	public AudioClip[] letGo;
	public AudioClip snd;
	public AudioClip trainingClick;
	public AudioClip choicesShow;
	public AudioClip choicesHide;

	public void Awake()
	{
		name = "GameCompleted";
	}

	public IEnumerator Start()
	{
		pLevels = (PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels));
		
		yield return new WaitForSeconds(0.5f);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(startTestCounting);
		yield return new WaitForSeconds(0.65f);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(startTestCounting);
		yield return new WaitForSeconds(0.65f);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(startTestCounting);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(letGo[UnityEngine.Random.Range(0, letGo.Length)]);
	}

	public IEnumerator OnMouseDown()
	{
		if (state)
		{
			state = false;
			yield return StartCoroutine(pLevels.SaveScore());
			// Level index 4 wraps to 0 and opens the chart scene; any other index advances by one
			// and takes the scene name from the pLevels list.
			if (pLevels.currentLevel == 4)
			{
				pLevels.currentLevel = 0;
				Application.LoadLevel("Tests_Chart");
			}
			else
			{
				pLevels.currentLevel = pLevels.currentLevel + 1;
				Application.LoadLevel(pLevels.pLevels[pLevels.currentLevel] as string);
			}
		}
	}

	public IEnumerator Show()
	{
		((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 1);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(snd);
		yield return new WaitForSeconds(0.2f);
		transform.Find("Ads").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		Camera.main.GetComponent<AudioSource>().mute = true;
		state = true;
		// On level 4 the click handler runs at once instead of waiting for a tap.
		if (pLevels.currentLevel == 4) StartCoroutine(OnMouseDown());
	}
}

/*
 * Plays the logo animation with background running on and sleep disabled, then after 7.085 s hands
 * over to another object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Logo : MonoBehaviour
{
	public GameObject screenPlaySound;

	public IEnumerator Start()
	{
		Application.runInBackground = true;
		Screen.sleepTimeout = -1;
		((Animator)GetComponent(typeof(Animator))).SetInteger("Animate", 1);
		yield return new WaitForSeconds(7.085f);
		screenPlaySound.SetActive(true);
		gameObject.SetActive(false);
	}
}

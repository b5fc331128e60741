/*
 * Picks an English or Arabic suffix and caches that language's watch-now and unavailable objects
 * under the rewarded-video popup.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardedVideoPopUp : MonoBehaviour
{
	public AudioClip starsUsed;

	private Transform rvPopup;

	private GameObject watchNow;

	private GameObject rvUnavailable;

	private string lang;

	public virtual void Start()
	{
		SPlayerPrefs.Init();
		// Ar when an object named InArabic exists, otherwise Eng.
		lang = ((!(bool)GameObject.Find("InArabic")) ? "Eng" : "Ar");
		rvPopup = GameObject.Find("RewardedVideoPopup").transform;
		watchNow = rvPopup.Find("WatchNow_" + lang).gameObject;
		rvUnavailable = rvPopup.Find("RewardedVideoUnavailable_" + lang).gameObject;
	}

	public virtual void OnMouseDown()
	{
	}
}

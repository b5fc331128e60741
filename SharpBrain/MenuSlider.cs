/*
 * Toggles a slide-out menu on each tap, flipping the grandparent Animator's Show parameter between
 * 1 and 0 and playing the matching clip.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuSlider : MonoBehaviour
{
	public AudioClip sliderShow;
	public AudioClip sliderHide;
	private bool show;

	/// <summary>
	/// Starts true, so the first tap opens the menu.
	/// </summary>
	public MenuSlider() => show = true;

	public void OnMouseDown()
	{
		if (show)
		{
			((Animator)transform.parent.parent.GetComponent(typeof(Animator))).SetInteger("Show", 1);
			show = false;
			Camera.main.GetComponent<AudioSource>().PlayOneShot(sliderShow);
		}
		else
		{
			((Animator)transform.parent.parent.GetComponent(typeof(Animator))).SetInteger("Show", 0);
			show = true;
			Camera.main.GetComponent<AudioSource>().PlayOneShot(sliderHide);
		}
	}
}

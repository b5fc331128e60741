/*
 * Adds one to SB_FastAnswers each time this renderer turns on, except in tutorials.
 */
using UnityEngine;

public class Correct_Quick : MonoBehaviour
{
	private SpriteRenderer rend;
	private bool state;
	private bool tutoMode;

	public Correct_Quick()
	{
		this.state = true;
	}

	public virtual void Start()
	{
		SPlayerPrefs.Init();
		this.rend = (SpriteRenderer)this.GetComponent(typeof(SpriteRenderer));
		this.tutoMode = GameObject.Find("Tutorials/TheTuto");
	}

	public virtual void Update()
	{
		if (this.tutoMode)
		{
			return;
		}
		// state arms the counter: it is cleared on counting and set again once the renderer turns
		// off, so each showing counts once.
		if (this.rend.enabled && this.state)
		{
			this.state = false;
			SPlayerPrefs.SetInt("SB_FastAnswers", SPlayerPrefs.GetInt("SB_FastAnswers") + 1);
		}
		else if (!this.rend.enabled && !this.state)
		{
			this.state = true;
		}
	}
}

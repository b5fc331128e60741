/*
 * Runs a colour-word test: nine docks get the nine colours in random order, and a word sprite
 * names one target colour while being tinted a separately drawn colour. All instances share the
 * static word renderer and target colour, so the instance that last ran NewTest decides what a
 * dock tap is judged against. Start waits unless in tutorial mode, calls NewTest and then starts
 * the PLevels timer. Each tap reports to PLevels and then calls NewTest on the object named
 * Colors; in tutorial mode NewTest also schedules an automatic correct tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

public class Colors : MonoBehaviour
{
	public float test_StartTime;
	[NonSerialized]
	private static SpriteRenderer word;
	public Sprite[] words;
	private Transform docks;
	private Color[] colors;
	[NonSerialized]
	private static Color currentColor;
	private Collider2D playingBlocker;
	private PLevels pLevels;
	[HideInInspector]
	public bool tutorialMode;

	public Colors()
	{
		// Nine slots, one per dock; NewTest expects docks named Dock1 to Dock9 and at least nine
		// word sprites in the same order as these colours.
		this.colors = new Color[9];
	}

	public virtual void Awake()
	{
		this.docks = GameObject.Find("Docks").transform;
		Colors.word = (SpriteRenderer)GameObject.Find("Word").GetComponent(typeof(SpriteRenderer));
		this.playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		this.colors[0] = Color.black;
		this.colors[1] = Color.blue;
		this.colors[2] = Color.gray;
		this.colors[3] = Color.green;
		this.colors[4] = Color.magenta;
		this.colors[5] = Color.red;
		this.colors[6] = Color.white;
		this.colors[7] = Color.yellow;
		this.colors[8] = new Color(1f, 0.627451f, 0f);
	}

	public virtual IEnumerator Start()
	{
		this.pLevels = (PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels));
		if (!this.tutorialMode)
		{
			yield return new WaitForSeconds(2.8f);
		}
		this.NewTest();
		this.pLevels.SetTimer();
	}

	public virtual void NewTest()
	{
		List<Color> usedColors = new List<Color>();
		// Redraws until an unused colour comes up, so every dock gets a distinct colour; with
		// eight already used, only one of nine draws is accepted, about nine tries on average.
		int ix = UnityEngine.Random.Range(0, this.colors.Length);
		for (int i = 0; i < this.colors.Length; i++)
		{
			while (RuntimeServices.op_Member(this.colors[ix], usedColors))
			{
				ix = UnityEngine.Random.Range(0, this.colors.Length);
			}
			((SpriteRenderer)this.docks.Find("Dock" + (i + 1)).GetComponent(typeof(SpriteRenderer))).color = this.colors[ix];
			usedColors.Add(this.colors[ix]);
		}
		ix = UnityEngine.Random.Range(0, this.colors.Length);
		// One index picks both the sprite and the target colour, so words[i] must show the name of
		// colors[i]; the tint drawn next is independent and may or may not match.
		Colors.word.sprite = this.words[ix];
		Colors.currentColor = this.colors[ix];
		Colors.word.color = this.colors[UnityEngine.Random.Range(0, this.colors.Length)];
		if (!this.tutorialMode)
		{
			this.playingBlocker.enabled = false;
		}
		else
		{
			this.StartCoroutine(this.OnMouseDown_());
		}
		this.test_StartTime = Time.time;
	}

	public virtual IEnumerator OnMouseDown()
	{
		// Stops further taps; outside tutorial mode the next NewTest disables the blocker again.
		this.playingBlocker.enabled = true;
		if (((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color == Colors.currentColor)
		{
			((SpriteRenderer)GameObject.Find("Correct").GetComponent(typeof(SpriteRenderer))).enabled = true;
			Color faded = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color;
			faded.a = 0.3f;
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = faded;
			yield return new WaitForSeconds(0.1f);
			Color restored = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color;
			restored.a = 1f;
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = restored;
			((SpriteRenderer)GameObject.Find("Correct").GetComponent(typeof(SpriteRenderer))).enabled = false;
			this.StartCoroutine(this.pLevels.UpdateScore("Correct|noWait"));
		}
		else
		{
			((SpriteRenderer)GameObject.Find("Incorrect").GetComponent(typeof(SpriteRenderer))).enabled = true;
			Color faded = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color;
			faded.a = 0.3f;
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = faded;
			yield return new WaitForSeconds(0.1f);
			Color restored = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color;
			restored.a = 1f;
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = restored;
			((SpriteRenderer)GameObject.Find("Incorrect").GetComponent(typeof(SpriteRenderer))).enabled = false;
			this.StartCoroutine(this.pLevels.UpdateScore("Incorrect|noWait"));
		}
		// Reads the tutorial flag from the object named Colors, not from this dock's own instance.
		if (((Colors)GameObject.Find("Colors").GetComponent(typeof(Colors))).tutorialMode)
		{
			yield return new WaitForSeconds(1);
		}
		((Colors)GameObject.Find("Colors").GetComponent(typeof(Colors))).NewTest();
	}

	public virtual IEnumerator OnMouseDown_()
	{
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < this.colors.Length; i++)
		{
			// Finds the dock tinted with the target colour and starts its OnMouseDown, acting as a
			// correct answer.
			if (((SpriteRenderer)this.docks.Find("Dock" + (i + 1)).GetComponent(typeof(SpriteRenderer))).color == Colors.currentColor)
			{
				this.StartCoroutine(((Colors)GameObject.Find("Dock" + (i + 1)).GetComponent(typeof(Colors))).OnMouseDown());
				break;
			}
		}
	}
}

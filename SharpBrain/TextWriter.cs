/*
 * Shows a sequence of messages in a speech bubble, typing each one letter by letter into a child
 * TextMesh and wrapping it into lines of at most maxLength characters. A click fades the text out,
 * advances the message index k and types the next message. k is static, so all TextWriter
 * instances share it, which lets a second bubble continue from where the first one stopped. In the
 * SharpBrain_Main scene, reaching index 2 fades out the first bubble and activates SpeachBubble2,
 * later indices highlight menu buttons, and going past the last message hides the whole root
 * object. In other scenes the messages loop back to the first.
 */
using System;
using UnityEngine;

[Serializable]
public class TextWriter : MonoBehaviour
{
	public string[] messages;

	/// <summary>
	/// Character budget for one wrapped line; FixText starts a new line once adding a word would
	/// make the line longer than this.
	/// </summary>
	public int maxLength;

	[HideInInspector]
	public string[] words;

	[HideInInspector]
	public string[] txt;

	/// <summary>
	/// Index of the current message, shared by all instances; WriteText watches it to stop typing
	/// when another message starts.
	/// </summary>
	[NonSerialized]
	private static int k;

	private TextMesh textMesh;

	public virtual void Awake()
	{
		// Only the first bubble resets the shared index, so the second bubble, activated later,
		// keeps the value the first one reached.
		if (this.name == "SpeachBubble1")
		{
			k = 0;
		}
		textMesh = (TextMesh)this.transform.Find("Text").GetComponent(typeof(TextMesh));
	}

	public virtual System.Collections.IEnumerator Start()
	{
		if (this.name == "SpeachBubble2" && transform.root.name == "Instructions" && Application.loadedLevelName == "SharpBrain_Main")
		{
			// When the first bubble activates this one, k is 2, so this advances it to 3 and types
			// that message at once.
			StartCoroutine(OnMouseDown());
			yield break;
		}
		if (this.name == "SpeachBubble1" && transform.root.name == "DoYouKnow")
		{
			messages = new string[1];
			SharpBrain_DB.OpenDB("SharpBrain.db");
			messages[0] = SharpBrain_DB.DoYouKnowMsg();
		}
		// Waits one frame at a time until the first message is non-empty.
		while (string.IsNullOrEmpty(messages[0]))
		{
			yield return null;
		}
		StartCoroutine(WriteText(messages[k]));
	}

	public virtual System.Collections.IEnumerator OnMouseDown()
	{
		if (Application.loadedLevelName == "SharpBrain_Main")
		{
			// Ignores clicks on the first bubble while it is fading out and handing over to the
			// second one.
			if (k == 2 && this.name == "SpeachBubble1" && this.gameObject.activeSelf)
			{
				yield break;
			}
			// Fades the text alpha by 0.1 every 0.02 seconds, about ten steps, before the index
			// moves on.
			while (textMesh.color.a > 0f)
			{
				Color color = textMesh.color;
				color.a = textMesh.color.a - 0.1f;
				textMesh.color = color;
				yield return new WaitForSeconds(0.02f);
			}
			k++;
			if (k == 2)
			{
				((Animator)transform.root.GetComponent(typeof(Animator))).enabled = false;
				((SpriteRenderer)GameObject.Find("Sound").GetComponent(typeof(SpriteRenderer))).enabled = false;
				SpriteRenderer[] renderers = new SpriteRenderer[3]
				{
					(SpriteRenderer)this.transform.Find("SpeachBubble").GetComponent(typeof(SpriteRenderer)),
					(SpriteRenderer)this.transform.Find("SpeachBubbleTail").GetComponent(typeof(SpriteRenderer)),
					(SpriteRenderer)this.transform.parent.Find("BG").GetComponent(typeof(SpriteRenderer))
				};
				// The loop checks only the first renderer's alpha; all three fade together by 0.05
				// per step, about twenty steps.
				while (renderers[0].color.a > 0f)
				{
					for (int i = 0; i < renderers.Length; i++)
					{
						Color color = renderers[i].color;
						color.a = renderers[i].color.a - 0.05f;
						renderers[i].color = color;
					}
					yield return new WaitForSeconds(0.02f);
				}
				((Animator)GameObject.Find("Buttons").GetComponent(typeof(Animator))).SetInteger("Beside", 1);
				yield return new WaitForSeconds(0.75f);
				this.transform.parent.Find("SpeachBubble2").gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
			else if (k < messages.Length)
			{
				StartCoroutine(WriteText(messages[k]));
				// Indices 3, 5, 7 and 8 highlight a menu button, and MainButtonSelect also clears
				// the button highlighted before it; past 8, Charts is cleared.
				if (k == 3)
				{
					MainButtonSelect("CompleteTest");
				}
				else if (k == 5)
				{
					MainButtonSelect("Training");
				}
				else if (k == 7)
				{
					MainButtonSelect("SpecialTests");
				}
				else
				{
					if (k == 8)
					{
						MainButtonSelect("Charts");
					}
					else if (k > 8)
					{
						MainButtonUnSelect("Charts");
					}
				}
			}
			else
			{
				((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
				((Animator)transform.root.GetComponent(typeof(Animator))).enabled = true;
				// The root animator is re-enabled with Show set to 0 and given 0.33 seconds before
				// the root is deactivated.
				yield return new WaitForSeconds(0.33f);
				if (transform.root.name == "Instructions")
				{
					((Animator)GameObject.Find("Buttons").GetComponent(typeof(Animator))).SetInteger("Beside", 0);
					((SpriteRenderer)GameObject.Find("Sound").GetComponent(typeof(SpriteRenderer))).enabled = true;
					((Animator)GameObject.Find("ShowInstNextTime").GetComponent(typeof(Animator))).SetInteger("Show", 1);
				}
				transform.root.gameObject.SetActive(false);
			}
			yield break;
		}
		// Outside the main scene, a single message or none never changes, so the click does
		// nothing.
		if (k + 1 >= messages.Length && messages.Length <= 1)
		{
			yield break;
		}
		while (textMesh.color.a > 0f)
		{
			Color color = textMesh.color;
			color.a = textMesh.color.a - 0.1f;
			textMesh.color = color;
			yield return new WaitForSeconds(0.02f);
		}
		// Wraps around: with 3 messages, k = 2 goes back to 0.
		k = ((k + 1 >= messages.Length) ? 0 : (k + 1));
		StartCoroutine(WriteText(messages[k]));
	}

	public virtual void SetK(int val)
	{
		k = val;
	}

	public virtual System.Collections.IEnumerator WriteText(string text)
	{
		textMesh.text = string.Empty;
		Color color = textMesh.color;
		color.a = 1f;
		textMesh.color = color;
		// If a click changes k mid-typing, the loop stops, so the old message does not keep
		// overwriting the new one.
		int _k = k;
		for (int i = 0; i < text.Length && _k == k; i++)
		{
			// Each step shapes the whole prefix with ArabicFixer and rewraps it from scratch.
			textMesh.text = ArabicSupport.ArabicFixer.Fix(text.Substring(0, i + 1) + " ", false, false);
			FixText();
			yield return new WaitForSeconds(0.04f);
		}
	}

	public virtual void FixText()
	{
		words = textMesh.text.Split(' ');
		textMesh.text = string.Empty;
		int lineStart = 0;
		// Walks the words from last to first, building lines in the TextMesh; lineStart marks
		// where the current line begins.
		for (int wordIndex = words.Length - 1; wordIndex > -1; wordIndex--)
		{
			string line = textMesh.text.Substring(lineStart);
			textMesh.text = textMesh.text + words[wordIndex] + " ";
			// line holds the current line without the new word, so the test checks the length the
			// line would have with it.
			if ((line + words[wordIndex] + " ").Length > maxLength || wordIndex == 0)
			{
				// On the first word, it joins the line only if the result stays strictly under
				// maxLength.
				if (wordIndex == 0 && (line + words[wordIndex] + " ").Length < maxLength)
				{
					line = line + words[wordIndex] + " ";
				}
				// A finished line has its word order reversed: "cc bb " splits into "cc", "bb" and
				// "", and comes out as " bb cc ".
				txt = line.Split(' ');
				int i = 0;
				// This swaps the halves of txt. With an odd count the middle element stays in
				// place, and the line after the loop still gives it its trailing space.
				for (; i < txt.Length / 2; i++)
				{
					string swapped = txt[i] + " ";
					txt[i] = txt[txt.Length - 1 - i] + " ";
					txt[txt.Length - 1 - i] = swapped;
				}
				txt[i] = txt[i] + " ";
				line = string.Concat(txt);
				// With wordIndex = 0, the line is written whole when it fits. Otherwise it breaks
				// before the current word, which is then re-added on its own line.
				if (wordIndex != 0 || (wordIndex == 0 && line.Length - 1 > maxLength))
				{
					// Drops the line as first written and puts the reordered one in its place.
					textMesh.text = textMesh.text.Remove(lineStart);
					textMesh.text = textMesh.text + line + "\n";
					lineStart = textMesh.text.Length;
					textMesh.text = textMesh.text + words[wordIndex] + " ";
				}
				else
				{
					textMesh.text = textMesh.text.Remove(lineStart);
					textMesh.text = textMesh.text + line;
				}
			}
		}
	}

	/// <summary>
	/// Highlights a button by graying its three sprites and turning its label black.
	/// </summary>
	public virtual void MainButtonSelect(string btn)
	{
		((SpriteRenderer)GameObject.Find("Buttons/" + btn + "/MenuButtonHeader_Front").GetComponent(typeof(SpriteRenderer))).color = ((SpriteRenderer)GameObject.Find("Buttons/" + btn + "/MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = ((SpriteRenderer)GameObject.Find("Buttons/" + btn + "/MenuButtonBody").GetComponent(typeof(SpriteRenderer))).color = Color.gray;
		((TextMesh)GameObject.Find("Buttons/" + btn + "/Text").GetComponent(typeof(TextMesh))).color = Color.black;
		// Each button clears the one before it in the order CompleteTest, Training, SpecialTests,
		// Charts; CompleteTest has none, so the empty string skips the call.
		string text = ((!(btn == "CompleteTest")) ? "CompleteTest" : string.Empty);
		if (btn == "SpecialTests")
		{
			text = "Training";
		}
		else if (btn == "Charts")
		{
			text = "SpecialTests";
		}
		if (text != string.Empty)
		{
			MainButtonUnSelect(text);
		}
	}

	public virtual void MainButtonUnSelect(string btn)
	{
		((SpriteRenderer)GameObject.Find("Buttons/" + btn + "/MenuButtonHeader_Front").GetComponent(typeof(SpriteRenderer))).color = ((SpriteRenderer)GameObject.Find("Buttons/" + btn + "/MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = ((SpriteRenderer)GameObject.Find("Buttons/" + btn + "/MenuButtonBody").GetComponent(typeof(SpriteRenderer))).color = ((TextMesh)GameObject.Find("Buttons/" + btn + "/Text").GetComponent(typeof(TextMesh))).color = Color.white;
	}
}

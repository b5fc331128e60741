using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameOverButtons : MonoBehaviour
{
	public IEnumerator OnMouseUp()
	{
		float j; 
		float b = j = 0.3f;
		Color k; 
		Color c = k = ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color;
		float n; 
		c.a = n = b;
		// Dims the button background to 0.3 alpha as press feedback.
		Color r; ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color = r = c;
		yield return new WaitForSeconds(0.1f);
		int s; 
		int g = s = 1;
		Color t; 
		Color i = t = ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color;
		float x; 
		// Alpha back to 1 after 0.1 s, before the scene changes.
		i.a = x = g;
		Color y; ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color = y = i;
		// The object's name picks the action; other names only flash.
		var o = name;

		if (o == "GoToMainMenu") StartCoroutine(PLevels.LoadScene("Wordock_Main"));
		else if (o == "PlayAgain") Application.LoadLevel(Application.loadedLevelName);
	}
}

/*
 * Handles a tap on a game-over button: dims its BG sprite to 0.3 alpha for 0.1 s as feedback,
 * restores full alpha, then acts by object name.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameOverButtons : MonoBehaviour
{
	public IEnumerator OnMouseUp()
	{
		Color dimmed = ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color;
		dimmed.a = 0.3f;
		((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color = dimmed;
		yield return new WaitForSeconds(0.1f);
		Color restored = ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color;
		restored.a = 1;
		((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).color = restored;
		// Only GoToMainMenu and PlayAgain act; PlayAgain reloads the current scene.
		if (name == "GoToMainMenu") StartCoroutine(PLevels.LoadScene("Wordock_Main"));
		else if (name == "PlayAgain") Application.LoadLevel(Application.loadedLevelName);
	}
}

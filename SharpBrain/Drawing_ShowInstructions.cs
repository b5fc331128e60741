/*
 * Runs a multi-page instruction panel that opens at scene start and is stepped through by taps.
 * Start picks the game key and page count from the loaded scene and the object's name. It opens
 * page "1" unless the player has chosen not to see the panel again. The answer buttons carry this
 * same component: Start hands them the game key, and their OnMouseDown either closes the panel or
 * also stores that choice. Taps on the panel itself advance the pages, and after the last page
 * they open the "ShowInstNextTime" dialog.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Drawing_ShowInstructions : MonoBehaviour {

	/// <summary>
	/// Number of the page on view, which is also the name of its child object ("1", "2", ...).
	/// </summary>
	private int k;
	private int instCount;

	[HideInInspector]
	public string gameName;

	// Special style variables ----------------------------------------
	public AudioClip tap;
	public AudioClip msgShow;
	public AudioClip msgHide;

	public	IEnumerator Start () {

		SPlayerPrefs.Init ();

		// Set first instruction
		k = 1;


		if (Application.loadedLevelName == "SharpBrain_Main") gameName = "SharpBrain";

		// Only the panel itself goes on from here. The answer buttons share this component, stop
		// here, and get gameName from the panel at the end of Start.
		if (!name.Contains ("Instructions")) yield break;

		// Special style code ---------------------------------------------------------------------------------------------------
		if (Application.loadedLevelName == "Kids_Drawing") {
			gameName = "Drawing";
			instCount = 7;							// Number of instructions
			while (!GameObject.Find ("DrawingScene")) yield return null;
		}
		else if (Application.loadedLevelName == "Kids_Paint") {
			while (!GameObject.Find ("PaintingScene_Direct") && !GameObject.Find ("PaintingScene_Free")) yield return null;
			// Both painting panels exist in the paint scene, and the one that does not match the
			// scene found deactivates itself. Deactivating the object also halts this coroutine.
			if ((GameObject.Find ("PaintingScene_Direct") && name != "Instructions_Direct") || (GameObject.Find ("PaintingScene_Free") && name != "Instructions_Free")) gameObject.SetActive (false);
			if (name == "Instructions_Direct") {
				gameName = "Paint_Direct";
				instCount = 6;							// Number of instructions
			}
			else if (name == "Instructions_Free") {
				gameName = "Paint_Free";
				instCount = 7;							// Number of instructions
			}
		} else if (Application.loadedLevelName == "Letters_Writing") {
			gameName = "Letters_Writing";
			instCount = 6;							// Number of instructions
		}
		// ------------------------------------------------------------------------------------------------------------------
		GetComponent<Collider2D>().enabled = true;

		// Show or hide instructions, depending on the player will...
		if (!SPlayerPrefs.HasKey (gameName + "_ShowInstNextTime")) SPlayerPrefs.SetInt (gameName + "_ShowInstNextTime", 1);

		// A stored 0 only comes from AnswerNO. Otherwise the default of 1 written just above makes
		// the panel appear.
		if (SPlayerPrefs.GetInt (gameName + "_ShowInstNextTime") != 0) {
			gameObject.SetActive (true);
			transform.Find (k + "").gameObject.SetActive (true);

			// Special style code for both painting games ---------------------------------------------------------------------------------------------------
			if ((GameObject.Find ("PaintingScene_Direct") && name != "Instructions_Direct") || (GameObject.Find ("PaintingScene_Free") && name != "Instructions_Free")) gameObject.SetActive (false);
			// ------------------------------------------------------------------------------------------------------------------
		} else gameObject.SetActive (false);
		((Drawing_ShowInstructions)transform.Find ("ShowInstNextTime/AnswerYES").GetComponent (typeof(Drawing_ShowInstructions))).gameName = gameName;
		((Drawing_ShowInstructions)transform.Find ("ShowInstNextTime/AnswerNO").GetComponent (typeof(Drawing_ShowInstructions))).gameName = gameName;

	}

	/// <summary>
	/// On an answer button this closes the dialog. On the panel it moves forward by one page.
	/// </summary>
	public IEnumerator OnMouseDown () {
		if (name.Contains ("Answer")) {
			((Animator)transform.parent.GetComponent (typeof(Animator))).SetInteger ("Show", 0);
			Camera.main.GetComponent<AudioSource>().PlayOneShot (msgHide);

			((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).enabled = true;
			// Turning off the panel's collider keeps more taps from advancing pages while the
			// dialog closes.
			if (transform.root.GetComponent<Collider2D>()) transform.root.GetComponent<Collider2D>().enabled = false;
			yield return new WaitForSeconds (1);
			((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).enabled = false;
		}
		// Both answers close the whole panel by deactivating the root object.
		if (name == "AnswerYES") {
			transform.root.gameObject.SetActive (false);
			yield break;
		}

		if (name == "AnswerNO") {
			// Stored under the key Start gave this button, so the panel stays hidden in later
			// sessions of this game.
			SPlayerPrefs.SetInt (gameName + "_ShowInstNextTime", 0);
			transform.root.gameObject.SetActive (false);
			yield break;
		}

		// Once past the last page, further taps do nothing, and no tap sound plays.
		if (k >= instCount + 1) yield break;
		else Camera.main.GetComponent<AudioSource>().PlayOneShot (tap);

		k++;

		// The page that was on view is hidden before the next one is chosen.
		transform.Find ((k - 1) + "").gameObject.SetActive (false);

		// With instCount 6, taps show pages 2 to 6. The sixth tap makes k 7, hides page 6 and
		// opens the dialog.
		if (k < instCount + 1) {
			if (transform.Find (k + "")) transform.Find (k + "").gameObject.SetActive (true);
		} else if (k >= instCount + 1) {
			((Animator)transform.Find ("ShowInstNextTime").GetComponent (typeof(Animator))).SetInteger ("Show", 1);
			Camera.main.GetComponent<AudioSource>().PlayOneShot (msgShow);
		}
	}
}

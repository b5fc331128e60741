/*
 * Shows a per-scene tutorial overlay the first times a game scene loads, and dismisses it by
 * reloading the scene. Awake checks two stored values: a one-shot "just shown" flag and a
 * per-scene count of dismissals. When the tutorial applies, Awake hides gameplay UI, reframes and
 * mutes the camera, and switches that scene's game controller into tutorial mode. OnMouseDown on
 * the object named "Start" raises the count, sets the flag and reloads the level. The flag makes
 * the following Awake skip the tutorial once, so the real game starts.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Tutorials : MonoBehaviour
{
	public AudioClip tap;

	/// <summary>
	/// Both the "Tutorials" object and the "Start" button run this Awake, but only the object named
	/// "Tutorials" sets up the overlay.
	/// </summary>
	public void Awake()
	{
		SPlayerPrefs.Init();

		// After the Start reload the flag is 1, so this branch only resets it to 0 and the
		// tutorial is skipped for that single load.
		if(SPlayerPrefs.GetInt("TutoJustShown") != 0){
			SPlayerPrefs.SetInt("TutoJustShown", 0);
		}
		else if(SPlayerPrefs.GetInt("TutoShown_"+Application.loadedLevelName) <= 20 && this.name == "Tutorials")
		{
			// A stored MusicState of 0 mutes this object's own audio source.
			GetComponent<AudioSource>().mute			=	(SPlayerPrefs.GetInt("MusicState") == 0) ? true : false;
				// GameObject.Find only returns active objects, and the else-if chain deactivates
				// just the first counter colour it finds.
				if(GameObject.Find("Start_Counter_Blue"))
					GameObject.Find("Start_Counter_Blue").SetActive(false);
				else if(GameObject.Find("Start_Counter_Gray"))
					GameObject.Find("Start_Counter_Gray").SetActive(false);
				else if(GameObject.Find("Start_Counter_Red"))
					GameObject.Find("Start_Counter_Red").SetActive(false);
				else if(GameObject.Find("Start_Counter_Orange"))
					GameObject.Find("Start_Counter_Orange").SetActive(false);
				else if(GameObject.Find("Start_Counter_Green"))
					GameObject.Find("Start_Counter_Green").SetActive(false);
			GameObject.Find("MenuSlider").SetActive(false);
			// Marks the level as a training run; the Start handler reverses this unless the player
			// came from the training menu.
			GameObject.Find("pLevels").GetComponent<PLevels>().SetTrainingTrue();
			Camera.main.orthographicSize			=	10.0f;
			Camera.main.transform.position			=	new Vector3(-5.5f, -2.5f , -10);
			Camera.main.GetComponent<AudioSource>().mute	=	true;
			GameObject.Find("Music_Sound").GetComponent<AudioSource>().mute	=	true;

			if(GameObject.Find("Correct"))
			{
				if(GameObject.Find("Correct/Quick"))
				{
					Color color1				=	GameObject.Find("Correct/Quick").GetComponent<SpriteRenderer>().color;
								// Dropping alpha to 0 hides the feedback sprite while leaving its
								// object active.
								color1.a				=	0;
								GameObject.Find("Correct/Quick").GetComponent<SpriteRenderer>().color		=	color1;
				}
				else if(GameObject.Find("Correct/OK"))
				{
							Color color2				=	GameObject.Find("Correct/OK").GetComponent<SpriteRenderer>().color;
								color2.a				=	0;
								GameObject.Find("Correct/OK").GetComponent<SpriteRenderer>().color		=	color2;
				}
			}

			transform.Find("TheTuto").gameObject.SetActive(true);

			// Each case sets tutorialMode on that scene's controller, and most also deactivate
			// Subject_Ar. MissingTile and Sequence only turn off its renderers. Scenes not listed
			// get the overlay but keep their controller unchanged.
			switch(Application.loadedLevelName)
			{
				case "Balance":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("BalanceControl").GetComponent<Balance>().tutorialMode		=	true;
					break;
				case "Expression":
					GameObject.Find("Expressions").GetComponent<MakeMe>().tutorialMode			=	true;
					break;
				case "MagicRule":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("MagicRule").GetComponent<MagicRule>().tutorialMode			=	true;
					break;
				case "Reflection":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Reflection").GetComponent<Reflection>().tutorialMode			=	true;
					break;
				case "Fading":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Fading1").GetComponent<Fading1>().tutorialMode				=	true;
					break;
				case "Numbers":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Numbers").GetComponent<Numbers>().tutorialMode				=	true;
					break;
				case "CorrectPath":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("CorrectPath").GetComponent<CorrectPath>().tutorialMode		=	true;
					// Turns on the blocker collider so the puzzle cannot be touched underneath the
					// overlay.
					GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled	=	true;
					break;
				case "FastService":
					GameObject.Find("FastService").GetComponent<FastService>().tutorialMode		=	true;
					break;
				case "ArithProgression":
					GameObject.Find("MathArithProgress").GetComponent<MathArithProgress>().tutorialMode	=	true;
					break;
				case "Arithmetic":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Arithmetic").GetComponent<Arithmetic>().tutorialMode			=	true;
					break;
				case "Distance":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Distance").GetComponent<Distance>().tutorialMode				=	true;
					break;
				case "TheBiggest":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("TheBiggest").GetComponent<TheBiggest>().tutorialMode			=	true;
					break;
				case "Arrows":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Memory1").GetComponent<Memory1>().tutorialMode				=	true;
					break;
				case "MissingTile":
					GameObject.Find("Subject_Ar/Subject").GetComponent<Renderer>().enabled				= 	false;
					GameObject.Find("Subject_Ar/Subject_BG").GetComponent<SpriteRenderer>().enabled			= 	false;
					GameObject.Find("MissingTile").GetComponent<MissingTile>().tutorialMode		=	true;
					break;
				case "Order":
					GameObject.Find("Order").GetComponent<Order>().tutorialMode					=	true;
					break;
				case "Sequence":
					GameObject.Find("Subject_Ar/Subject").GetComponent<Renderer>().enabled				= 	false;
					GameObject.Find("Subject_Ar/Subject_BG").GetComponent<SpriteRenderer>().enabled			= 	false;
					GameObject.Find("Sequence").GetComponent<Sequence>().tutorialMode				=	true;
					break;
				case "Ascending":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Ascending").GetComponent<Ascending>().tutorialMode			=	true;
					break;
				case "LargestObject":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("LargestObject").GetComponent<LargestObject>().tutorialMode			=	true;
					break;
				case "Mosaic":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Mosaic").GetComponent<Mosaic>().tutorialMode					=	true;
					break;
				case "Colors":
					GameObject.Find("Subject_Ar").SetActive(false);
					GameObject.Find("Colors").GetComponent<Colors>().tutorialMode					=	true;
					break;
			}
		}
	}

	/// <summary>
	/// Unity runs OnMouseDown as a coroutine when it returns IEnumerator, which lets the press
	/// feedback wait before the reload.
	/// </summary>
	public IEnumerator OnMouseDown(){

		if(this.name == "Start")
		{
			this.GetComponent<SpriteRenderer>().color					=	Color.gray;
			transform.root.GetComponent<AudioSource>().PlayOneShot(tap);
			// The button stays gray for 0.1 s before it turns white again and the scene reloads.
			yield return new WaitForSeconds(0.1f);
			this.GetComponent<SpriteRenderer>().color					=	Color.white;
			// The count only rises here. For example, at 20 the tutorial still shows, the press
			// stores 21, and later loads skip it because 21 exceeds 20.
			SPlayerPrefs.SetInt("TutoShown_"+Application.loadedLevelName,SPlayerPrefs.GetInt("TutoShown_"+Application.loadedLevelName)+1);
			SPlayerPrefs.SetInt("TutoJustShown", 1);
			if(!GameObject.Find("pLevels").GetComponent<PLevels>().cameFromTrainingMain)	PLevels.training	=	false;
			// Reloading the same scene runs Awake again, where the flag set above suppresses the
			// tutorial once.
			Application.LoadLevel(Application.loadedLevelName);

		}
	}
}

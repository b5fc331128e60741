/*
 * Handles taps on menu buttons and picks the behaviour from the tapped object's name. Category
 * buttons drive a shared "Scene" Animator through its "Animate" integer, back buttons set a return
 * value on it, and feature buttons load another scene. Each tap first flashes the sprite gray for
 * 0.15 s and plays a click.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Scenes : MonoBehaviour {

	
	private Animator scene;
	private Color color;

	
	public AudioClip click;

	
	/// <summary>
	/// When true, feature buttons show the ComingSoon animator instead of loading their scene.
	/// Brain_SharpBrain has no such check and also stores its intro flag before loading.
	/// </summary>
	[System.NonSerialized]
	private static bool minimizedVersion = false;


	
	public void Start () {
		SPlayerPrefs.Init();
		scene = (Animator)GameObject.Find("Scene").GetComponent(typeof(Animator));
		// Only the object named Kids runs this, so the startup Animate value 1 is set once even if
		// several buttons carry this script.
		if (this.name == "Kids"){
			Application.runInBackground = true;
			scene.SetInteger("Animate",1);
		}
		// Stores the sprite's starting color so the gray press flash can restore it.
		color = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color;
	}


	
	public IEnumerator OnMouseDown () {

		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = Color.gray;
		yield return new WaitForSeconds (0.15f);
		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = color;
		
		Camera.main.GetComponent<AudioSource>().PlayOneShot(click);


		switch (this.name) {

		case "Kids":
			// Category buttons set Animate to 2, wait 0.417 s, then set their own value (3, 4 or
			// 5). The back buttons below jump straight to 30, 40 or 50.
			scene.SetInteger("Animate",2);
			yield return new WaitForSeconds (41.7f/100);
			scene.SetInteger("Animate",3);
			break;

		case "Brain":
			scene.SetInteger("Animate",2);
			yield return new WaitForSeconds (41.7f/100);
			scene.SetInteger("Animate",4);
			break;

		case "G.K":
			scene.SetInteger("Animate",2);
			yield return new WaitForSeconds (41.7f/100);
			scene.SetInteger("Animate",5);
			break;

		case "Kids_GoBack":
			scene.SetInteger("Animate",30);
			break;

		case "Brain_GoBack":
			scene.SetInteger("Animate",40);
			break;

		case "G.K_GoBack":
			scene.SetInteger("Animate",50);
			break;

		
		case "Kids_Drawing":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}	
			StartCoroutine(PLevels.LoadScene("Kids_Drawing"));
			break;

		case "Kids_Paint":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}	
			StartCoroutine(PLevels.LoadScene("Kids_Paint"));
			break;

		case "Kids_Letters":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}	
			StartCoroutine(PLevels.LoadScene("Kids_Letters_Main"));
			break;

		case "Kids_AR":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}	
			((Animator)GameObject.Find("Loading").GetComponent(typeof(Animator))).SetInteger ("Show",1);
			yield return new WaitForSeconds (0.333f);
			Application.LoadLevel("AR_Animals_Main");
			break;

		case "Brain_SharpBrain":
			SPlayerPrefs.SetInt("SharpBrain_ShowIntro",1);
			StartCoroutine(PLevels.LoadScene("SharpBrain_Main"));
			break;

		case "Brain_OTD":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}	
			StartCoroutine(PLevels.LoadScene("OTD_MainMenu"));
			break;

		case "G.K_KE":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}
			StartCoroutine(PLevels.LoadScene("KE_Main"));
			break;

		case "G.K_Wordock":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}
			StartCoroutine(PLevels.LoadScene("Wordock_Main"));
			break;

		case "G.K_Chimie":
			if (minimizedVersion){
				((Animator)GameObject.Find("ComingSoon").GetComponent(typeof(Animator))).SetInteger("Show",1);
				break;
			}
			StartCoroutine(PLevels.LoadScene("AR_Chimie_Main"));
			break;
		}

	}
}

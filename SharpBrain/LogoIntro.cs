/*
 * Runs the opening sequence and menu taps. On the object named Intro it gathers the Text1, Text2…
 * child labels, fades each in and out in turn, then fades the background and turns itself off; a
 * tap skips straight to that fade. On the object named Start, a tap flashes the button and opens
 * either the Instructions or the DoYouKnow panel, depending on a stored preference. Objects whose
 * name contains SharpBrain_ScenesLogos orbit their parent. Awake fills texts and k, which Start
 * then depends on.
 */
using UnityEngine;
using System.Collections;
using System;
using ArabicSupport;

[System.Serializable]
public class LogoIntro : MonoBehaviour {
	public AudioClip tap;
	private	string[] texts = new string[2];
	/// <summary>
	/// Starts at 1. After Awake it is one past the last TextN child found, so the loops run i from
	/// 1 to k-1; with Text1 and Text2 present it ends at 3.
	/// </summary>
	private int k = 1;
	[System.NonSerialized]
	static private bool firstRun= true;
	
	private bool isSceneLogo;
	private Vector3 logoPos;
	private bool skipText;
	private bool skipIntro;

	
	public new virtual void Awake() {
          if( this.name != "Intro" ) return;
          SPlayerPrefs.Init();
          
          if( !SPlayerPrefs.HasKey("SharpBrain_ShowInstNextTime") ) SPlayerPrefs.SetInt("SharpBrain_ShowInstNextTime", 1);
          if( !SPlayerPrefs.HasKey("SharpBrain_ShowIntro") || firstRun ) {  
               SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 1);
               firstRun = false;
          }
          
          // A stored 0 hides both panels and the whole intro tree, so nothing of the sequence
          // shows.
          if( SPlayerPrefs.GetInt("SharpBrain_ShowIntro")==0 ) {
               GameObject.Find("Instructions").SetActive(false);
               GameObject.Find("DoYouKnow").SetActive(false);
               transform.root.gameObject.SetActive(false);
          } 
          else {
               // Copies each label's text aside and blanks it, so nothing is visible before
               // ShowText fades it in; the loop stops at the first missing TextN.
               while( (bool)transform.Find("Text"+k) ) {
                    texts[k-1] = ((TextMesh)transform.Find("Text"+k).GetComponent(typeof(TextMesh))).text;
                    ((TextMesh)transform.Find("Text"+k).GetComponent(typeof(TextMesh))).text = string.Empty;
                    k++;
               }
               // Music stays off during the intro and is switched back on in HideIntro.
               GameObject.Find("Music_Sound").GetComponent<AudioSource>().enabled = false;
          }
     }
     
	public virtual IEnumerator Start() 
	{
		if( this.name == "Intro" ) 
		{
               for( var i = 1; i<k; i++	) 
			{
				// Each text waits for the previous one to finish fading out, so the labels appear
				// strictly one after another.
				yield return StartCoroutine(ShowText(texts[i-1], ((TextMesh)transform.Find("Text"+i).GetComponent(typeof(TextMesh)))));
			}

			StartCoroutine(HideIntro());
		}
		else 
		{
			// Only these logos orbit; logoPos is read once here and stays fixed even if the parent
			// moves.
			isSceneLogo = this.name.Contains("SharpBrain_ScenesLogos");
			logoPos = transform.parent.position;	
		}
	}
	
	public virtual IEnumerator HideIntro() 
	{	
		// Set first, so a tap during the fade does not start a second HideIntro.
		skipIntro = true;
		
		for( int i = 1; i<k; i++ )  
		{
			((TextMesh)transform.Find("Text"+i).GetComponent(typeof(TextMesh))).text = string.Empty;
		}

          GameObject.Find("Music_Sound").GetComponent<AudioSource>().enabled = true;
		
		var rend = ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer)));
		// Alpha drops by 0.05 every 0.02 s, so an opaque background clears in about 20 steps,
		// roughly 0.4 s plus frame delays.
		while( rend.color.a > 0 ) 
		{
			rend.color = new Color( rend.color.r, rend.color.g, rend.color.b, rend.color.a-0.05f);
			yield return new WaitForSeconds(0.02f); 
		}
		
		// Deactivating the object also stops its running coroutines, which ends Start's text loop
		// when the intro is skipped.
		gameObject.SetActive(false);
	}
	
	public virtual IEnumerator ShowText(string text, TextMesh txt) 
	{
		var color = txt.color;
		color.a=0;
          txt.color=color;
          txt.text = ArabicFixer.Fix(text, false, false);
		// Fade-in adds 0.03 per 0.02 s, taking 34 steps to pass 1 (about 0.7 s); the later
		// fade-out at 0.05 per step is quicker.
		while( txt.color.a < 1 ) 
		{
			txt.color = new Color( txt.color.r, txt.color.g, txt.color.b, txt.color.a+0.03f);
			yield return new WaitForSeconds(0.02f); 
		}
		if( !skipText ) yield return new WaitForSeconds(1.5f);
		while( txt.color.a > 0 ) 
		{
			txt.color = new Color( txt.color.r, txt.color.g, txt.color.b, txt.color.a-0.05f);
			yield return new WaitForSeconds(0.02f); 
		}
		
		// Cleared so a skip affects only the text currently showing.
		skipText = false;
	}

	public virtual IEnumerator WriteText(string text, TextMesh txt) 
	{
		int i = 0;
		
		// Reveals one more character every 0.06 s and re-shapes the whole prefix each time,
		// because Arabic letter forms depend on their neighbours; stops early once skipText is
		// set.
		while( i<text.Length && !skipText) 
		{
               txt.text = ArabicFixer.Fix((text.Substring(0, i+1)), false, false);
			yield return new WaitForSeconds(0.06f); 
			i++;
		}
		if( !skipText ) yield return new WaitForSeconds(1.5f);
		while( txt.color.a > 0 ) 
		{
			txt.color = new Color( txt.color.r, txt.color.g, txt.color.b, txt.color.a-0.05f);
			yield return new WaitForSeconds(0.02f); 
		}
		
		skipText = false;
	}
	
     public virtual void FixedUpdate() 
	{
		if( isSceneLogo ) 
		{
			transform.RotateAround(logoPos, Vector3.forward, 40 * Time.deltaTime);
			// RotateAround also turns the object, so its rotation is reset to keep the logo
			// upright while it circles logoPos at 40 degrees per second.
			transform.localEulerAngles = Vector3.zero;
		}
	}


	public virtual IEnumerator OnMouseDown() 
	{	
		if( this.name == "Start" ) 
		{
               ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.gray;
               Camera.main.GetComponent<AudioSource>().PlayOneShot(this.tap);
               yield return new WaitForSeconds(0.1f);
                ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.white;
			
			// A non-zero ShowInstNextTime opens Instructions; otherwise DoYouKnow opens. The
			// unused panel is deactivated.
			if( SPlayerPrefs.GetInt("SharpBrain_ShowInstNextTime")!=0 ) {
                    GameObject.Find("DoYouKnow").SetActive(false);
                    ((Animator)GameObject.Find("Instructions").GetComponent(typeof(Animator))).SetInteger("Show", 1);
               }
               else {
                    GameObject.Find("Instructions").SetActive(false);
                    ((Animator)GameObject.Find("DoYouKnow").GetComponent(typeof(Animator))).SetInteger("Show", 1);
               }
			
			transform.root.gameObject.SetActive(false);
		} 
		else if( this.name == "Intro" && !skipIntro ) StartCoroutine(HideIntro());
	}
}

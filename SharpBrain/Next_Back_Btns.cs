/*
 * Reacts to taps on a menu button: it briefly tints the button's sprite, or its
 * MenuButtonHeader_Back child if it has none. A button named "back" then hides its root panel
 * through the Animator "Show" value. One named "Next" removes every PLevels object, writes the
 * intro flag and loads the main scene. Start runs SPlayerPrefs.Init before any of this.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Next_Back_Btns : MonoBehaviour {

public AudioClip trainingClick;
public AudioClip click;

public virtual void  Start (){
SPlayerPrefs.Init();
}

public virtual IEnumerator OnMouseDown (){
if (GetComponent(typeof(SpriteRenderer)))
{
(GetComponent<SpriteRenderer>()).color=Color.gray;
yield return new WaitForSeconds(0.15f);
(GetComponent<SpriteRenderer>()).color=Color.white;
}
else if (transform.Find("MenuButtonHeader_Back"))
 {
 (transform.Find("MenuButtonHeader_Back").GetComponent<SpriteRenderer>()).color=Color.cyan;
 yield return new WaitForSeconds(0.15f);
 (transform.Find("MenuButtonHeader_Back").GetComponent<SpriteRenderer>()).color=Color.white;
 }


// The action depends on the GameObject name, so renaming the object in the scene changes what the
// button does.
if (gameObject.name=="back")
{
(transform.root.GetComponent<Animator>()).SetInteger("Show",0);
Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
}
else if (gameObject.name=="Next")
{
var plevelss= FindObjectsOfType(typeof(PLevels));
foreach (var plevels in plevelss)
	Destroy(((PLevels)plevels).gameObject);

Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
SPlayerPrefs.SetInt("SharpBrain_ShowIntro",0);
// The scene-load coroutine runs on this component, so it keeps running after the PLevels objects
// are destroyed.
StartCoroutine(PLevels.LoadScene("SharpBrain_Main"));
}
}
}

/*
 * Handles a tap on a menu button: it flashes the button gray, then either opens one of five
 * training panels or starts loading a scene. Panel buttons are matched by their own object name.
 * Scene buttons set the loading screen's border and text color from the name of the scene root
 * they sit under, and load the scene named after the button.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Training_Buttons : MonoBehaviour
{public Animator[] scenes;public AudioClip click;public AudioClip trainingClick;public Sprite[] loadingBorders;public new  IEnumerator  OnMouseDown (){if ((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
    {((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color=Color.gray;yield return new WaitForSeconds(0.15f);((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color=Color.white;}
else if (transform.Find("MenuButtonBody"))
    {((SpriteRenderer)transform.Find("MenuButtonBody").GetComponent(typeof(SpriteRenderer))).color=Color.gray;yield return new WaitForSeconds(0.1f);((SpriteRenderer)transform.Find("MenuButtonBody").GetComponent(typeof(SpriteRenderer))).color=Color.white;}

// A matched panel name shows its scene animator and plays trainingClick, then stops before any
// scene load.
var buttonName=name;
if (Equals(buttonName,"Logic"))
    {scenes[0].SetInteger("Show",1);((AudioSource)Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(trainingClick);yield break;}
else if (Equals(buttonName,"Visual"))
    {scenes[1].SetInteger("Show",1);((AudioSource)Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(trainingClick);yield break;}
else if (Equals(buttonName,"Focus"))
    {scenes[2].SetInteger("Show",1);((AudioSource)Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(trainingClick);yield break;}
else if (Equals(buttonName,"Math"))
    {scenes[3].SetInteger("Show",1);((AudioSource)Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(trainingClick);yield break;}
else if (Equals(buttonName,"Memory"))
    {scenes[4].SetInteger("Show",1);((AudioSource)Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(trainingClick);yield break;}
((AudioSource)Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(click);
// Unless a root name below matches, borderIndex stays 0 and the text color stays default(Color),
// which is transparent black.
int borderIndex=0;
Color color=default(Color);
var sceneName=transform.root.name;
// SpecialTests_Scene reuses the Logic_Scene border and color.
if (Equals(sceneName,"Logic_Scene"))
    {borderIndex=0;color=new Color(0f,0.7529412f,1f);}
else if (Equals(sceneName,"Visual_Scene"))
    {borderIndex=1;color=new Color(0.40784314f,1f,0f);}
else if (Equals(sceneName,"Focus_Scene"))
    {borderIndex=2;color=new Color(0.6156863f,0f,1f);}
else if (Equals(sceneName,"Math_Scene"))
    {borderIndex=3;color=new Color(0.88235295f,0.10980392f,0.10980392f);}
else if (Equals(sceneName,"Memory_Scene"))
    {borderIndex=4;color=new Color(1f,0.72156863f,0f);}
else if (Equals(sceneName,"SpecialTests_Scene"))
    {borderIndex=0;color=new Color(0f,0.7529412f,1f);}
((SpriteRenderer)(GameObject.Find("Loading").transform.Find("Border").GetComponent(typeof(SpriteRenderer)))).sprite=loadingBorders[borderIndex];((TextMesh)(GameObject.Find("Loading").transform.Find("Text").GetComponent(typeof(TextMesh)))).color=color;StartCoroutine(PLevels.LoadScene(name));}


}

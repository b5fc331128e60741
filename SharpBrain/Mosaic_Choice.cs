/*
 * A tile in a sequence-matching round: the static index k, shared by every tile, points at the
 * next expected sprite in pDocks. A tap whose sprite matches copies it into dock slot k+1, hides
 * the tile and advances k. Matching the last slot shows the correct panel, graded by answer time,
 * then starts a new test via Mosaic.NewTest. A mismatch resets k, shows the incorrect panel and
 * also starts a new test. OnMouseDown_ and DockMouseDown1 chain taps by finding and tapping the
 * sibling tile that holds pDocks[k].
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mosaic_Choice : MonoBehaviour {

private Animator correct;
private Animator incorrect;
private SpriteRenderer correctDegree;
private Collider2D playingBlocker;
private Mosaic mosaic;
private SpriteRenderer bg;
[NonSerialized]
public static int k;
private SpriteRenderer rend;
[NonSerialized]
public static UnityScript.Lang.Array pDocks;
private Transform docks;
[NonSerialized]
public static Sprite unknown;
public virtual void  Awake (){
k=0;
}

public virtual void  Start (){
correct=GameObject.Find("Correct").GetComponent<Animator>();
incorrect=GameObject.Find("Incorrect").GetComponent<Animator>();
playingBlocker=GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
mosaic=GameObject.Find("Mosaic").GetComponent<Mosaic>();
docks=GameObject.Find("Docks").transform;
bg=transform.Find("BG").GetComponent<SpriteRenderer>();
rend=GetComponent<SpriteRenderer>();
}

public virtual IEnumerator OnMouseDown (){
float tapTime = Time.time;
// Compares sprite references, not image content.
if (rend.sprite==pDocks[k])
{
StartCoroutine(GameObject.Find("pLevels").GetComponent<PLevels>().UpdateScore("Correct|noWait"));
bg.color=Color.green;
yield return new WaitForSeconds(0.07f);
bg.color=Color.black;
(docks.Find("pDocks/Docks"+pDocks.length+"/Docks_"+pDocks.length+"_"+(k+1)).GetComponent<SpriteRenderer>()).sprite=rend.sprite;
rend.sprite=null;
GetComponent<Collider2D>().enabled=false;
(transform.Find("BG").GetComponent<SpriteRenderer>()).enabled=false;
if (k==pDocks.length-1)
{
playingBlocker.enabled=true;
k=0;
correct.SetInteger("Show",1);
yield return new WaitForSeconds(0.33f);
// Uses the tap time captured before the waits, so the delays above do not affect the grade; above
// both thresholds gives VerySlow.
if (tapTime-mosaic.test_StartTime<=mosaic.answerDegreesTime[0]) correctDegree= (correct.transform.Find("Quick").GetComponent<SpriteRenderer>());
else if (tapTime-mosaic.test_StartTime<=mosaic.answerDegreesTime[1]) correctDegree= (correct.transform.Find("Slow").GetComponent<SpriteRenderer>());
else correctDegree= (correct.transform.Find("VerySlow").GetComponent<SpriteRenderer>());

correctDegree.enabled=true;
yield return new WaitForSeconds(1f);
correctDegree.enabled=false;
correct.SetInteger("Show",0);
yield return new WaitForSeconds(0.33f);
yield return StartCoroutine(mosaic.NewTest());
}
else 
{
k++;
(docks.Find("pDocks/Docks"+pDocks.length+"/Docks_"+pDocks.length+"_"+(k+1)).GetComponent<SpriteRenderer>()).sprite=unknown;
}
}
else
{
playingBlocker.enabled=true;
StartCoroutine(GameObject.Find("pLevels").GetComponent<PLevels>().UpdateScore("Incorrect|noWait"));
// Resetting k makes the next test start again from the first slot.
k=0;
bg.color=Color.red;
yield return new WaitForSeconds(0.07f);
bg.color=Color.black;
incorrect.SetInteger("Show",1);
yield return new WaitForSeconds(0.33f);
yield return new WaitForSeconds(1f);
incorrect.SetInteger("Show",0);
yield return new WaitForSeconds(0.33f);
yield return StartCoroutine(mosaic.NewTest());
}
}

public virtual IEnumerator OnMouseDown_ (){
// Waits only before the first slot; after the tap, k back at 0 means the sequence ended, so the
// chain stops.
if (k==0) yield return new WaitForSeconds(1.5f);
yield return StartCoroutine(OnMouseDown());
if (k==0) yield break;
DockMouseDown();
}

public virtual void  DockMouseDown (){
StartCoroutine(DockMouseDown1());
}

public virtual IEnumerator DockMouseDown1 (){
yield return new WaitForSeconds(0.4f);
// Scans Choice_1 to Choice_n, n being pDocks.Count, taps the first tile holding pDocks[k], and
// stops there; if none matches, nothing happens.
for (var i=0; i< pDocks.Count; i++)
if (((transform.parent.Find("Choice_"+(i+1)).GetComponent<SpriteRenderer>())).sprite==pDocks[k] 
)
{
StartCoroutine(((transform.parent.Find("Choice_"+(i+1)).GetComponent<Mosaic_Choice>())).OnMouseDown_());
yield break;
}
}
}

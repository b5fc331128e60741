/*
 * Runs rounds in which the player taps the largest of three to seven numbered docks, one to three
 * times per round in descending order. TheBiggest fills a randomly chosen dock group, keeping the
 * shown values in numbers, the current largest in max and the taps still needed in iteration. Each
 * TheBiggest_Dock compares its myNum to max, asks UpdateMax to drop that value and pick the next
 * largest, then scores the round and calls NewTest_. In tutorial mode the docks tap themselves
 * through OnMouseDown_.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// A correct tap hides the dock and only re-enables input while UpdateMax is nonzero. The final tap
/// grades tapTime minus test_StartTime: up to answerDegreesTime[0] gives Quick, up to [1] gives
/// Slow, and anything longer gives VerySlow. The start time is set once per round, so later taps
/// include the time of earlier ones. A wrong tap ends the round at once, and PlayingBlocker stays
/// on through the feedback.
/// </summary>
[System.Serializable]
public class TheBiggest_Dock : MonoBehaviour
{Animator correct;Animator incorrect;SpriteRenderer correctDegree;Collider2D playingBlocker;TheBiggest theBiggest;TextMesh txt;public int myNum;public void  Start (){correct=(Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));incorrect=(Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));playingBlocker=(Collider2D)GameObject.Find("PlayingBlocker").GetComponent(typeof(Collider2D));theBiggest=(TheBiggest)GameObject.Find("TheBiggest").GetComponent(typeof(TheBiggest));txt=(TextMesh)GetComponent(typeof(TextMesh));}public new  IEnumerator  OnMouseDown (){float tapTime=Time.time;playingBlocker.enabled=true;if ((myNum==theBiggest.max))
    {((Animator)GetComponent(typeof(Animator))).SetInteger("Show",0);if ((theBiggest.UpdateMax()==0))
        {StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore("Correct"));correct.SetInteger("Show",1);yield return new WaitForSeconds(0.33f);if (!((tapTime-theBiggest.test_StartTime) > theBiggest.answerDegreesTime[0]))
                {correctDegree=((SpriteRenderer)(correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer))));}
            else if (!((tapTime-theBiggest.test_StartTime)>theBiggest.answerDegreesTime[1]))
                {correctDegree=((SpriteRenderer)(correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer))));}
            else
                {correctDegree=((SpriteRenderer)(correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer))));}correctDegree.enabled=true;yield return new WaitForSeconds(1.0f);correctDegree.enabled=false;correct.SetInteger("Show",0);yield return new WaitForSeconds(0.33f);theBiggest.NewTest_();}
        else
        {playingBlocker.enabled=false;}}
    else
    {StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore("Incorrect"));incorrect.SetInteger("Show",1);yield return new WaitForSeconds(0.33f);yield return new WaitForSeconds(1.0f);incorrect.SetInteger("Show",0);yield return new WaitForSeconds(0.33f);theBiggest.NewTest_();}}public  IEnumerator  OnMouseDown_ (Transform currentDocks){int iteration=theBiggest.iteration;yield return new WaitForSeconds(1.5f);StartCoroutine(OnMouseDown());if ((iteration>1))
    {int a=0;while ((a<currentDocks.childCount))
        {if ((((TheBiggest_Dock)(currentDocks.GetChild(a).GetComponent(typeof(TheBiggest_Dock)))).myNum==theBiggest.max))
            {DockMouseDown(currentDocks.GetChild(a),currentDocks);yield break;}
            // OnMouseDown_ reads iteration before waiting, and the started OnMouseDown reaches
            // UpdateMax before its first yield. So max already names the next dock, which
            // DockMouseDown hands its own OnMouseDown_.
            ++a;}}}public  void  DockMouseDown (Transform dock, Transform currentDocks){StartCoroutine(((TheBiggest_Dock)(dock.GetComponent(typeof(TheBiggest_Dock)))).OnMouseDown_(currentDocks));}


}
[System.Serializable]
public class TheBiggest : MonoBehaviour
{public float test_StartTime;public float[] answerDegreesTime;int i;int r;TextMesh subject;Collider2D playingBlocker;Order_Choice order_Choice;Transform currentDocks;Array numbers=new Array();public int max;[HideInInspector]public int iteration;[HideInInspector]public bool tutorialMode;public virtual  IEnumerator  Start (){subject=(TextMesh)(GameObject.Find("Subject").GetComponent(typeof(TextMesh)));playingBlocker=(Collider2D)GameObject.Find("PlayingBlocker").GetComponent(typeof(Collider2D));if (!tutorialMode)
    {yield return new WaitForSeconds(2.5f);((Collider2D)(GameObject.Find("PlayingBlocker").GetComponent(typeof(Collider2D)))).enabled=false;}
// NewTest draws iteration in 1..3, hides the old docks 0.07 s apart, and shows 3..7 new ones. A
// dock gets a sum when Random.Range(0,12)%5 is 0, which is 3 of 12 draws. With m as the last max
// plus 15, the first round gives plain numbers 4..14 or two terms of 3..6 each.
StartCoroutine(NewTest());((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).SetTimer();}public virtual  IEnumerator  NewTest (){iteration=UnityEngine.Random.Range(1,4);if (currentDocks)
    {int i=0;while ((i<currentDocks.childCount))
        {((Animator)(currentDocks.GetChild(i).GetComponent(typeof(Animator)))).SetInteger("Show",0);yield return new WaitForSeconds(0.07f);++i;}
}numbers.clear();int rnd=UnityEngine.Random.Range(3,8);currentDocks=GameObject.Find("Docks"+rnd).transform;playingBlocker.enabled=true;int m=(max+15);max=0;int a=0;while ((a<rnd))
    {string x=string.Empty;if ((UnityEngine.Random.Range(0,12)%5)!=0)
        {int b=UnityEngine.Random.Range(4,m);max=Mathf.Max(max,b);x=b+string.Empty;((TheBiggest_Dock)(currentDocks.GetChild(a).GetComponent(typeof(TheBiggest_Dock)))).myNum=b;numbers.push(b);currentDocks.GetChild(a).Find("Txt").localScale=(Vector3.one*0.3f);}
    else
        {int c=UnityEngine.Random.Range(3,(m/2));int d=UnityEngine.Random.Range(3,(m/2));max=Mathf.Max(max,(c+d));x=c+"+"+d;((TheBiggest_Dock)(currentDocks.GetChild(a).GetComponent(typeof(TheBiggest_Dock)))).myNum=(c+d);numbers.push((c+d));currentDocks.GetChild(a).Find("Txt").localScale=(Vector3.one*0.2f);}
    ((TextMesh)(currentDocks.GetChild(a).Find("Txt").GetComponent(typeof(TextMesh)))).text=x;((Animator)(currentDocks.GetChild(a).GetComponent(typeof(Animator)))).SetInteger("Show",1);yield return new WaitForSeconds(0.1f);++a;}
// Input opens only after every dock is shown, and in tutorial mode it stays shut.
if (!tutorialMode)
    {playingBlocker.enabled=false;}
// Timing for the grade starts only once all docks are visible.
test_StartTime=Time.time;if (tutorialMode)
    {DockMouseDown(currentDocks);}}public virtual  void  NewTest_ (){StartCoroutine(NewTest());}public virtual  void  DockMouseDown (Transform currentDocks){int a=0;while ((a<currentDocks.childCount))
    {if ((((TheBiggest_Dock)(currentDocks.GetChild(a).GetComponent(typeof(TheBiggest_Dock)))).myNum==max))
        {StartCoroutine(((TheBiggest_Dock)(currentDocks.GetChild(a).GetComponent(typeof(TheBiggest_Dock)))).OnMouseDown_(currentDocks));break;}
// UpdateMax removes only the first entry equal to max, so a duplicate largest stays as the next
// max.
++a;}}public virtual  int  UpdateMax (){iteration--;int a=0;while ((a<numbers.length))
    {if ((int.Parse(numbers[a]+string.Empty)==max))
        {numbers.RemoveAt(a);break;}
	// An empty list ends the round whatever iteration holds.
	++a;}if ((numbers.length==0))
    {iteration=0;return 0;}
// For example, 9, 14 and 7 with max 14 become 9 and 7, with max 9.
max=RuntimeServices.UnboxInt32(numbers[0]);a=0;while ((a<numbers.length))
    {if ((int.Parse(numbers[a]+string.Empty)>max))
        {max=RuntimeServices.UnboxInt32(numbers[a]);}
// A zero return ends the round even when values remain.
++a;}return iteration;}


}

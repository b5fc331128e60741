/*
 * Sits on each answer choice and scores a tap: the choice's text is compared with the static num
 * that Numbers sets each round, then a green or red flash and a result panel follow, and a correct
 * answer is rated Quick, Slow or VerySlow by how long after Numbers.test_StartTime the tap came.
 * It then starts Numbers.NewTest, which begins the next round.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Numbers_Choice : MonoBehaviour
{

    private Animator correct;
    private Animator incorrect;
    private SpriteRenderer correctDegree;
    private Collider2D playingBlocker;
    private Numbers numbers;
    private SpriteRenderer bg;
    private TextMesh txt;
    [System.NonSerializedAttribute()]
    public static  string num;

    public virtual void Start()
    {
        correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
        incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        numbers = (Numbers)GameObject.Find("Numbers").GetComponent(typeof(Numbers));
        bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
        txt = (TextMesh)this.GetComponent(typeof(TextMesh));
    }

    /// <summary>
    /// Unity runs an IEnumerator OnMouseDown as a coroutine; the blocker is enabled first so no
    /// further tap is taken while this one plays out, and clearing Numbers.animate stops the digit
    /// animation.
    /// </summary>
    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        float tapTime = Time.time;




        playingBlocker.enabled = true;
        Numbers.animate = false;
        if (txt.text == num)
        {
            StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
            bg.color = Color.green;
            yield return new WaitForSeconds(0.07f);
            bg.color = Color.black;
            correct.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);

            // A tap at or before the first limit is Quick, at or before the second is Slow,
            // otherwise VerySlow; with limits 3 and 4, a tap 3.5 seconds in is Slow.
            if (!(tapTime - numbers.test_StartTime > numbers.answerDegreesTime[0]))
                correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
            else if (!(tapTime - numbers.test_StartTime > numbers.answerDegreesTime[1]))
                correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
            else
                correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));
            correctDegree.enabled = true;
            yield return new WaitForSeconds(1);
            correctDegree.enabled = false;
            correct.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
            bg.color = Color.red;
            yield return new WaitForSeconds(0.07f);
            bg.color = Color.black;
            incorrect.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            yield return new WaitForSeconds(1);
            incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
        }
        // NewTest runs Reset, which clears this choice's text before the next answers are written.
        yield return StartCoroutine(numbers.NewTest());
    }
    /// <summary>
    /// Used in tutorial mode to tap a choice by code after a 1.5 second pause.
    /// </summary>
    public virtual System.Collections.IEnumerator OnMouseDown_()
    {
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(OnMouseDown());
    }
}

/*
 * Handles a tap on one of the three choice labels. It enables the shared blocker, parses the label
 * and compares it with the static dist set by Distance, reports Correct or Incorrect to PLevels,
 * and plays a short flash and feedback animation. It then waits for Distance.NewTest to set up the
 * next round. OnMouseDown_ adds a 1.5 second delay before the same handling, and Distance uses it
 * in tutorial mode.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Distance_Choice : MonoBehaviour
{
    private Animator correct;

    private Animator incorrect;

    private SpriteRenderer correctDegree;

    private Collider2D playingBlocker;

    private Distance distance;

    private SpriteRenderer bg;

    private TextMesh txt;

    [NonSerialized]
    public static int dist;

    public virtual void Start()
    {
        correct = (Animator) GameObject.Find("Correct").GetComponent(typeof(Animator));
        incorrect = (Animator) GameObject.Find("Incorrect").GetComponent(typeof(Animator));
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        distance = (Distance) GameObject.Find("Distance").GetComponent(typeof(Distance));
        bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
        txt = (TextMesh) GetComponent(typeof(TextMesh));
    }

    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        float tapTime = Time.time;
        // Enabled before any feedback, and left on through the whole sequence until NewTest turns
        // it off again.
        playingBlocker.enabled = true;
        // A label equal to the answer, e.g. 340 when dist is 340, takes the correct branch;
        // SetChoices rejects distractors equal to dist, so only the answer slot matches.
        if (UnityBuiltins.parseInt(txt.text) == dist)
        {
            StartCoroutine(
                ((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));
            bg.color = Color.green;
            yield return new WaitForSeconds(0.07f);
            bg.color = Color.black;
            correct.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            // Elapsed time is taken at the tap, so it leaves out the 0.07 and 0.33 second waits above.
            if (tapTime - distance.test_StartTime <= distance.answerDegreesTime[0])
                correctDegree =
                    (SpriteRenderer)correct.transform.Find("Quick").GetComponent(
                        typeof (SpriteRenderer));
            else if (tapTime - distance.test_StartTime <= distance.answerDegreesTime[1])
                correctDegree =
                    (SpriteRenderer)correct.transform.Find("Slow").GetComponent(
                        typeof (SpriteRenderer));
            else
                correctDegree =
                    (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(
                        typeof (SpriteRenderer));
            // For example, with answerDegreesTime {3, 6}, a tap 4 s after test_StartTime shows
            // Slow, and the badge stays for one second.
            correctDegree.enabled = true;
            yield return new WaitForSeconds(1);
            correctDegree.enabled = false;
            correct.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            StartCoroutine(
                ((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));
            bg.color = Color.red;
            yield return new WaitForSeconds(0.07f);
            bg.color = Color.black;
            incorrect.SetInteger("Show", 1);
            // These 0.33 and 1 second waits match the correct branch, so both outcomes take the
            // same time.
            yield return new WaitForSeconds(0.33f);
            yield return new WaitForSeconds(1);
            incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
        }
        // Waits while the next round clears and refills the labels.
        yield return StartCoroutine(distance.NewTest());
    }

    public virtual System.Collections.IEnumerator OnMouseDown_()
    {
        // In tutorial mode this leaves the choices visible for a moment before the automatic tap.
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(OnMouseDown());
    }
}

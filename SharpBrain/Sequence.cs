/*
 * Runs a memory round: each call to NewTest appends a random dock number from 1 to 4 to seq,
 * replays the whole list by fading each Dock sprite out and back in, then prompts the player to
 * repeat it. The PlayingBlocker collider is enabled during playback and disabled afterwards
 * outside tutorial mode, and test_StartTime records when playback ended. Start resolves the scene
 * objects and language before the first round, so NewTest and ChoiceMouseDown depend on it having
 * run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class Sequence : MonoBehaviour {
    public float test_StartTime;
    private int i;
    private int r;
    private Transform docks;
    private float diffTime;
    private TextMesh subject;
    private Collider2D playingBlocker;
    private Order_Choice order_Choice;
    /// <summary>
    /// Holds dock numbers in play order; it only grows unless NewTest is called with reset true.
    /// </summary>
    public UnityScript.Lang.Array seq = new UnityScript.Lang.Array();
    private string lang;
    [HideInInspector]
    public bool tutorialMode;
    public virtual IEnumerator Start() {
        // Language depends only on whether an object named InArabic exists; it picks the Subject
        // text object and the prompt strings.
        lang = !GameObject.Find("InArabic") ? "Eng" : "Ar";
        docks = GameObject.Find("Docks").transform;
        subject = (TextMesh)GameObject.Find("Subject_" + lang + "/Subject").GetComponent(typeof(TextMesh));
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        // In tutorial mode the blocker stays enabled; otherwise it is disabled after 2.5 s.
        if (!this.tutorialMode) {
            yield return new WaitForSeconds(2.5f);
            GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
        }

        // SetTimer is called only after the first round's playback has finished.
        yield return StartCoroutine(this.NewTest(false));
        ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
    }

    public virtual IEnumerator NewTest(bool reset) {
        if (reset) this.seq.Clear();
        playingBlocker.enabled = true;
        // The integer overload excludes the maximum, so r is 1 to 4, matching the names Dock1 to
        // Dock4.
        r = UnityEngine.Random.Range(1, 5);
        diffTime = UnityEngine.Random.Range(0.3f, 1.3f);
        seq.push(this.r);
        subject.text = !(lang == "Ar") ? "Watch . . ." : "شاهد . . .";
        // Each tile fades out then back in, about five steps of 0.06 s each way.
        for (i = 0; i < seq.length; i++) {
            yield return StartCoroutine(this.Fade((SpriteRenderer)(docks.Find("Dock" + seq[i]).GetComponent(typeof(SpriteRenderer))), "Out"));
            yield return StartCoroutine(this.Fade((SpriteRenderer)(docks.Find("Dock" + seq[i]).GetComponent(typeof(SpriteRenderer))), "In"));
        }

        subject.text = !(lang == "Ar") ? "Repeat the sequence" : "أعد ما شاهدت";
        if (!this.tutorialMode) playingBlocker.enabled = false;
        test_StartTime = Time.time;
        // In tutorial mode the first dock's press is started automatically.
        if (this.tutorialMode) ChoiceMouseDown();
    }

    public virtual void ChoiceMouseDown() {
        // Always uses seq[0], whatever the round.
        StartCoroutine(((Sequence_Dock)(docks.Find("Dock" + seq[0]).GetComponent(typeof(Sequence_Dock)))).OnMouseDown_());
    }

    /// <summary>
    /// Out from alpha 1 steps to 0.8, 0.6, 0.4, 0.2 and stops once alpha is at or below 0.2; In
    /// adds 0.2 per 0.06 s until alpha reaches 1.
    /// </summary>
    public virtual IEnumerator Fade(SpriteRenderer rend, string inout) {
        if (inout == "In") {
            while (rend.color.a < 1f) {
                Color color = rend.color;
                color.a = color.a + 0.2f;
                rend.color = color;
                yield return new WaitForSeconds(0.06f);
            }
        } else {
            while (rend.color.a > 0.2f) {
                Color color = rend.color;
                color.a = color.a - 0.2f;
                rend.color = color;
                yield return new WaitForSeconds(0.06f);
            }
        }
    }
}

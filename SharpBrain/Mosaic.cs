/*
 * Runs one round of a sprite-matching test: each round picks one of two sprite sets and 2 or 4
 * random sprites, shows them in the docks, covers the first player dock with a placeholder and
 * shuffles the same sprites into clickable choice slots. Start caches scene objects and the time
 * defaults, then runs NewTest, which always calls Reset first so the previous round is cleared
 * using the old dock count r. The state these coroutines share, such as r, pDocks and the counter
 * i, is kept in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Mosaic : MonoBehaviour
{
    public Sprite[] sprites1;
    public Sprite[] sprites2;
    public Sprite unknown;
    /// <summary>
    /// Per-round time values; NewTest multiplies each by the dock count and Reset restores them
    /// from answerDegreesTime_default, so the scaling never compounds across rounds.
    /// </summary>
    public float[] answerDegreesTime;
    /// <summary>
    /// Time.time at the moment the choices become clickable.
    /// </summary>
    public float test_StartTime;
    private Sprite[] sprites;
    /// <summary>
    /// Dock count for the current round, 2 or 4; it stays 0 until the first NewTest, which Reset
    /// checks.
    /// </summary>
    private int r;
    private int s;
    private Transform docks;
    private Sprite sprite;
    /// <summary>
    /// Sprites chosen for the docks in dock order; each is drawn independently, so duplicates can
    /// occur.
    /// </summary>
    private Array pDocks = new Array();
    /// <summary>
    /// Loop counter shared by Start, NewTest, SetChoices and Reset; ChoiceMouseDown uses its own
    /// local instead.
    /// </summary>
    private int i;
    private Transform choice;
    private Transform choices;
    private Collider2D playingBlocker;
    private Mosaic_Choice mosaic_Choice;
    private Array answerDegreesTime_default = new Array();
    [HideInInspector]
    public bool tutorialMode;

    public virtual IEnumerator Start()
    {
        docks=GameObject.Find("Docks").transform;
        choices = GameObject.Find("Mosaic_Choices").transform;
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        mosaic_Choice = (Mosaic_Choice)choices.Find("Choices_2/Choice_1").GetComponent(typeof(Mosaic_Choice));
        // Snapshot the inspector values before any scaling so Reset can restore them.
        for (i = 0; i < answerDegreesTime.Length; i++) answerDegreesTime_default.Push(answerDegreesTime[i]);
        if (!tutorialMode)
        {
            // Outside tutorial mode, input stays blocked for 2.5 s before the first round.
            yield return new WaitForSeconds(2.5f);
            GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled=false;
        }
        yield return StartCoroutine(NewTest());
        ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
    }
    public virtual IEnumerator NewTest()
    {
        // Reset must run before r is rerolled because it finds the previous round's slots through
        // the old r.
        yield return StartCoroutine(Reset());
        s = UnityEngine.Random.Range(0, 2);
        if (s != 0) sprites = sprites1; else sprites = sprites2;
        r = UnityEngine.Random.Range(0, 2);
        // Maps the 0/1 roll to 2 or 4 docks.
        if (r != 0) r = 2; else r = 4;
        for (i = 1; i <= r; i++)
        {
            sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            pDocks.Push(sprite);
            ((SpriteRenderer)docks.Find("Docks/Docks" + r + "/Docks_" + r + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
        }
        ((SpriteRenderer)docks.Find("Docks/Docks" + r + "/Docks" + r + "_BG").GetComponent(typeof(SpriteRenderer))).enabled = true;
        ((SpriteRenderer)docks.Find("pDocks/Docks" + r + "/Docks" + r + "_BG").GetComponent(typeof(SpriteRenderer))).enabled = true;
        ((SpriteRenderer)docks.Find("pDocks/Docks" + r + "/Docks_" + r + "_1").GetComponent(typeof(SpriteRenderer))).sprite = unknown;
        ((Animator)docks.GetComponent(typeof(Animator))).SetInteger("Show", 1);
        SetChoices();
        yield return new WaitForSeconds(0.33f);
        ((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
        Mosaic_Choice.pDocks = pDocks;
        Mosaic_Choice.unknown = unknown;
        // Scales each time by the dock count, e.g. a default of 1.5 becomes 6 with four docks.
        for (i = 0; i < answerDegreesTime.Length; i++) answerDegreesTime[i] = answerDegreesTime[i] * pDocks.length;
        yield return new WaitForSeconds(0.417f);
        if (!tutorialMode) playingBlocker.enabled=false;
        test_StartTime = Time.time;
        // In tutorial mode the correct choice is clicked automatically.
        if (tutorialMode) ChoiceMouseDown();
    }
    public virtual void ChoiceMouseDown()
    {
        for (int i = 0; i < pDocks.Count; i++)
        {
            // The answer is the first dock's sprite, the one shown as unknown; pDocks.Count equals
            // r, so every slot is checked.
            if (RuntimeServices.EqualityOperator(((SpriteRenderer)choices.Find("Choices_" + r + "/Choice_" + (i + 1)).GetComponent(typeof(SpriteRenderer))).sprite, pDocks[0]))
            {
                StartCoroutine(((Mosaic_Choice)choices.Find("Choices_" + r + "/Choice_" + (i + 1)).GetComponent(typeof(Mosaic_Choice))).OnMouseDown_());
                break;
            }
        }
    }
    public virtual void SetChoices()
    {
        for (i = 0; i < pDocks.length; i++)
        {
            // Rerolls while the picked slot already shows a sprite of this round, so each pDocks
            // sprite lands in its own empty slot; this relies on Reset having nulled the slots.
            choice = choices.Find("Choices_" + r + "/Choice_" + UnityEngine.Random.Range(1, r + 1));
            while (RuntimeServices.op_Member(((SpriteRenderer)choice.GetComponent(typeof(SpriteRenderer))).sprite, pDocks)) choice = choices.Find("Choices_" + r + "/Choice_" + UnityEngine.Random.Range(1, r + 1));
            ((SpriteRenderer)choice.GetComponent(typeof(SpriteRenderer))).sprite = ((Sprite)pDocks[i]);
            choice.GetComponent<Collider2D>().enabled=true;
            ((SpriteRenderer)choice.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = true;
        }
        Transform t = choices.Find("Choices_BG");
        Vector3 temp = t.localScale;
        // The background width follows the slot count: 1.18 for two slots, 2.36 for four.
        float tempX = r * 0.59f;
        temp.x = tempX;
        t.localScale = temp;
    }
    public virtual IEnumerator Reset()
    {
        ((Animator)docks.GetComponent(typeof(Animator))).SetInteger("Show", 0);
        ((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
        yield return new WaitForSeconds(0.33f);
        // Uses the old r and pDocks length, so it has to run before pDocks is cleared.
        for (i = 0; i < pDocks.length; i++)
        {
            choice = choices.Find("Choices_" + r + "/Choice_" + (i + 1));
            ((SpriteRenderer)choice.GetComponent(typeof(SpriteRenderer))).sprite = null;
            choice.GetComponent<Collider2D>().enabled = false;
            ((SpriteRenderer)choice.Find("BG").GetComponent(typeof(SpriteRenderer))).enabled = false;
        }
        pDocks.Clear();
        // r is 0 before the first round, when no dock sprites have been set yet.
        if (r != 0)
        {
            for (i = 1; i <= r; i++) ((SpriteRenderer)docks.Find("Docks/Docks" + r + "/Docks_" + r + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = null;
            ((SpriteRenderer)docks.Find("Docks/Docks" + r + "/Docks" + r + "_BG").GetComponent(typeof(SpriteRenderer))).enabled = false;
            for (i = 1; i <= r; i++) ((SpriteRenderer)docks.Find("pDocks/Docks" + r + "/Docks_" + r + "_" + i).GetComponent(typeof(SpriteRenderer))).sprite = null;
            ((SpriteRenderer)docks.Find("pDocks/Docks" + r + "/Docks" + r + "_BG").GetComponent(typeof(SpriteRenderer))).enabled = false;
        }
        for (i = 0; i < answerDegreesTime.Length; i++) answerDegreesTime[i] = RuntimeServices.UnboxSingle(answerDegreesTime_default[i]);
        yield return new WaitForSeconds(0.5f);
    }
}

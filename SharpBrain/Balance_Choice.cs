/*
 * A clickable answer in a balance test: a tap disables further input via a blocker collider,
 * flashes a pressed background and checks whether this object's sprite is the heaviest one held by
 * Balance. It then reports Correct or Incorrect to PLevels, plays the matching feedback animation
 * and, on a correct answer, shows a speed rating. Finally it waits for Balance to set up the next
 * test. Awake must run first, since it caches the scene objects found by name.
 */
using System;
using System.Collections;

using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Balance_Choice : MonoBehaviour
{
	public Sprite normalBG;
    public Sprite clickedBG;

    private Sprite heaviest;

    private Balance balance;

    private Animator correct;
    private Animator incorrect;

    private SpriteRenderer correctDegree;

    private Collider2D playingBlocker;

    public virtual void Awake()
    {
        balance = (Balance)GameObject.Find("BalanceControl").GetComponent(typeof(Balance));

        correct = (Animator)GameObject.Find("Correct").GetComponent(typeof(Animator));
        incorrect = (Animator)GameObject.Find("Incorrect").GetComponent(typeof(Animator));

        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
    }

    public virtual IEnumerator OnMouseDown()
    {
        float tapTime = Time.time;
        // Enabled before the first yield, so it is already in place during the flash; nothing here
        // turns it off again.
        playingBlocker.enabled = true;

        heaviest = balance.heaviest;

        ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = this.clickedBG;
        yield return new WaitForSeconds(0.07f);
        ((SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = this.normalBG;

        // Compares this object's own sprite, not the BG child's, by reference against the heaviest
        // sprite read at tap time.
        if (((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite == heaviest)
        {
            // Started as a separate coroutine so the feedback animation does not wait for the
            // score update.
            StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Correct"));

            correct.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);

            // Elapsed time is measured at the tap, before the 0.07 s flash and the 0.33 s wait. With
            // thresholds of 2 and 5, a tap at 1.8 s rates Quick.
            if (tapTime - balance.test_StartTime <= balance.answerDegreesTime[0])
                correctDegree = (SpriteRenderer)correct.transform.Find("Quick").GetComponent(typeof(SpriteRenderer));
            else if (tapTime - balance.test_StartTime <= balance.answerDegreesTime[1])
                correctDegree = (SpriteRenderer)correct.transform.Find("Slow").GetComponent(typeof(SpriteRenderer));
            else
                correctDegree = (SpriteRenderer)correct.transform.Find("VerySlow").GetComponent(typeof(SpriteRenderer));

            correctDegree.enabled = true;
            yield return new WaitForSeconds(1.0f);
            correctDegree.enabled = false;
            correct.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);

        }
        else
        {
            StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).UpdateScore("Incorrect"));

            incorrect.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            // Waits 0.33 s plus 1.0 s, matching the correct branch, so both paths show feedback
            // for 1.66 s in total.
            yield return new WaitForSeconds(1.0f);
            incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);

        }

        // Waiting on NewTest keeps this coroutine alive until the next test is ready.
        yield return StartCoroutine(balance.NewTest());

    }

    public virtual IEnumerator OnMouseDown_()
    {
        // Delays 1.5 s and then runs the same tap sequence.
        yield return new WaitForSeconds(1.5f);

        OnMouseDown_1();
    }

    public virtual void OnMouseDown_1()
    {
        // Calling OnMouseDown directly only creates the iterator, so it must be started as a
        // coroutine to run.
        StartCoroutine(OnMouseDown());
    }
}

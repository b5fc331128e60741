/*
 * Runs one step of a sequence-recall game for the block it is attached to, with every block
 * sharing the static index i of the last matched position in the Sequence component's seq. A click
 * compares the next expected value with the digit at the end of the block's name. A wrong pick, or
 * a correct last pick, reports a score to PLevels, plays the Incorrect or Correct animation and
 * asks Sequence for a new test. The tutorial path replays the sequence by clicking each dock in
 * turn and tinting it gray during the fade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sequence_Dock : MonoBehaviour
{
    /// <summary>
    /// Shared by all docks: -1 means nothing matched yet, otherwise the index of the last correctly
    /// clicked sequence entry.
    /// </summary>
    static public    int               i = -1;
    private Animator  correct;
    private Animator  incorrect;
    private SpriteRenderer correctDegree;
    private Collider2D playingBlocker;
    private Sequence  sequence;
    private bool      tutoMode;

    void Awake()
    {
        i = -1;
    }

    void Start()
    {       
        correct         = (Animator)GameObject.Find("Correct").GetComponent("Animator");
        incorrect       = (Animator)GameObject.Find("Incorrect").GetComponent("Animator");
        playingBlocker  = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        sequence        = (Sequence)GameObject.Find("Sequence").GetComponent("Sequence");
        correctDegree   = (SpriteRenderer)correct.transform.Find("OK").GetComponent("SpriteRenderer");
    }

    public virtual IEnumerator OnMouseDown()
    {
        playingBlocker.enabled = true;// the game does not accept clicks on the screen

        // Pre-increments the shared index, then takes the last character of the object name as the
        // block value, e.g. "Dock3" gives 3; a name not ending in a digit makes int.Parse throw.
        if(Equals(sequence.seq[++i], int.Parse(name.Substring(name.Length-1, 1))))//int name is equal to the value of the block in the random generated sequence
        {
            // Fading out and back in must both finish before the result is judged, so the block
            // blinks before any score is shown.
            yield return StartCoroutine(Fade("Out"));
            yield return StartCoroutine(Fade("In"));
            if(i == sequence.seq.length-1)//once last block act like so
            {
                // The score key grows with sequence length: a 4-entry sequence ends with i = 3,
                // giving "Correct_8".
                StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent("PLevels")).UpdateScore("Correct_"+ ((i + 1)*2).ToString()));
                correct.SetInteger("Show",1);
                yield return new WaitForSeconds(0.33f);
                correctDegree.enabled = true;
                yield return new WaitForSeconds(0.4f);
                correctDegree.enabled = false;
                correct.SetInteger("Show",0);
                yield return new WaitForSeconds(0.33f);
                // Resetting before NewTest lets the next round start matching from entry 0.
                i = -1;
                yield return StartCoroutine(sequence.NewTest(false));
            }
            else
            {
                // Input is re-enabled only here; the other branches leave the blocker on while the
                // new test starts.
                playingBlocker.enabled = false;
            }
        }
        else//reset
        {
            StartCoroutine(((PLevels)GameObject.Find("pLevels").GetComponent("PLevels")).UpdateScore("Incorrect"));
            incorrect.SetInteger("Show",1);
            yield return new WaitForSeconds(0.33f);
            yield return new WaitForSeconds(0.5f);
            incorrect.SetInteger("Show",0);
            yield return new WaitForSeconds(0.33f);
            i = -1;
            yield return StartCoroutine(sequence.NewTest(true));
        }
    }

    /// <summary>
    /// Waits 2 seconds before the first block of a run, then clicks this dock and, while entries
    /// remain, chains to the next one after 0.4 seconds.
    /// </summary>
    public virtual IEnumerator OnMouseDown_()//tuto
    {
        tutoMode = true;
        if(i == -1)
        {
            yield return new WaitForSeconds(2);//start new sequance
        }
        yield return StartCoroutine(OnMouseDown());
        if(i != -1 && i < sequence.seq.Count-1)
        {
            yield return new WaitForSeconds(0.4f);
            DockMouseDown();
        }
    }

    public virtual void DockMouseDown()//tuto
    {
        // Finds the sibling named "Dock" plus the next expected value under the root transform, so
        // each expected value needs a matching dock name.
        StartCoroutine(((Sequence_Dock)transform.root.Find("Dock"+sequence.seq[i+1]).GetComponent("Sequence_Dock")).OnMouseDown_());
    }

    public virtual IEnumerator Fade(string inout)
    {
        SpriteRenderer rend = (SpriteRenderer)GetComponent("SpriteRenderer");
        // Color.gray has full alpha, so the fade then starts from opaque.
        if(tutoMode)
        {
            rend.color = Color.gray;
        }
        if(inout == "In")
        {   
            // Alpha rises by 0.2 every 0.04 seconds while below 0.8; the out branch lowers it the
            // same way while above 0.2.
            while(rend.color.a < 0.8f)
            {   
                Color color = rend.color;
                color.a = rend.color.a + 0.2f;   
                rend.color = color;
                yield return new WaitForSeconds(0.04f);
            }
        }
        else
        {   
            while(rend.color.a > 0.2f)
            {   
                Color color = rend.color;
                color.a = rend.color.a - 0.2f;   
                rend.color = color;
                yield return new WaitForSeconds(0.04f);
            }
        }
        // Restores full white whatever the start color was and ends tutorial tinting, so the gray
        // shows only during one fade.
        rend.color = Color.white;
        tutoMode = false;
    }
}

/*
 * Checks taps on dock sprites against the order stored in the shared pDocks list, and uses the
 * shared index k to track the next dock expected. A correct tap shows that dock's sprite and moves
 * k on. Finishing the list or making a wrong tap plays feedback and scores through PLevels, then
 * resets all docks and starts Memory1's next test while PlayingBlocker is on. OnMouseDown_ and
 * NextDockMouseDown replay taps down the list, one dock after another.
 */
using UnityEngine;

[System.Serializable]
public class Memory1_Dock : UnityEngine.MonoBehaviour
{
    private Memory1 memory1;
    private UnityEngine.Animator correct;
    private UnityEngine.Animator incorrect;
    private UnityEngine.SpriteRenderer correctDegree;
    private UnityEngine.Collider2D playingBlocker;
    [System.NonSerialized]
    public static UnityScript.Lang.Array pDocks = new UnityScript.Lang.Array();
    [System.NonSerialized]
    public static UnityScript.Lang.Array pDocksSprites = new UnityScript.Lang.Array();
    [System.NonSerialized]
    public static int k = 1;
    public virtual void Awake()
    {
        k = 1;
    }
    public virtual void Start()
    {
        memory1 = ((Memory1)(GameObject.Find("Memory1").GetComponent(typeof(Memory1))));
        correct = ((UnityEngine.Animator)(GameObject.Find("Correct").GetComponent(typeof(UnityEngine.Animator))));
        incorrect = ((UnityEngine.Animator)(GameObject.Find("Incorrect").GetComponent(typeof(UnityEngine.Animator))));
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<UnityEngine.Collider2D>();
    }
    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        float tapTime = UnityEngine.Time.time;
        // Turns off this dock's collider so it can't be tapped twice; only Reset turns it back on.
        GetComponent<UnityEngine.Collider2D>().enabled = false;
        if ((this.transform  ==  pDocks[k]))
        {
            ((UnityEngine.SpriteRenderer)(this.GetComponent(typeof(UnityEngine.SpriteRenderer)))).sprite = ((Sprite)pDocksSprites[k]);
            ((UnityEngine.SpriteRenderer)(this.GetComponent(typeof(UnityEngine.SpriteRenderer)))).color = Color.white;
            ((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).PlayDockCorrectSnd();
            // For example, with a pDocks length of 4, the correct taps match indices 1, 2 and 3,
            // and the third one ends the test.
            if ((k  ==  (pDocks.length - 1)))
            {
                playingBlocker.enabled = true;
                StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore("Correct"));
                correct.SetInteger("Show", 1);
                yield return new WaitForSeconds(0.33f);
                // Times the tap itself, not the moment after the wait; e.g. a start of 10 and a
                // tap at 12.5 give 2.5, which is Quick if answerDegreesTime[0] is 3.
                if (!((tapTime - memory1.test_StartTime) > memory1.answerDegreesTime[0])) correctDegree = ((UnityEngine.SpriteRenderer)(correct.transform.Find("Quick").GetComponent(typeof(UnityEngine.SpriteRenderer)))); else if (!((tapTime - memory1.test_StartTime) > memory1.answerDegreesTime[1])) correctDegree = ((UnityEngine.SpriteRenderer)(correct.transform.Find("Slow").GetComponent(typeof(UnityEngine.SpriteRenderer)))); else correctDegree = ((UnityEngine.SpriteRenderer)(correct.transform.Find("VerySlow").GetComponent(typeof(UnityEngine.SpriteRenderer))));
                correctDegree.enabled = true;
                yield return new WaitForSeconds(1f);
                correctDegree.enabled = false;
                correct.SetInteger("Show", 0);
                yield return new WaitForSeconds(0.33f);
                // Must run before NewTest so that every dock's sprite, color and collider are
                // restored and k is back at 1.
                Reset();
                yield return StartCoroutine(memory1.NewTest());
                playingBlocker.enabled = false;
            }
            else k++;
        }
        else
        {
            StartCoroutine(((PLevels)(GameObject.Find("pLevels").GetComponent(typeof(PLevels)))).UpdateScore("Incorrect"));
            // Blocks further taps while the wrong-answer feedback plays.
            playingBlocker.enabled = true;
            ((UnityEngine.SpriteRenderer)(this.GetComponent(typeof(UnityEngine.SpriteRenderer)))).color = UnityEngine.Color.red;
            incorrect.SetInteger("Show", 1);
            yield return new WaitForSeconds(0.33f);
            yield return new WaitForSeconds(1f);
            incorrect.SetInteger("Show", 0);
            yield return new WaitForSeconds(0.33f);
            Reset();
            yield return StartCoroutine(memory1.NewTest());
            playingBlocker.enabled = false;
        }
    }
    public virtual System.Collections.IEnumerator OnMouseDown_(UnityScript.Lang.Array pDocks, int i)
    {
        // Only the first dock in the chain waits before tapping.
        if ((i  ==  1)) yield return new WaitForSeconds(1.5f);
        // The tap is not awaited, so the next dock is triggered 0.2 seconds later even while this
        // tap's feedback is still running.
        StartCoroutine(OnMouseDown());
        yield return new WaitForSeconds(0.2f);
        NextDockMouseDown(pDocks, i);
    }
    public virtual void NextDockMouseDown(UnityScript.Lang.Array pDocks, int i)
    {
        // Passes the same list on, so i + 1 is that dock's position, and the chain stops after the
        // last entry.
        if ((i + 1) < pDocks.Count) StartCoroutine(((Memory1_Dock)((UnityEngine.Transform)pDocks[i + 1]).GetComponent(typeof(Memory1_Dock))).OnMouseDown_(pDocks, i + 1));
    }
    public virtual void Reset()
    {
        // Restores every dock in memory1.docks, not only those in pDocks.
        foreach (UnityEngine.Transform item in memory1.docks)
        {
            ((UnityEngine.SpriteRenderer)(item.GetComponent(typeof(UnityEngine.SpriteRenderer)))).sprite = memory1.normal;
            ((UnityEngine.SpriteRenderer)(item.GetComponent(typeof(UnityEngine.SpriteRenderer)))).color = new Color(1, 0.766f, 0, 1);
            item.GetComponent<UnityEngine.Collider2D>().enabled = true;
        }
        k = 1;
    }
}

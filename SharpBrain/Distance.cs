/*
 * Runs repeated rounds of a distance-estimation puzzle. Each round, NewTest calls Reset to hide
 * and clear the three choices, then draws a hidden distance and a start position. Update counts
 * both position labels upward for two seconds while the characters animate, and NewTest then fills
 * the choices through SetChoices and shows them. The correct distance goes into the static
 * Distance_Choice.dist, which a tapped choice checks before it starts the next round.
 * test_StartTime and the playingBlocker collider are shared with the choices, and in tutorial mode
 * the round taps its own answer.
 */
using System;
using UnityEngine;

[Serializable]
public class Distance : MonoBehaviour
{
    /// <summary>
    /// Read by Distance_Choice as upper time limits in seconds: index 0 bounds a quick answer,
    /// index 1 a slow one, and anything later counts as very slow.
    /// </summary>
    public float[] answerDegreesTime;

    /// <summary>
    /// Time.time at which the choices became available, set at the end of NewTest.
    /// </summary>
    public float test_StartTime;
    private TextMesh pos1Txt;
    private TextMesh pos2Txt;

    private Transform scene;

    /// <summary>
    /// Hidden gap between the two positions, always a multiple of 10 from 0 to 990.
    /// </summary>
    private int dist;
    private float pos1;

    private bool move;

    private Transform choice;
    private Transform choices;

    private Collider2D playingBlocker;

    private Distance_Choice distance_Choice;

    /// <summary>
    /// Loop counter shared by SetChoices and Reset.
    /// </summary>
    private int i;

    private Animator sceneCut;

    [HideInInspector]
    public bool tutorialMode;

    public virtual System.Collections.IEnumerator Start()
    {
        scene = GameObject.Find("Scene").transform;

        sceneCut = (Animator)GameObject.Find("SceneCut").GetComponent(typeof(Animator));
        pos1Txt = (TextMesh)scene.Find("Tom/Tom_Pos").GetComponent(typeof(TextMesh));
        pos2Txt = (TextMesh)scene.Find("Jerry/Jerry_Pos").GetComponent(typeof(TextMesh));

        choices = GameObject.Find("Distance_Choices").transform;
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        distance_Choice =
            (Distance_Choice)choices.Find("Choice_1").GetComponent(typeof(Distance_Choice));
        // The blocker is on during the opening delay; NewTest turns it off once choices are shown,
        // except in tutorial mode.
        GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = true;
        
        if (!tutorialMode) yield return new WaitForSeconds(2.5f);
        // NewTest is awaited, so the level timer starts only after the first round's choices are
        // on screen.
        yield return StartCoroutine(NewTest());
        ((PLevels) GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
    }

    public virtual System.Collections.IEnumerator NewTest()
    {
        // Reset must finish first so the choice texts are empty before SetChoices looks for free
        // slots.
        yield return StartCoroutine(Reset());
        // The int overload excludes the upper bound, so dist is 5..999; integer division then
        // rounds it down, e.g. 347 becomes 340 and 7 becomes 0.
        dist = UnityEngine.Random.Range(5, 1000);
        // Also the int overload, so the start is a whole number 0..1999 stored as a float.
        pos1 = UnityEngine.Random.Range(0, 2000);
        dist = dist/10*10;
        ((Animator)sceneCut.GetComponent(typeof(Animator))).SetInteger("Show", 0);
        yield return new WaitForSeconds(0.33f);
        ((Animator)scene.GetComponent(typeof(Animator))).SetInteger("Animate", 1);
        ((Animator)scene.Find("Tom/Tom").GetComponent(typeof(Animator))).enabled = true;
        ((Animator)scene.Find("Jerry/Jerry").GetComponent(typeof(Animator))).enabled = true;
        // At 200 per second for about two seconds, both labels rise by roughly 400, e.g. from 1250
        // m to about 1650 m.
        move = true;
        yield return new WaitForSeconds(2);
        move = false;
        ((Animator)scene.Find("Tom/Tom").GetComponent(typeof(Animator))).enabled = false;
        ((Animator)scene.Find("Jerry/Jerry").GetComponent(typeof(Animator))).enabled = false;
        // The answer's transform is kept for the tutorial auto-tap below.
        Transform theChoice = SetChoices();

        // Static, so every choice instance checks taps against this round's answer.
        Distance_Choice.dist = dist;

        ((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(
            ((GameCompleted) GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
        yield return new WaitForSeconds(0.33f);
        if (!tutorialMode) playingBlocker.enabled = false;
        // Taken after the 0.33 s show delay, so answer timing starts once the choices are visible.
        test_StartTime = Time.time;
        if(tutorialMode) ChoiceMouseDown(theChoice);
    }

    public virtual void ChoiceMouseDown(Transform theChoice)
    {
        StartCoroutine(
            ((Distance_Choice)theChoice.GetComponent(typeof(Distance_Choice))).OnMouseDown_());
    }

    public virtual Transform SetChoices()
    {
        string text;
        string previousText;
        int ans;
        // Range(1, 4) picks Choice_1, Choice_2 or Choice_3 to hold the correct answer.
        Transform result = choices.Find("Choice_" + UnityEngine.Random.Range(1, 4));
        ((TextMesh)result.GetComponent(typeof(TextMesh))).text =
            dist + "";
        previousText = dist + "";
        for (i = 0; i < 2; i++)
        {
            choice = choices.Find("Choice_" + UnityEngine.Random.Range(1, 4));
            // Redraws until it lands on a slot Reset left empty, skipping the answer's slot and
            // any earlier distractor.
            while (!string.IsNullOrEmpty(((TextMesh)choice.GetComponent(typeof(TextMesh))).text))
                choice = choices.Find("Choice_" + UnityEngine.Random.Range(1, 4));
            // Candidates fall in dist-210..dist+209; e.g. dist 340 gives 130..549.
            ans = UnityEngine.Random.Range(dist - 210, dist + 210);
            text = ans + "";
            // Rejects a value equal to the previous text or to the answer, and anything outside
            // 1..999. With dist 0 all three candidates are compared as text, so equal strings are
            // skipped.
            while ((text == previousText) || (ans == dist) || (ans >= 1000) || (ans <= 0))
            {
                ans = UnityEngine.Random.Range(dist - 210, dist + 210);
                text = ans + "";
            }
            ((TextMesh)choice.GetComponent(typeof(TextMesh))).text = text;
            // Each distractor is compared with the answer and with the one before it.
            previousText = text;
        }
        return result;
    }

    public virtual void Update()
    {
        if (move)
        {
            pos1 += Time.deltaTime*200;
            // From 1000 up the label shows kilometres with two decimals, e.g. 1250 shows 1.25 km;
            // below that it shows whole metres.
            if (pos1 >= 1000) pos1Txt.text = (pos1/1000).ToString("F2") + " km";
            else pos1Txt.text = pos1.ToString("F0") + " m";
            // The second label always reads dist more than the first, so the difference between
            // them is the answer.
            if (pos1 + dist >= 1000)
                pos2Txt.text = ((pos1 + dist)/1000).ToString("F2") + " km";
            else pos2Txt.text = (pos1 + dist).ToString("F0") + " m";
        }
    }

    public virtual System.Collections.IEnumerator Reset()
    {
        ((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(
            ((GameCompleted) GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
        yield return new WaitForSeconds(0.33f);
        // Setting the texts to null is what lets SetChoices find free slots next round.
        for (i = 0; i < 3; i++)
            ((TextMesh)choices.Find("Choice_" + (i + 1)).GetComponent(
                typeof(TextMesh))).text = null;
        move = false;
        ((Animator)sceneCut.GetComponent(typeof(Animator))).SetInteger("Show", 1);
        yield return new WaitForSeconds(0.33f);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(
            ((GameCompleted) GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).trainingClick);
        ((Animator)scene.GetComponent(typeof(Animator))).SetInteger("Animate", 0);
        yield return new WaitForSeconds(0.2f);
    }
}

/*
 * Runs a three-digit memory test one round at a time. NewTest clears the previous round through
 * Reset, draws three digits onto randomly chosen empty docks, then hides them and offers three
 * text choices of which exactly one equals the drawn number. Animate plays the dock animation at a
 * random speed and derives the answer-time limits from that speed, waiting until the static
 * animate flag is cleared by Numbers_Choice when a choice is tapped. The correct string reaches
 * Numbers_Choice through its static num, and each answered tap there starts NewTest again, so
 * rounds chain one after another.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Numbers : MonoBehaviour
{

    public Sprite[] sprites;
    public SpriteRenderer[] numbersTxt;
    /// <summary>
    /// Filled by Animate with elapsed-time limits, in seconds from test_StartTime, that
    /// Numbers_Choice uses to rate a correct answer.
    /// </summary>
    public float[] answerDegreesTime;
    /// <summary>
    /// Set when the choices become tappable; tap times are measured from it.
    /// </summary>
    public float test_StartTime;
    private Animator numberAnim;
    private Animator showDock;
    /// <summary>
    /// Holds the three drawn digits as boxed ints in draw order; SetChoiceText reads them back by
    /// index to build near-miss answers.
    /// </summary>
    private Array numbers= new Array();

    private int number ;

    /// <summary>
    /// Shared loop counter for every loop in this class; none of those loops yields.
    /// </summary>
    private int i;
    [System.NonSerializedAttribute()]
    public static  bool animate;

    private float diffSpeed;
    private SpriteRenderer dock;
    private Transform choice;
    private Transform choices;
    /// <summary>
    /// The correct answer as a string: the three digits concatenated in draw order, so draws 5, 8,
    /// 3 give "583".
    /// </summary>
    private string num = string.Empty;

    private Collider2D playingBlocker;
    private Numbers_Choice numbers_Choice;
    private string txt;
    /// <summary>
    /// Last string written to a choice, used by SetChoices to keep the two wrong answers different
    /// from each other.
    /// </summary>
    private string lastTxt;
    [HideInInspector]
    public bool tutorialMode;

    public virtual IEnumerator Start()
    {

        showDock = (Animator)GameObject.Find("Show_Dock").GetComponent(typeof(Animator));
        numberAnim = (Animator)numbersTxt[0].transform.root.GetComponent(typeof(Animator));
        choices = GameObject.Find("Numbers_Choices").transform;
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        numbers_Choice = (Numbers_Choice)choices.Find("Choice_1").GetComponent(typeof(Numbers_Choice));

        // Outside tutorial mode the blocker collider is lifted after a fixed delay so the player
        // can tap; in tutorial mode it stays on and the answer is tapped by code.
        if (!tutorialMode)
        {
            yield return new WaitForSeconds(2.5f);
            GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
        }
        // The level timer starts only once the first round's choices are shown.
        yield return StartCoroutine(NewTest());
        ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();

    }

    public virtual IEnumerator NewTest()
    {
        yield return StartCoroutine(Reset());
        showDock.SetInteger("Show", 1);
        yield return new WaitForSeconds(0.5f);


        // The first digit is drawn from 1 to 9 so the number never starts with zero and num always
        // has three characters; the other two are 0 to 9.
        for (i = 0; i < 3; i++ )
        {

            if (i == 0)
                number = UnityEngine.Random.Range(1, 10);
            else
                number = UnityEngine.Random.Range(0, 10);

            numbers.Push(number);

            dock = numbersTxt[UnityEngine.Random.Range(0, numbersTxt.Length)];//SELECT dock
            // Retries random docks until one has no sprite, which depends on Reset having cleared
            // the dock sprites.
            while (dock.sprite)                                     //EXECUTE UNTIL FIND EMPTY DOCK
                dock = numbersTxt[UnityEngine.Random.Range(0, numbersTxt.Length)];
            dock.sprite = sprites[number];                         //PUT A NUMBER ON DOCK
            // Appending an int to a string adds its decimal digit.
            num += number;
        }
        showDock.SetInteger("Show", 0);
        yield return new WaitForSeconds(0.33f);
        // Set before Animate starts, because Animate keeps animating only while this flag is true.
        animate = true;
        StartCoroutine( Animate());

        Transform theChoice = SetChoices();
        Numbers_Choice.num = num;                                   //SEND RIGHT CHOICE TO Numbers_Choice.cs FOR CONTROL
        ((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show",1);       //SHOW CHOICES OF THE NUMBERS
        Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
        yield return new WaitForSeconds(0.33f);
        if (!tutorialMode)
            playingBlocker.enabled = false;
        test_StartTime = Time.time;
        // Passes the choice holding the right answer, so the tutorial shows a correct reply.
        if (tutorialMode)
            ChoiceMouseDown(theChoice);

    }
    public virtual void ChoiceMouseDown(Transform theChoice)
    {
        StartCoroutine(((Numbers_Choice)theChoice.GetComponent(typeof(Numbers_Choice))).OnMouseDown_());
    }
    public virtual IEnumerator Animate()
    {
     
        // Random.Range with floats includes both ends, so the speed lies in 1 to 1.8; a faster
        // animation gives shorter time limits.
        diffSpeed = UnityEngine.Random.Range(1f, 1.8f);
        numberAnim.speed = diffSpeed;

        for (i = 0; i < answerDegreesTime.Length; i++)
            answerDegreesTime[i] = (3.0f / diffSpeed) + (i + 1);

        numberAnim.SetInteger("Animate", 1);
        while(animate)
            yield return null;
        numberAnim.SetInteger("Animate", 0);
    }
    public virtual Transform SetChoices()
    {
        // The integer Range upper bound is exclusive, so this picks one of Choice_1 to Choice_3
        // for the correct number.
        Transform theChoice =  choices.Find("Choice_" + UnityEngine.Random.Range(1, 4));
        ((TextMesh)theChoice.GetComponent(typeof(TextMesh))).text = num;
        lastTxt = num;

        for (i = 0; i < 2; i++ )
        {
            choice = choices.Find("Choice_" + UnityEngine.Random.Range(1,4));
            // Retries until an empty choice, relying on Reset having set every choice text to
            // null.
            while(!string.IsNullOrEmpty(((TextMesh)choice.GetComponent(typeof(TextMesh))).text))
                choice = choices.Find("Choice_" + UnityEngine.Random.Range(1,4));
            SetChoiceText();
            // lastTxt starts as num and then holds the first wrong answer, so the second wrong
            // answer cannot repeat the first.
            while(txt == lastTxt)
                SetChoiceText();
            ((TextMesh)choice.GetComponent(typeof(TextMesh))).text = txt;
            lastTxt = txt;
        }

        return theChoice;
    }

    /// <summary>
    /// Builds one wrong answer into txt by keeping some drawn digits and randomising the rest;
    /// every case loops until txt differs from num, and a random leading digit is drawn from 1 to 9
    /// so wrong answers also have three digits with no leading zero.
    /// </summary>
    public virtual void SetChoiceText()
    {
        int possibility = UnityEngine.Random.Range(0, 6);



        // Cases 0 to 2 change one position; cases 3 to 5 change two positions.
        switch (possibility)
        {
            case 0:

                txt = numbers[0] + string.Empty + numbers[1] + string.Empty + UnityEngine.Random.Range(0, 10);
                while(txt == num)
                    txt = numbers[0] + string.Empty + numbers[1] + string.Empty + UnityEngine.Random.Range(0, 10);
                break;
            case 1:
                txt = numbers[0] + string.Empty + UnityEngine.Random.Range(0, 10) + string.Empty + numbers[2];
                while (txt == num)
                    txt = numbers[0] + string.Empty + UnityEngine.Random.Range(0, 10) + string.Empty + numbers[2];
                break;
            case 2:
                txt = UnityEngine.Random.Range(1, 10) + string.Empty + numbers[1] + string.Empty + numbers[2];
                while (txt == num)
                    txt = UnityEngine.Random.Range(1, 10) + string.Empty + numbers[1] + string.Empty + numbers[2];
                break;
            case 3:
                int one = UnityEngine.Random.Range(0, 10);
                int two = UnityEngine.Random.Range(0, 10);
                txt = numbers[0] + string.Empty + one + string.Empty + two;

                // Also rejects the answer that only swaps the last two digits: for 583 this turns
                // down 538.
                while (txt == num || one == (int)numbers[2] && two == (int)numbers[1])
                {
                    one = UnityEngine.Random.Range(0, 10);
                    two = UnityEngine.Random.Range(0, 10);
                    txt = numbers[0] + string.Empty + one + string.Empty + two;
                }
                break;
            case 4:
                int one_ = UnityEngine.Random.Range(1, 10);
                int two_ = UnityEngine.Random.Range(0, 10);
                txt = one_ + string.Empty + numbers[1] + string.Empty + two_;

                // Also rejects the answer with first and last digits swapped: for 583 this turns
                // down 385.
                while (txt == num || one_ == (int)numbers[2] && two_ == (int)numbers[0])
                {
                    one_ = UnityEngine.Random.Range(1, 10);
                    two_ = UnityEngine.Random.Range(0, 10);
                    txt = one_ + string.Empty + numbers[1] + string.Empty + two_;
                }
                
                break;
            case 5:
                int _one = UnityEngine.Random.Range(1, 10);
                int _two = UnityEngine.Random.Range(0, 10);
                txt = _one + string.Empty + _two + string.Empty + numbers[2];

                // Also rejects the answer that only swaps the first two digits: for 583 this turns
                // down 853.
                while (txt == num || _one == (int)numbers[1] && _two == (int)numbers[0])
                {
                    _one = UnityEngine.Random.Range(1, 10);
                    _two = UnityEngine.Random.Range(0, 10);
                    txt = _one + string.Empty + _two + string.Empty + numbers[2];
                }
                break;

        }

        
    }

    /// <summary>
    /// Must finish before new digits are drawn, since NewTest and SetChoices find free docks and
    /// choices by their empty sprite and text.
    /// </summary>
    public virtual IEnumerator Reset()
    {
        ((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
        
        yield return new WaitForSeconds(0.33f);

        for (i = 0; i < 3; i++)
            ((TextMesh)choices.Find("Choice_" + (i + 1)).GetComponent(typeof(TextMesh))).text = null;

        num = string.Empty;
        numbers.Clear();

        for (i = 0; i < 3; i++)
            numbersTxt[i].sprite = null;


        yield return new WaitForSeconds(0.3f);
    }

}

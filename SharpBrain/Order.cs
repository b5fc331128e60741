/*
 * Runs a memory test: a random number of objects, from 2 to 4, appear one at a time in docks, and
 * the player must pick the one shown in a named position. Start resolves the language from whether
 * an InArabic object exists, caches scene objects, and runs NewTest before starting the PLevels
 * timer. Each NewTest first awaits Reset to hide and empty the previous choices. It then shows the
 * sequence, asks for a random position, and lays the same objects out in shuffled choice slots
 * through SetChoices. The target sprite and colour are published to static fields on Order_Choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Order : MonoBehaviour
{
    public Sprite[] sprites;
    public Color[] colors;
    public float[] answerDegreesTime;
    public float test_StartTime;
    
    private List<Sprite> pSprites = new List<Sprite>();
    private List<Color> pColors = new List<Color>();
    
    /// <summary>
    /// Shared by the loops in NewTest, SetChoices and Reset, which only run one after another,
    /// never nested.
    /// </summary>
    private int i; // Iterator
    
    /// <summary>
    /// Object count for the current test; it also selects the DocksN and Choices_N groups. It is 0
    /// until the first NewTest, so the first Reset clears no slots.
    /// </summary>
    private int r; // Random Number for Docks
    private Transform docks;
    private SpriteRenderer dock;
    
    private Sprite sprite;
    
    private Color color;
    
    private string[] orders;
    
    private TextMesh orderTxt;
    
    private int rnd;
    
    private float diffTime;

    private TextMesh subject;

    private SpriteRenderer choice;
    
    private Collider2D playingBlocker;
    
    private Transform choices;
    
    private Order_Choice order_Choice;
    
    [HideInInspector]
    public bool tutorialMode;
    
    private string lang;
    
    public IEnumerator Start() {
		
        lang = GameObject.Find("InArabic") ? "Ar" : "Eng";
        
        docks = GameObject.Find("Docks").transform;
        orderTxt = GameObject.Find("Subject_" + lang + "/OrderTxt").GetComponent<TextMesh>();
        subject = GameObject.Find("Subject_" + lang + "/Subject").GetComponent<TextMesh>();
        choices = GameObject.Find("Order_Choices").transform;
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
        order_Choice = choices.Find("Choices_3/Choice_1").GetComponent<Order_Choice>();
        // Ordinal labels indexed by rnd - 1, so they cover positions 1 to 4, which matches the
        // largest r.
        if(lang == "Ar")
            orders = new string[] {"الأول", "الثاني", "الثالث", "الرابع"};
        else
            orders = new string[] {"1st", "2nd", "3rd", "4th"};
        
		// Initially wait for 2.5 seconds, then disable the playing blocker.
        if(!tutorialMode){
            yield return new WaitForSeconds(2.5f);
            GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
        }
        // Call test function to start the new test.
        yield return StartCoroutine(NewTest());
        GameObject.Find("pLevels").GetComponent<PLevels>().SetTimer();
    }
    
    public IEnumerator NewTest(){
        // Reset all the results of the previous problem.
        yield return StartCoroutine(Reset());
        
        // The integer Range excludes its upper bound, so r is 2, 3 or 4.
        r = Random.Range(2, 5);
		// Make the difference time be set between 0.5 and 1.1.
        diffTime = Random.Range(0.5f, 1.1f);
        orderTxt.text = string.Empty;
		// Watch the objects order.
        subject.text = lang == "Eng" ? "Watch . . ." : "شاهد . . .";
        for(i = 1; i <= r; i++){
            dock = docks.Find("Docks" + r + "/Dock" + i).GetComponent<SpriteRenderer>();
            sprite = sprites[Random.Range(0, sprites.Length)];
            dock.sprite = sprite;
            pSprites.Add(sprite);
            color = colors[Random.Range(0, colors.Length)];
            // Colours in one test are kept distinct, which needs at least r entries in colors for
            // this loop to finish; sprites may repeat.
            while(pColors.Contains(color))
                color = colors[Random.Range(0, colors.Length)];
            dock.color = color;
            pColors.Add(color);
            yield return new WaitForSeconds(diffTime);
            dock.sprite = null;
        }
        
        // The asked position, 1 to r; for example r = 3 and rnd = 2 shows the label 2nd and
        // targets pSprites[1].
        rnd = Random.Range(1, r + 1);
        subject.text = lang == "Eng" ? "Select the         object" : "اختر المجسم";
        orderTxt.text = orders[rnd - 1];
        
        Transform theChoice = SetChoices();

        yield return new WaitForSeconds(0.2f);
        choices.GetComponent<Animator>().SetInteger("Show", 1);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().choicesShow);
        // Target sprite and colour are set on the Order_Choice type, shared by all choices for
        // checking the pick.
        Order_Choice.sprite = pSprites[rnd - 1];
        Order_Choice.color = pColors[rnd - 1];
        // Waits the same 0.417 s that Reset waits for the hide, so the blocker lifts after the
        // show animation.
        yield return new WaitForSeconds(0.417f);
        if(!tutorialMode)
            playingBlocker.enabled = false;
        // Recorded only after the choices are shown, so answer timing excludes the watch phase.
        test_StartTime = Time.time;
        
        // In tutorial mode the correct choice is clicked automatically.
        if(tutorialMode)
            ChoiceMouseDown(theChoice);
    }
    
    public void ChoiceMouseDown(Transform theChoice) { 
        StartCoroutine(theChoice.GetComponent<Order_Choice>().OnMouseDown_()); 
    }
    
    public Transform SetChoices(){
        Transform tChoice = null;
        for(i = 0; i < pSprites.Count; i++){
            // Picks random slots until it finds one with no sprite, which relies on Reset having
            // emptied every slot; with r objects and r slots each gets exactly one.
            choice = choices.Find("Choices_" + r + "/Choice_" + Random.Range(1, r + 1)).GetComponent<SpriteRenderer>();
            while(choice.sprite)
                choice = choices.Find("Choices_" + r + "/Choice_" + Random.Range(1, r + 1)).GetComponent<SpriteRenderer>();
            choice.color = pColors[i];
            choice.sprite = pSprites[i];
            choice.GetComponent<Collider2D>().enabled = true;
            choice.transform.Find("BG").GetComponent<SpriteRenderer>().enabled = true;
            
            // Because colours are distinct, the sprite-plus-colour match identifies exactly one
            // slot as the correct answer.
            if(choice.sprite == pSprites[rnd - 1] && choice.color == pColors[rnd - 1])
                tChoice = choice.transform;
            
        }
        // Background width grows with the slot count, e.g. r = 3 gives 1.41.
        float lenght = r * 0.47f;
        Vector3 bgScale = choices.Find("Choices_BG").localScale;
        bgScale.x = lenght;
        choices.Find("Choices_BG").localScale = bgScale;
        
        return tChoice;
    }
    
    /// <summary>
    /// Must finish before NewTest picks the new r, since it clears the slots of the previous group
    /// using the old r.
    /// </summary>
    public IEnumerator Reset(){
        
        choices.GetComponent<Animator>().SetInteger("Show", 0);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().choicesHide);
        yield return new WaitForSeconds(0.417f);
        for(i = 1; i <= r; i++){
            choice = choices.Find("Choices_" + r + "/Choice_" + i).GetComponent<SpriteRenderer>();
            choice.sprite = null;
            choice.GetComponent<Collider2D>().enabled = false;
            choice.transform.Find("BG").GetComponent<SpriteRenderer>().enabled = false;
        }
        pSprites.Clear();
        pColors.Clear();
    }
    
}

/*
 * Builds and shows rounds of a pattern puzzle. In the left group of three shapes, two share a
 * colour (and in some rounds a sprite) and one differs. The right group repeats that pattern with
 * new values, one of its pair is hidden, and one of four choices is made to match the hidden
 * shape. NewTest runs Reset, then SetShapes, then SetChoices, since SetChoices reads the pShape,
 * pColor and pSprite left by SetShapes. Colour and sprite arrays need at least two distinct
 * entries, or the redraw loops never end.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class MagicRule : MonoBehaviour 
{	
	public Sprite[] sprites;
	public Color[] colors;
	public float[] answerDegreesTime; 
	public float test_StartTime;

    private Transform shapes;
    private int sameColor;
    private SpriteRenderer pShape;
    private Color pColor;
    /// <summary>
    /// Scratch fields shared across methods: SetChoices overwrites i, color1 and sprite after
    /// SetShapes has used them.
    /// </summary>
    private int i;
    private Sprite sprite;
    private Color color1;
    private Color color2;
    private bool rnd;
    private Sprite pSprite;
    private Sprite sprite2;
    private Transform choices;
    private SpriteRenderer choice;
    private Collider2D playingBlocker;
     [HideInInspector]
     public bool tutorialMode;

	public virtual IEnumerator Start () 
	{
        shapes = GameObject.Find("Shapes").transform;
        choices = GameObject.Find("MagicRule_Choices").transform;
        playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		// Tutorial rounds start at once; normal play waits 2.5 s before the first round.
		if(!tutorialMode) yield return new WaitForSeconds(2.5f);
		
		yield return StartCoroutine(NewTest());
		
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public virtual IEnumerator NewTest() {
		yield return StartCoroutine(Reset());
		
		// Random.Range with ints excludes the upper bound, so this gives 0–2 and the next line
		// gives 0 or 1.
		sameColor = UnityEngine.Random.Range(0,3);
     	if ( UnityEngine.Random.Range(0,2) != 0 ) rnd = true;
     	else rnd = false;
        
        int layout = sameColor;
          // Picks which positions form the matching pair: 0 pairs Shape1 and Shape2 with Shape3
          // odd, 1 pairs 1 and 3, and 2 pairs 2 and 3.
          if( layout == 0 ) SetShapes(new UnityScript.Lang.Array(1, 2, 3), rnd);
          else if( layout == 1 ) SetShapes(new UnityScript.Lang.Array(1, 3, 2), rnd);
          else if( layout == 2 ) SetShapes(new UnityScript.Lang.Array(2, 3, 1), rnd);
        var theChoice = SetChoices(rnd);

		((Animator)shapes.GetComponent(typeof(Animator))).SetInteger("Show", 1); 
		yield return new WaitForSeconds(0.33f);
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 1);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow); 
		// Hands the hidden renderer to MagicRule_Choice before the choices become clickable.
		MagicRule_Choice.pShape = pShape;
		yield return new WaitForSeconds(0.417f);
		
		// In tutorial mode the blocker stays on and the correct choice is clicked automatically.
		if(!tutorialMode) playingBlocker.enabled = false;
		test_StartTime = Time.time;

		if( tutorialMode ) ChoiceMouseDown(theChoice);
	}
	
	public virtual void ChoiceMouseDown(Transform theChoice) => StartCoroutine(((MagicRule_Choice)theChoice.GetComponent(typeof(MagicRule_Choice))).OnMouseDown_());
	
	public virtual void SetShapes(UnityScript.Lang.Array index, bool changeShape ) 
	{
		
     	// The left pair shares color1, and the odd shape gets a different colour further down.
     	color1 = colors[UnityEngine.Random.Range(0,colors.Length)];
       ((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).color = color1;
       ((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).color = color1;
		
		if( changeShape ) 
		{
			sprite = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
			((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
		
			sprite2 = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			while( sprite2 == sprite ) sprite2 = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).sprite = sprite2;
		}
		else 
		{
			// Without changeShape the rule is colour only, so each position gets the same random
			// sprite on both sides.
			for( i=1; i<=3; i++ )
			{
				sprite = sprites[UnityEngine.Random.Range(0,sprites.Length)];
				((SpriteRenderer)shapes.Find("LeftShapes/Shape" + i).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
				((SpriteRenderer)shapes.Find("RightShapes/Shape" + i).GetComponent(typeof(SpriteRenderer))).sprite = sprite;
			}
		}

		color2 = colors[UnityEngine.Random.Range(0,colors.Length)];
     	while( color2 == color1 ) color2 = colors[UnityEngine.Random.Range(0,colors.Length)];
		((SpriteRenderer)shapes.Find("LeftShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).color = color2;
     	
		// The right pair's colour must differ from color1, so the two groups never repeat the same
		// colour for the pair.
		pColor = colors[UnityEngine.Random.Range(0,colors.Length)];
     	while ( pColor == color1 ) pColor = colors[UnityEngine.Random.Range(0,colors.Length)];
		((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).color = pColor;
		((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).color = pColor;
		
		if( changeShape ) 
		{
			pSprite = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			while( pSprite == sprite) pSprite = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer))).sprite = pSprite;
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer))).sprite = pSprite;
		
			sprite2 = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			while( sprite2 == pSprite ) sprite2 = sprites[UnityEngine.Random.Range(0,sprites.Length)];
			((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).sprite = sprite2;
		}
		
     	// Hides one of the right pair at random; this is the shape the player must supply.
     	if ( UnityEngine.Random.Range(0,2) != 0 ) pShape = (SpriteRenderer)shapes.Find("RightShapes/Shape" + index[0]).GetComponent(typeof(SpriteRenderer));
     	else pShape = (SpriteRenderer)shapes.Find("RightShapes/Shape" + index[1]).GetComponent(typeof(SpriteRenderer));
     	pShape.enabled = false;
		
		color2 = colors[UnityEngine.Random.Range(0,colors.Length)];
     	while( color2 == pColor ) color2 = colors[UnityEngine.Random.Range(0,colors.Length)];
		((SpriteRenderer)shapes.Find("RightShapes/Shape" + index[2]).GetComponent(typeof(SpriteRenderer))).color = color2;
	}

	
	public virtual Transform SetChoices(bool changeShape) 
	{		 
		// Range(1,5) gives slots 1–4; the chosen slot copies the hidden shape's sprite and colour,
		// which are still set even though the renderer is disabled.
		int v = UnityEngine.Random.Range(1,5);
     	var theChoice = ((SpriteRenderer)choices.Find("Choice_" + v).GetComponent(typeof(SpriteRenderer)));
		theChoice.sprite = pShape.sprite;
		theChoice.color = pShape.color;
		
		for( i=1; i<=4; i++ )
		{
			choice = ((SpriteRenderer)choices.Find("Choice_"+i).GetComponent(typeof(SpriteRenderer)));
			if( choice != theChoice )
			{	
				// Every other choice gets a colour unlike pColor; when changeShape is set it also
				// gets a sprite unlike pSprite, so only one slot matches.
				color1 = colors[UnityEngine.Random.Range(0,colors.Length)];
			     while ( color1 == pColor ) color1 = colors[UnityEngine.Random.Range(0,colors.Length)];
				choice.color = color1;
				
				if( changeShape ) 
				{
					sprite = sprites[UnityEngine.Random.Range(0,sprites.Length)];
					while( sprite == pSprite) sprite = sprites[UnityEngine.Random.Range(0,sprites.Length)];
					choice.sprite = sprite;
				}
			}
		}
        return theChoice.transform;
	}

	public virtual IEnumerator Reset() 
	{
		((Animator)shapes.GetComponent(typeof(Animator))).SetInteger("Show", 0); 
		((Animator)choices.GetComponent(typeof(Animator))).SetInteger("Show", 0);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide); 
		yield return new WaitForSeconds(0.417f);
		
		// Re-shows the shape hidden in the previous round. On the first round pShape is still
		// unset and is skipped.
		if( pShape ) pShape.enabled = true;
		yield return new WaitForSeconds(0.5f);
	}
     
     }

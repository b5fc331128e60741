/*
 * One class serves several objects and acts by the object's name. On "Cards", Start deals five
 * face sprites and plays the reveal. On "OK", a click flips the cards back and redeals new faces.
 * A click on "Cards" then hides one card at random, and the "ShowTheTrick" objects either drive
 * the root animation or load the main scene. The static lists and flag are shared by every
 * instance, so the deal in Start and the redeal on "OK" see the same history.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MindReader2 : MonoBehaviour {

	[System.NonSerialized]
	public static UnityScript.Lang.Array oldCards = new UnityScript.Lang.Array();
	private Transform cards;
	[System.NonSerialized]
	public static bool selectCard;
	[System.NonSerialized]
	public static UnityScript.Lang.Array rCards = new UnityScript.Lang.Array(), bCards = new UnityScript.Lang.Array();
	private int rnd, i;
	
	public Sprite[] cardsSprites;
	public Sprite[] redCards;
	public Sprite[] blackCards;
	
	private Sprite card;
	private GameObject chosenCard;
	
	void Awake()
	{
		selectCard = false;
		cards = GameObject.Find("Cards").transform;
		// Static fields outlive scene loads, so each Awake empties them before a new deal.
		oldCards.Clear();
		rCards.Clear();
		bCards.Clear();
	}
	
	IEnumerator Start()
	{
		if(name == "Cards")
		{
			oldCards.Clear();
			for(i = 0; i < 5; i++)
			{	
				card = cardsSprites[Random.Range(0,cardsSprites.Length)];
				// Redraws until the sprite is unused and the colour caps hold. The deal allows at
				// most two sprites from redCards and three from blackCards, so once rCards holds
				// two, any red draw is rejected.
				while (((IList)oldCards).Contains(card) || ((System.Array.IndexOf(redCards, card) >= 0) && (rCards.length == 2)) || ((System.Array.IndexOf(blackCards, card) >= 0) && (bCards.length == 3))) 
				 card = cardsSprites[Random.Range(0,cardsSprites.Length)];
				cards.Find("Card"+(i+1)+"/Card/Front").GetComponent<SpriteRenderer>().sprite = card;
				oldCards.Push (card);
				if (System.Array.IndexOf(blackCards, card) >= 0)
					bCards.Push (card);
				if (System.Array.IndexOf(redCards, card) >= 0)
					rCards.Push (card);
			}
			
			yield return new WaitForSeconds(4.6f);
			GetComponent<Animator>().SetInteger("Animate",1);
			yield return new WaitForSeconds(2f);
			
			for(i = 1; i <= 5; i++)
			{	
				transform.Find("Card"+(i)+"/Card").GetComponent<Animator>().SetInteger("Animate",1);
				yield return new WaitForSeconds(0.5f);
			}
			
			GameObject.Find ( "OK").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find ( "OK").GetComponent<Collider2D>().enabled = true;
			// Set only after all five cards have flipped, so earlier clicks on "OK" do nothing.
			selectCard = true;
		}
	}
	
	IEnumerator OnMouseDown ()
	{
		if(selectCard && name == "OK")
		{
			selectCard = false;
			GetComponent<Collider2D>().enabled = false;
			GetComponent<SpriteRenderer>().enabled = false;
			for(i = 1; i <= 5; i++)
			{	
				cards.Find("Card"+(i)+"/Card").GetComponent<Animator>().SetInteger("Animate",2);
				yield return new WaitForSeconds(0.5f);
			}
			
			cards.GetComponent<Animator>().SetInteger("Animate",2);
			
			yield return new WaitForSeconds(1.167f);
			cards.GetComponent<Collider2D>().enabled = true;
			
			for(i = 0; i < 5; i++)
			{	
				card = cardsSprites[Random.Range(0,cardsSprites.Length)];
				// Excludes every sprite dealt so far, so none of the five new faces matches a card
				// already shown; oldCards grows to ten.
				while (((IList)oldCards).Contains(card))
				{card = cardsSprites[Random.Range(0,cardsSprites.Length)];}			
				
				cards.Find("Card"+(i+1)+"/Card/Front").GetComponent<SpriteRenderer>().sprite = card;
				oldCards.Push (card);
			}
		}
		
		else if(name == "Cards")
		{
			GetComponent<Collider2D>().enabled = false;
			GetComponent<Animator>().SetInteger("Animate",3);
			yield return new WaitForSeconds(2.8333f);
			GetComponent<Animator>().SetInteger("Animate",4);
			yield return new WaitForSeconds(1.167f);
			// The integer overload excludes the upper bound, giving 1 to 5 to match Card1 to
			// Card5.
			rnd = Random.Range(1,6);
			yield return new WaitForSeconds(3f);
			chosenCard = transform.Find("Card"+(rnd)+"/Card").gameObject;
			transform.Find("Card"+(rnd)+"/CardDisappearEff").GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds(0.5f);
			chosenCard.SetActive(false);
			
			yield return new WaitForSeconds(3f);
			for(i = 1; i <= 5; i++)
			{
				// Skips the card hidden above, so only the other four are animated.
				if(transform.Find("Card"+(i)+"/Card").gameObject != chosenCard)
				{	
					transform.Find("Card"+(i)+"/Card").GetComponent<Animator>().SetInteger("Animate",1);
					yield return new WaitForSeconds(0.5f);
				}
			}
			
			yield return new WaitForSeconds(4f);
			
			GetComponent<Animator>().SetInteger("Animate",5);
			enabled = false;
		}
		
		else if(name == "ShowTheTrick"){
			GetComponent<Collider2D>().enabled = false;
			GetComponent<SpriteRenderer>().color = Color.gray;
			yield return new WaitForSeconds(0.07f);
			GetComponent<SpriteRenderer>().color = Color.white;
			transform.root.GetComponent<Animator>().SetInteger("Animate", 6);
		}
		else if(name == "ShowTheTrick_")
		{
			GetComponent<Collider2D>().enabled = false;
			SPlayerPrefs.SetInt("SharpBrain_ShowIntro",0);
			StartCoroutine(PLevels.LoadScene("SharpBrain_Main"));
		}
	}
}

/*
 * Runs a click-through tutorial in which two message sprites take turns showing text while
 * numbered boxes are blown apart. Several MindReader instances share the static step counter k and
 * the static sprite and blocker references, which only the MindReader_1 instance sets up in Start.
 * Each click on a surviving instance runs OnMouseDown. It branches on k, swaps sprites and
 * animator states, plays sounds, calls DestroyBox and advances k. At step 12 it stores the intro
 * flag and loads the main scene.
 */
using System.Collections;
using UnityEngine;

public class MindReader : MonoBehaviour {
	
	/// <summary>
	/// Tutorial step shared by every instance and reset to 0 only in MindReader_1's Start. Steps 4
	/// and 10 have no switch case, so only an OK click moves past them.
	/// </summary>
	public static int k;
	
	/// <summary>
	/// Per-instance arrays read on whichever instance was clicked. OnMouseDown indexes messages up
	/// to 18 and boxes up to 12, so every clickable instance needs them filled that far.
	/// </summary>
	public Sprite[] messages;
	public Transform[] boxes;
	public Transform destroyBoxParticles;
	/// <summary>
	/// Static so that all instances drive the same two sprites. They are assigned only in
	/// MindReader_1's Start, which must run before any click.
	/// </summary>
	public static SpriteRenderer msg1, msg2;
	public AudioClip trainingClick;
	public AudioClip click;
	
	public AudioClip destroySnd;
	
	/// <summary>
	/// Enabled at the start of each timed sequence and disabled after its last step.
	/// </summary>
	public static Collider2D playingBlocker;
	
	string lang;
	
	public void Start () {
		
		// Ar when any object named InArabic exists in the scene, otherwise Eng.
		lang = GameObject.Find("InArabic") ? "Ar" : "Eng";
		
		// Removes the other language's variants: with lang Eng, an object named OK_Ar is destroyed
		// while OK_Eng stays.
		if(!name.Contains(("_" + lang))) {
			Destroy(gameObject);
			return;
		}
		
		// Only the first message object sets up the shared state that every other instance relies
		// on.
		if(name == ("MindReader_1_"+lang)) {
			
			k = 0;
			playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
			playingBlocker.enabled = false;
			
			msg1 =GetComponent(typeof(SpriteRenderer))as SpriteRenderer;
			msg2 = (GameObject.Find("MindReader_2_"+lang).GetComponent(typeof(SpriteRenderer))as SpriteRenderer);
			
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).sprite = messages[0];
			// msg2 gets its first text now but stays hidden until the OK branch at step 0 shows
			// it.
			msg2.sprite = messages[1];
			
			Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
			(GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
			
		}
		
	}
	
	/// <summary>
	/// Unity runs an IEnumerator OnMouseDown as a coroutine, so the waits pause only this handler.
	/// The switch uses k from the moment of the click, and the OK checks below read k again
	/// afterwards. One OK click can therefore do two steps: at k 3 the switch hides msg2 and sets k
	/// to 4, then the k == 4 branch shows messages[4] and sets k to 5. The same chain runs from 9
	/// through 10 to 11.
	/// </summary>
	public IEnumerator OnMouseDown () {
		
		switch (k)	{
			
			// Hides msg1 but leaves k at 0. The OK branch below shows msg2 and advances k, so a
			// click anywhere else only hides the message.
			case 0:
				{
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
				}
				break;
			// Hides msg2, destroys boxes 0, 1 and 2 about 0.2 s apart, then shows messages[2] on
			// msg1. After it, k is 2, so no OK branch runs in the same click.
			case 1:
				{
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
					playingBlocker.enabled = true;
					yield return new WaitForSeconds(0.33f);
					DestroyBox(0);
					yield return new WaitForSeconds(0.2f);
					DestroyBox(1);
					yield return new WaitForSeconds(0.2f);
					DestroyBox(2);
					yield return new WaitForSeconds(1f);
					msg1.sprite = messages[2];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
					playingBlocker.enabled = false;
				}
				break;
			// Steps 2, 3, 7, 8 and 9 have no waits: each hides one sprite, sometimes shows the
			// next message on the other, and raises k by one.
			case 2:
				{
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					msg2.sprite = messages[3];
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
				}
				break;
			case 3:
				{
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
					k++;
				}
				break;
			// Steps 5 and 6 each destroy one box (6, then 11) and show the next message on the
			// other sprite. k advances before the final 0.3 s wait, while the blocker is still on.
			case 5:
				{
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
					playingBlocker.enabled = true;
					yield return new WaitForSeconds(0.33f);
					DestroyBox(6);
					yield return new WaitForSeconds(0.5f);
					msg2.sprite = messages[5];
					(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
					yield return new WaitForSeconds(0.3f);
					playingBlocker.enabled = false;
				}
				break;
			case 6:
				{
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
					playingBlocker.enabled = true;
					yield return new WaitForSeconds(0.33f);
					DestroyBox(11);
					yield return new WaitForSeconds(0.5f);
					msg1.sprite = messages[6];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
					yield return new WaitForSeconds(0.3f);
					playingBlocker.enabled = false;
				}
				break;
			case 7:
				{
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					msg2.sprite = messages[7];
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
				}
				break;
			case 8:
				{
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					msg1.sprite = messages[8];
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
				}
				break;
			case 9:
				{
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
					k++;
				}
				break;
			// Final sequence: alternates msg1 and msg2 through messages 10 to 18 and destroys
			// boxes 7, 8, 4, 10, 3, 9 and 12 in that order. Each message stays up for msgDelay,
			// except messages[16], which stays 1.7 s. All the waits add up to about 18.4 s before
			// the blocker is disabled.
			case 11:
				{
					float msgDelay = 1.2f; //Delay for the to have a message shown (in seconds)
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					playingBlocker.enabled = true;
					yield return new WaitForSeconds(0.33f);
					DestroyBox(7);
					yield return new WaitForSeconds(0.5f);
					msg1.sprite = messages[10];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					DestroyBox(8);
					yield return new WaitForSeconds(0.5f);
					msg2.sprite = messages[11];
					(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					DestroyBox(4);
					yield return new WaitForSeconds(0.5f);
					msg1.sprite = messages[12];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					DestroyBox(10);
					yield return new WaitForSeconds(0.5f);
					msg2.sprite = messages[13];
					(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					DestroyBox(3);
					yield return new WaitForSeconds(0.5f);
					msg1.sprite = messages[14];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					DestroyBox(9);
					yield return new WaitForSeconds(1f);
					msg2.sprite = messages[15];
					(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					msg1.sprite = messages[16];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay+0.5f);
					((msg1.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					msg2.sprite = messages[17];
					(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					yield return new WaitForSeconds(msgDelay);
					((msg2.GetComponent(typeof(Animator))as Animator)).SetInteger("Show", 0);
					yield return new WaitForSeconds(0.33f);
					DestroyBox(12);
					yield return new WaitForSeconds(1.5f);
					msg1.sprite = messages[18];
					(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
					Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
					k++;
					yield return new WaitForSeconds(0.3f);
					playingBlocker.enabled = false;
				}
				break;
			// Stores 0 under SharpBrain_ShowIntro through SPlayerPrefs and starts
			// PLevels.LoadScene for SharpBrain_Main as a coroutine. k is left at 12.
			case 12:
				{
					SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 0);
					StartCoroutine(PLevels.LoadScene("SharpBrain_Main"));
				}
				break;
		}
		
		// Each OK branch tints the clicked sprite gray for 0.15 s, then white again. It shows the
		// next message on the other sprite and raises k, with the blocker on meanwhile.
		if(name == ("OK_"+lang) && k == 0) {
			playingBlocker.enabled = true;
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).color = Color.gray;
			yield return new WaitForSeconds(0.15f);
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).color = Color.white;	
			msg2.sprite = messages[1];
			(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
			Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
			yield return new WaitForSeconds(0.3f);
			playingBlocker.enabled = false;
			k++;
		} else if(name == ("OK_"+lang) && k == 4) {
			playingBlocker.enabled = true;
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).color = Color.gray;
			yield return new WaitForSeconds(0.15f);
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).color = Color.white;	
			msg1.sprite = messages[4];
			(msg1.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
			Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
			k++;
			yield return new WaitForSeconds(0.3f);
			playingBlocker.enabled = false;
		} else if(name == ("OK_"+lang) && k == 10) {
			playingBlocker.enabled = true;
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).color = Color.gray;
			yield return new WaitForSeconds(0.15f);
			(GetComponent(typeof(SpriteRenderer))as SpriteRenderer).color = Color.white;	
			msg2.sprite = messages[9];
			(msg2.GetComponent(typeof(Animator))as Animator).SetInteger("Show", 1);
			Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
			k++;
			yield return new WaitForSeconds(0.3f);
			playingBlocker.enabled = false;
		}
	}
	
	/// <summary>
	/// Spawns the particle prefab at the box's position, destroys the box, removes the particle
	/// clone after 1 s, and plays destroySnd. The box object is gone after the first call, so each
	/// index is passed only once in the tutorial.
	/// </summary>
	public void DestroyBox (int boxNum) {
		Transform temp = Instantiate(destroyBoxParticles, boxes[boxNum].position, Quaternion.identity);
		Destroy(boxes[boxNum].gameObject);
		Destroy(temp.gameObject, 1.0f);
		Camera.main.GetComponent<AudioSource>().PlayOneShot(destroySnd);
	}
	
}

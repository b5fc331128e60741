/*
 * Runs a food-preparation game in which docks supply ingredients, the FryingPan, Knife and Blender
 * stations turn them into prepared items, and plates show faded target items that turn opaque when
 * the right item and count are delivered. All instances share one selection through the static
 * fields, so one click stores an item and a later click on another object uses it. Digit objects
 * under the Count root set how many dock items are selected, and the Pot discards station output.
 * Pointer objects sweep around a timer and end the order if they reach their stop angle before the
 * plate is completed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FastService_Dock : MonoBehaviour
{
	public AudioClip dockTap;
	public AudioClip wrong;
	public AudioClip cutting;
	public AudioClip trash;
	public AudioClip juicing;
	public AudioClip frying;
	[System.NonSerialized]
	static FastService_Dock currentDock;
	[System.NonSerialized]
	static int itemCount;
	[System.NonSerialized]
	static Transform[] sel = new Transform[2];
	public GameObject count;
	/// <summary>
	/// Set when a station starts work and cleared only by IsNotBusy, which runs when the station's
	/// output goes to a plate or the Pot, so a station cannot start again while its output is
	/// waiting.
	/// </summary>
	bool isBusy;
	private bool isPointer;
	private int rotSpeed = 10;
	private bool checkRot;


	public IEnumerator Start()
	{
		// Plates wait until Dock1 has its count panel and then share that same object, so any
		// click can hide the one panel.
		if(name.Contains("Plate"))
		{
			while(!GameObject.Find("Dock1").GetComponent<FastService_Dock>().count)
				yield return null;
			count=GameObject.Find("Dock1").GetComponent<FastService_Dock>().count;
		}
		
		isPointer = name.Contains("Pointer");
		
		// The angle test in Update stays off for the first second after start.
		if(isPointer){
			yield return new WaitForSeconds(1);
			checkRot=true;
		}
	}
	
	public void Update(){
	
		if(isPointer){
			if(checkRot){
				// localEulerAngles.z is in 0 to 360. At 10 degrees per second the 4-degree window
				// takes about 0.4 s to cross, so several frames land inside it.
				if(transform.localEulerAngles.z>1&&transform.localEulerAngles.z<5){
					transform.root.GetComponent<Animator>().SetInteger("Show", 0);
					// Searches the timer's grandparent for the first plate other than PlateSP,
					// starts a new order for it and destroys it after 0.5 s; the pointer is
					// destroyed at once.
					for(int a=0;a<transform.parent.parent.childCount;a++){
						
						if(transform.parent.parent.GetChild(a).name.Contains("Plate") && transform.parent.parent.GetChild(a).name != "PlateSP"){
							
							GameObject.Find("FastService").GetComponent<FastService>().StartCoroutine(GameObject.Find("FastService").GetComponent<FastService>().ResetAndNewTest(transform.parent.parent.GetChild(a).name));
							
							Destroy(transform.parent.parent.GetChild(a).gameObject, 0.5f);
							
							break;
						}
					}
					
					Destroy(gameObject);
					
					return;
				}
			}
			
			// Speed uses the frame's deltaTime, so the sweep takes the same time at any frame rate.
			transform.RotateAround(transform.parent.position, Vector3.forward, Time.deltaTime * -rotSpeed);
		}
	}

	public IEnumerator OnMouseDown(){
		int i;
		if(transform.root.name != "Count")
			count.SetActive(false);
	
		if(name.Contains("Dock"))
		{
			Camera.main.GetComponent<AudioSource>().PlayOneShot(dockTap);
		
			// Places the shared count panel at a fixed x, 1.18 units above the clicked dock.
			count.transform.position = new Vector3(-1.85f,transform.position.y+1.18f,-0.15f);
			
			if(currentDock)
				currentDock.count.SetActive(false);
			currentDock = this;
			count.SetActive(false);
			// Egg and Sausage docks open the count panel to pick a number, and other docks select
			// one item at once.
			if(CanBeMany(transform.GetChild(0).name))
				count.SetActive(true);
			else
				SelectItem(1);
		
		}// Stick the selected item to the chosen fried.
		else if(name == "FryingPan" && sel[0] && CanBeFried(sel[0].name) && !isBusy)
		{
		    isBusy = true;
			Camera.main.GetComponent<AudioSource>().PlayOneShot(frying);
			Transform item = sel[0];
			// Copied before UnSelectItem resets itemCount. With two eggs selected it is 2, so a
			// second raw copy is made and "2Fried_Eggs" is shown.
			int iCountInFryingPan = itemCount;
			Transform[] freshFoods = new Transform[2];
			freshFoods[0] = Instantiate(item, transform.position, Quaternion.identity);
			if(item.name=="Egg" && iCountInFryingPan == 2)
				freshFoods[1] = Instantiate(item, transform.position, Quaternion.identity);
				
				for(i = 0; i < 2; i++)
				if(freshFoods[i])
				{
					freshFoods[i].parent = transform;
					freshFoods[i].localScale = Vector3.one*(item.name=="Egg"?0.2810223f:0.918219f);
					// A single egg or meat sits at x = -0.81. Two eggs use -0.49 - i/1.5, giving x
					// = -0.49 and about -1.157.
					freshFoods[i].localPosition = ((item.name=="Egg" && iCountInFryingPan==1) || item.name == "Meat")? new Vector3(-0.81f+i, -0.81f, 0) :  new Vector3(-0.49f-i/1.5f, -0.81f, 0);
				}

			UnSelectItem();
			GetComponent<Animator>().SetInteger("Show", 1);
			
			// The wait is 1.45 s normally and 0.45 s in tutorial mode, and the raw copies are
			// destroyed after it.
			yield return new WaitForSeconds(0.25f+ (GameObject.Find("FastService").GetComponent<FastService>().tutorialMode == false?1.2f:0.2f));
			Transform cooked = transform.Find((item.name=="Egg")? ((iCountInFryingPan==1)? "Fried_Egg" : "2Fried_Eggs")  : "Meat_Cooked");
			cooked.gameObject.SetActive(true);
			for(i = 0; i < 2; i++)
				if(freshFoods[i])
					Destroy(freshFoods[i].gameObject);
					
			GetComponent<Animator>().SetInteger("Show", 0);
		}
		// Cut the shown item with the selected Knife
		else if(name == "Knife" && sel[0] && CanBeCut(sel[0].name) && !isBusy)
		{
		    isBusy = true;
					Camera.main.GetComponent<AudioSource>().PlayOneShot(cutting);
		
			// Shows the first child whose name contains the item name; for example, a child named
			// Sliced_Tomatos matches Tomato.
			for(i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).name.Contains(sel[0].name))
				{
					transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
			
					UnSelectItem();
		}
		// Juice the selected item in the Blender.
		else if(name == "Blender" && sel[0] && CanBeJuiced(sel[0].name) && !isBusy)
		{
		    isBusy = true;
			// Kept in a local because the selection can change during the wait below.
			Transform selItem = sel[0];
			Camera.main.GetComponent<AudioSource>().PlayOneShot(juicing);
			yield return new WaitForSeconds((GameObject.Find("FastService").GetComponent<FastService>().tutorialMode == false?1f:0.2f));
			for(i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).name.Contains(selItem.name))
				{
					transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
			UnSelectItem();
		}
		else // If Selected Dock is clicked that we want to select it.
		{
			// A click on a station's child selects that output: a child with a sprite counts as
			// one item, while a group selects its first child and sets itemCount to the group's
			// size.
			if(transform.root != transform)
			{
			if(transform.root.name == "FryingPan" ||
			   transform.root.name == "Knife" ||
			   transform.root.name == "Blender")
			   {
			   		if(sel[0])
						UnSelectItem();
			   		if(GetComponent<SpriteRenderer>())
			   		{
						sel[0] = transform;
						itemCount = 1;
			   			GetComponent<SpriteRenderer>().color = Color.gray;
			   		}
			   		else
			   		{
						sel[0] = transform.GetChild(0);
						itemCount = transform.childCount;
			   			for(i = 0; i < transform.childCount; i++)
			   				transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.gray;
			   		}
			   		yield break;
			   }
			}
			if(name.Contains("Plate") && sel[0])
			{
				// Accepted if the plate has a still-faded child named after the item and one item
				// is selected, or a faded "<item>s" group whose child count equals itemCount, such
				// as two items for a group of two.
				if((transform.Find(sel[0].name)&&itemCount==1&&transform.Find(sel[0].name).GetComponent<SpriteRenderer>().color.a<1)||
				   (transform.Find(sel[0].name+"s")&&transform.Find(sel[0].name+"s").childCount==itemCount&&transform.Find(sel[0].name+"s").GetChild(0).GetComponent<SpriteRenderer>().color.a<1))
				{	
					if(transform.Find(sel[0].name)&&itemCount==1)
					{
						SpriteRenderer sprite = transform.Find(sel[0].name).GetComponent<SpriteRenderer>();
						Color shown = sprite.color;
						shown.a = 1;
						sprite.color = shown;
					}
					else
						for(i = 0; i < transform.Find(sel[0].name+"s").childCount; i++)
						{
							SpriteRenderer sprite = transform.Find(sel[0].name+"s").GetChild(i).GetComponent<SpriteRenderer>();
							Color shown = sprite.color;
							shown.a = 1;
							sprite.color = shown;
						}
					// Delivered station output frees the station and hides its output.
					if(sel[0].root.name == "FryingPan" ||
					   sel[0].root.name == "Knife" ||
					   sel[0].root.name == "Blender")
					  sel[0].root.GetComponent<FastService_Dock>().IsNotBusy();
					UnSelectItem();
					bool plateCompleted = true;			
					// The plate is complete only when every sprite child, and every sprite one
					// level below a child with no sprite, has full alpha.
					for(i = 0; i < transform.childCount; i++)
					{
					if(transform.GetChild(i).GetComponent<SpriteRenderer>())
						{
							if(transform.GetChild(i).GetComponent<SpriteRenderer>().color.a<1)
							{
								plateCompleted = false;
								break;
							}
						}
					if(!transform.GetChild(i).GetComponent<SpriteRenderer>())
						{
							for(int j = 0; j < transform.GetChild(i).childCount; j++)
							{
								if(transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().color.a<1)
								{
									plateCompleted = false;
									break;
								}
							}
						}
					}
					
					if(plateCompleted)
					{
						// A finished plate removes its timer pointer, closes, starts a new order,
						// is destroyed after 0.5 s and records a correct score.
						Destroy(transform.parent.Find("Timer/Pointer(Clone)").gameObject);
						transform.root.GetComponent<Animator>().SetInteger("Show", 0);
						
						GameObject.Find("FastService").GetComponent<FastService>().StartCoroutine(GameObject.Find("FastService").GetComponent<FastService>().ResetAndNewTest(name));
						
						Destroy(gameObject, 0.5f);
						
						StartCoroutine(GameObject.Find("pLevels").GetComponent<PLevels>().UpdateScore("Correct|noWait"));					
					}
				}
				else Camera.main.GetComponent<AudioSource>().PlayOneShot(wrong);
			}
			else
			{
				
				// The Pot takes only station output; any other selection falls through and plays
				// the wrong sound.
				if(name=="Pot"&&sel[0])
					if(sel[0].root.name == "FryingPan" ||
					   sel[0].root.name == "Knife" ||
					   sel[0].root.name == "Blender")
					  {
					  sel[0].root.GetComponent<FastService_Dock>().IsNotBusy();
					  UnSelectItem();
					  Camera.main.GetComponent<AudioSource>().PlayOneShot(trash);
					  yield break;
					  }
			
				if(transform.root.name == "Count")
				{
					Color color=GetComponent<TextMesh>().color;
					GetComponent<TextMesh>().color = Color.yellow;
					// The digit flashes yellow for 0.1 s before the choice is applied.
					yield return new WaitForSeconds (0.1f);
					GetComponent<TextMesh>().color = color;
					// A digit name is parsed as the count to select; "0" clears the count, the
					// dock highlight and the selection when the dock item is selected.
					if(name!="0")
						SelectItem(int.Parse(name));
					else if(sel[0]==currentDock.transform.GetChild(0))
						{
						itemCount  = 0;
						sel[0].root.GetComponent<SpriteRenderer>().color = Color.white;
						sel[0] = null;
						}
						// Runs after every digit, so the panel closes after each choice.
						count.SetActive(false);

				}
				else Camera.main.GetComponent<AudioSource>().PlayOneShot(wrong);
			}
		}
	}

	/// Sprite color indicates which item we have selected.
	public void SelectItem(int iCount){
		// Needs currentDock to be set by an earlier dock click. The dock sprite is grayed and its
		// first child becomes the selection.
		UnSelectItem();
		currentDock.GetComponent<SpriteRenderer>().color = Color.gray;
		sel[0] = currentDock.transform.GetChild(0);
	
		itemCount = iCount;
	}

	// Set the color of every item to white. (no selection is shown.)
	public void UnSelectItem(){
		// Station groups, such as Sliced_Tomatos, are whitened child by child; dock items whiten
		// the dock itself.
		if(sel[0])
		{
			itemCount = 0;
			// Station groups have a parent below the root, so the whole group is whitened.
			if(sel[0].parent != sel[0].root)
			{
				for(int i = 0; i < sel[0].parent.childCount; i++)
					sel[0].parent.GetChild(i).GetComponent<SpriteRenderer>().color = Color.white;
			}
			
			else{
			if(!sel[0].root.name.Contains("Dock") && sel[0].GetComponent<SpriteRenderer>())
				sel[0].GetComponent<SpriteRenderer>().color = Color.white;
			else if(sel[0].GetComponent<SpriteRenderer>()&&sel[0].root.name.Contains("Dock"))
				sel[0].root.GetComponent<SpriteRenderer>().color = Color.white;
			else
				for(int j = 0; j < transform.childCount; j++)
					transform.GetChild(j).GetComponent<SpriteRenderer>().color = Color.white;}}
					
		// The selection is cleared even when nothing was selected.
		sel[0] = null;
	}
	
	public bool CanBeMany(string item)
	{
		return (item=="Egg")||(item=="Sausage");
	}
	
	public bool CanBeFried(string item)
	{
		return (item=="Egg")||(item=="Meat");
	}
		
	public bool CanBeCut(string item)
	{
		return (item=="Bread")||(item=="Apple")||(item=="Cheese")||(item=="Tomato");
	}
	
	public bool CanBeJuiced(string item)
	{
		return (item=="Orange")||(item=="Lemon")||(item=="Strawberry");
	}
	
	/// <summary>
	/// Hides every active child except Cover, which clears the station's shown output for the next
	/// use.
	/// </summary>
	public void IsNotBusy(){
		isBusy = false;
		for(int i = 0;i<transform.childCount;i++){
			if(transform.GetChild(i).gameObject.activeSelf && transform.GetChild(i).name != "Cover")
				transform.GetChild(i).gameObject.SetActive(false);}
	}

}

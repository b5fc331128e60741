/*
 * Runs one round of a path-memory test on a grid of docks: a random start dock is shown, then up
 * to seven more docks light up one at a time, each beside the last and marked with an arrow for
 * its direction. The path's sprites are then reset and the path is passed to Memory1_Dock through
 * static fields. Start restores the answer times, waits, runs NewTest to completion and only then
 * starts the level timer. SetCloserDocks refills the shared closerDocks list each time the path
 * grows.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Memory1 : MonoBehaviour {

	public Transform[] docks;
	
	public Sprite startSprite;
	public Sprite up;
	public Sprite down;
	public Sprite left;
	public Sprite right;
	public Sprite normal;
	
	public float[] diffTime;
	public float[] answerDegreesTime;
	public float test_StartTime;
	
	private Array closerDocks = new Array();
	private Array pDocks = new Array();
	private Array pDocksSprites = new Array();
	/// <summary>
	/// Keeps the original answer times, so each NewTest can scale them from scratch instead of
	/// multiplying the last round's values again.
	/// </summary>
	private Array answerDegreesTime_default = new Array();

	private Transform start;
	private Transform dock;
	private int pCount;
	private int i;
	private int j;
	bool emptyExists;

	private Memory1_Dock memory1_dock;

	Collider2D playingBlocker;
	private Transform lastDock;
	private Sprite sprite;
	private float diffTime_;
	[HideInInspector]
	public bool tutorialMode;

	
	public IEnumerator Start ()
	{
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		
		for ( i = 0; i < answerDegreesTime.Length; i++) 
		{
			answerDegreesTime_default.Push(answerDegreesTime[i]);
		}
		diffTime_ = diffTime[Random.Range (0, diffTime.Length)];
		// In tutorial mode the round starts at once, without the 3.25 second wait.
		if (!tutorialMode) yield return new WaitForSeconds(3.25f);
		yield return StartCoroutine(NewTest());
		GameObject.Find("pLevels").GetComponent<PLevels>().SetTimer();
	}
	
	public IEnumerator NewTest()
	{
		pDocks.Clear();
		pDocksSprites.Clear();
		playingBlocker.enabled = true;
		Camera.main.GetComponent<AudioSource>().PlayOneShot(GameObject.Find("GameCompleted").GetComponent<GameCompleted>().trainingClick);
		
		for ( i = 0; i < answerDegreesTime.Length; i++) 
		{
			// Restores the defaults before they are scaled by the new path length further down.
			answerDegreesTime[i] = (float)answerDegreesTime_default[i];
		}
		
		//random docks count
		pCount = Random.Range (3, 8); //min 3 max 7
		//random diff time
		diffTime_ = diffTime[Random.Range (0, diffTime.Length)];
		
		//random start dock
		start = docks[Random.Range (0, docks.Length)];
		
		//set the start dock
		start.GetComponent<SpriteRenderer>().sprite = startSprite;
		start.GetComponent<SpriteRenderer>().color = Color.white;
		start.GetComponent<Collider2D>().enabled = false;
		pDocks.Push(start);
		pDocksSprites.Push(startSprite);
		
		//set start dock's closest docks
		SetCloserDocks(System.Int32.Parse(start.name));
		
		//assign the last dock
		lastDock = start;
		
		yield return new WaitForSeconds(diffTime_);
		
		//randomly create other docks
		for ( i = 0; i < pCount; i++) {
			emptyExists = false;
			// Checks whether the last dock still has an unvisited neighbour, which the random pick
			// below needs to be able to end.
			for ( j = 0; j < closerDocks.length; j++) {
				if (!((IList)pDocks).Contains(closerDocks[j])) 
				{
					emptyExists = true;
					break;
				}
			}
			
			if (emptyExists) {
				
			
			dock = closerDocks [ Random.Range ( 0, closerDocks.length )] as Transform;
			
			// Redraws until it hits an unvisited neighbour; this always ends because emptyExists
			// confirmed that one exists.
			while (((IList)pDocks).Contains(dock))
			{
			dock = closerDocks [ Random.Range ( 0, closerDocks.length )] as Transform;
			}
		
			// A gap of more than one world unit on an axis sets the arrow; y is tested first, and
			// docks are neighbours on only one axis.
			if ((dock.position.y - lastDock.position.y) > 1) {
				//up
				sprite = dock.GetComponent<SpriteRenderer>().sprite = up;
			}
			else if ((dock.position.y - lastDock.position.y) < -1) {
				//down
				sprite = dock.GetComponent<SpriteRenderer>().sprite = down;
			}
			else if ((dock.position.x - lastDock.position.x) > 1) {
				//right
				sprite = dock.GetComponent<SpriteRenderer>().sprite = right;
			}
			else if ((dock.position.x - lastDock.position.x) < -1) {
				//left
				sprite = dock.GetComponent<SpriteRenderer>().sprite = left;
			}
			
			dock.GetComponent<SpriteRenderer>().color = Color.white;
			pDocks.Push(dock);
			pDocksSprites.Push(sprite);

			
			//set dock's closer docks
			SetCloserDocks(System.Int32.Parse(dock.name));
			
			//assign the last dock
			lastDock = dock;

			yield return new WaitForSeconds(diffTime_);
			
			} else {
				// The path is stuck, so pCount becomes the number of docks placed after the start;
				// for example, being stuck at i = 4 gives a path of four steps.
				pCount = i;
				break;
			}
		}
		
		yield return new WaitForSeconds(0.15f);
		
		//color to normal
		i = 1;
		// Starts at 1, so the start dock keeps its start sprite and only the path docks are reset
		// to the normal look.
		while (i < pDocks.length) {
			dock = pDocks[i] as Transform;
			dock.GetComponent<SpriteRenderer>().sprite = normal;
			dock.GetComponent<SpriteRenderer>().color = new Color(1f, 0.766f, 0f, 1f);
			i++;
		}
		
		for ( i = 0; i < answerDegreesTime.Length; i++) 
		{
			// Answer time grows with path length; a default of 1.5 and pCount 4 give 6.
			answerDegreesTime[i] = answerDegreesTime[i] * pCount;
		}

				
		// Passes this round's path and its arrow sprites to Memory1_Dock as static data for every
		// dock.
		Memory1_Dock.pDocks = pDocks;
		Memory1_Dock.pDocksSprites = pDocksSprites;
		
		yield return new WaitForSeconds(0.15f);
		
		//calculate the time
		test_StartTime = Time.time;
		
		if (!tutorialMode)
			playingBlocker.enabled = false;
		else
			DockMouseDown();
		
	}
	
	public void DockMouseDown()
	{
		// Tutorial mode plays the first step itself by running the handler of the dock after the
		// start, at path index 1.
		StartCoroutine((pDocks[1] as Transform).GetComponent<Memory1_Dock>().OnMouseDown_(pDocks, 1));
	}
	
	/// <summary>
	/// Takes the dock's 1-based number from its name, and docks must be ordered as a 5 by 5 grid,
	/// row by row, for the offsets to work.
	/// </summary>
	public void SetCloserDocks(int dockIndex)
	{
		closerDocks.Clear();
		
			//not in first and last line
		if ( ((IList)new int[] {7, 8, 9, 12, 13, 14, 17, 18, 19}).Contains(dockIndex) ) 
		{
			// The -1 turns the name into an array index; ±5 moves one row and ±1 one column, so
			// dock 13 gets docks 8, 12, 14 and 18.
			closerDocks.Push (docks[dockIndex -1- 5]);
			closerDocks.Push (docks[dockIndex -1- 1]);
			closerDocks.Push (docks[dockIndex -1+ 1]);
			closerDocks.Push (docks[dockIndex -1+ 5]);
		}
			//first big corner top
		else if ( dockIndex == 1 ) 
		{
			closerDocks.Push (docks[dockIndex -1+ 1]);
			closerDocks.Push (docks[dockIndex -1+ 5]);
		}
			//first small corner top
		else if ( dockIndex == 5 ) 
		{
			closerDocks.Push (docks[dockIndex -1- 1]);
			closerDocks.Push (docks[dockIndex -1+ 5]);
		}
		
			//second big corner bottom
		else if ( dockIndex == 21 ) 
		{
			closerDocks.Push (docks[dockIndex -1- 5]);
			closerDocks.Push (docks[dockIndex -1+ 1]);
		}
			//second small corner bottom
		else if ( dockIndex == 25 ) 
		{
			closerDocks.Push (docks[dockIndex -1- 5]);
			closerDocks.Push (docks[dockIndex -1- 1]);
		}
			
			//first line
		else if ( ((IList)new int[] {2, 3, 4}).Contains(dockIndex) ) 
		{
			closerDocks.Push (docks[dockIndex -1- 1]);
			closerDocks.Push (docks[dockIndex -1+ 1]);
			closerDocks.Push (docks[dockIndex -1+ 5]);
		}
			//bottom line
		else if ( ((IList)new int[] {22, 23, 24}).Contains(dockIndex) ) 
		{
			closerDocks.Push (docks[dockIndex -1- 5]);
			closerDocks.Push (docks[dockIndex -1- 1]);
			closerDocks.Push (docks[dockIndex -1+ 1]);
		}
			//left line
		else if ( ((IList)new int[] {6, 11, 16}).Contains(dockIndex) ) 
		{
			closerDocks.Push (docks[dockIndex -1- 5]);
			closerDocks.Push (docks[dockIndex -1+ 1]);
			closerDocks.Push (docks[dockIndex -1+ 5]);
		}
			//right line
		else if ( ((IList)new int[] {10, 15, 20}).Contains(dockIndex) ) 
		{
			closerDocks.Push (docks[dockIndex -1- 5]);
			closerDocks.Push (docks[dockIndex -1- 1]);
			closerDocks.Push (docks[dockIndex -1+ 5]);
		}
	}
}

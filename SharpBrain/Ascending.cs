/*
 * Sets up each round of an ordering puzzle by hiding every dock, then showing the four dock colors
 * in random order. Each color gets a random count larger than the previous color's, and the tags
 * are recorded in that order. The tag list is handed to Ascending_Dock as a shared static, and
 * clicks are checked against it in sequence. Reset must run before docks are picked, because
 * picking only turns sprites and colliders on.
 */
using UnityEngine;
using System.Collections;

public class Ascending : MonoBehaviour 
{
	private GameObject[] redDocks;
	private GameObject[] blueDocks;
	private GameObject[] greenDocks;
	private GameObject[] orangeDocks;
	/// <summary>
	/// Dock count of the previous color. Reset puts it back to 1 so every round starts from the
	/// same base.
	/// </summary>
	private int k = 1;
	private int i;
	private int j;
	private int dockColor;
	private GameObject dock;
	[HideInInspector] public bool tutorialMode;
	private bool emptyExists = false;
	/// <summary>
	/// Color tags in the order shown, which is also ascending dock count.
	/// </summary>
	private UnityScript.Lang.Array pDocksOrderByTag = new UnityScript.Lang.Array();
	private Ascending_Dock ascDock;

	/// <summary>
	/// Seconds measured from test_StartTime.
	/// </summary>
	public float[] answerDegreesTime;//first: Quick, second: Slow, other: Very Slow
	public float test_StartTime;

	public virtual IEnumerator Start()
	{		
		redDocks = GameObject.FindGameObjectsWithTag("RedDock");
		blueDocks = GameObject.FindGameObjectsWithTag("BlueDock");
		greenDocks = GameObject.FindGameObjectsWithTag("GreenDock");
		orangeDocks = GameObject.FindGameObjectsWithTag("OrangeDock");
		ascDock = (Ascending_Dock)GameObject.Find("Red").GetComponent(typeof(Ascending_Dock));
		// In tutorial mode the PlayingBlocker collider is left as it is, and taps come from
		// DockMouseDown instead.
		if(!tutorialMode) {
			yield return new WaitForSeconds(2.5f);
			GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
		}
		yield return StartCoroutine(NewTest());
		((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	/// <summary>
	/// Docks already chosen for the color being filled. It is cleared per color, so uniqueness
	/// holds only within one color.
	/// </summary>
	UnityScript.Lang.Array pDocks = new UnityScript.Lang.Array();
	UnityScript.Lang.Array shownColors = new UnityScript.Lang.Array();

	public virtual IEnumerator NewTest()
	{
		yield return StartCoroutine(Reset());
		i=0;
		while(i<4)
		{
			// Integer Random.Range excludes the upper bound, giving 1 to 4. Redrawing until the
			// color is unused yields a permutation of the four colors.
			dockColor = Random.Range(1, 5);
			while(((IList)shownColors).Contains(dockColor)) dockColor = Random.Range(1, 5);
			shownColors.Push(dockColor);
			pDocks.Clear();

			// Picks k+1 to k+3, so counts strictly increase. From k=1 the first color gets 2 to 4,
			// and if it gets 3 the next gets 4 to 6.
			k = Random.Range(k+1, k+3+1);

			switch(dockColor)
			{
				case 1://red docks
					for(j=0; j<k; j++)
						SetDock(redDocks, "Red", "Orange", "Green");
					pDocksOrderByTag.Push("RedDock");
					break;
				case 2://blue docks
					for(j=0; j<k; j++)
						SetDock(blueDocks, "Blue", "Orange", "Green");
					pDocksOrderByTag.Push("BlueDock");
					break;
				case 3://orange docks
					for(j=0; j<k; j++)
						SetDock(orangeDocks, "Orange", "Red", "Blue");
					pDocksOrderByTag.Push("OrangeDock");
					break;
				case 4://green docks
					for(j=0; j<k; j++)
						SetDock(greenDocks, "Green", "Red", "Blue");
					pDocksOrderByTag.Push("GreenDock");
					break;
			}
			i++;
		}
		// Since the array is shared by reference, Reset's Clear also empties the list
		// Ascending_Dock reads.
		Ascending_Dock.pDocksOrderByTag = pDocksOrderByTag;//Same object
		test_StartTime = Time.time;
		Camera.main.GetComponent<AudioSource>().PlayOneShot(((GameCompleted)GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).trainingClick);
		if(tutorialMode) DockMouseDown();
	}

	public virtual void DockMouseDown()
	{
		StartCoroutine(((Ascending_Dock)GameObject.FindGameObjectWithTag((string)pDocksOrderByTag[ 0 ]).GetComponent(typeof(Ascending_Dock))).OnMouseDown_());
	}

	/// <summary>
	/// Shows one unchosen dock from dockGroup, taking the last character of its name as its
	/// position. A dock like Red/Orange_3 is redrawn while its twin Orange/Red_3 is visible, so
	/// both colors never show at that position. Returns true.
	/// </summary>
	public virtual bool SetDock(GameObject[] dockGroup, string dockColor, string intersect1, string intersect2)
	{
		bool mayReset = true;
		string dockName = null;

		while(mayReset)
		{
		   	dock = dockGroup[ Random.Range(0, dockGroup.Length) ];
			while(((IList)pDocks).Contains(dock)) dock = dockGroup[ Random.Range(0, dockGroup.Length) ];
			dockName = dock.name.Remove(0, dock.name.Length-1);

			mayReset = false;
			if(dock.name == dockColor + "/" + intersect1 + "_" + dockName && ((SpriteRenderer)GameObject.Find(intersect1 + "/" + dockColor + "_" + dockName).GetComponent(typeof(SpriteRenderer))).enabled) mayReset = true;
			if(dock.name == dockColor + "/" + intersect2 + "_" + dockName && ((SpriteRenderer)GameObject.Find(intersect2 + "/" + dockColor + "_" + dockName).GetComponent(typeof(SpriteRenderer))).enabled) mayReset = true;
		}
		pDocks.Push(dock);
		((SpriteRenderer)dock.GetComponent(typeof(SpriteRenderer))).enabled = true;
		dock.GetComponent<Collider2D>().enabled = true;
		return true;
	}

	/// <summary>
	/// Empties the round's lists, restores k, and hides and disables the docks of all four colors.
	/// </summary>
	public virtual IEnumerator Reset()
	{
		shownColors.Clear();
		pDocksOrderByTag.Clear();
		k = 1;

		foreach(GameObject dock in blueDocks)
		{
			((SpriteRenderer)dock.GetComponent(typeof(SpriteRenderer))).enabled = false;
			dock.GetComponent<Collider2D>().enabled = false;
		}
		foreach(GameObject dock in redDocks)
		{
			((SpriteRenderer)dock.GetComponent(typeof(SpriteRenderer))).enabled = false;
			dock.GetComponent<Collider2D>().enabled = false;
		}
		foreach(GameObject dock in orangeDocks)
		{
			((SpriteRenderer)dock.GetComponent(typeof(SpriteRenderer))).enabled = false;
			dock.GetComponent<Collider2D>().enabled = false;
		}
		foreach(GameObject dock in greenDocks)
		{
			((SpriteRenderer)dock.GetComponent(typeof(SpriteRenderer))).enabled = false;
			dock.GetComponent<Collider2D>().enabled = false;
		}

		yield return new WaitForSeconds(0f);
	}
}

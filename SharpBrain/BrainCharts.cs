/*
 * Drives a multi-page score screen made of bar columns, a line chart and a statistics page. Start
 * averages the main menu's level targets into per-category targets, saves the line chart's point
 * positions, loads all-time category scores and opens the database. Update keeps running
 * ShowResult, which grows each bar one point at a time toward its stored score and plays a sound.
 * The Next and Prev buttons run this same script and move the shared static page index k.
 * OnMouseDown then resets the line chart and draws the page for k. The drawing coroutines stop
 * when k changes under them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrainCharts : MonoBehaviour
{
	public Transform[] lvlsColumns;
	public Transform[] lvlsScoreTxt;
	public Transform[] lvlsScoreTxtSPs;
	public AudioClip growUpSnd;

	/// <summary>
	/// Scores currently shown on each bar. ShowResult raises them by one per pass until they reach
	/// categoriesScore.
	/// </summary>
	public int[] lvlsScore_;
	/// <summary>
	/// All-time score of each of the five categories, in the order Logic, Visual, Focus, Math,
	/// Memory.
	/// </summary>
	int[] categoriesScore = new int[5];
	int i;
	float columnsStartPosY;
	TextMesh totalScoreTxt;
	int totalScore;
	/// <summary>
	/// Cleared while a sound is playing, so PlaySound skips overlapping calls.
	/// </summary>
	bool state = true;
	/// <summary>
	/// Only set on the object named BrainCharts, so the button objects never animate bars.
	/// </summary>
	bool showResult;
	/// <summary>
	/// Guards ShowResult so that only one pass runs at a time, even though Update starts a new one
	/// every frame.
	/// </summary>
	bool state_ = true;
	/// <summary>
	/// Page index shared by every instance. 0 is the bar page, 1 to 5 are the categories, 6 is the
	/// total score and 7 is the statistics page.
	/// </summary>
	[System.NonSerialized]
	static int k = 0;

	/// <summary>
	/// Indices 0 to 4 hold the per-category targets and index 5 holds their sum. Index k - 1
	/// therefore scales the line chart for pages 1 to 6.
	/// </summary>
	int[] catTargetedScores = new int[6];
	/// <summary>
	/// Start positions of the line chart points "1" to "10". ResetChart restores them.
	/// </summary>
	Vector3[] chartByCatPointsPos = new Vector3[10];
	int[] lvlsTargetedScore;

	/// <summary>
	/// Index 0 is the bar page, 1 the line chart and 2 the statistics page.
	/// </summary>
	public Transform[] charts;
	/// <summary>
	/// Display names, indexed in the same way as the main menu's levelsNames.
	/// </summary>
	public string[] levelsNamesAr;

	public void Awake()
	{
		// Every scene load starts on the bar page, even though k is static.
		k = 0;
	}

	public IEnumerator Start()
	{
		SPlayerPrefs.Init();

		lvlsTargetedScore = GameObject.Find("CompleteTest_Don'tForgetToUpdateIt!!!").GetComponent<SB_MainMenuButtons>().lvlsTargetedScore;

		for(var i=0; i<lvlsTargetedScore.Length; i++)
		{
			// Targets above 1000 are counted as 0.
			var targetedScore = (lvlsTargetedScore[i] <= 1000? lvlsTargetedScore[i] : 0);
			// Levels cycle through the categories by i % 5. Each new value is averaged with the
			// running value, so 100, 200, 300 give 150 and then 225, not 200. A running value of 0
			// is replaced rather than averaged.
			catTargetedScores[i%5] =  (catTargetedScores[i%5] == 0? targetedScore : (catTargetedScores[i%5] + targetedScore) / 2);	// avg score for each category
		}

		var catTargetedScoresSum = 0;
		// Sums only the five category entries, which excludes index 5.
		for(var i=0; i<catTargetedScores.Length - 1; i++)
			catTargetedScoresSum += catTargetedScores[i];
		catTargetedScores[5] = catTargetedScoresSum;


		for(var i=0; i<chartByCatPointsPos.Length; i++)
			chartByCatPointsPos[i] = charts[1].Find(((i+1)) + "").position;		// chart 1



		columnsStartPosY = lvlsColumns[0].position.y;
		totalScoreTxt = GameObject.Find("Chart_AllTime/TotalScore").GetComponent<TextMesh>();

		// Scores are read only after a one-second delay, so the bars stay still until then.
		yield return new WaitForSeconds(1);

		if(name == "BrainCharts")
			showResult = true;

		var categories = new[] {"Logic", "Visual", "Focus", "Math", "Memory"};

		for(var i=0; i<categories.Length; i++)
			categoriesScore[i] = SPlayerPrefs.GetInt("Score_AllTime_" + categories[i]);

		SharpBrain_DB.OpenDB("SharpBrain.db");
	}

	public IEnumerator OnMouseDown()
	{
		// Shows a gray flash for 0.1 s as click feedback.
		GetComponent<SpriteRenderer>().color = Color.gray;
		yield return new WaitForSeconds(0.1f);

		GetComponent<SpriteRenderer>().color = Color.white;


		// Only leaving page 0 or returning to it swaps the visible chart object and restarts the
		// doctor's messages. Every other click just moves k.
		if(name == "NextChart")
			if(k == 0)
			{
				charts[k].gameObject.SetActive(false);
				charts[++k].gameObject.SetActive(true);

				GameObject.Find("PrevChart").GetComponent<Collider2D>().enabled = true;
				GameObject.Find("PrevChart").GetComponent<SpriteRenderer>().enabled = true;

				GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().SetK(0);	// to reset/initialize page/messages
				StartCoroutine(GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().OnMouseDown());
			}
			else
				k++;

		else if(name == "PrevChart")
			if(k == 1)
			{
				charts[k].gameObject.SetActive(false);
				charts[--k].gameObject.SetActive(true);

				GameObject.Find("PrevChart").GetComponent<Collider2D>().enabled = false;
				GameObject.Find("PrevChart").GetComponent<SpriteRenderer>().enabled = false;

				// Setting the message index to the message count puts the doctor's bubble past its
				// last message.
				GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().SetK(GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().messages.Length);	// to reset/initialize page/messages
				StartCoroutine( GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().OnMouseDown() );
			}
			else
				k--;


		// Clears the previous line before a new category is drawn.
		yield return StartCoroutine( ResetChart("ByCategory") );


		switch(k)
		{
			case 1: StartCoroutine(DrawLast10TimesChart("Logic", "المنطق", Color.blue, Color.cyan, k)); break;
			case 2: StartCoroutine(DrawLast10TimesChart("Visual", "الرؤية", new Color(13f/255, 41f/255, 13f/255, 1), new Color(70f/255, 255f/255, 0, 1), k)); break;
			case 3: StartCoroutine(DrawLast10TimesChart("Focus", "التركيز", new Color(112f/255, 0, 171f/255, 1), new Color(45f/255, 0, 33f/255, 1), k)); break;
			case 4: StartCoroutine(DrawLast10TimesChart("Math", "الرياضيات", new Color(255f/255, 45f/255, 45f/255, 1), new Color(86f/255, 0, 0f, 1), k)); break;
			case 5:
					if(name == "PrevChart")
					{
						GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().SetK(0);
						StartCoroutine( GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().OnMouseDown() );
					}

					StartCoroutine(DrawLast10TimesChart("Memory", "الذاكرة", new Color(116f/255, 41f/255, 0, 1), new Color(255f/255, 118f/255, 0, 1), k));
					break;
			case 6:
					if(name == "PrevChart")
					{
						// Coming back from the statistics page, this restores the Next button and
						// the line chart.
						GameObject.Find("NextChart").GetComponent<Collider2D>().enabled = true;
						GameObject.Find("NextChart").GetComponent<SpriteRenderer>().enabled = true;

						GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().SetK(1);
						charts[1].gameObject.SetActive(true);
						charts[2].gameObject.SetActive(false);

					}
					StartCoroutine( GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().OnMouseDown() );

					StartCoroutine(DrawLast10TimesChart("TotalScore", "مجموع النقاط", Color.black, Color.gray, k));
					break;
			case 7:
					// Page 7 gathers all statistics from saved preferences each time it is opened.
					var levelsNames = GameObject.Find("CompleteTest_Don'tForgetToUpdateIt!!!").GetComponent<SB_MainMenuButtons>().levelsNames;


					var timePlayed = 0;		// Accumulate time played in each game
					var mostPlayedGame = ".";
					var maxTimePlayed = 0;	// To find the most played game
					var timePlayedByCat = new int[5];

					for(var i=0; i<levelsNames.Length; i++)
					{
						var t = SPlayerPrefs.GetInt("SB_TimePlayed_" + levelsNames[i]);

						timePlayed += t;

						// Levels are grouped in fours per category. Any level past index 19 counts
						// toward the total time but toward no category.
						if(i >= 0 && i <= 3) timePlayedByCat[0] = timePlayedByCat[0] + t;
						else if(i >= 4 && i <= 7) timePlayedByCat[1] = timePlayedByCat[1] + t;
						else if(i >= 8 && i <= 11) timePlayedByCat[2] = timePlayedByCat[2] + t;
						else if(i >= 12 && i <= 15) timePlayedByCat[3] = timePlayedByCat[3] + t;
						else if(i >= 16 && i <= 19) timePlayedByCat[4] = timePlayedByCat[4] + t;

						// A strict comparison keeps the first game on ties. The result stays "."
						// if nothing has been played.
						if(maxTimePlayed < t)
						{
							maxTimePlayed = t;
							mostPlayedGame = levelsNamesAr[i];
						}
					}


					// For example, 3725 s gives h 1, m 2, s 5, shown as "01:02:05". Hours of three
					// or more digits are shown in full.
					var h = (timePlayed / 3600);// if h <= 9 "09" else h
					var m = (timePlayed % 3600) / 60;
					var s = (timePlayed % 3600) % 60;

					charts[2].Find("TimePlayed").GetComponent<TextMesh>().text = ((h + "").Length <= 1? "0"+h : h + "") + ":" + ((m + "").Length <= 1? "0"+m : m + "") + ":" + ((s + "").Length <= 1? "0"+s : s + "");



					var gamesUnlocked = 0;

					// Needs lvlsTargetedScore to have at least as many entries as levelsNames.
					// Empty level names are skipped.
					for(var i=0; i<levelsNames.Length; i++)
						if(!string.IsNullOrEmpty(levelsNames[i]) &&  SPlayerPrefs.GetInt(levelsNames[i]) >= lvlsTargetedScore[i] )
							gamesUnlocked++;


					charts[2].Find("GamesUnlocked").GetComponent<TextMesh>().text = gamesUnlocked + "";


					// Integer percentage, truncated. For example, 7 correct and 3 wrong answers
					// give "%70".
					if(SPlayerPrefs.GetInt("SB_CorrectAnswers") + SPlayerPrefs.GetInt("SB_WrongAnswers") > 0)
						charts[2].Find("CorrectAnswerRatio").GetComponent<TextMesh>().text = "%"+ SPlayerPrefs.GetInt("SB_CorrectAnswers") * 100 / (SPlayerPrefs.GetInt("SB_CorrectAnswers") + SPlayerPrefs.GetInt("SB_WrongAnswers"));
					else
						charts[2].Find("CorrectAnswerRatio").GetComponent<TextMesh>().text = ".";


					if(SPlayerPrefs.GetInt("SB_CorrectAnswers") > 0) // avoid dividing by zero
						charts[2].Find("FastAnswerRatio").GetComponent<TextMesh>().text = "%"+ SPlayerPrefs.GetInt("SB_FastAnswers") * 100 / SPlayerPrefs.GetInt("SB_CorrectAnswers");
					else
						charts[2].Find("FastAnswerRatio").GetComponent<TextMesh>().text = ".";



					var mostPlayedCat = ".";
					var timePlayedByCat_max = 0;

					// Ties keep the lower category. The result stays "." when every category has
					// zero time.
					for(var i=0; i<timePlayedByCat.Length; i++)
					if(timePlayedByCat[i] > timePlayedByCat_max)
					{
							timePlayedByCat_max = timePlayedByCat[i];

							 switch (i)
							 {
								case 0: mostPlayedCat = "المنطق";
									break;
								case 1: mostPlayedCat = "الرؤية";
									break;
								case 2: mostPlayedCat = "التركيز";
									break;
								case 3: mostPlayedCat = "الرياضيات";
									break;
								case 4: mostPlayedCat = "الذاكرة";
									break;
							}

					}

					charts[2].Find("MostPlayedCategory").GetComponent<TextMesh>().text = ArabicSupport.ArabicFixer.Fix(mostPlayedCat, false, false);
					charts[2].Find("MostPlayedGame").GetComponent<TextMesh>().text = ArabicSupport.ArabicFixer.Fix(mostPlayedGame, false, false);


					charts[1].gameObject.SetActive(false);
					charts[2].gameObject.SetActive(true);

					GameObject.Find("NextChart").GetComponent<Collider2D>().enabled = false;
					GameObject.Find("NextChart").GetComponent<SpriteRenderer>().enabled = false;

					GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().SetK(2);
					StartCoroutine( GameObject.Find("Doctor/SpeachBubble1").GetComponent<TextWriter>().OnMouseDown() );

					break;
		}
	}


	/// <summary>
	/// _k holds the page this drawing belongs to. Comparing it with k lets a newer page click stop
	/// this drawing.
	/// </summary>
	public IEnumerator DrawLast10TimesChart(string cat, string catTxt, Color color1, Color color2, int _k)
	{
		charts[1].Find("Category").GetComponent<TextMesh>().text = ArabicSupport.ArabicFixer.Fix(catTxt, false, false);

		var scores = SharpBrain_DB.GetLast10TimesScore(cat);	//Category|Time|TestScore|CorrectAnswers|WrongAnswers|PlayerAnswers

		if(scores==null)	yield break;	// Start as Coroutine to wait for the query results

		// Segment i runs from point i to point i + 1. Points beyond the number of stored scores
		// stay reset.
		for(var i=0; i<scores.Length && _k == k; i++)
		{
			var lr=charts[1].Find(i + "").GetComponent<LineRenderer>();
			lr.SetColors((i%2==0? color2 : color1), (i%2==0? color1 : color2));
			lr.SetPosition(0, charts[1].Find(i + "").position);

			// A score of 0 maps to columnsStartPosY, and a score of 1.5 times the target maps to
			// 1.1, capped at 1.6. For example, with a start of -1 and a target of 200, the divisor
			// is 300, so a score of 150 gives 150 × 2.1 / 300 - 1 = 0.05.
			var yPos = Mathf.Min(1.6f, (scores[i]) * (1.1f - columnsStartPosY)/ (catTargetedScores[k - 1] + catTargetedScores[k - 1]/2) + columnsStartPosY);
			var pos = new Vector3(charts[1].Find((i + 1) + "").position.x, yPos, 0);	//+0.2 is done on the y-axis when it is assigned to the score text to avoid exceeding the chart boundry if the column is highest


			// Starting the end point on the previous point makes each segment grow out of the last
			// one.
			charts[1].Find((i + 1) + "").position = charts[1].Find(i + "").position;

			// Moves at 10 units per second in 0.02 s steps. A step never goes past the target, so the
			// point can't overshoot back and forth, and the snap after the loop closes the remaining gap.
			while(Vector3.Distance(pos, charts[1].Find((i + 1) + "").position) > 0.1f)	//Animation
			{
				charts[1].Find((i + 1) + "").position += (pos - charts[1].Find((i + 1) + "").position).normalized * Mathf.Min(Time.deltaTime * 10, Vector3.Distance(pos, charts[1].Find((i + 1) + "").position));

				// Subtracting Vector3.forward moves the end point one unit along negative z.
				lr.SetPosition(1, charts[1].Find((i + 1) + "").position -Vector3.forward);	//similar to (charts[1].Find(i + "").position + charts[1].Find((i + 1) + "").position) / 2

    			yield return new WaitForSeconds(0.02f);

				if(_k != k)		yield break;	// To stop the subroutine if the player clicks the next or previous button before the animation is complete

			}

			charts[1].Find((i + 1) + "").position = pos;	// To ensure reaching the exact position in case of time < 0.2

			lr.SetPosition(1, charts[1].Find((i + 1) + "").position - Vector3.forward);	//similar to (charts[1].Find(i + "").position + charts[1].Find((i + 1) + "").position) / 2


			charts[1].Find("Score_" + (i + 1)).GetComponent<TextMesh>().text = scores[i] + "";

			// Places the score label 0.2 above its point.
			var yPos_ = yPos+0.2f;	//Move the score's text at the end of each column
			var scorePos = charts[1].Find("Score_" + (i + 1)).position;
			scorePos.y = yPos_;
			charts[1].Find("Score_" + (i + 1)).position = scorePos;
			var pointPos = charts[1].Find("Point_" + (i + 1)).position;
			pointPos.y = yPos;
			charts[1].Find("Point_" + (i + 1)).position = pointPos;

			charts[1].Find("Point_" + (i + 1)).GetComponent<SpriteRenderer>().enabled = true;

		}
	}


	public IEnumerator ResetChart(string chartType)
	{
		// Any other chart type only waits for the end of the frame.
		if(chartType == "ByCategory")
		{
			charts[1].Find("Category").GetComponent<TextMesh>().text = "";

			// Clears all ten segments, however many scores were drawn before.
			for(var i=0; i<10; i++)
			{
				var lr=charts[1].Find(i + "").GetComponent<LineRenderer>();
				lr.SetPosition(0, Vector3.zero);
				lr.SetPosition(1, Vector3.zero);

				charts[1].Find((i + 1) + "").position = chartByCatPointsPos[i];
				charts[1].Find("Score_" + (i + 1)).GetComponent<TextMesh>().text = "";

				charts[1].Find("Point_" + (i + 1)).GetComponent<SpriteRenderer>().enabled = false;
			}
		}


		// The reset takes effect before the next chart starts drawing.
		yield return new WaitForEndOfFrame();
	}


	public void Update()
	{
		StartCoroutine( ShowResult() );
	}

	public IEnumerator ShowResult()
	{
		if(showResult && state_)
		{
			state_ = false;

		    // Needs lvlsScore_ and lvlsColumns to have at least as many entries as lvlsScoreTxt,
		    // and no more than five, to match categoriesScore.
		    for(i=0; i<lvlsScoreTxt.Length; i++)
		    {
				if(lvlsScore_[i] < categoriesScore[i])
				{
					lvlsScore_[i]++;

						var localScalePos = lvlsColumns[i].localScale;
						// Each point adds 0.028 to the bar height. A score of 49 gives 1.372, and
						// a score of 50 gives 1.4, which the cap below cuts to 1.38.
						localScalePos.y = lvlsScore_[i] * 0.028f;
						lvlsColumns[i].localScale = localScalePos;

						var pos = lvlsScoreTxt[i].position;
						// The label rises 0.073 per point, starting 0.2 above the bar base. A
						// score of 10 puts it 0.93 above columnsStartPosY.
						pos.y = columnsStartPosY + lvlsScore_[i] * 0.073f + 0.2f;
						lvlsScoreTxt[i].position = pos;

					lvlsScoreTxt[i].GetComponent<TextMesh>().text = lvlsScore_[i] + "";

					// Counts every increment, so the total grows alongside the bars.
					totalScore++;

					StartCoroutine( PlaySound() );
				}


		        var columnScale = lvlsColumns[i].localScale;
		        columnScale.y = Mathf.Min(lvlsColumns[i].localScale.y, 1.38f);	//When the chart increases, its maximal height should not exceed 1.38
		        lvlsColumns[i].localScale = columnScale;
		        var scoreTxtPos = lvlsScoreTxt[i].position;
		        scoreTxtPos.y = Mathf.Min(lvlsScoreTxt[i].position.y, 1.64f);	//When the score position increases, it should not exceed 1.64
		        lvlsScoreTxt[i].position = scoreTxtPos;

		        totalScoreTxt.text = totalScore + "";

			    // While another page is open, the bar animation pauses here and keeps state_
			    // false.
			    while(k > 0)
			    	yield return null;	// Don't continue if the user navigates to another page
			}

		    // The short wait sets the growth rate at about one point per bar every 0.03 s.
		    yield return new WaitForSeconds(0.03f);

			state_ = true;
	    }
	}


	public IEnumerator PlaySound()
	{
		if(state)
		{
			state = false;

			// Plays through the main camera's AudioSource. That component must exist.
			Camera.main.GetComponent<AudioSource>().PlayOneShot(growUpSnd);

			// Growth sounds can repeat at most once every 0.04 s. Calls that arrive in between are
			// dropped.
			yield return new WaitForSeconds(0.04f);

			state = true;
		}
	}

}

/*
 * Keeps one object alive across scenes that runs a per-level countdown, keeps the score for each
 * level index, plays answer sounds, and stores answer counts and play time in SPlayerPrefs. Level
 * names, target scores and increments are copied from the menu's CompleteTest button when that
 * button exists. SetTimer starts the countdown and picks the scene's increment. Update then counts
 * down and calls LevelCompleted at zero, which shows GameCompleted. Training mode turns timing off
 * and uses a zero increment. The static LoadScene plays the loading animation and then loads a
 * scene asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;


[Serializable]
public class PLevels : MonoBehaviour
{
	public Array pLevels = new Array();
	public Array targetedLvlsScore = new Array();
	public int levelsTiming;
	public int currentLevel;
	public int[] lvlsScore;
	public AudioClip timeOut;
	public AudioClip correctAnswer;
	public AudioClip[] wrongAnswer;
	public AudioClip dockCorrectSnd;
	[NonSerialized]
	public static bool training;
	private TextMesh time;
	private int t;
	private SpriteRenderer bg;
	private bool state;
	private bool timing;
	private float lvlStarTime;
	private int lvlScoreInc;
	private string[] levelsNames;
	private int[] lvlsTargetedScore;
	private int[] lvlsScoreInc;
	private int i;
	private bool state2 = true;
	private Vector3 startPos;
	[HideInInspector]
	public bool cameFromTrainingMain;
	private float startTime;
	private bool tutorialMode;
	void Awake()
	{
		SPlayerPrefs.Init();
		// Keeps this object, and with it the score array and timer, when scenes change.
		DontDestroyOnLoad(gameObject);
		time = (TextMesh)transform.Find("Time").GetComponent(typeof(TextMesh));
		bg = (SpriteRenderer)transform.Find("BG").GetComponent(typeof(SpriteRenderer));
		if (GameObject.Find("Buttons/CompleteTest"))
		{
			levelsNames = ((SB_MainMenuButtons)GameObject.Find("Buttons/CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).levelsNames;
			lvlsTargetedScore = ((SB_MainMenuButtons)GameObject.Find("Buttons/CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).lvlsTargetedScore;
			lvlsScoreInc = ((SB_MainMenuButtons)GameObject.Find("Buttons/CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).lvlsScoreInc;
		}
		startPos = transform.position;
	}

	void Start()
	{
		for (int j = 0; j < lvlsTargetedScore.Length; j++)
		{
			// Seeds a target only when none is stored yet, so values already saved are kept.
			if (!SPlayerPrefs.HasKey("targetedScore_lvl_" + levelsNames[j])) SPlayerPrefs.SetInt("targetedScore_lvl_" + levelsNames[j], lvlsTargetedScore[j]);
		}
	}

	void Update()
	{
		if (timing)
		{
			if (t > 0)
			{
				// Gives the remaining whole seconds. With a 60-second level started at 10.0, a
				// Time.time of 45.3 gives 10 + 60 + 1 - 45.3 = 25.7, which shows as 25.
				t = (int)(lvlStarTime + levelsTiming + 1 - Time.time);
				time.text = t + string.Empty;
				// Runs every frame in the last ten seconds, but the state2 flag in TimeOut lets
				// only one pulse play at a time.
				if (t <= 10) StartCoroutine(TimeOut());
			}
			else
			{
				// Clearing timing first stops Update from reaching LevelCompleted again on later
				// frames.
				timing = false;
				LevelCompleted();
			}
		}
	}

	public virtual void SetTimer()
	{
		// The GameObject converts to true only when the tutorial object is found. In tutorial mode
		// startTime is left as it was.
		tutorialMode = GameObject.Find("Tutorials/TheTuto");
		if (!tutorialMode) startTime = Time.time;
		if (!training)
		{
			lvlStarTime = Time.time;
			// Only needs to be positive so that Update takes the countdown branch. Update
			// recomputes it on the next frame.
			t = (int)(Time.time + levelsTiming);
			time.GetComponent<Renderer>().enabled = true;
			bg.enabled = true;
			timing = true;
			state = true;
			i = 0;
			// The last matching name wins. When no name matches, lvlScoreInc keeps its previous
			// value.
			for (; i < lvlsScoreInc.Length; i++)
			{
				if (levelsNames[i] == Application.loadedLevelName) lvlScoreInc = lvlsScoreInc[i];
			}
		}
		else
		{
			lvlScoreInc = 0;
			timing = false;
		}
	}

	public virtual void SetTimerPos(string pos)
	{
		switch (pos)
		{
		case "BottomLeft":
			transform.position = new Vector3(0.46f, -6.78f, -4f);
			break;
		}
	}

	public virtual void LevelCompleted()
	{
		if (state)
		{
			state = false;
			SaveTimePlayed();
			time.GetComponent<Renderer>().enabled = false;
			bg.enabled = false;
			GameObject.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = true;
			StartCoroutine(((GameCompleted)GameObject.FindGameObjectWithTag("GameCompleted").GetComponent(typeof(GameCompleted))).Show());
			transform.position = startPos;
		}
	}

	public virtual void SaveTimePlayed()
	{
		// Adds the whole seconds since startTime to the stored total for the current scene, then
		// counts from now, so time already saved is not added again.
		SPlayerPrefs.SetInt("SB_TimePlayed_" + Application.loadedLevelName, (int)(SPlayerPrefs.GetInt("SB_TimePlayed_" + Application.loadedLevelName) + Time.time - startTime));
		startTime = Time.time;
	}

	public virtual IEnumerator UpdateScore(string answer)
	{
		// Answers are ignored after time runs out or before SetTimer, unless training.
		if (!timing && !training) yield break;
		float wait = 0.33f;
		int scoreInc = lvlScoreInc;
		// "Correct_N" gives a custom increment N outside training; in training the base increment
		// is kept. A "|noWait" tag after N still applies.
		if (answer.Contains("Correct_"))
		{
			// For example, "Correct_3|noWait" gives the text "3|noWait" after the first
			// underscore, so 3 becomes the increment. The answer becomes "Correct|noWait", and the
			// noWait tag is stripped below.
			if (!training) scoreInc = int.Parse(answer.Substring(answer.IndexOf("_") + 1).Split('|')[0]);
			answer = "Correct" + (answer.Contains("|noWait") ? "|noWait" : string.Empty);
		}
		if (answer.Contains("|noWait"))
		{
			wait = 0;
			answer = answer.Substring(0, answer.IndexOf("|noWait"));
		}
		if (answer == "Correct")
		{
			// Uses scoreInc, which may be the custom increment. The wrong-answer branch uses
			// lvlScoreInc.
			lvlsScore[currentLevel] = lvlsScore[currentLevel] + scoreInc;
			yield return new WaitForSeconds(wait);
			Camera.main.GetComponent<AudioSource>().PlayOneShot(correctAnswer);
			if (!tutorialMode) SPlayerPrefs.SetInt("SB_CorrectAnswers", SPlayerPrefs.GetInt("SB_CorrectAnswers") + 1);
		}
		else
		{
			// A wrong answer subtracts two less than the increment (nothing when that is below 0),
			// with a floor of 0. With an increment of 5, a score of 2 drops to 0.
			lvlsScore[currentLevel] = lvlsScore[currentLevel] - Mathf.Max(lvlScoreInc - 2, 0);
			lvlsScore[currentLevel] = Mathf.Max(lvlsScore[currentLevel], 0);
			yield return new WaitForSeconds(wait);
			// The int overload of Random.Range excludes its upper bound, so any clip in the array
			// can play.
			Camera.main.GetComponent<AudioSource>().PlayOneShot(wrongAnswer[UnityEngine.Random.Range(0, wrongAnswer.Length)]);
			if (!tutorialMode) SPlayerPrefs.SetInt("SB_WrongAnswers", SPlayerPrefs.GetInt("SB_WrongAnswers") + 1);
		}
	}

	public virtual void ResetScore()
	{
		lvlsScore[currentLevel] = 0;
	}

	public virtual void SetTrainingTrue()
	{
		training = true;
		time.GetComponent<Renderer>().enabled = bg.enabled = timing = false;
	}

	public virtual string[] GetLevelsNames()
	{
		return levelsNames;
	}

	public virtual IEnumerator SaveScore()
	{
		// The score is stored under the scene's own name as the key.
		SPlayerPrefs.SetInt(Application.loadedLevelName, lvlsScore[currentLevel]);
		yield return new WaitForSeconds(0);
	}

	public virtual IEnumerator TimeOut()
	{
		if (state2)
		{
			state2 = false;
			Camera.main.GetComponent<AudioSource>().PlayOneShot(timeOut);
			yield return new WaitForSeconds(0.15f);
			time.fontSize = 70;
			yield return new WaitForSeconds(0.65f);
			time.fontSize = 50;
			yield return new WaitForSeconds(0.2f);
			state2 = true;
		}
	}

	public virtual void PlayDockCorrectSnd()
	{
		Camera.main.GetComponent<AudioSource>().PlayOneShot(dockCorrectSnd);
	}

	public virtual int GetTargetedScoreForLevel(string lvl)
	{
		int j = 0;
		for (; j < lvlsTargetedScore.Length; j++)
		{
			if (levelsNames[j] == lvl) return lvlsTargetedScore[j];
		}
		// Returns -1 when no level has that name.
		return -1;
	}

	public virtual void OnApplicationQuit()
	{
		// Saves only when a start time has been recorded.
		if (startTime > 0) SaveTimePlayed();
	}

	public static IEnumerator LoadScene(string scene)
	{
		((Animator)GameObject.Find("Loading").GetComponent(typeof(Animator))).SetInteger("Show", 1);
		float animDuration = 0;
		// The delay before loading depends on which child the Loading object has.
		if (GameObject.Find("Loading").transform.Find("Border")) animDuration = 0.38866666f; else if (GameObject.Find("Loading").transform.Find("Parts/Part4")) animDuration = 0.6666667f; else if (GameObject.Find("Loading").transform.Find("Parts")) animDuration = 0.667f;
		yield return new WaitForSeconds(animDuration);
		AsyncOperation asyn = Application.LoadLevelAsync(scene);
		while (!asyn.isDone)
		{
			((TextMesh)GameObject.Find("Loading/Text").GetComponent(typeof(TextMesh))).text = asyn.progress >= 0.5f ? "%100" : "%" + Mathf.RoundToInt(asyn.progress * 100);
			yield return new WaitForSeconds(0.001f);
		}
	}

}

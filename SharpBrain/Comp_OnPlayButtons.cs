/*
 * Handles the shared in-game buttons, using the GameObject's name as both the action to run and
 * its toggle state: a click swaps the sprite and renames the object, so the next click takes the
 * opposite branch. Start brings the sound and music buttons in line with the SoundState and
 * MusicState preferences, where 0 means muted, and prepares the level-cleared screen. Clicks pause
 * and resume through Time.timeScale and a PlayingBlocker collider, store audio choices, and choose
 * which scene to load from the current scene name.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

public class Comp_OnPlayButtons : MonoBehaviour
{
	public Sprite play;
	public Sprite pause;
	public Sprite soundOn;
	public Sprite soundOff;
	public Sprite musicOn;
	public Sprite musicOff;
	public AudioClip click;
	public AudioClip newLevel;
	private AudioSource musicSound;
	private int lvlNum;
	/// <summary>
	/// Looked up in Awake only in the Kids_Drawing or Kids_Paint scene and left null elsewhere;
	/// ShowInstructions uses them only under the same scene checks.
	/// </summary>
	private GameObject drawing_instructions;
	private GameObject paint_direct_inst;
	private GameObject paint_free_inst;

	public virtual void Awake()
	{
		if (Application.loadedLevelName == "Kids_Drawing")
		{
			this.drawing_instructions = GameObject.Find("Instructions");
		}
		else if (Application.loadedLevelName == "Kids_Paint")
		{
			this.paint_direct_inst = GameObject.Find("Instructions_Direct");
			this.paint_free_inst = GameObject.Find("Instructions_Free");
		}
	}

	public virtual void Start()
	{
		SPlayerPrefs.Init();
		// Music comes from Music_Sound when it exists, otherwise from MusicBG; one of them must
		// exist or this line throws.
		if (GameObject.Find("Music_Sound"))
		{
			this.musicSound = GameObject.Find("Music_Sound").GetComponent<AudioSource>();
		}
		else
		{
			this.musicSound = GameObject.Find("MusicBG").GetComponent<AudioSource>();
		}
		// A sound or music button may start under either name; this renames it to match the stored
		// state.
		if (this.name == "SoundOn" || this.name == "SoundOff")
		{
			if (SPlayerPrefs.GetInt("SoundState") == 0)
			{
				Camera.main.GetComponent<AudioSource>().mute = true;
				if (Application.loadedLevelName == "Letters_Writing")
				{
					GameObject.Find("Main").GetComponent<AudioSource>().mute = true;
				}
				((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.soundOff;
				this.name = "SoundOff";
			}
			else
			{
				Camera.main.GetComponent<AudioSource>().mute = false;
				if (Application.loadedLevelName == "Letters_Writing")
				{
					GameObject.Find("Main").GetComponent<AudioSource>().mute = false;
				}
				((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.soundOn;
				this.name = "SoundOn";
			}
		}
		if (this.name == "MusicOn" || this.name == "MusicOff")
		{
			if (SPlayerPrefs.GetInt("MusicState") == 0)
			{
				this.musicSound.mute = true;
				((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.musicOff;
				this.name = "MusicOff";
			}
			else
			{
				this.musicSound.mute = false;
				((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.musicOn;
				this.name = "MusicOn";
			}
		}
		if (this.name == "LevelCleared")
		{
			Screen.orientation = ScreenOrientation.Portrait;
			string text = Application.loadedLevelName;
			// The level number is the trailing digits of the scene name: a 10-character name such
			// as OTD_Level7 gives 7, an 11-character one such as OTD_Level12 gives 12; any other
			// length leaves lvlNum at 0.
			if (text.Length == 10)
			{
				this.lvlNum = UnityBuiltins.parseInt(text.Remove(0, text.Length - 1));
			}
			else if (text.Length == 11)
			{
				this.lvlNum = UnityBuiltins.parseInt(text.Remove(0, text.Length - 2));
			}
			Camera.main.GetComponent<AudioSource>().PlayOneShot(this.newLevel);
			// -1 is SleepTimeout.NeverSleep, so the screen stays on.
			Screen.sleepTimeout = -1;
			// Keeps only the highest level number reached.
			if (this.lvlNum > SPlayerPrefs.GetInt("OTD_MaxLevel"))
			{
				SPlayerPrefs.SetInt("OTD_MaxLevel", this.lvlNum);
			}
			((TextMesh)GameObject.Find("BG").transform.Find("LvlNumGUI/Num").GetComponent(typeof(TextMesh))).text = this.lvlNum + string.Empty;
		}
	}

	public virtual void OnMouseDown()
	{
		string buttonName = this.name;
		if (buttonName == "Pause")
		{
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.play;
			this.name = "Play";
			// Freezing timeScale halts time-based play, and the blocker collider is enabled so
			// taps do not reach the game underneath.
			Time.timeScale = 0f;
			this.transform.root.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = true;
		}
		else if (buttonName == "Play")
		{
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.pause;
			this.name = "Pause";
			Time.timeScale = 1f;
			this.transform.root.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
		}
		else if (buttonName == "SoundOn")
		{
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.soundOff;
			this.name = "SoundOff";
			// The click plays before muting so it is still heard; the SoundOff branch unmutes
			// first for the same reason.
			Camera.main.GetComponent<AudioSource>().PlayOneShot(this.click);
			Camera.main.GetComponent<AudioSource>().mute = true;
			if (Application.loadedLevelName == "Letters_Writing")
			{
				GameObject.Find("Main").GetComponent<AudioSource>().mute = true;
			}
			SPlayerPrefs.SetInt("SoundState", 0);
		}
		else if (buttonName == "SoundOff")
		{
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.soundOn;
			this.name = "SoundOn";
			Camera.main.GetComponent<AudioSource>().mute = false;
			if (Application.loadedLevelName == "Letters_Writing")
			{
				GameObject.Find("Main").GetComponent<AudioSource>().mute = false;
			}
			Camera.main.GetComponent<AudioSource>().PlayOneShot(this.click);
			SPlayerPrefs.SetInt("SoundState", 1);
		}
		else if (buttonName == "MusicOn")
		{
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.musicOff;
			this.name = "MusicOff";
			Camera.main.GetComponent<AudioSource>().PlayOneShot(this.click);
			this.musicSound.Pause();
			this.musicSound.mute = true;
			SPlayerPrefs.SetInt("MusicState", 0);
		}
		else if (buttonName == "MusicOff")
		{
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = this.musicOn;
			this.name = "MusicOn";
			this.musicSound.mute = false;
			this.musicSound.Play();
			Camera.main.GetComponent<AudioSource>().PlayOneShot(this.click);
			SPlayerPrefs.SetInt("MusicState", 1);
		}
		else if (buttonName == "GoToMain")
		{
			// timeScale is global and survives scene loads, so it is reset in case the game was
			// paused.
			Time.timeScale = 1f;
			if (GameObject.Find("pLevels") || Application.loadedLevelName == "BrainCharts")
			{
				// Play time is saved only in training and not from a chart scene.
				if (PLevels.training && !Application.loadedLevelName.Contains("Chart"))
				{
					((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SaveTimePlayed();
				}
				int i = 0;
				PLevels[] levels = (PLevels[])UnityEngine.Object.FindObjectsOfType(typeof(PLevels));
				int length = levels.Length;
				for (; i < length; i++)
				{
					UnityEngine.Object.Destroy(levels[i].gameObject);
				}
				SPlayerPrefs.SetInt("SharpBrain_ShowIntro", 0);
				this.StartCoroutine(PLevels.LoadScene("SharpBrain_Main"));
			}
			else if (Application.loadedLevelName == "Wordock_Demo")
			{
				this.StartCoroutine(PLevels.LoadScene("Wordock_Main"));
			}
			else if (Application.loadedLevelName.Contains("OTD"))
			{
				if (GameObject.Find("Music_Sound"))
				{
					UnityEngine.Object.Destroy(GameObject.Find("Music_Sound"));
				}
				this.StartCoroutine(PLevels.LoadScene("OTD_MainMenu"));
			}
			else if (Application.loadedLevelName.Contains("Competition") || Application.loadedLevelName.Contains("Letters"))
			{
				this.StartCoroutine(PLevels.LoadScene("Kids_Letters_Main"));
			}
			else
			{
				this.StartCoroutine(PLevels.LoadScene("Main"));
			}
		}
		else if (buttonName == "Restart")
		{
			Time.timeScale = 1f;
			// Restart and Ooops do the same thing: reset timeScale and reload the current scene.
			Application.LoadLevel(Application.loadedLevelName);
		}
		else if (buttonName == "Ooops")
		{
			Time.timeScale = 1f;
			Application.LoadLevel(Application.loadedLevelName);
		}
		else if (buttonName == "LevelCleared")
		{
			Time.timeScale = 1f;
			// Uses lvlNum parsed in Start; if parsing left it at 0, this loads OTD_Level1.
			Application.LoadLevel("OTD_Level" + (lvlNum + 1));
		}
		else if (buttonName == "GameRules")
		{
			Time.timeScale = 1f;
			if (GameObject.Find("pLevels"))
			{
				((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SaveTimePlayed();
			}
			// The key holds the current scene name, so each game keeps its own tutorial-shown
			// flag.
			SPlayerPrefs.SetInt("TutoShown_" + Application.loadedLevelName, 1);
			SPlayerPrefs.SetInt("TutoJustShown", 0);
			if (GameObject.Find("pLevels")) ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels))).ResetScore();
			this.StartCoroutine(PLevels.LoadScene(Application.loadedLevelName));
		}
		else if (buttonName == "ShowInstructions")
		{
			if (Application.loadedLevelName == "Kids_Drawing")
			{
				SPlayerPrefs.SetInt("Drawing_ShowInstNextTime", 1);
				// Sets the preference asking for the instructions next time too, then reruns their
				// Start coroutine directly.
				this.StartCoroutine(((Drawing_ShowInstructions)this.drawing_instructions.GetComponent(typeof(Drawing_ShowInstructions))).Start());
			}
			else if (Application.loadedLevelName == "Kids_Paint")
			{
				if (GameObject.Find("PaintingScene_Direct") || GameObject.Find("PaintingScene_Free"))
				{
					if (GameObject.Find("PaintingScene_Direct"))
					{
						SPlayerPrefs.SetInt("Paint_Direct_ShowInstNextTime", 1);
						this.StartCoroutine(((Drawing_ShowInstructions)this.paint_direct_inst.GetComponent(typeof(Drawing_ShowInstructions))).Start());
					}
					else
					{
						SPlayerPrefs.SetInt("Paint_Free_ShowInstNextTime", 1);
						this.StartCoroutine(((Drawing_ShowInstructions)this.paint_free_inst.GetComponent(typeof(Drawing_ShowInstructions))).Start());
					}
				}
			}
			((MenuSlider)this.transform.parent.Find("+").GetComponent(typeof(MenuSlider))).OnMouseDown();
		}
	}
}

/*
 * One script serves several in-game buttons, choosing behaviour by the object's name and renaming
 * the object to record toggle state. Start applies the saved SoundState to the Music_Sound source,
 * camera audio and icon; taps toggle pause through timeScale and a PlayingBlocker collider, toggle
 * and persist sound, go to the main menu, or restart the scene.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class OnPlayButtons : MonoBehaviour
{
	public Sprite play;
	public Sprite pause;
	public Sprite soundOn;
	public Sprite soundOff;
	public AudioClip click;
	private AudioSource musicSound;

	public void Start()
	{
		SPlayerPrefs.Init();
		musicSound = GameObject.Find("Music_Sound").GetComponent<AudioSource>();
		// Only sound buttons are set up here; SoundState 0 means muted, any other value unmuted.
		if (name == "SoundOn" || name == "SoundOff")
			if (SPlayerPrefs.GetInt("SoundState") == 0)
			{
				musicSound.mute = true;
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = soundOff;
				Camera.main.GetComponent<AudioSource>().mute = true;
				name = "SoundOff";
			}
			else
			{
				musicSound.mute = false;
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = soundOn;
				Camera.main.GetComponent<AudioSource>().mute = false;
				name = "SoundOn";
			}
	}

	public void OnMouseDown()
	{
		if (name == "Pause")
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = play;
			name = "Play";
			// A timeScale of 0 freezes scaled time; PlayingBlocker's collider is enabled only
			// while paused.
			Time.timeScale = 0;
			transform.root.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = true;
		}
		else if (name == "Play")
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = pause;
			name = "Pause";
			Time.timeScale = 1f;
			transform.root.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
		}
		else if (name == "SoundOn")
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = soundOff;
			name = "SoundOff";
			// The click plays before muting; disabling MusicSound stops its Update from starting a
			// new track once the source is paused.
			Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
			((MusicSound)musicSound.GetComponent(typeof(MusicSound))).enabled = false;
			musicSound.Pause();
			musicSound.mute = true;
			Camera.main.GetComponent<AudioSource>().mute = true;
			SPlayerPrefs.SetInt("SoundState", 0);
		}
		else if (name == "SoundOff")
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = soundOn;
			name = "SoundOn";
			musicSound.mute = false;
			musicSound.Play();
			((MusicSound)GameObject.Find("Music_Sound").GetComponent(typeof(MusicSound))).enabled = true;
			Camera.main.GetComponent<AudioSource>().mute = false;
			Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
			SPlayerPrefs.SetInt("SoundState", 1);
		}
		else if (name == "GoToMain") Application.LoadLevel("MainMenu");
		else if (name == "Restart")
		{
			// timeScale is global, so it is reset first or a paused game would reload frozen.
			Time.timeScale = 1f;
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}

/*
 * Drives the in-game pause/play, sound and main-menu buttons, using each button's GameObject name
 * as its current state. Start restores the saved sound setting from the SPlayerPrefs key
 * SoundState and renames the sound button to match it. OnMouseDown then switches on that name,
 * swaps the sprite and renames the object so the next click takes the opposite branch. It applies
 * each effect to Time.timeScale, the PlayingBlocker collider, the audio sources or the loaded
 * scene.
 */
using System;
using UnityEngine;

[Serializable]
public class OnPlayButtons_ : MonoBehaviour
{
    public Sprite play;
    public Sprite pause;
    public Sprite soundOn;
    public Sprite soundOff;
    public AudioClip click;
    
    /// <summary>
    /// Found on the Music_Sound object in Start, so OnMouseDown's sound cases depend on Start
    /// having run first.
    /// </summary>
    private AudioSource musicSound;

    public void Start() {

		SPlayerPrefs.Init();
        musicSound = GameObject.Find("Music_Sound").GetComponent<AudioSource>();
		// Handle sound state
        if(name == "SoundOn" || name == "SoundOff"){
            // A stored 0 means sound off; any other value, including the 1 written by OnMouseDown,
            // turns the sound on.
            if(SPlayerPrefs.GetInt("SoundState") == 0){
				musicSound.mute = true;
				GetComponent<SpriteRenderer>().sprite = soundOff;
				Camera.main.GetComponent<AudioSource>().mute = true;
                name = "SoundOff";
            }
            else{
				musicSound.mute = false;
				GetComponent<SpriteRenderer>().sprite = soundOn;
				Camera.main.GetComponent<AudioSource>().mute = false;
                name = "SoundOn";
            }
        }
        
    }

    // This function is called when clicked on it.
    public void OnMouseDown() {

        switch(name){
			
			// Pause the game
            case "Pause":
                GetComponent<SpriteRenderer>().sprite = play;
                name = "Play";
                // A zero time scale halts time-based updates such as WaitForSeconds, while the
                // enabled blocker collider under the root catches clicks so the board can't be
                // played during the pause.
                Time.timeScale = 0;
                transform.root.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = true;
                break;
        		
				// Play the game
            case "Play":
                GetComponent<SpriteRenderer>().sprite = pause;
                name = "Pause";
                Time.timeScale = 1;
                transform.root.Find("PlayingBlocker").GetComponent<Collider2D>().enabled = false;
                break;
            
			// Turn off the sound.
            case "SoundOn":
                GetComponent<SpriteRenderer>().sprite = soundOff;
                name = "SoundOff";
                Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
				// The MusicSound component is disabled before pausing, and re-enabled only after
				// Play in the SoundOff case.
				musicSound.GetComponent<MusicSound>().enabled = false;
				musicSound.Pause();             
				musicSound.mute = true;
				Camera.main.GetComponent<AudioSource>().mute = true;
				SPlayerPrefs.SetInt("SoundState", 0);
                break;
				
			// Turn on the sound.
            case "SoundOff":
                GetComponent<SpriteRenderer>().sprite = soundOn;
                name = "SoundOn";
				// Both sources are unmuted before PlayOneShot here, so the click plays on an
				// unmuted source.
				musicSound.mute = false;
                musicSound.Play();
                GameObject.Find("Music_Sound").GetComponent<MusicSound>().enabled = true;
                Camera.main.GetComponent<AudioSource>().mute = false;
                Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
				SPlayerPrefs.SetInt("SoundState", 1);
                break; 

			// Go to main menu.
            case "GoToMain":
                // pLevels is destroyed before the menu loads, and Loading is shown with its
                // collider on to take clicks during the load.
                Destroy(GameObject.Find("pLevels"));
                GameObject.Find("Loading").GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("Loading").GetComponent<Collider2D>().enabled = true;
                Application.LoadLevel("MainMenu");
                break;
			
        }

    }
    
}

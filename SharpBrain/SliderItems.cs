/*
 * Handles clicks on sprite buttons in a slide-out menu and picks the action by the GameObject's
 * name. The actions are showing or hiding the panel through an Animator integer, toggling music
 * and sound, loading the main menu, and pausing by changing the time scale. The sound setting is
 * stored in SPlayerPrefs under MusicState and SoundState. Start sets both keys to 1 when they are
 * missing and applies them to mute state and icon, and each click flips both keys together. The
 * renderer's current sprite, compared with the soundOn and play fields, is the toggle state.
 */
using UnityEngine;

[System.Serializable]
public class SliderItems : MonoBehaviour {
	
	public Sprite play ;
	public Sprite pause ;
	public Sprite soundOn ;
	public Sprite soundOff ;
	public AudioClip sliderShow;
	public AudioClip sliderHide;
	public AudioClip click;
	private AudioSource musicSound;

public void Start(){
	SPlayerPrefs.Init();
	// Uses an object named Music_Sound as the music source when one exists, otherwise MusicBG.
	if(GameObject.Find("Music_Sound"))
		musicSound =GameObject.Find("Music_Sound").GetComponent<AudioSource>() ;
	else
			musicSound =GameObject.Find("MusicBG").GetComponent<AudioSource>() ;
			
	// Only the Sound button restores the saved audio state; the other buttons skip this block.
	if(name=="Sound")
	{
		if (!SPlayerPrefs.HasKey("MusicState")) SPlayerPrefs.SetInt("MusicState", 1);
		if (!SPlayerPrefs.HasKey("SoundState")) SPlayerPrefs.SetInt("SoundState", 1);

		if( SPlayerPrefs.GetInt("MusicState")==0)
		{
			musicSound.mute=true;
			GetComponent<SpriteRenderer>().sprite = soundOff ;
			Camera.main.GetComponent<AudioSource>().mute=true;
		}
		else
		{
			musicSound.mute=false;
			GetComponent<SpriteRenderer>().sprite = soundOn ;
			Camera.main.GetComponent<AudioSource>().mute=false;
		}
	}
}


public void OnMouseDown () {
		
		switch(name)
		{
		
			case "Slider" :
				Camera.main.GetComponent<AudioSource>().PlayOneShot(sliderShow);
				GetComponent<Animator>().SetInteger("ShowHide",1);
				break;
				
			case "Sound" :
			
						// The displayed sprite gives the current state: soundOn means sound is on,
						// so this branch turns it off.
						if(GetComponent<SpriteRenderer>().sprite==soundOn)
						{
						
							Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
							
							// Scenes whose name contains SharpBrain use MusicSound_ on the music
							// object; elsewhere MusicSound is disabled only if that component is
							// present.
							if(Application.loadedLevelName.Contains("SharpBrain"))
								musicSound.GetComponent<MusicSound_>().enabled =false;
							else if(musicSound.GetComponent<MusicSound>())
								musicSound.GetComponent<MusicSound>().enabled =false;
								
							musicSound.GetComponent<AudioSource>().Pause();
							musicSound.GetComponent<AudioSource>().mute=true;
							Camera.main.GetComponent<AudioSource>().mute=true;
							GetComponent<SpriteRenderer>().sprite = soundOff ;
	
							SPlayerPrefs.SetInt("MusicState", 0);
	  						SPlayerPrefs.SetInt("SoundState", 0);
						}
						else
						{
							musicSound.GetComponent<AudioSource>().mute=false;
							musicSound.GetComponent<AudioSource>().Play();
							
							if(Application.loadedLevelName.Contains("SharpBrain"))
								musicSound.GetComponent<MusicSound_>().enabled =true;
							else if(musicSound.GetComponent<MusicSound>())
								musicSound.GetComponent<MusicSound>().enabled =true;
							
							// The camera source is unmuted before the click is played on it.
							Camera.main.GetComponent<AudioSource>().mute=false;
							Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
							GetComponent<SpriteRenderer>().sprite = soundOn ;
							
							SPlayerPrefs.SetInt("MusicState", 1);
	  						SPlayerPrefs.SetInt("SoundState", 1);
						}
						break;
			
			case "Slider_Hide":
				Camera.main.GetComponent<AudioSource>().PlayOneShot(sliderHide);
				// Unlike the Slider case, which drives its own Animator, this sets the Animator on
				// the hierarchy root.
				transform.root.GetComponent<Animator>().SetInteger("ShowHide",0);
				break;
				
				
			case "GoToMain":
				Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
				Application.LoadLevel("MainMenu");
				break;
				
			case "Play_Pause":
				Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
				// The play icon means the game is paused, so a click resumes at timeScale 1 and
				// shows pause; otherwise it freezes time at 0 and shows play.
				if(GetComponent<SpriteRenderer>().sprite==play)
				{
					GetComponent<SpriteRenderer>().sprite=pause;
					Time.timeScale=1;
				}
				else
				{
					GetComponent<SpriteRenderer>().sprite=play;
  					Time.timeScale=0;
				}
				break;

		}


}
}

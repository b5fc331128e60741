/*
 * Keeps one background-music player alive across scenes and shuffles tracks without repeats: when
 * the AudioSource stops, a random track not yet in playedMusic is chosen, recorded and played.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MusicSound : MonoBehaviour
{
	public AudioClip[] music;
	public AudioClip[] playedMusic;
	public AudioClip click;
	private bool state;
	private int i;
	private int k;
	private AudioClip currentMusic;

	public MusicSound()
	{
		state = true;
		k = -1;
	}

	public void Awake()
	{
		if (!Application.loadedLevelName.Contains("MainMenu")) UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public void Start()
	{
		// When another Music_Sound object is found, a copy outside MainMenu removes itself, while
		// in MainMenu the other one is destroyed.
		if ((bool)GameObject.Find("Music_Sound") && GameObject.Find("Music_Sound") != gameObject)
			if (!Application.loadedLevelName.Contains("MainMenu")) Destroy(gameObject); else Destroy(GameObject.Find("Music_Sound"));
	}

	public void Update()
	{
		if (!GetComponent<AudioSource>().isPlaying) GetNewMusic();
		// Follows the camera so the music stays at the listener's position.
		transform.position = Camera.main.transform.position;
	}

	public void GetNewMusic()
	{
		if (state)
		{
			state = false;
			// k is the last filled history slot; with 3 tracks, k = 2 means all have played, so
			// the history clears and k returns to -1.
			if (k >= this.music.Length - 1)
			{
				for (i = 0; i < playedMusic.Length; i++) playedMusic[i] = null;
				k = -1;
			}
			for (; ; )
			{
				currentMusic = music[UnityEngine.Random.Range(0, this.music.Length)];
				if (!RuntimeServices.op_Member(currentMusic, this.playedMusic)) 
				{ 
					break; 
				}
			}
			k++;
			playedMusic[k] = currentMusic;
			GetComponent<AudioSource>().clip = currentMusic;
			GetComponent<AudioSource>().Play();
			state = true;
		}
	}
}

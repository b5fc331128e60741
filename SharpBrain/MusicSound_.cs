/*
 * Plays the clips in `music` in random order with no repeats until every clip has played, then
 * starts a new round. Update picks the next clip whenever the AudioSource stops, and moves this
 * object to the main camera's position.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MusicSound_ : MonoBehaviour
{
	public AudioClip[] music;
	public AudioClip[] playedMusic;
	public AudioClip click;
	private bool state;
	private int i;
	/// <summary>
	/// Index of the last filled slot in `playedMusic`, where -1 means empty. With 3 clips, k
	/// reaches 2 after the third pick, so the fourth call clears the list.
	/// </summary>
	private int k;
	private AudioClip currentMusic;

	public MusicSound_()
	{
		state = true;
		k = -1;
	}

	public void Start()
	{
		// Unlike MusicSound, this copy never persists or replaces the existing player.
		if ((bool)GameObject.Find("Music_Sound") && GameObject.Find("Music_Sound") != gameObject)
			Destroy(gameObject);
	}

	public void Update()
	{
		if (!GetComponent<AudioSource>().isPlaying) GetNewMusic();
		transform.position = Camera.main.transform.position;
	}

	public void GetNewMusic()
	{
		if (state)
		{
			state = false;
			// Same no-repeat shuffle as MusicSound.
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
			// `playedMusic` needs at least as many slots as `music`, or this index runs past its
			// end.
			playedMusic[k] = currentMusic;
			GetComponent<AudioSource>().clip = currentMusic;
			// A disabled source gets the clip but stays silent.
			if (GetComponent<AudioSource>().enabled) GetComponent<AudioSource>().Play();
			state = true;
		}
	}
}

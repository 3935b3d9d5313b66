/*
 * Background-music singleton. Awake registers the instance and takes the AudioSource. Start
 * applies the saved BGM setting and starts playback. playBGM swaps in clips loaded from Resources
 * by name.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {

	AudioSource audioSource;

	public static BGMManager instance;

	void Awake () {
		instance = this;
		audioSource = GetComponent<AudioSource> ();
	}

	void Start () {
		Mute (!UserData.instance.data.BGMOn);
		audioSource.Play();
	}

	public void Mute(bool flg){		//BGM On Off　切り替え用
		if (flg) {
			audioSource.volume = 0;
		} else {
			// Unmuting restores full volume only when BGMOn is saved as true, so Mute(false) with
			// the setting off stays silent.
			if(UserData.instance.data.BGMOn){audioSource.volume = 1;}	
		}
	}

	string activeClipName = string.Empty;

	public void playBGM(string clipName)
	{
		// Asking for the clip already active does nothing. An empty name stops playback and
		// records empty as the active clip.
		if(activeClipName == clipName)
		{
			return;
		}
		
		activeClipName = clipName;
		
		if(clipName != string.Empty)	
		{
			audioSource.Stop();
			audioSource.clip = Resources.Load<AudioClip>(activeClipName);
			audioSource.Play();
		}
		else
		{
			audioSource.Stop();
		}
	}

	void Update () {
		
	}
		
}

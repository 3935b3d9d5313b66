/*
 * Kept across scene loads, so StopBGM and ResumeBGM can mute or unmute the music through
 * BGMManager at any time.
 */
using UnityEngine;

public class GoodAdReceiver : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(this);
	}
	void Start () {
	
	}

	public void StopBGM () {
		Debug.Log("!!!!!!!!!!!!!!!GoodAdReceiver StopBGM!!!!!!!!!!!!!!");
		BGMManager.instance.Mute(true);
	}

	public void ResumeBGM() {
		Debug.Log("!!!!!!!!!!!!!!!GoodAdReceiver.ResumeBGM!!!!!!!!!!!!!!");
		BGMManager.instance.Mute(false);
	}

	void Update () {
	}
}

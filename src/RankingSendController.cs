/*
 * Every 30 seconds, once tutoProgress has reached 900, uploads the accumulated rankingCookie score
 * with the device id and the escaped user name. The uploading flag stops a second request from
 * starting while one is still pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
	

public class RankingSendController : MonoBehaviour {

	public static RankingSendController instance;
	float uploadTime;
	public bool uploading;

	void Awake() {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		uploadTime += Time.deltaTime; 
		if (uploadTime > 30F) {
			// The timer resets on every 30-second tick, whether or not an upload starts.
			uploadTime = 0;
			if (UserData.instance.data.tutoProgress >= 900 && !uploading) {
				StartCoroutine (sendScore ());
				uploading = true;
			}
		}
	}



	public IEnumerator sendScore() {
		
		Debug.Log("###########Score Updload Start ");
		// Only the captured amount is subtracted on success, so score earned during the request is
		// kept for the next upload; for example, with 500 sent and 80 earned meanwhile, 80
		// remains.
		decimal  sendScore =  UserData.instance.data.rankingCookie;
		Debug.Log("########### SendScore:"+ UserData.instance.data.rankingCookie);
		string dataUrl = "http://game-server.example/moneyclicker/Ranking/sendscore?uniqueKey="+ ParseController.instance.deviceId+
            "&userName=" + WWW.EscapeURL (UserData.instance.data.userName) +"&score="+ sendScore+"&dummy="+ TimeHelper.TickSec();

		Debug.Log (dataUrl);
		WWW www = new WWW(dataUrl);
		yield return www;
		if (www.error == null) {
			UserData.instance.data.rankingCookie -=  sendScore;
			UserData.Save ();
			Debug.Log("###########Score Updload Complete ");
		}
		// The flag is cleared after both success and error, so the next tick can retry.
		uploading = false;
		www.Dispose();
  
	}

}

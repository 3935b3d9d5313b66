/*
 * Moves the coin vertically with iTween over one second. While a move runs, animFlg lets Update
 * spin the coin. Each move ends by resetting the rotation, and the downward move also activates
 * Housha.
 */
using UnityEngine;
using System.Collections;

public class CenterCoin : MonoBehaviour {

	bool animFlg = false;

	void Start () {

	}

	public void UpAction(float y){
		StartCoroutine(UpActionCo (y));
	}

	private IEnumerator UpActionCo (float y) {
		animFlg = true;
		iTween.MoveTo(this.gameObject, iTween.Hash("y", y, "time", 1.0f));
		SoundEffect.Play ("se_upCoin");
		yield return new WaitForSeconds(1.0f);
		animFlg = false;
		this.transform.rotation = Quaternion.Euler(Vector3.zero);
	}

	public void DownAction(float y){
		StartCoroutine(DownActionCo (y));
	}

	private IEnumerator DownActionCo (float y) {
		animFlg = true;
		iTween.MoveTo(this.gameObject, iTween.Hash("y", y, "time", 1.0f));
		yield return new WaitForSeconds(1.0f);
		animFlg = false;
		this.transform.rotation = Quaternion.Euler(Vector3.zero);
		Main.instance.Housha.SetActive(true);
		yield return null;
	}

	void Update () {
		if (animFlg) {
			// Spins 3000 degrees per second around Y.
			this.transform.Rotate(new Vector3(0, 3000*Time.deltaTime, 0));
		}

	}
}

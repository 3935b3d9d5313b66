/*
 * Tutorial timer that sets tutoProgress to the given step once the wait is over, then destroys
 * itself. Nothing runs until Setup is called, and OnClickFront is empty, so a tap on it does
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class FrontTapGuard : MonoBehaviour {

	int nextProgress;
	float wait;

	void Start () {
	}

	/// <summary>
	/// Setups routin.
	/// </summary>
	/// <param name="paramWait">wait time</param>
	/// <param name="paramNext">next progress number</param>
	public void Setup(float paramWait, int paramNext) {
		nextProgress = paramNext;
		wait = paramWait;
		StartCoroutine(Waiting());
	}

	IEnumerator Waiting() {
		yield return new WaitForSeconds(wait);
		UserData.instance.data.tutoProgress = nextProgress;
		Destroy(gameObject);
	}

	void Update () {
	
	}

	public void OnClickFront() {
	}
}

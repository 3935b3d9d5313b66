/*
 * Bobs the object forever between 10 units below and 10 units above its start position, taking
 * 0.25 s for each leg. The start position is captured once in Start, so later moves do not shift
 * the center.
 */
using UnityEngine;
using System.Collections;

public class FingerAction : MonoBehaviour {

	public bool vertical = false;
	float x, y;

	// Use this for initialization
	void Start () {
		x = transform.localPosition.x;
		y = transform.localPosition.y;
		StartCoroutine(anim());
	}

	IEnumerator anim() {
		while (true) {
			// When vertical is true the motion runs along x; when it is false the motion runs
			// along y.
			if (vertical) {
				iTween.MoveTo(gameObject, iTween.Hash("x", x - 10.0f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			else {
				iTween.MoveTo(gameObject, iTween.Hash("y", y - 10.0f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			yield return new WaitForSeconds(0.25f);
			if (vertical) {
				iTween.MoveTo(gameObject, iTween.Hash("x", x + 10.0f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			else {
				iTween.MoveTo(gameObject, iTween.Hash("y", y + 10.0f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}

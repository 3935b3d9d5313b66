/*
 * Pop-up text that stays for 1.2 s, fades its canvas group out over 0.5 s and is destroyed 1.9 s
 * after it starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fukidashi : MonoBehaviour {

	public Text PopText;

	void Start () {
		StartCoroutine(FadeToDestroy());
	}

	IEnumerator FadeToDestroy() {
		yield return new WaitForSeconds(1.2f);
		GetComponent<FadeCanvasGroup>().Fade(1.0f, 0.0f, 0.5f);
		yield return new WaitForSeconds(0.7f);
		Destroy(gameObject);
	}

	void Update () {
	
	}
}

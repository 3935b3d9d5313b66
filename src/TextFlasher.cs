using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Flashes the Text on the same object: to the colour and back, count times, ending in the colour
/// it had before. A call during a flash restarts the count and keeps the first colour.
/// </summary>
public class TextFlasher : MonoBehaviour {

	Text text;
	Color baseColor;
	Color flashColor;
	float interval;
	int remain;
	bool flashing;

	void Awake() {
		text = GetComponent<Text>();
	}

	public void Flash(Color color, float interval, int count) {
		flashColor = color;
		this.interval = interval;
		remain = count;
		if (!flashing) {
			baseColor = text.color;
			StartCoroutine(FlashCo());
		}
	}

	IEnumerator FlashCo() {
		flashing = true;
		while (remain > 0) {
			remain--;
			text.color = flashColor;
			yield return new WaitForSeconds(interval);
			text.color = baseColor;
			yield return new WaitForSeconds(interval);
		}
		flashing = false;
	}

	// A deactivated object stops its coroutines, so the colour is put back here.
	void OnDisable() {
		if (flashing) {
			text.color = baseColor;
			flashing = false;
			remain = 0;
		}
	}
}

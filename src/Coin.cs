/*
 * Falls at 0.5 world units per second from its starting height and destroys itself once below y
 * -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coin : MonoBehaviour {

	private float y;

	void Start () {
		y = transform.position.y;
	}

	void Update () {
		y =  y - Time.deltaTime * 0.5f;
		transform.position = new Vector3(transform.position.x, y ,0);
		if (gameObject.transform.position.y < -1) { Destroy (this.gameObject); }
	
	}
}

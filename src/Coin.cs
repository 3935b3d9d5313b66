using UnityEngine;
using UnityEngine.UI;

public class Coin : MonoBehaviour {

	private float y;

	void Start () {
		y = transform.position.y;
	}

	/// <summary>
	/// Falls at 0.5 world units per second and is destroyed below y = -1.
	/// </summary>
	void Update () {			float i = 0.5f;
		y =  y - Time.deltaTime * i;
		transform.position = new Vector3(transform.position.x, y ,0);
		if (gameObject.transform.position.y < -1) { Destroy (this.gameObject); }
	
	}
}

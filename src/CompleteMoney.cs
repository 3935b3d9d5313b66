/*
 * A falling, spinning sprite. It stays still until Setup picks a random spin, fall speed, scale
 * and per-frame sideways step.
 */
using UnityEngine;

public class CompleteMoney : MonoBehaviour {
	
	private float rot;
	private float speed;
	private float size;
	private float xRange;
	private bool setupFlg;

	void Awake () {
	}
	
	public void Setup () {
		rot = Random.Range(0f, 10f);
		speed = Random.Range(100f, 500f);
		size = Random.Range(0.3f, 0.5f);
		xRange = Random.Range(-10f, 10f);
		this.transform.localScale = new Vector3(size, size, 0);

		setupFlg = true;
	}

	void Start () {

	}
	
	void Update () {
		if (!setupFlg) {
			return;
		}
		
		// The sideways step xRange is added every frame, while the fall is scaled by deltaTime.
		transform.localPosition = new Vector3(transform.localPosition.x + xRange, transform.localPosition.y - speed * Time.deltaTime, 0);
		transform.Rotate(0,0,rot*Time.deltaTime);
		
		// The sprite is destroyed once it passes y -1000 or leaves the range ±1000 on x.
		if (transform.localPosition.y < -1000 || transform.localPosition.x > 1000 || transform.localPosition.x < -1000 ) {
			Destroy (this.gameObject);
		}
	}
}

/*
 * Drops a spawned coin sprite at a speed re-drawn each frame between 4 and 8 units per second.
 * After 0.3 s it lowers alpha by 0.06 every 0.08 s, and it destroys itself once its y is below -1.
 */
using UnityEngine;

public class TapFallCoin : MonoBehaviour {


	private float y;
	private float sec;

	private bool fadeFlg;
	private SpriteRenderer spr;
	private float a;

	// Use this for initialization
	void Start () {
		y = transform.position.y;
		spr = GetComponent<SpriteRenderer>();
		a = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
		sec += Time.deltaTime;

		// sec is reused: it first times the 0.3 s delay, then resets to time each fade step.
		if(sec > 0.3f && fadeFlg == false){
			fadeFlg = true ;
			sec = 0;
		}

		if(sec > 0.08f && fadeFlg == true){
			sec = 0;
			a = a - 0.06f;
			spr.color = new Color(1,1,1,a);
		}

		// y is tracked in a field, so each frame's random speed adds to the previous position.
		y = y - Time.deltaTime * Random.Range(4f , 8f);
		transform.position = new Vector3(transform.position.x , y , 0);

		if(gameObject.transform.position.y < -1){
			Destroy(gameObject); 
		}
	}
}

using UnityEngine;

public class JumpCoin : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Picks one of sprites coin_0 to coin_5, since the int Range excludes its upper bound.
        GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("coin_" + Random.Range(0,6));
        Destroy(gameObject, 2.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

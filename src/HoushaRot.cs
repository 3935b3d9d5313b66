using UnityEngine;

public class HoushaRot : MonoBehaviour {
    public int rotVal;
	// Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
        // rotVal is degrees per second around Z, scaled by frame time so the speed does not depend
        // on frame rate.
        transform.Rotate(0f, 0f, rotVal * Time.deltaTime);
	}
}

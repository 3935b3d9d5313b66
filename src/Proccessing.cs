using UnityEngine;

public class Proccessing : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        // Turns at 200 degrees a second clockwise, whatever the frame rate.
        this.transform.Rotate (new Vector3 (0.0f, 0.0f, -200.0f * Time.deltaTime));
    }
}

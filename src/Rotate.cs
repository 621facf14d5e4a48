using UnityEngine;

public class Rotate : MonoBehaviour {
    public float rotationSpeed;
	// Use this for initialization
	void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {
	    // The angle is added per frame, not per second, so the spin speed depends on frame rate.
	    transform.Rotate(0, 0, rotationSpeed);
    }
}

using UnityEngine;

public class ObstacleController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Spins at 1500 degrees per second around Z, in step with the physics update.
		transform.Rotate(new Vector3(0, 0, Time.fixedDeltaTime * 1500));
	}
}

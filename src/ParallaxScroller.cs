using UnityEngine;

public class ParallaxScroller : MonoBehaviour {

	// The speed at which the background should scroll
	public float scrollSpeed;

	private GameObject mainCamera;			// A reference to the main camera
	private Vector3 previousCameraPosition;	// The previous known position of the camera
	
	private void Awake()
	{
		mainCamera = GameObject.FindGameObjectWithTag(GameConstants.TAG_MAIN_CAMERA);
		previousCameraPosition = mainCamera.transform.position;
	}

	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		// Calculate how far the camera has moved since the last frame
		Vector3 cameraDelta = mainCamera.transform.position - previousCameraPosition;
		// Storing the camera position each frame makes the movement depend only on the change
		// since the previous frame.
		previousCameraPosition = mainCamera.transform.position;
		
		// Move the background opposite to the camera by the scrolling speed
		// times the camera movement... assume all backgrounds have same Z
		transform.position -= (Vector3)((Vector2) cameraDelta*scrollSpeed);
	}
}

/*
 * Fills the background with a gridSize by gridSize field of randomly chosen, rotated rock sprites.
 * Each frame they move opposite to the main camera's travel, scaled by scrollSpeed for parallax.
 * Any rock leaving the area two camera-sizes wide and high, centred on the parent, wraps to the
 * far side and gets a new random rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundRocksParallax : MonoBehaviour {

	//
	// Editor variables
	//

	// scroll speed
	public float scrollSpeed;

	// logical size
	public float scale;
	
	// sorting order
	public int sortingOrder;

	// grid size
	public int gridSize;
	
	//
	// Other variables
	//
	private List<Transform> backgroundRocks = new List<Transform>(16);
	
	// camera size, in game units
	private Vector2 cameraSize;
	
	// main camera game object
	private GameObject mainCamera;
	/// <summary>
	/// Lets Update measure camera travel since the last frame. It is seeded in Awake so the first
	/// frame moves nothing.
	/// </summary>
	private Vector3 previousCameraPosition;
	
	void Awake() {

		mainCamera = GameObject.FindGameObjectWithTag(GameConstants.TAG_MAIN_CAMERA);
		
		previousCameraPosition = mainCamera.transform.position;
		
		// create <gridSize> x <gridSize> backgrounds and add them to parent game object
		for(int i = 0; i < gridSize; i++) {
			for(int j = 0; j < gridSize; j++) {
				GameObject bkg;
				// The integer Random.Range excludes its upper bound, so one of BackgroundRock_1 to
				// BackgroundRock_5 is picked.
				bkg = Instantiate(GameResourceManager.Instance.otherPrefabs["BackgroundRock_" + Random.Range(1, 6)]);
				bkg.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;

				// The rocks become children because Update moves and wraps them through
				// localPosition.
				bkg.transform.parent = transform; // parent

				// place randomly in a single frustum
				Vector3 pos = new Vector3(-GameController.Instance.GetGameCameraSize().x * 0.75f + j * GameController.Instance.GetGameCameraSize().x * (2f / gridSize), 
										  -GameController.Instance.GetGameCameraSize().y * 0.75f + i * GameController.Instance.GetGameCameraSize().y * (2f / gridSize), 
										  1f);
				// Cell spacing is 2/gridSize of the camera size. With gridSize 4 and camera width
				// 10, columns start at -7.5, -2.5, 2.5 and 7.5, each pushed up to 1.25 units in a
				// random direction.
				pos += (Vector3)Random.insideUnitCircle * (GameController.Instance.GetGameCameraSize().x * (2f / gridSize) * 0.25f);
				bkg.transform.position = pos;
				bkg.transform.localScale = Vector3.one * scale;
				bkg.transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360)); 

				backgroundRocks.Add(bkg.transform);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 deltaTravel = mainCamera.transform.position - previousCameraPosition;
		
		previousCameraPosition = mainCamera.transform.position;
		
		// parallax effect!
		Vector2 cameraSize = GameController.Instance.GetGameCameraSize();
		foreach (Transform trans in backgroundRocks) {
			// A scrollSpeed below 1 makes rocks trail the camera, which reads as distance.
			trans.localPosition -= deltaTravel * scrollSpeed;
			
			// apply repetition
			
			bool positionRedistributed = false;
			// The wrap shifts by the full span of 2 × cameraSize, which keeps the spacing between
			// rocks. With camera width 10, a rock at x -10.3 moves to 9.7.
			if (trans.localPosition.x < -cameraSize.x) {
				trans.localPosition += Vector3.right * cameraSize.x * 2f;
				positionRedistributed = true;
			}
			else if (trans.localPosition.x > cameraSize.x) {
				trans.localPosition += Vector3.left * cameraSize.x * 2f;
				positionRedistributed = true;
			}
			if (trans.localPosition.y < -cameraSize.y) {
				trans.localPosition += Vector3.up * cameraSize.y * 2f;
				positionRedistributed = true;
			}
			else if (trans.localPosition.y > cameraSize.y) {
				trans.localPosition += Vector3.down * cameraSize.y * 2f;
				positionRedistributed = true;
			}
			
			if (positionRedistributed) {
				// The new rotation hides that the same sprite has come back in.
				trans.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360)); 
			}
		}
	}
}

/*
 * Draws a speed-lines effect. Start scatters starsCount star sprites over a viewport-sized area
 * under this object. Update moves them against the camera velocity, wraps stars that leave the top
 * or the trailing side into a band beyond the opposite edge, rotates them to the travel direction
 * and stretches them with speed. Stars are shown only while the score multiplier is at least 2.
 */
using UnityEngine;

public class StarFieldWarp: MonoBehaviour {
	private Vector2 viewportSize;
	public int starsCount;
	private GameObject[] starField;
	private PlayerController player;
	
	private void Start() {
		player = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).GetComponent<PlayerController>();
		float height = Camera.main.orthographicSize * 2;
		// Width comes from the fixed game aspect ratio, not the current screen.
		float width = height * GameConstants.ASPECT_RATIO;
		viewportSize = new Vector2(width, height);
		GameObject starPrefab = GameResourceManager.Instance.otherPrefabs["Star"];
		starField = new GameObject[starsCount];
		for (int i = 0; i < starsCount; i++) {
			starField[i] = Instantiate(starPrefab, new Vector3(Random.Range(-width * 0.5f, width * 0.5f), Random.Range(-height * 0.5f, height * 0.5f)), 
								   Quaternion.Euler(Vector3.zero));
			starField[i].transform.parent = transform;
		}
	}

	private void Update() {
		Vector3 velocity = Camera.main.GetComponent<CameraFollowInGame>().GetVelocity();
		Vector3 velocityDir = velocity.normalized;
		// Atan2 gives the travel angle from +x, and subtracting 90 aims the sprite's y axis along
		// it. Moving straight up (90°) gives a rotation of 0.
		float velocityAngle = -90 + Mathf.Atan2(velocityDir.y, velocityDir.x) * Mathf.Rad2Deg;
        for (int i = 0; i < starsCount; i++) {
            starField[i].GetComponent<SpriteRenderer>().enabled = GameData.Instance.GetMultiplier() >= 2;
			// Stars past the top edge reappear in a band one viewport tall below the bottom edge,
			// so they scroll back into view.
			if (starField[i].transform.localPosition.y > viewportSize.y * 0.5f) {
				starField[i].transform.localPosition = new Vector3(Random.Range(- viewportSize.x * 0.5f, viewportSize.x * 0.5f), 
				                                                   Random.Range(- viewportSize.y * 1.5f, - viewportSize.y * 0.5f));
			}
			// Only the trailing side is wrapped. Moving left makes stars drift right, so those
			// past the right edge reappear beyond the left edge. When velocity.x is exactly 0, no
			// horizontal wrap happens.
			if (velocity.x < 0) {
				if (starField[i].transform.localPosition.x > viewportSize.x * 0.5f) {
					starField[i].transform.localPosition = new Vector3(Random.Range(- viewportSize.x * 1.5f, - viewportSize.x * 0.5f), 
				                                                   starField[i].transform.localPosition.y);
				}
			} else if (velocity.x > 0) {
				if (starField[i].transform.localPosition.x < - viewportSize.x * 0.5f) {
					starField[i].transform.localPosition = new Vector3(Random.Range(viewportSize.x * 0.5f, viewportSize.x * 1.5f), 
				                                                   starField[i].transform.localPosition.y);
				}
			}
			starField[i].transform.localPosition -= velocity * Time.deltaTime * 0.5f;
			starField[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, velocityAngle));
			// Speeds up to 7 give a length of 0. Speed 8 gives vel 1 and length 1, and from 13
			// upward vel is capped at 6, giving a length of about 88.
			float vel = Mathf.Clamp(velocity.magnitude - 7, 0, 6);
			starField[i].transform.localScale = new Vector2(0.5f, Mathf.Pow(vel, 2.5f));
		}
	}
}

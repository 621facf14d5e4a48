/*
 * Keeps a pooled score balloon on the HUD canvas positioned over the world point pointToSeek.
 * OnEnable restores its text alpha and plays the "Show" animation. Once the text alpha reaches 0
 * the balloon returns itself to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalloonController : MonoBehaviour {

	// target point to track
	public Vector3 pointToSeek;
	
	private RectTransform canvasRectTransform;
	private RectTransform rectTransform;
	
	private Text scoreText;
	private Animator animator;
	
	void Awake() {
		animator = GetComponentInChildren<Animator>();
		rectTransform = GetComponent<RectTransform>();
		scoreText = GetComponentInChildren<Text>();
	}
	
	// Use this for initialization
	void Start () {
		canvasRectTransform = CanvasManager.Instance.GetComponent<RectTransform>();
		transform.SetParent(CanvasManager.Instance.GetHUD().GetComponent<RectTransform>(), false);
		// Being first sibling makes the balloon draw behind the other HUD elements.
		transform.SetAsFirstSibling();
	}
	
	void OnEnable() {
		scoreText.color = new Color(scoreText.color.r, scoreText.color.g, scoreText.color.b, 1);
		
		animator.SetTrigger("Show");
	}
	
	// Update is called once per frame
	void Update () {
		// Checks for exactly 0, so the despawn relies on the fade ending at that exact alpha.
		if (scoreText.color.a == 0) {
			PoolManager.Instance.DespawnObject(gameObject);
		}
		
		Vector2 location = (Vector2)Camera.main.WorldToViewportPoint(pointToSeek);

		// Converts a viewport point to an anchored position centred on the canvas. On an 800-wide
		// canvas, viewport x 0.75 gives 600 − 400 = 200.
		Vector2 onScreenPosition = new Vector2(location.x * canvasRectTransform.sizeDelta.x - canvasRectTransform.sizeDelta.x * 0.5f,
		                                       location.y * canvasRectTransform.sizeDelta.y - canvasRectTransform.sizeDelta.y * 0.5f);
		rectTransform.anchoredPosition = onScreenPosition;
	}
}

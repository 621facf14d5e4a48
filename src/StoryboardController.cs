/*
 * Scrolls the parent content upward at 20 units per second until its y reaches 760, and stops for
 * good on the first jump press or mouse click.
 */
using UnityEngine;

public class StoryboardController : MonoBehaviour {
	private RectTransform contentRectTransform;
	private bool scrollingEnabled = true;

	void Awake() {
		contentRectTransform = transform.parent.GetComponent<RectTransform> ();
	}

	void Start () {
	}

	void Update () {
		if (scrollingEnabled) {
			if(Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP) || Input.GetMouseButtonDown(0)) {
				scrollingEnabled = false;
			}
			Vector3 contentPosition = contentRectTransform.anchoredPosition;
			// The check comes before the step, so y can end slightly above 760; starting from 0
			// the scroll takes 38 seconds.
			if (contentPosition.y < 760) {
				contentPosition.y += Time.deltaTime * 20;
				contentRectTransform.anchoredPosition = contentPosition;
			}
		}
	}
}

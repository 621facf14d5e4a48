/*
 * Shows one tip picked at random from SPACE_TIPS on start; the int Random.Range excludes its upper
 * bound, so every index stays valid.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceTipsController : MonoBehaviour {
	private Text tipText;

	void Awake() {
		tipText = transform.FindChild ("Tip").GetComponent<Text> ();
	}

	void Start () {
		tipText.text = GameConstants.SPACE_TIPS [Random.Range (0, GameConstants.SPACE_TIPS.Length)];
	}
}

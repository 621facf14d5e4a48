/*
 * Pooled floating score label. Start moves it under the HUD. Each enable sets the text nearly
 * transparent and fires the "Scored" animation trigger. Every frame the label is placed over
 * pointToSeek in canvas space, and it is despawned once the text alpha reaches exactly zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreFollow : MonoBehaviour {
	public Vector3 pointToSeek;
	private RectTransform canvasRectTransform;
	private RectTransform rectTransform;
	private Text scoreText;
	private Animator animator;

	void Awake() {
		animator = GetComponentInChildren<Animator>();
		rectTransform = GetComponent<RectTransform>();
		scoreText 	  = GetComponentInChildren<Text>();
	}

	// Use this for initialization
	void Start () {
		canvasRectTransform = CanvasManager.Instance.GetComponent<RectTransform>();
		transform.SetParent(CanvasManager.Instance.GetHUD().GetComponent<RectTransform>(), false);
		// Being the first sibling draws the label behind the other HUD elements.
		transform.SetAsFirstSibling();
	}

	void OnEnable() {
		// Alpha is set to 0.01 rather than 0 because Update despawns the label as soon as alpha
		// equals 0.
		scoreText.color = new Color(scoreText.color.r, scoreText.color.g, scoreText.color.b, 0.01f);
		animator.SetTrigger("Scored");
	}
	// Update is called once per frame
	void Update () {
		if(scoreText.color.a == 0.0f) {
			PoolManager.Instance.DespawnObject(this.gameObject);
		}
		Vector2 viewportPosition = Camera.main.WorldToViewportPoint(pointToSeek);
		
		// Viewport 0–1 is scaled to the canvas size and shifted by half of it, so viewport 0.5
		// maps to 0, the canvas centre.
		Vector2 canvasPosition=new Vector2(
			((viewportPosition.x*canvasRectTransform.sizeDelta.x)-(canvasRectTransform.sizeDelta.x*0.5f)),
			((viewportPosition.y*canvasRectTransform.sizeDelta.y)-(canvasRectTransform.sizeDelta.y*0.5f)));
		
		//now you can set the position of the ui element
		rectTransform.anchoredPosition = canvasPosition;
	}
}

using UnityEngine;
using UnityEngine.UI;

public class NoAmmoTextController : MonoBehaviour {
	private RectTransform rectTransform;
	private Vector2 randomTranslate;
	private float showTime;
	private Text message;

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		message = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update () {
		// Position the message box above the gravity hat, and with some random translation
		Vector2 viewportPoint = Camera.main.WorldToViewportPoint(PlayerController.Instance.GetGravityHatTransform().position);
		RectTransform canvasTransform = CanvasManager.Instance.GetComponent<RectTransform>();
		// Viewport coordinates from 0 to 1 are mapped onto canvas coordinates centred on 0; for
		// example, x 0.75 on an 800-wide canvas gives 200.
		Vector2 translate = new Vector2(viewportPoint.x * canvasTransform.sizeDelta.x - canvasTransform.sizeDelta.x * 0.5f,
		                                viewportPoint.y * canvasTransform.sizeDelta.y - canvasTransform.sizeDelta.y * 0.5f);
		rectTransform.anchoredPosition = translate + randomTranslate;

		// If the show time is still non-zero, then decrement and show, else disable this
		if(showTime > 0)
		{
			showTime -= Time.deltaTime;
			if(showTime < 0)
			{
				showTime = 0;
			}
		}
		else
		{
			// The message deactivates itself one frame after showTime reaches 0, so each Show
			// lasts about 0.15 s plus that frame.
			gameObject.SetActive(false);
		}
	}

	public void Show(string text)
	{
		showTime = 0.15f;
		// Each Show jitters the text by a random offset of up to 50 canvas units.
		randomTranslate = Random.insideUnitCircle*50;
		message.text = text;
		gameObject.SetActive(true);
	}
}

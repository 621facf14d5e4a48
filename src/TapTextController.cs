/*
 * Keeps a UI element over a world object and makes it jitter. Each frame the object's viewport
 * position is mapped to canvas coordinates, and a random offset of up to 50 units, re-rolled every
 * 0.125 s, is added. SetObjectToTap must be called before the first Update, since nothing else
 * sets objectToTap.
 */
using UnityEngine;

public class TapTextController : MonoBehaviour {

    private RectTransform rectTransform;
    private Transform objectToTap;
    private Vector2 randomTranslate;
    private float lastRandomizeTime;

    // Use this for initialization
    void Start() {

        rectTransform = GetComponent<RectTransform>();
        randomTranslate = Random.insideUnitCircle * 50;

	}
	// Update is called once per frame
	void Update () {

        Vector2 screenPos = Camera.main.WorldToViewportPoint(objectToTap.position);

        RectTransform canvasRT = CanvasManager.Instance.GetComponent<RectTransform>();

        // Viewport 0..1 is scaled by the canvas size and shifted by half of it, which fits an
        // anchor at the canvas centre. Viewport x 0.5 on an 800-wide canvas gives 0.
        Vector2 tapPos = new Vector2((screenPos.x * canvasRT.sizeDelta.x) - canvasRT.sizeDelta.x * 0.5f,
                                     (screenPos.y * canvasRT.sizeDelta.y) - canvasRT.sizeDelta.y * 0.5f);

        rectTransform.anchoredPosition = tapPos + randomTranslate;

        if (Time.time - lastRandomizeTime > 0.125f) {
            lastRandomizeTime = Time.time;
            randomTranslate = Random.insideUnitCircle * 50;
        }

	}

    public void SetObjectToTap(Transform objectToTap) {
        this.objectToTap = objectToTap;
    }

}

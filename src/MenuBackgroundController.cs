/*
 * Scales this object at start to fill the orthographic view: the height is twice orthographicSize
 * and the width is the height times the aspect constant, so size 5 and ratio 1.5 give 15 by 10.
 */
using UnityEngine;

public class MenuBackgroundController : MonoBehaviour {

	void Start () {
        ResizeSpriteToScreen();
	}
	
	void Update () {
	
	}

    void ResizeSpriteToScreen() {
        float height = Camera.main.orthographicSize * 2f;
        float width = height * GameConstants.ASPECT_RATIO;
        transform.localScale = new Vector3(width, height, 1f);
    }
}

/*
 * Full-screen overlay that pauses the game while visible. Show brings it to the front, sets
 * timeScale to 0 and activates it, and the first mouse or jump press hides it and restores
 * timeScale to 1.
 */
using UnityEngine;

public class EndingScreenController : MonoBehaviour {

    void Update() {
        bool pressed = (Input.GetMouseButton(0) || Input.GetButton(GameConstants.INPUT_BTN_JUMP));
        bool pressedDown = (Input.GetMouseButtonDown(0) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP));
        bool pressedUp = (Input.GetMouseButtonUp(0) || Input.GetButtonUp(GameConstants.INPUT_BTN_JUMP));

        // Input polling still works at timeScale 0, so this press is what unpauses the game.
        if (pressedDown) {
            gameObject.SetActive(false);
            Time.timeScale = 1;
        }
    }

    public void Show() {
        transform.SetAsLastSibling();
        Time.timeScale = 0;
        gameObject.SetActive(true);
    }

}

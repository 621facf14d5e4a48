/*
 * Animates a door and sets the sound state every frame from the closed flag, which changes only
 * through SetOpen and SetClosed. Holding the pointer above world y 0 opens the door and keeps it
 * open. Otherwise the door opens by itself after a random idle of 10 to 20 seconds.
 */
using UnityEngine;

public class DoorController : MonoBehaviour {
    
    private Animator door;
    private float closedTime;
    private float openTime;
    private bool closed = true;

    void Awake() {
        door = GetComponent<Animator>();
        openTime = Random.Range(10f, 20f);
        closedTime = 0f;
    }

    void Update() {
        if(closed) {
            // ChangeState is called on every frame, so the sound state always follows the current
            // flag.
            SoundManager.Instance.ChangeState(SoundManager.SoundState.SELECTION);
        } else {
            SoundManager.Instance.ChangeState(SoundManager.SoundState.MAIN_TITLE);
        }

        Vector3 currentTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if(currentTouchPosition.y > 0f && Input.GetMouseButton(0)) {
            // The first frame of a hold fires OpenDoor once; later frames of the same hold only
            // reset the idle timer.
            if(!door.GetBool("KeepOpen")) {
                door.SetTrigger("OpenDoor");
                door.SetBool("KeepOpen", true);
            } else {
                closedTime = 0f;
            }
            openTime = Random.Range(10f, 20f);
        } else {
            door.SetBool("KeepOpen", false);
            closedTime += Time.deltaTime;
            // Example: if openTime is 12.3, the door opens itself after 12.3 seconds without a
            // hold, and a new delay is then drawn.
            if(closedTime > openTime) {
                door.SetTrigger("OpenDoor");
                openTime = Random.Range(10f, 20f);
                closedTime = 0;
            }
        }
    }

    public void SetClosed() {
        closed = true;
    }

    public void SetOpen() {
        closed = false;
    }
}

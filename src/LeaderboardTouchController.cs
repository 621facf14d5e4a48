/*
 * Scrolls this UI object sideways with pointer drags and flings, clamping its anchoredPosition x
 * between leftBound and rightBound. Input counts only while the pointer's viewport y lies strictly
 * between touchLowerBound and touchUpperBound. A drag moves the content only if movement starts
 * within 0.3 seconds of the press. A quick swipe on release adds velocity, which decays every
 * frame even when the pointer is outside the band.
 */
using UnityEngine;

public class LeaderboardTouchController : MonoBehaviour {

    private float initialTouchTimestamp;
    private Vector2 lastTouchPosition;
    private bool swiping;
    private bool moving;
    private Vector2 initialSwipePosition;
    private float swipeTimeStart;
    
    public float velocity;
    public float leftBound;
    public float rightBound;
    /// <summary>
    /// Position at the start of each Update, before any movement that frame.
    /// </summary>
    public Vector3 oldPos;

    public float touchLowerBound = float.MinValue;
    public float touchUpperBound = float.MaxValue;

    void Start() {
        Reset();
    }

    void OnEnable() {
        Reset();
    }

    /// <summary>
    /// Called from both Start and every OnEnable, so reactivating the object stops any fling that
    /// was running.
    /// </summary>
    void Reset() {
        swiping = moving = false;
        swipeTimeStart = 0f; velocity = 0f;
    }

	void Update () {
        oldPos = transform.position;
        Vector2 touchPositionViewport = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        Vector2 touchPositionWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        if(touchPositionViewport.y < touchUpperBound && touchPositionViewport.y > touchLowerBound) {
            if(Input.GetMouseButtonDown(0)) {
                initialTouchTimestamp = Time.time;
                lastTouchPosition = touchPositionWorld;
                velocity = 0f;
                swiping = moving = false;
            } else if(Input.GetMouseButton(0)) {
                Vector2 currentTouchPosition = touchPositionWorld;
                Vector2 touchDelta = currentTouchPosition - lastTouchPosition;
                // A swipe starts on the first frame whose horizontal step is larger than 0.1 world
                // units; that frame's point and time become the swipe's start.
                if(!swiping && Mathf.Abs(touchDelta.x) > 0.1f) {
                    swiping = true;
                    initialSwipePosition = currentTouchPosition;
                    swipeTimeStart = Time.time;
                }
                // Once moving is set, it holds for the rest of the press. A press held still past
                // 0.3 seconds never scrolls. The per-frame step is clamped to ±2 and scaled by 20,
                // so a step of 0.05 moves the content 1 unit.
                if(Time.time - initialTouchTimestamp < 0.3f || moving) {
                    transform.position += Vector3.right * Mathf.Clamp(touchDelta.x, -2f, 2f) * 20f;
                    moving = true;
                }

                lastTouchPosition = currentTouchPosition;
            } else if(Input.GetMouseButtonUp(0)) {
                Vector2 endSwipePosition = touchPositionWorld;
                float swipeDuration = Time.time - swipeTimeStart;
                if(swiping) {
                    Vector2 totalDeltaSwipe = endSwipePosition - initialSwipePosition;
                    // Example: a 5-unit swipe in 0.2 seconds adds 0.5 × 800 = 400; swipes of 10
                    // units or more cap the addition at 800.
                    if(Mathf.Abs(totalDeltaSwipe.x) > 1f && swipeDuration < 0.3f) {
                        velocity += Mathf.Clamp(totalDeltaSwipe.x / 10f, -1f, 1f) * 800f;
                    }
                }
                swiping = moving = false;
                swipeDuration = 0f;
                lastTouchPosition = endSwipePosition;
            }

            CheckBounds();
        }

        if(Mathf.Abs(velocity) > 0f) {
            // The decay is applied per frame, not per second, and speeds below 0.5 snap to 0.
            velocity *= 0.985f;
            if(Mathf.Abs(velocity) < 0.5f)
                velocity = 0f;

            transform.position += Vector3.right * (velocity * Time.deltaTime);
            CheckBounds();
        }
	}

    void CheckBounds() {
        // Bounds are checked in anchored units while movement uses the world position; hitting a
        // bound also stops the fling.
        RectTransform rectTransform = (RectTransform) transform;

        Vector2 position = rectTransform.anchoredPosition;
        if(position.x < leftBound) {
            rectTransform.anchoredPosition = new Vector3(leftBound, position.y);
            velocity = 0f;
        } else if(position.x > rightBound) {
            rectTransform.anchoredPosition = new Vector3(rightBound, position.y);
            velocity = 0f;
        }
    }
}

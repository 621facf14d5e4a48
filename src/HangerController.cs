/*
 * Turns mouse or touch drags into horizontal motion of a Rigidbody2D. Input is handled only while
 * the pointer is strictly between touchLowerBound and touchUpperBound. Dragging moves the body
 * with the pointer, and a quick release after a swipe adds velocity that FixedUpdate decays. Both
 * Update and FixedUpdate clamp x to leftBound..rightBound and zero the velocity at either bound.
 */
using UnityEngine;

public class HangerController : MonoBehaviour
{

		public float touchLowerBound = float.MinValue;
		public float touchUpperBound = float.MaxValue;

		float initialTouchTimestamp;
		Vector2 lastTouchPosition;

		bool swiping;
		bool moving;

		Vector2 initialSwipePosition;
		float swipeTimeStart;
		public float velocity;
	
		public float leftBound;
		public float rightBound;

		public Vector3 oldPos;

		// Use this for initialization
		void Start ()
		{
				Reset ();
		}

		void OnEnable ()
		{
				Reset ();
		}

		void Reset ()
		{
				swiping = moving = false;
				swipeTimeStart = velocity = 0;
		}
	
		// Update is called once per frame
		void Update ()
		{

				oldPos = GetComponent<Rigidbody2D> ().position;

				Vector2 touchPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
				// Outside the band the rest of Update is skipped, including its bounds check;
				// FixedUpdate still clamps.
				if (touchPosition.y >= touchUpperBound || touchPosition.y <= touchLowerBound) {
						return;
				}
			
				if (Input.GetMouseButtonDown (0)) {
						initialTouchTimestamp = Time.time;
						lastTouchPosition = touchPosition;
						velocity = 0;
						swiping = moving = false;
				} else if (Input.GetMouseButton (0)) {
						Vector2 movement = touchPosition - lastTouchPosition;
						// A swipe begins the first frame the pointer moves more than 0.1 units
						// horizontally.
						if (!swiping && Mathf.Abs (movement.x) > 0.1f) {
								swiping = true;
								initialSwipePosition = touchPosition;
								swipeTimeStart = Time.time;
						}
				
						// moving latches on during the first 0.3 s of a hold, so dragging keeps
						// following the pointer after that.
						if (Time.time - initialTouchTimestamp < 0.3f || moving) { // Hold touch down 0.3
								// Each frame's step is clamped to ±2 units, which limits jumps
								// from sudden pointer moves.
								GetComponent<Rigidbody2D> ().position += Vector2.right * Mathf.Clamp (movement.x, -2, 2);
								moving = true;
						}
				
						lastTouchPosition = touchPosition;
				} else if (Input.GetMouseButtonUp (0)) {
						var swipeEndPosition = touchPosition;
						float swipeTime = Time.time - swipeTimeStart;
						if (swiping) {
								var swipeMovement = swipeEndPosition - initialSwipePosition;
								// Fling example: a 5-unit swipe in 0.2 s adds Clamp(0.5)·40 = 20;
								// swipes of 10 units or more saturate at 40.
								if (Mathf.Abs (swipeMovement.x) > 1 && swipeTime < 0.3f) {
										velocity += Mathf.Clamp (swipeMovement.x / 10f, -1, 1) * 40f;
								}
						}
			
						swiping = moving = false;
						swipeTime = 0;
						lastTouchPosition = swipeEndPosition;
				}
				CheckBounds ();
		}

		void FixedUpdate ()
		{
				if (Mathf.Abs (velocity) > 0) {
						// Velocity decays by 1.5% per physics step, so a velocity of 20 drops
						// below 0.5 and snaps to 0 after roughly 245 steps.
						velocity *= 0.985f;
						if (Mathf.Abs (velocity) < 0.5f) {
								velocity = 0;
						}
						GetComponent<Rigidbody2D> ().position += Vector2.right * (velocity * Time.fixedDeltaTime);
				}
				CheckBounds ();
		}

		void CheckBounds ()
		{
				Vector2 pos = GetComponent<Rigidbody2D> ().position;
				if (pos.x < leftBound) {
						GetComponent<Rigidbody2D> ().position = new Vector2 (leftBound, pos.y);
						velocity = 0;
				} else if (pos.x > rightBound) {
						GetComponent<Rigidbody2D> ().position = new Vector2 (rightBound, pos.y);
						velocity = 0;
				}
		}
	
}

/*
 * Shrinks the object linearly to zero over one second from Start, while pulling it toward
 * endPosition and spinning it. When the scale reaches zero, the tag decides what happens: player
 * tags disable this script, targets despawn and lost limbs are destroyed.
 */
using UnityEngine;

public class RotatingZoomOut : MonoBehaviour {
    private Vector3 initialZoom;
    public Vector2 endPosition;

    private float startTime;
	// Use this for initialization
	void Start () {
        initialZoom = transform.localScale;
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        // Lerp clamps t at 1, so the scale lands exactly on 0 after one second, which lets the
        // equality test succeed. Only the x component of the start scale is read.
        float currentScale = Mathf.Lerp(initialZoom.x, 0, ((Time.time - startTime) / 1f));
        transform.localScale = Vector3.one * currentScale;
        if (currentScale == 0f)
        {
            if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_FROZEN_PLAYER)
            {
                this.enabled = false;
            }
            else if (tag == GameConstants.TAG_TARGET)
            {
                ITarget target = this.GetComponent(typeof(ITarget)) as ITarget;
                target.Despawn();
            } else if (tag == GameConstants.TAG_LOST_LIMB) {
                Destroy(gameObject);
            }

        }
	}

    void FixedUpdate()
    {
        Vector2 force = endPosition - (Vector2)transform.position;
        // Each physics step covers 10 × fixedDeltaTime of the remaining gap (a fifth at 0.02 s)
        // and adds 10 degrees of spin.
        transform.position += (Vector3)force * Time.fixedDeltaTime * 10f;
        transform.Rotate(0, 0, 10);
    }
}

/*
 * Shows the boost trail while the player's boost lasts, sizing its length by the score multiplier
 * and shrinking it away during the last second of boost.
 */
using UnityEngine;

public class TrailController : MonoBehaviour {
    private TrailRenderer trailRenderer;

    private bool playedSfx;

    void Awake() {
        trailRenderer = GetComponent<TrailRenderer>();
    }

    void OnEnable() {
        // Full widths and a fresh sound flag each time the trail is re-enabled.
        trailRenderer.startWidth = 0.8f;
        trailRenderer.endWidth = 0.1f;
        playedSfx = false;
    }

    void Update() {
        // Length in seconds grows 0.1 per multiplier step: a multiplier of 3 gives 0.5 s and a
        // texture tiling of 5 along the trail.
        float currentTrailLenght = 0.2f + GameData.Instance.GetMultiplier() * 0.1f;
        if (currentTrailLenght != trailRenderer.time) {
            trailRenderer.time = currentTrailLenght;
            trailRenderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(trailRenderer.time * 10, 1));
        }
        float boostTimeLeft = PlayerController.Instance.GetBoostTimeLeft();
        if (boostTimeLeft == 0) {
            gameObject.SetActive(false);
        } else {
            // In the final second widths scale with the time left, e.g. 0.5 s gives 0.4 and 0.05;
            // below 0.125 s the start width falls under 0.1 and the trail switches itself off.
            if (boostTimeLeft < 1) {
                if (!playedSfx) {
                    playedSfx = true;

                    SoundManager.Instance.StopLoopableSFX();
                    SoundManager.Instance.PlaySFX(SoundManager.SFX_BOOST_EXHAUSTED, 0.8f);
                }
                trailRenderer.startWidth = Mathf.Lerp(0, 0.8f, boostTimeLeft);
                trailRenderer.endWidth = Mathf.Lerp(0, 0.1f, boostTimeLeft);
                if (trailRenderer.startWidth < 0.1f) {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}

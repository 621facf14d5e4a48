/*
 * A comet that arms when the player is less than half a camera diagonal above it. It then counts
 * down a random 1–4 second delay and plays a warning sound once 2 seconds or less remain. After
 * that it flies sideways at 100 units per second, away from the side of x = 0 it was placed on,
 * and despawns past x ±150. On first reaching a widened view band it shakes the camera, scaled by
 * how close the player is, and plays its sound. If the player or a body part touches it in boost
 * mode, it awards 500 points once, with streak, combo, popup and progress reports.
 */
using UnityEngine;

public class CometController : MonoBehaviour 
{
    private bool started = false;
    private bool readyToStart = false;
    private bool leftOrRight;
    private Transform playerTransform;
    private PlayerController playerController;
    private Vector3 initialScale;
    private float timeToStart;
    private bool cometSignalSfxPlayed = false;
    private bool cometSfxPlayed = false;
    private bool fliedOver = false;

    private static int COMET_SURFED_POINTS = 500;
    private static float MAX_SHAKE_AMOUNT = 0.5f;
    private static float SHAKE_TIME = 0.5f;
    private static float COMET_SIGNAL_TIME_BEFORE = 2.0f;

	void Start () 
    {		
        playerController = PlayerController.Instance;
        playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
        initialScale = new Vector3(3.0f, 3.0f, 1.0f);

        // Reset reads initialScale, so it has to come after that assignment.
        Reset();
	}

    public void Reset()
    {
        started = false;
        readyToStart = false;
        cometSfxPlayed = cometSignalSfxPlayed = false;
        fliedOver = false;

        timeToStart = Random.Range(1f, 4f);
        // A comet placed right of centre travels left, and its x scale is negated to mirror the
        // sprite.
        leftOrRight = transform.position.x > 0;
        if (!leftOrRight)
        {
            transform.localScale = initialScale;
        }
        else
        {
            // Only x is replaced here. The y and z scale carry over from the current transform.
            transform.localScale = new Vector3(initialScale.x * -1.0f, transform.localScale.y, transform.localScale.z);
        }
    }

	void Update () 
    {	
        if (!started)
        {
            // Once readyToStart is set, the countdown keeps running even if the player climbs back
            // out of range.
            if (readyToStart || playerTransform.position.y - transform.position.y < GameController.Instance.GetGameCameraDiagonal() * 0.5f)
            {
                if (!readyToStart)
                {
                    readyToStart = true;
                }

                timeToStart -= Time.deltaTime;

                // With a drawn delay of 3.5, the warning plays after 1.5 seconds and launch
                // follows at 3.5. A delay drawn below 2 plays the warning on the first armed
                // frame.
                if (timeToStart <= COMET_SIGNAL_TIME_BEFORE && !cometSignalSfxPlayed)
                {
                    SoundManager.Instance.PlaySFX(SoundManager.SFX_COMET_SIGNAL);
                    cometSignalSfxPlayed = true;
                }

                if (timeToStart <= 0)
                {
                    started = true;
                }
            }
        }
        else
        {
            Vector2 vpPos = Camera.main.WorldToViewportPoint(transform.position);
            // The x band reaches 0.75 of a screen width past each side, so the sound and shake
            // start before the comet is visible. The flag keeps them to one per flight.
            if (!cometSfxPlayed && vpPos.x > -0.75f && vpPos.x < 1.75f && vpPos.y > 0.0f && vpPos.y < 1.0f)
            {
                float halfScreenDiagonal = GameController.Instance.GetGameCameraDiagonal() * 0.5f;
                Vector2 vecToPlayer = PlayerController.Instance.GetBody().transform.position - transform.position;
                // Squared distance, clamped to the squared half-diagonal, is divided by it, giving
                // a factor near 1 close to the player and 0 from half a diagonal away.
                float playerDistance = Mathf.Clamp(vecToPlayer.sqrMagnitude, 0, halfScreenDiagonal * halfScreenDiagonal);
                float shakeFactor = 1.0f - playerDistance / Mathf.Pow(halfScreenDiagonal, 2);

                // For example, a player right on the comet gets a shake amount of 0.5, and one
                // half a diagonal or more away gets 0.
                Camera.main.GetComponent<CameraShake>().shakeAmount = MAX_SHAKE_AMOUNT * shakeFactor;
                Camera.main.GetComponent<CameraShake>().shake = SHAKE_TIME;
                cometSfxPlayed = true;
  
                SoundManager.Instance.PlaySFX(SoundManager.SFX_COMET);
            }

            if (leftOrRight)
            {
                transform.position += Vector3.left * Time.deltaTime * 100.0f;
                if (transform.position.x < -150.0f) 
                {
                    PoolManager.Instance.DespawnObject(gameObject);
                }
            }
            else
            {
                transform.position += Vector3.right * Time.deltaTime * 100.0f;
                if (transform.position.x > 150.0f) 
                {
                    PoolManager.Instance.DespawnObject(gameObject);
                }
            }
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        // fliedOver limits the reward to one per flight until Reset. Touching the comet outside
        // boost mode does nothing here.
        if (!fliedOver && (col.tag == GameConstants.TAG_PLAYER || col.tag == GameConstants.TAG_BODY_PART))
        {
            if(PlayerController.Instance.IsInBoostMode()) 
            {
                fliedOver = true;
                long score = GameData.Instance.AddToScore(COMET_SURFED_POINTS);
                GameData.Instance.IncrementNoCollisionStreak();
                ComboManager.Instance.ReportGoodie();
                SoundManager.Instance.PlaySFX(SoundManager.SFX_ACRO_DONE);
                CanvasManager.Instance.ShowScore(score, "COMET SURFER!\n+{0}", PlayerController.Instance.GetGravityHatTransform().position);
                ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.FLIED_OVER_COMET);
            }
        }
    }
}

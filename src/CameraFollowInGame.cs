/*
 * Moves the camera after the player. Update picks a vertical target offset and a vertical speed
 * cap from the game and player state. FixedUpdate then steers toward the player's position minus
 * those offsets. SmoothDamp is used only to update the shared velocity field. The locks then alter
 * that velocity, and the position is advanced by hand, snapping to pixels during a bomb explosion.
 * Calling the lock setters resets the accumulated floating time.
 */
using UnityEngine;

public class CameraFollowInGame : MonoBehaviour 
{
    #region Public Fields

    public Vector2 maxXAndY;
    public Vector2 minXAndY;
    public float xMargin = 1.0f;
    public float yMargin = 1.0f;
    public float smoothTime = 0.3f;     // How smoothly the camera catches up with its target movement.

    public Vector3 velocity;

    #endregion

    #region Private Fields

    private bool speedLock;
    private bool horizontalLock = true;
    private Transform playerTransform;          // Reference to the player's transform.
    private PlayerController playerController;
    private float playerFloatingTime;
    /// <summary>
    /// This offset is subtracted from the player's y, so positive values place the camera target
    /// below the player.
    /// </summary>
    private float yTargetDelta = 6.0f;
    private float maxCameraVerticalSpeed;
    /// <summary>
    /// A horizontal look-ahead offset that builds up from the player's x velocity in TrackPlayer
    /// and decays there.
    /// </summary>
    private float xTargetDelta;

    #endregion

    #region MonoBehaviour

    void Start()
	{
		GameObject player = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER);
		playerTransform = player.transform;

        playerController = PlayerController.Instance;
        playerFloatingTime = 0.0f;

        this.velocity = Vector3.zero;
    }

	void FixedUpdate()
	{
		this.TrackPlayer();
	}

	void Update()
	{
        if(GameController.Instance.GetCurrentState() == GameController.GameState.FREE_FALL ||
            GameController.Instance.GetCurrentState() == GameController.GameState.ENABLING_VISION)
        {
            playerFloatingTime = 0.0f;
            yTargetDelta = 1.0f;
            maxCameraVerticalSpeed = float.MaxValue;
        }
        else
        {
            if (playerController.attachedBlock == null)
            {
                // Floating time grows at half speed while nothing is held, up to
                // PLAYER_MAX_FLOATING_TIME. Once a block is held it decays by 2% per frame.
                playerFloatingTime += Time.deltaTime * 0.5f;
                if (playerFloatingTime > GameConstants.PLAYER_MAX_FLOATING_TIME)
                {
                    playerFloatingTime = GameConstants.PLAYER_MAX_FLOATING_TIME;
                }
            }
            else
            {
                playerFloatingTime *= 0.98f;
            }

            if (this.playerController.GetState() == PlayerController.PlayerState.WASTED)
            {
                maxCameraVerticalSpeed = float.MaxValue;
                yTargetDelta = 0;
            }
            else if (PlayerController.Instance.IsInBoostMode())
            {
                playerFloatingTime = 0; 
                yTargetDelta = 4;
                maxCameraVerticalSpeed = float.MaxValue;
            }
            else
            {
                //Client side target adjustments (drag)
                yTargetDelta = Mathf.Lerp(-5.0f, 4, 1.0f - (playerFloatingTime / GameConstants.PLAYER_MAX_FLOATING_TIME));
                // With no floating time the cap works out to 2 + maxSpeed, clamped to maxSpeed. At
                // the maximum floating time it drops to 2. At half it is 2 + 0.5·maxSpeed, and the
                // offset above is Lerp(-5, 4, 0.5) = -0.5.
                maxCameraVerticalSpeed = Mathf.Clamp(2 + (1.0f - (playerFloatingTime / GameConstants.PLAYER_MAX_FLOATING_TIME)) * PlayerController.maxSpeed, 0, PlayerController.maxSpeed);
            }
        }
    }

	#endregion

	#region TrackPlayer

	private void TrackPlayer()
	{
		// By default the target x and y coordinates of the camera are it's current x and y coordinates.
		if(playerTransform != null)
		{
			float targetX = transform.position.x;
			float targetY = transform.position.y;

            Vector2 playerPosition = playerTransform.position;
            UnityJellySprite jelly = playerTransform.GetComponent<UnityJellySprite>();
            if (jelly != null && jelly.ReferencePoints != null)
            {
                // The velocity comes from the jelly's first reference point, because the root
                // transform does not carry the soft body's physics.
                Vector2 playerVelocity = jelly.ReferencePoints[0].Body2D.velocity;
                //player velocity - client side
                xTargetDelta += -(Mathf.Pow(playerVelocity.x / PlayerController.maxSpeed, 3) * Time.fixedDeltaTime * 20);
                xTargetDelta = Mathf.Clamp(xTargetDelta, -3, 3);
                xTargetDelta *= 0.95f;

                Vector2 target = playerPosition - new Vector2(xTargetDelta, yTargetDelta);
                targetX = target.x;
                targetY = target.y;

                targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
                targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);

                // The position we are going to move the camera towards is a Vector3 with the target x and y coordinates and the old z coordinate of the camera.
                Vector3.SmoothDamp(transform.position, new Vector3(targetX, targetY, transform.position.z), ref velocity, smoothTime);

                if (speedLock)
                {
                    if(playerController.attachedBlock == null)
                    {
                        // While floating, downward camera speed is capped by
                        // maxCameraVerticalSpeed and upward speed by maxSpeed.
                        this.velocity = new Vector3(this.velocity.x, Mathf.Clamp(this.velocity.y, -maxCameraVerticalSpeed, PlayerController.maxSpeed), this.velocity.z);
                    }
                }
                else if (horizontalLock)
                {
                    // This lock sets the vertical velocity component to zero, so the camera only
                    // tracks on x.
                    this.velocity = new Vector3(this.velocity.x, 0, this.velocity.z);
                }

                if(GameController.Instance.GetCurrentState () == GameController.GameState.EXPLODING_BOMB)
                {
                    // Lock camera to pixel
                    transform.position = Util.RoundToNearestPixel(transform.position + velocity * Time.fixedDeltaTime, Camera.main);
                }
                else
                {
                    transform.position = transform.position + velocity * Time.fixedDeltaTime;
                }
            }
		}
	}

    public void SetSpeedLock(bool isLocked)
    {
        this.speedLock = isLocked;
        this.playerFloatingTime = 0;
    }

	public void SetHorizontalLock(bool isLocked)
	{
		this.horizontalLock = isLocked;
		this.playerFloatingTime = 0;
	}
	#endregion

    #region Getters

    /// <summary>
    /// Returns the velocity used on the last physics step.
    /// </summary>
    public Vector3 GetVelocity()
	{
		return this.velocity;
	}

	#endregion
}

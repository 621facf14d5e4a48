/*
 * HUD widget for the player's bullets and boost charge. Awake finds the child elements by path and
 * computes maxBullets. Start hides the slots beyond that number. Update mirrors the bullet count
 * and drives the charge scale: it follows the remaining boost directly while boosting, and
 * otherwise eases toward the target set by SetBoostAccumulator. SetBoostModeAvailable turns the
 * start-boost button and labels on or off.
 */
using UnityEngine;
using UnityEngine.UI;


public class PowerIndicator : MonoBehaviour {

	private Image[] leftBulletsOff;
	private Image[] leftBulletsOn;
	private Image[] rightBulletsOff;
	private Image[] rightBulletsOn;
	
	private int maxBullets;
	private int currentBullets;
	private Button boostStartButton;
	private RectTransform chargeIndicator;
	private GameObject boostReadyTag;
	private GameObject boostStartText;
	private Image powerUpIcon;

	private static int BULLETS_INDICATOR_WIDTH = 120;
	private float targetLevel;

	void Awake() {
		leftBulletsOff 		= transform.FindChild ("BoostIndicator/LeftWing/Off").GetComponentsInChildren<Image>();
		leftBulletsOn  		= transform.FindChild ("BoostIndicator/LeftWing/On").GetComponentsInChildren<Image>();
		rightBulletsOff  	= transform.FindChild ("BoostIndicator/RightWing/Off").GetComponentsInChildren<Image>();
		rightBulletsOn  	= transform.FindChild ("BoostIndicator/RightWing/On").GetComponentsInChildren<Image>();
		boostStartButton	= transform.FindChild ("BoostIndicator/BtnStartBoost").GetComponent<Button>();
		boostStartText		= transform.FindChild ("BoostIndicator/TextStartBoost").gameObject;
		chargeIndicator 	= transform.FindChild ("BoostIndicator/Charge").GetComponent <RectTransform>();
		boostReadyTag		= transform.FindChild ("BoostIndicator/ReadyTag").gameObject;
		powerUpIcon			= transform.FindChild ("PowerUpIcon").GetComponent<Image>();
		// Start indexes seven slots per wing, so this sum must stay at most 7.
		maxBullets 			= 2 + PlayerController.Instance.GetCharacterProperties ().gunAmmo;
		targetLevel			= 0;
	}

	// Use this for initialization
	void Start () {
		chargeIndicator.localScale = Vector3.zero;
		boostStartButton.interactable = false;
		boostStartText.SetActive(false);
		boostReadyTag.SetActive(false);
		PowerUp powerup = GameData.Instance.GetCurrentPowerUp ();
		if(powerup != null) {
			powerUpIcon.sprite = powerup.sprite;
			powerUpIcon.enabled = GameData.Instance.IsPowerUpEnabled(powerup.type);
		}
		// This hides the last 7 − maxBullets "off" images. For example, with maxBullets 4 the loop
		// runs i = 3, 2, 1, hiding the final three.
		for (int i = 7-maxBullets; i > 0; i--) {
			leftBulletsOff [leftBulletsOff.Length - i].gameObject.SetActive(false);
			rightBulletsOff [rightBulletsOff.Length - i].gameObject.SetActive(false);
		}

		for (int i = 0; i < 7; i++) {
			leftBulletsOn[i].gameObject.SetActive(i < maxBullets);
			rightBulletsOn[i].gameObject.SetActive(i < maxBullets);
		}
	}

	// Update is called once per frame
	void Update () {
		int bullets = PlayerController.Instance.GetBullets ();
		// The loop redraws only when the count changes and stops at maxBullets. currentBullets
		// starts at 0.
		if (bullets != currentBullets) {
			for (int i = 0; i < maxBullets; i++) {
				leftBulletsOn[i].gameObject.SetActive(i < bullets);
				rightBulletsOn[i].gameObject.SetActive(i < bullets);
			}
			currentBullets = bullets;
		}
		if(PlayerController.Instance.GetBoostChargeLeft() > 0) {			// boosting
			// While boosting, the scale equals the remaining charge exactly.
			chargeIndicator.localScale = Vector2.one * PlayerController.Instance.GetBoostChargeLeft();
		} else {
			// Otherwise the scale moves (target − current) × deltaTime each frame, an easing that
			// slows as it nears the target. From 0 toward 1 at 60 fps, the first step is about
			// 0.017.
			var delta = (targetLevel- chargeIndicator.localScale.x)*Time.deltaTime;
			chargeIndicator.localScale+= Vector3.one * delta;
		}
	}

	public void SetBoostModeAvailable(bool available) {
		
		if(!available) {
			targetLevel = 0;
			// The scale jumps to full while the target drops to 0, so the charge bar shrinks back
			// down from full.
			chargeIndicator.localScale = Vector2.one;
			boostStartButton.interactable = false;
			boostStartText.SetActive(false);
			boostReadyTag.SetActive(false);
		} else {
			boostStartButton.interactable = true;
			boostStartText.SetActive(true);
			boostReadyTag.SetActive(true);
			SoundManager.Instance.PlaySFX (SoundManager.SFX_BOOST_READY, 1f);
		}
		

	}

	public void SetBoostAccumulator(float level) {
		// Clamping keeps the eased scale within 0–1.
		targetLevel = Mathf.Clamp (level, 0f, 1f);
	}


}

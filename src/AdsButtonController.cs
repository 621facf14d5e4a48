/*
 * Drives a game-over button that plays a Chartboost rewarded video. The button starts disabled
 * with its disabled label showing. Start enables it only if Chartboost reports a rewarded video
 * for the GameOver location. Clicking it disables the button again, logs an analytics design
 * event, switches the sound manager to its ads state and asks Chartboost to show the video.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

public class AdsButtonController : MonoBehaviour {

    private Button button;
    private float lastTimerUpdate;

    private GameObject enabledLabel;
    private GameObject disabledLabel;
    private Text coinsNeededText;

    void Awake() {
        enabledLabel = transform.FindChild("EnabledLabel").gameObject;
        disabledLabel = transform.FindChild("DisabledLabel").gameObject;
        button = GetComponent<Button>();
        // Disabled in Awake so the button cannot be pressed before Start has checked whether a
        // video is available.
        button.interactable = false;
    }

    void Start() {
        enabledLabel.SetActive(false);
        disabledLabel.SetActive(true);

        if (Chartboost.hasRewardedVideo(CBLocation.GameOver)) {
            enabledLabel.SetActive(true);
            disabledLabel.SetActive(false);
            button.interactable = true;
        }
    }

    public void WatchAds() {
        // Disabling before the video is requested stops a second tap from requesting it twice, and
        // nothing in this class turns the button back on.
        enabledLabel.SetActive(false);
        disabledLabel.SetActive(true);
        button.interactable = false;

        GameAnalyticsSDK.GA_Design.NewEvent(AnalyticsConstants.EVENT_GAME_REWARDED_VIDEO_CLICKED);

        SoundManager.Instance.ChangeState(SoundManager.SoundState.SHOWING_ADS);
        Chartboost.showRewardedVideo(CBLocation.GameOver);
    }

}

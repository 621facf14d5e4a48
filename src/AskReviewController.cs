/*
 * Shows a review prompt and handles its three buttons. Show activates the panel only when the
 * player has not opted out and the offset rank is a multiple of the configured interval. Every
 * button ends in Close, which hides the panel and sends "Close" to the parent object so the parent
 * finishes its own closing.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class AskReviewController : MonoBehaviour {

    private static string PLAYER_PREFS_KEY_DISABLE_REVIEW_NAG = "DisableReviewNag";

    public bool Show() {
        // The stored rank is offset by 2 before the interval check; for example, rank 3 gives 5,
        // which shows the prompt when the interval is 5.
        int currentRank = ProgressManager.Instance.rank + 2;
        bool disableNag = PlayerPrefs.GetInt(PLAYER_PREFS_KEY_DISABLE_REVIEW_NAG, 0) == 1;

        // Returning false tells the caller that nothing was shown, so it can close straight away.
        if(!disableNag && currentRank % GameConstants.ASK_FOR_REVIEW_RANKS == 0) {
            gameObject.SetActive(true);
            return true;
        }
        return false;
    }

    public void OkClicked() {
        GA_Design.NewEvent(AnalyticsConstants.EVENT_MENU_REVIEW_CLICKED);
        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_BUTTON_STANDARD, 1f);
        Application.OpenURL(string.Format("market://details?id={0}", GameConstants.GOOGLE_PLAY_APP_NAME));
        Close();
    }

    public void NotNowClicked() {
        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_BUTTON_STANDARD, 1f);
        Close();
    }

    public void NeverClicked() {
        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_BUTTON_STANDARD, 1f);
        // Once this key holds 1, every later Show returns false; Save writes the preference out
        // immediately.
        PlayerPrefs.SetInt(PLAYER_PREFS_KEY_DISABLE_REVIEW_NAG, 1);
        PlayerPrefs.Save();
        Close();
    }

    void Close() {
        gameObject.SetActive(false);
        // SendMessage reaches a method named Close even when it is private, such as the one on
        // RankUpgradeController, which owns this panel as its "AskReviewPanel" child.
        transform.parent.SendMessage("Close");
    }
}

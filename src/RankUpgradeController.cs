/*
 * Shows the rank-up panel. Show brings it to the front, pauses game time and activates it, and
 * then Start fills in the rank text, icon, multiplier, coin reward and up to three newly unlocked
 * targets. A press of the mouse or the jump button asks the child review panel to show. If it does
 * not show, Close hides this panel, sets the objectives phase to COMPLETING and restores time; if
 * it does, the review panel later calls this Close through SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankUpgradeController : MonoBehaviour {

    private AskReviewController askReviewController;

    public Sprite[] rankSprites;

    void Awake() {
        askReviewController = transform.FindChild("AskReviewPanel").GetComponent<AskReviewController>();
    }

    void Start() {
        askReviewController.gameObject.SetActive(false);

        // Example: a progress rank of 2 gives rank 3, which uses description index 3 and sprite
        // index 2.
        int rank = ProgressManager.Instance.rank + 1;
        transform.FindChild("RankText").GetComponent<Text>().text = GameConstants.RANK_DESCRIPTIONS[rank];
        transform.FindChild("NewRankIcon").GetComponent<Image>().sprite = rankSprites[rank - 1];
        // The multiplier is shown one above the stored maximum; for example, a maximum of 3 shows
        // "x4".
        transform.FindChild("Multiplier/Current").GetComponent<Text>().text = string.Format("x{0}", GameData.Instance.GetMaxMultiplier() + 1);
        
        int earnedCoins = rank * 5;
        // Example: rank 3 gives 15 coins. When the red coin value equals the constant, the integer
        // quotient plus 1 is 2, so the reward becomes 30.
        earnedCoins *= (GameData.Instance.GetRedCoinValue() / GameConstants.RED_COIN_VALUE) + 1;

        transform.FindChild("Coins").GetComponent<Text>().text = string.Format("{0}", earnedCoins);
        // Start runs only once for this component, so the reward is credited and the texts are set
        // on first activation, not on every Show.
        GameData.Instance.AddToCoins(earnedCoins);

        Image[] targetImages = new Image[3];
        targetImages[0] = transform.FindChild("Target_1").GetComponent<Image>();
        targetImages[1] = transform.FindChild("Target_2").GetComponent<Image>();
        targetImages[2] = transform.FindChild("Target_3").GetComponent<Image>();

        // Show new targets
        int c = 0;
        foreach(GameObject target in TargetsResourceManager.Instance.targetsPrefabs.Values) {
            TargetProperties properties = target.GetComponent<TargetProperties>();
            // Targets fill Target_1 to Target_3 in dictionary order when they are flagged for
            // highlighting and unlock exactly at the new rank.
            if(properties.highlightNewRank && properties.unlockLevel == rank) {
                targetImages[c++].sprite = target.GetComponent<SpriteRenderer>().sprite;
            }
        }
    }

    void Update() {
        bool continueButton = Input.GetMouseButton(0) || Input.GetButton(GameConstants.INPUT_BTN_JUMP);
        bool continueButtonDown = Input.GetMouseButtonDown(0) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP);
        bool continueButtonUp = Input.GetMouseButtonUp(0) || Input.GetButtonUp(GameConstants.INPUT_BTN_JUMP);

        // Only the frame of the press acts; holding the button does nothing more.
        if(continueButtonDown) {
            bool reviewNag = askReviewController.Show();
            if(!reviewNag) {
                Close();
            }
        }
    }

    void Close() {
        gameObject.SetActive(false);
        CanvasManager.Instance.GetObjectivesPanel().GetComponent<ObjectivesPanel>().currentPhase = ObjectivesPanel.Phase.COMPLETING;
        Time.timeScale = 1f;
    }

    public void Show() {
        transform.SetAsLastSibling();
        // Setting timeScale to 0 freezes time-scaled gameplay, while this panel still reads
        // button-down input each frame.
        Time.timeScale = 0f;
        gameObject.SetActive(true);
    }

    // --------------------------
    // SOUND FEEDBACK
    // --------------------------
    public void PlayFadeInSFX() {
        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_NEW_RANK_FADEIN, 1f);
    }

    public void PlayTargetSFX() {
        // Picks one of four consecutive sound ids starting at TARGET_1, because the integer
        // Random.Range gives 0 to 3.
        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_NEW_RANK_TARGET_1 + Random.Range(0, 4), 0.6f);
    }

    public void PlayNewRankSFX() {
        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_NEW_RANK, 0.8f);
    }
}

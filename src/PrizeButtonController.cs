/*
 * Enables a prize button once StoreManager.GetAvailableCoinsAcrossDevices reaches
 * COINS_TO_WIN_PRIZE, and until then shows how many coins are missing. Start sets the initial
 * state. Update polls the coin count every frame. It enables the button when the threshold is
 * reached and no level is loading, and it rewrites the missing-coins text only when a count below
 * the threshold changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeButtonController : MonoBehaviour {

    private Button button;
    private float lastTimerUpdate;

    private GameObject enabledLabel;
    private GameObject disabledLabel;
    private Text coinsNeededText;

    private int currentAvailableCoins;

    void Awake() {
        enabledLabel = transform.FindChild("EnabledLabel").gameObject;
        disabledLabel = transform.FindChild("DisabledLabel").gameObject;
        coinsNeededText = disabledLabel.transform.FindChild("Text").GetComponent<Text>();
        button = GetComponent<Button>();
        button.interactable = false;
    }

    void Start() {
        enabledLabel.SetActive(false);
        disabledLabel.SetActive(true);
        currentAvailableCoins = StoreManager.Instance.GetAvailableCoinsAcrossDevices();
        if (currentAvailableCoins >= GameConstants.COINS_TO_WIN_PRIZE) {
            enabledLabel.SetActive(true);
            disabledLabel.SetActive(false);
            button.interactable = true;
        }
        else {
            UpdateAvailableCoins();
        }
    }

    void Update() {
        // refresh state only when coins are bellow prize treshold. Also, do not run while loading level
        int availableCoins = StoreManager.Instance.GetAvailableCoinsAcrossDevices();
        // The loading check defers enabling while a level load is in progress, and the button is
        // enabled on a later frame instead.
        if (!Application.isLoadingLevel && !button.interactable && availableCoins >= GameConstants.COINS_TO_WIN_PRIZE) {
            enabledLabel.SetActive(true);
            disabledLabel.SetActive(false);
            button.interactable = true;
        }
        else if (availableCoins < GameConstants.COINS_TO_WIN_PRIZE && availableCoins != currentAvailableCoins) {
            currentAvailableCoins = availableCoins;
            UpdateAvailableCoins();
        }
    }

    private void UpdateAvailableCoins() {
        // With a threshold of 100 and 65 coins, this shows "35 COINS".
        coinsNeededText.text = string.Format("{0} COINS", (GameConstants.COINS_TO_WIN_PRIZE - currentAvailableCoins));
    }

}

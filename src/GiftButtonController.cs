/*
 * Drives a gift button from a countdown that StoreManager.GetTimeToNextGift returns in seconds. A
 * value of -1 marks the timer invalid: the countdown texts are hidden and the button stays
 * disabled. While the timer is valid, Update subtracts frame time, clamps the timer at zero,
 * enables the button at zero and refreshes the countdown text about once a second. RedeemGift asks
 * the store to redeem the gift, reloads the timer and switches the canvas to the gift state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftButtonController : MonoBehaviour {

    private Button button;
    private float lastTimerUpdate;
    private float timer;

    private GameObject enabledLabel;
    private GameObject disabledLabel;
    private Text timerText;
    private Text timerLabel;

    private bool timerValid;

    void Awake() {
        enabledLabel = transform.FindChild("EnabledLabel").gameObject;
        disabledLabel = transform.FindChild("DisabledLabel").gameObject;
        timerText = disabledLabel.transform.FindChild("Text").GetComponent<Text>();
        timerLabel = disabledLabel.transform.FindChild("Label").GetComponent<Text>();
        button = GetComponent<Button>();
        button.interactable = false;
    }

    void Start() {
        enabledLabel.SetActive(false);
        disabledLabel.SetActive(true);
        timer = StoreManager.Instance.GetTimeToNextGift();
        // -1 is the store's marker for no timer, and with it Update does nothing, so the button
        // keeps the disabled state set in Awake.
        timerValid = timer != -1;
        UpdateTimer();
    }

    void Update() {
        if (timerValid) {
            if (timer > 0) {
                ChangeButtonState(false);
                timer -= Time.deltaTime;
                if (timer <= 0f) {
                    timer = 0f;
                }
            }
            else {
                ChangeButtonState(true);
            }
            // update timer every second while it is active
            if (Time.time - lastTimerUpdate > 1f) {
                lastTimerUpdate = Time.time;
                UpdateTimer();
            }
        }
    }

    private void ChangeButtonState(bool enabled) {
        // Acts only when the state actually changes, so calling this every frame does not
        // reactivate the labels each time.
        if (button.interactable != enabled) {
            button.interactable = enabled;
            enabledLabel.SetActive(enabled);
            disabledLabel.SetActive(!enabled);
        }
    }

    private void UpdateTimer() {
        if (timerValid) {
            if (timer == 0 && !enabledLabel.activeInHierarchy) {
                enabledLabel.SetActive(true);
                disabledLabel.SetActive(false);
            }
            else if (timer > 0) {
                TimeSpan t = TimeSpan.FromSeconds(timer);
                string countdown = null;
                // At least one hour left gives hours and minutes, e.g. 5400 s shows "1h:30m";
                // otherwise minutes and seconds, e.g. 95 s shows "01m:35s".
                if (t.Hours > 0) {
                    countdown = string.Format("{0:D1}h:{1:D2}m", t.Hours, t.Minutes);
                }
                else {
                    countdown = string.Format("{0:D2}m:{1:D2}s", t.Minutes, t.Seconds);
                }
                timerText.text = countdown;
            }
        }
        else {
            timerText.gameObject.SetActive(false);
            timerLabel.gameObject.SetActive(false);
        }
    }

    public void RedeemGift() {
        StoreManager.Instance.RedeemGift();
        // A positive new timer makes the next Update disable the button again and restart the
        // countdown.
        timer = StoreManager.Instance.GetTimeToNextGift();
        CanvasManager.Instance.ChangeState(CanvasManager.CanvasState.GIFT);
    }

}

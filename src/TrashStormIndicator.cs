/*
 * Shows warning signs for incoming storms: EnableIndicator turns on the sign for a storm type and
 * plays an alarm, while ClearIndicators hides all four signs and resets the flag that IsEnabled
 * reports.
 */
using UnityEngine;

public class TrashStormIndicator : MonoBehaviour {
    private GameObject trashStormSign;
    private GameObject tntStormSign;
    private GameObject puppiesStormSign;
    private GameObject toxicStormSign;

    private bool isIndicatorEnabled;

    void Awake() {
        // Transform.FindChild looks up direct children by name; each sign must exist, as its
        // gameObject is read right away.
        trashStormSign = transform.FindChild("TrashSign").gameObject;
        tntStormSign = transform.FindChild("TntSign").gameObject;
        puppiesStormSign = transform.FindChild("PuppiesSign").gameObject;
        toxicStormSign = transform.FindChild("ToxicSign").gameObject;
    }

    // Use this for initialization
    void Start() {
        ClearIndicators();
    }

    void OnDisable() {
        // Stops any pending Invoke of PlayStormAlarmSfx when the object is disabled.
        CancelInvoke("PlayStormAlarmSfx");
    }
    
    /// <summary>
    /// Adds a sign without hiding the others, so several can show until ClearIndicators; SPECIAL
    /// maps to the puppies sign, and a type not listed shows no sign but still sets the flag and
    /// sounds the alarm.
    /// </summary>
    public void EnableIndicator(TrashStormDef.Type type) {
        switch (type) {
            case TrashStormDef.Type.NORMAL: trashStormSign.SetActive(true); break;
            case TrashStormDef.Type.SPECIAL: puppiesStormSign.SetActive(true); break;
            case TrashStormDef.Type.TNT: tntStormSign.SetActive(true); break;
            case TrashStormDef.Type.TOXIC: toxicStormSign.SetActive(true); break;
        }
        isIndicatorEnabled = true;

        PlayStormAlarmSfx();
    }

    private void PlayStormAlarmSfx() {
        SoundManager.Instance.PlaySFX(SoundManager.SFX_STORM_ALARM, 0.6f);
    }

    public bool IsEnabled() {
        return isIndicatorEnabled;
    }

    public void ClearIndicators() {
        trashStormSign.SetActive(false);
        tntStormSign.SetActive(false);
        puppiesStormSign.SetActive(false);
        toxicStormSign.SetActive(false);
        isIndicatorEnabled = false;
    }
}

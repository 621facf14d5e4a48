/*
 * Caches three child Text labels once in Awake, and UpdateInfo writes a name, a health value and a
 * bullet count into them, with the bullet count going to the label found as "PowerValue".
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfo : MonoBehaviour {

    private Text nameText;
    private Text healthText;
    private Text powerText;

	void Awake () {
        nameText = transform.FindChild("Name").GetComponent<Text>();
        healthText = transform.FindChild("HealthValue").GetComponent<Text>();
        powerText = transform.FindChild("PowerValue").GetComponent<Text>();
	}

    public void UpdateInfo(string name, int health, int bullets) {
        nameText.text = name;
        healthText.text = "" + health;
        powerText.text = "" + bullets;
    }
}

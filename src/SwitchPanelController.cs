/*
 * Fills the account-switch panel. One side shows the local player from the settings, progress and
 * store managers. The other side shows the cloud account already linked to Facebook, taken from
 * the arguments. Both ranks are shown 1-based. The Facebook picture loads asynchronously and stays
 * invisible until it arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchPanelController : MonoBehaviour {
	private Image playerAvatarImage;
	private Text playerName;
	private Text playerRank;
	private Text playerCoins;
	private Image switchPlayerFacebookImage;
	private Image switchPlayerAvatarImage;
	private Text switchPlayerSocialName;
	private Text switchPlayerName;
	private Text switchPlayerRank;
	private Text switchPlayerCoins;

	void Awake() {
		playerAvatarImage = transform.FindChild ("BtnLinkToMe/BoxAccount/ImageAvatar").GetComponent<Image> ();
		playerName = transform.FindChild ("BtnLinkToMe/LabelName").GetComponent<Text>();
		playerRank = transform.FindChild ("BtnLinkToMe/LabelRank").GetComponent<Text> ();
		playerCoins = transform.FindChild ("BtnLinkToMe/LabelCoins").GetComponent<Text> ();
		switchPlayerFacebookImage = transform.FindChild ("BtnSwitch/BoxFacebook/ImageFacebook").GetComponent<Image> ();
		switchPlayerAvatarImage = transform.FindChild ("BtnSwitch/BoxAccount/ImageAvatar").GetComponent<Image> ();
		switchPlayerSocialName = transform.FindChild ("BtnSwitch/LabelSocialName").GetComponent<Text> ();
		switchPlayerName = transform.FindChild ("BtnSwitch/LabelName").GetComponent<Text>();
		switchPlayerRank = transform.FindChild ("BtnSwitch/LabelRank").GetComponent<Text> ();
		switchPlayerCoins = transform.FindChild ("BtnSwitch/LabelCoins").GetComponent<Text> ();
	}

	/// <summary>
	/// Activates itself before filling the labels; the arguments come from the SWITCH_REQUIRED
	/// result map.
	/// </summary>
	public void ShowSwitchOptions(string name, int rank, int coins, int photoId) {
		gameObject.SetActive(true);

		playerAvatarImage.sprite = SharedResourceManager.Instance.photoSprites [SettingsManager.Instance.photoId];
		playerName.text = SettingsManager.Instance.onlineName;
		playerRank.text = string.Format ("RANK {0}", ProgressManager.Instance.rank + 1);
		// The local coins are the store total across devices, whereas the other side shows the
		// coins passed in.
		playerCoins.text = string.Format("{0} COINS", StoreManager.Instance.GetAvailableCoinsAcrossDevices());

		switchPlayerAvatarImage.sprite = SharedResourceManager.Instance.photoSprites [photoId];
		// Alpha 0 keeps the image invisible until the callback sets it white with the loaded
		// sprite; if the load never calls back, it stays invisible.
		switchPlayerFacebookImage.color = new Color (1, 1, 1, 0);
		FacebookManager.Instance.LoadProfilePicture (FacebookManager.Instance.GetUserId (), delegate(Sprite sprite) {
			switchPlayerFacebookImage.color = Color.white;
			switchPlayerFacebookImage.sprite = sprite;
		});
		switchPlayerSocialName.text = FacebookManager.Instance.facebookName;
		switchPlayerName.text = name;
		switchPlayerRank.text = string.Format ("RANK {0}", rank + 1);
		switchPlayerCoins.text = string.Format ("{0} COINS", coins);
	}
}

/*
 * Runs the settings screen: Awake caches UI references by hierarchy path, Start copies
 * SettingsManager flags into the toggles, and Show refreshes the social row for the current
 * network and cloud state. Linking to Facebook goes through ToggleFacebookConnection. A
 * SWITCH_REQUIRED result opens the switch panel and stores the cloud player id. From there
 * LinkToMe force-links that id, SwitchToPlayer adopts cloud progress and reloads through
 * LoadingSync, and CancelSwitch undoes the connection. noTouchGlass blocks input while these async
 * calls run, and UpdateSocialConnectionState or HideSwitchPanel clears it. Restore-purchase events
 * are subscribed only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class SettingsController : MonoBehaviour {
	private Text connectText;
	private Text onlineNameText;
	private Text generatedNameText;
	private Image avatarImage;
	private GameObject onlineNameEditor;
	private SwitchPanelController switchPanelController;
	private GameObject tutorial;
	private GameObject noConnectionIcon;
	private GameObject toggleFacebook;
	private Button restorePurchases;
	private Text socialNameText;
	private Toggle toggleMusic;
	private Toggle toggleSfx;
	private Toggle toggleReminders;
	private GameObject loadingIcon;
	/// <summary>
	/// Cloud player id taken from a SWITCH_REQUIRED link result; LinkToMe passes it to the force
	/// link and HideSwitchPanel resets it to null.
	/// </summary>
	private string playerIdToOverwrite;
	/// <summary>
	/// Sampled in Show; UpdateSocialConnectionState uses it to choose between the loading icon and
	/// the connect toggle.
	/// </summary>
	private bool connectedToInternet;
	/// <summary>
	/// Full-screen blocker raised while a social call is pending so another cannot be started;
	/// lowered by UpdateSocialConnectionState, HideSwitchPanel or the switch-required branch.
	/// </summary>
	private GameObject noTouchGlass;

	/// <summary>
	/// Every lookup is by child path, so renaming or moving a child in the hierarchy makes
	/// FindChild return null and the chained call throws here.
	/// </summary>
	void Awake() {
		tutorial = transform.FindChild("Tutorial").gameObject;
		connectText = transform.FindChild("Main/Panel/BtnSocial/ToggleFacebookConnection/Label").GetComponent<Text>();
		loadingIcon = transform.FindChild("Main/Panel/BtnSocial/LoadingIcon").gameObject;
		avatarImage = transform.FindChild ("Main/Panel/BtnOnlineName/Icon/ImageAvatar").GetComponent<Image> ();
		onlineNameText = transform.FindChild ("Main/Panel/BtnOnlineName/LabelName").GetComponent<Text> ();
		generatedNameText = transform.FindChild ("Main/Panel/BtnOnlineName/GeneratedName").GetComponent<Text> ();
		socialNameText = transform.FindChild ("Main/Panel/BtnSocial/LabelSocialName").GetComponent<Text> ();
		onlineNameEditor = transform.FindChild ("OnlineNameEditor").gameObject;
		switchPanelController = transform.FindChild ("SwitchPanel").gameObject.GetComponent<SwitchPanelController> ();
		noConnectionIcon = transform.FindChild ("Main/Panel/BtnSocial/NoConnectionIcon").gameObject;
		toggleFacebook = transform.FindChild ("Main/Panel/BtnSocial/ToggleFacebookConnection").gameObject;
		restorePurchases = transform.FindChild ("Main/Panel/BtnRestorePurchases").gameObject.GetComponent<Button>();
		toggleFacebook = transform.FindChild ("Main/Panel/BtnSocial/ToggleFacebookConnection").gameObject;
		toggleMusic = transform.FindChild ("Main/Panel/ToggleMusic").gameObject.GetComponent<Toggle> ();
		toggleSfx = transform.FindChild ("Main/Panel/ToggleSfx").gameObject.GetComponent<Toggle> ();
		toggleReminders = transform.FindChild ("Main/Panel/ToggleReminders").gameObject.GetComponent<Toggle> ();
		noTouchGlass = transform.FindChild ("Main/NoTouchGlass").gameObject;
	}

	/// <summary>
	/// Panels opened later are hidden first; the sound toggles show the inverse of the mute flags,
	/// so muteMusic true leaves the music toggle off.
	/// </summary>
	void Start () {
		transform.FindChild ("Main/Panel/BtnCredits/LabelVersion").GetComponent<Text> ().text = string.Format("Release {0}", GameConstants.VERSION);
		tutorial.SetActive (false);
		onlineNameEditor.SetActive (false);
		switchPanelController.gameObject.SetActive(false);
		loadingIcon.SetActive (false);
		toggleMusic.isOn = !SettingsManager.Instance.muteMusic;
		toggleSfx.isOn = !SettingsManager.Instance.muteSfx;
		toggleReminders.isOn = SettingsManager.Instance.reminders;
		Show ();
	}
	/// <summary>
	/// Re-samples connectivity on each call, so reopening the screen reflects the current network
	/// before the object is activated.
	/// </summary>
	public void Show() {
		SoundManager.Instance.PlayLoopableSFX (SoundManager.SFX_MENU_SETTINGS_GEARS, 0.3f);
		connectedToInternet = NetworkManager.Instance.IsConnectedToInternet ();
		if (!connectedToInternet) {
			toggleFacebook.SetActive (false);
			socialNameText.gameObject.SetActive (false);
			noConnectionIcon.SetActive (true);
		} else {
			toggleFacebook.SetActive (true);
			socialNameText.gameObject.SetActive (true);
			noConnectionIcon.SetActive (false);
		}
		// Overrides the toggle visibility set just above: when online, the toggle appears only
		// once the cloud session is connected, otherwise the loading icon shows.
		UpdateSocialConnectionState ();
		gameObject.SetActive (true);
	}
	void OnEnable() {
		Soomla.Store.StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
		Soomla.Store.StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
	}
	void OnDisable() {
		Soomla.Store.StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
		Soomla.Store.StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
	}

	/// <summary>
	/// Rebuilds the social row from manager state: offline hides both the icon and the toggle,
	/// online with no cloud session shows the loading icon, online and connected shows the toggle.
	/// It also lowers the input blocker, so every async path that ends here unblocks the screen.
	/// </summary>
	private void UpdateSocialConnectionState() {
		noTouchGlass.SetActive (false);
		bool cloudConnected = GameSparksCloudManager.Instance.IsConnected ();
		loadingIcon.SetActive (connectedToInternet && !cloudConnected);
		toggleFacebook.SetActive (connectedToInternet && cloudConnected);
		bool facebookConnected = FacebookManager.Instance.connected;
		connectText.text = facebookConnected ? "CONNECTED" : "CONNECT";
		// photoId indexes photoSprites directly and must be within the array bounds.
		avatarImage.sprite = SharedResourceManager.Instance.photoSprites[SettingsManager.Instance.photoId];
		avatarImage.color = Color.white;
		// SetOnlineName reads this label, so it must be set before the call below.
		socialNameText.text = facebookConnected ? FacebookManager.Instance.facebookName : string.Empty;
		SetOnlineName();
	}

	/// <summary>
	/// Priority: a stored name is only displayed; with none stored and a social name present, its
	/// first word clipped to 8 characters is stored; otherwise the default name is stored. Example:
	/// "Alexandra Lee" becomes "Alexandra", then "Alexandr".
	/// </summary>
	private void SetOnlineName() {
		string oldName = SettingsManager.Instance.onlineName;
		bool facebookConnected = FacebookManager.Instance.connected;
		string socialNameTextStr = socialNameText.text;
		bool isOldNameEmpty = Util.IsEmpty (oldName);
		if (facebookConnected && isOldNameEmpty && !string.IsNullOrEmpty(socialNameTextStr)) {
			// If current player name has no white spaces consider the name as first name only otherwise full name
			if (socialNameTextStr.IndexOf(" ") != -1) {
				socialNameTextStr = socialNameTextStr.Split (' ')[0];
			}
			// 8 is the maximum length
			if (socialNameTextStr.Length > 8) {
				socialNameTextStr = socialNameTextStr.Substring (0, 8);
			}
			onlineNameText.text = socialNameTextStr;
			SettingsManager.Instance.onlineName = socialNameTextStr;
		} else if (isOldNameEmpty) {
			onlineNameText.text = GameConstants.DEFAULT_PLAYER_NAME;
			SettingsManager.Instance.onlineName = GameConstants.DEFAULT_PLAYER_NAME;
		} else {
			onlineNameText.text = oldName;
		}
		// The generated cloud name is refreshed whichever branch ran above.
		generatedNameText.text = GameSparksCloudManager.Instance.GetGeneratedPlayerName ();
	}

	/// <summary>
	/// Prefills the input with the stored name, falling back to the social label text when
	/// Util.IsEmpty reports the stored one empty.
	/// </summary>
	public void ShowOnlineNameEditor() {
		InputField onlineName = transform.FindChild ("OnlineNameEditor/Panel/InputName").GetComponent<InputField>();
		onlineName.text = Util.IsEmpty(SettingsManager.Instance.onlineName) ? socialNameText.text : SettingsManager.Instance.onlineName;
		onlineNameEditor.SetActive(true);
		GameAnalyticsSDK.GA_Design.NewEvent(AnalyticsConstants.EVENT_SETTINGS_ONLINE_NAME_EDIT);
	}

	/// <summary>
	/// Declining the switch undoes the connection that led to SWITCH_REQUIRED by disconnecting and
	/// unlinking Facebook.
	/// </summary>
	public void CancelSwitch() {
		DisconnectFacebook ();
		HideSwitchPanel ();
	}

	/// <summary>
	/// Writes the chosen avatar index and the typed name to SettingsManager, then SetOnlineName
	/// re-derives the label, so an empty input falls back to the social or default name.
	/// </summary>
	public void CloseEditor() {
		AvatarSelectorController avatarSelector = GetComponentInChildren<AvatarSelectorController>();
		InputField onlineName = transform.FindChild ("OnlineNameEditor/Panel/InputName").GetComponent<InputField>();
		avatarImage.sprite = SharedResourceManager.Instance.photoSprites[avatarSelector.selectedAvatarIdx];
		avatarImage.color = Color.white;

		SettingsManager.Instance.onlineName = onlineName.text;
		SettingsManager.Instance.photoId = avatarSelector.selectedAvatarIdx;
		SetOnlineName();
		onlineNameEditor.SetActive(false);
	}

	/// <summary>
	/// Stops the gear loop started in Show and saves only when SettingsManager reports unsaved
	/// changes.
	/// </summary>
	public void CloseSettingsClicked() {
		SoundManager.Instance.StopLoopableSFX ();
		if (SettingsManager.Instance.isDirty) {
			SettingsManager.Instance.Save ();
		}
		TransitionManager.Instance.TransitionTo ("LoadingSync");
	}

	/// <summary>
	/// The local disconnect happens at once, but the row refresh runs only in the unlink callback,
	/// so the blocker stays up until the cloud answers, success or not.
	/// </summary>
	private void DisconnectFacebook() {
		FacebookManager.Instance.Disconnect ();
		GameSparksCloudManager.Instance.UnlinkFromSocial(CloudConstants.SocialPlatform.FACEBOOK, delegate(bool success) {
			if (success) {
				MessageBox.Instance.Show ("INFO", "Facebook disconnect completed.", null);
			}
			UpdateSocialConnectionState ();
		});
		GameAnalyticsSDK.GA_Design.NewEvent(AnalyticsConstants.EVENT_SETTINGS_FACEBOOK_DISCONNECT);
	}

	/// <summary>
	/// Blocks input and swaps the toggle for the loading icon before branching on the current
	/// connection; every outcome ends in a row refresh or the switch panel.
	/// </summary>
	public void ToggleFacebookConnection() {
		noTouchGlass.SetActive (true);
		loadingIcon.SetActive (true);
		toggleFacebook.SetActive (false);

		if (FacebookManager.Instance.connected) {
			DisconnectFacebook ();
		} else {
			FacebookManager.Instance.Connect (delegate(FacebookManager.RESULT result, string token) {
				if (result == FacebookManager.RESULT.OK) {
					// Links the new token to the current cloud account: OK refreshes the row,
					// SWITCH_REQUIRED hands over to the switch panel, and any other result rolls
					// back the local connection.
					GameSparksCloudManager.Instance.LinkToSocial(CloudConstants.SocialPlatform.FACEBOOK, token, false, delegate(CloudConstants.LinkResult linkResult, IDictionary<string, object> map) {
						if (linkResult == CloudConstants.LinkResult.OK) {
							UpdateSocialConnectionState();
							MessageBox.Instance.Show("INFO", "Facebook connect completed.\nFrom now on your progress will be synced across all your devices.", null);
						}
						// Switch Required -> show options screen, get back to here again later
						else if (linkResult == CloudConstants.LinkResult.SWITCH_REQUIRED) {
							noTouchGlass.SetActive (false);
							Debug.LogWarning ("Switch required to link this Facebook account to this cloud account");
							// The map must hold these keys with exactly these boxed types, or the
							// unboxing casts throw; the id is kept for LinkToMe.
							playerIdToOverwrite = (string)map["id"];
							switchPanelController.ShowSwitchOptions((string)map["displayName"], (int)map["rank"], (int)map["coins"], (int)map["photoId"]);
						}
						// Any other result: disconnect from Facebook and report the failure
						else {
							FacebookManager.Instance.Disconnect();
							UpdateSocialConnectionState();
							MessageBox.Instance.Show("ERROR", "Facebook connect failed.", null);
							Debug.LogError("Error during linking: disconnecting from Facebook and bailing out!");
						}
					});
				} else {
					FacebookManager.Instance.Disconnect();
					UpdateSocialConnectionState();
					MessageBox.Instance.Show("ERROR", "Facebook connect failed.", null);
					Debug.LogErrorFormat("Connection to Facebook failed: {0}", token);
				}
			});
			GameAnalyticsSDK.GA_Design.NewEvent(AnalyticsConstants.EVENT_SETTINGS_FACEBOOK_CONNECT);
		}
	}

	/// <summary>
	/// Each toggle handler sets the matching SettingsManager flag and logs an event; SFX and music
	/// store the inverse as mute flags, while reminders store the value directly.
	/// </summary>
	public void ToggleSfx(bool on) {
		SettingsManager.Instance.muteSfx = !on;
		GameAnalyticsSDK.GA_Design.NewEvent(on ? 
		                                    AnalyticsConstants.EVENT_SETTINGS_SFX_ENABLE : AnalyticsConstants.EVENT_SETTINGS_SFX_DISABLE);
	}

	public void ToggleMusic(bool on) {
		SettingsManager.Instance.muteMusic = !on;
		GameAnalyticsSDK.GA_Design.NewEvent(on ? 
		                                    AnalyticsConstants.EVENT_SETTINGS_MUSIC_ENABLE : AnalyticsConstants.EVENT_SETTINGS_MUSIC_DISABLE);
	}

	public void ToggleAlerts(bool on) {
		SettingsManager.Instance.reminders = on;
		GameAnalyticsSDK.GA_Design.NewEvent(on ? 
		                                    AnalyticsConstants.EVENT_SETTINGS_REMINDERS_ENABLE : AnalyticsConstants.EVENT_SETTINGS_REMINDERS_DISABLE);
	}

	/// <summary>
	/// Keeps local progress by force-linking the current access token, using the id saved from the
	/// SWITCH_REQUIRED result; both outcomes close the panel through HideSwitchPanel.
	/// </summary>
	public void LinkToMe() {
		noTouchGlass.SetActive (true);
		GameSparksCloudManager.Instance.ForceLinkToSocial(CloudConstants.SocialPlatform.FACEBOOK, FacebookManager.Instance.GetCurrentAccessToken (), playerIdToOverwrite, delegate(CloudConstants.LinkResult result, IDictionary<string, object> map) {
			if (result == CloudConstants.LinkResult.OK) {
				MessageBox.Instance.Show ("INFO", "Facebook connect completed.\nFrom now on progress will be synced across all your devices.", null);
			} else {
				MessageBox.Instance.Show ("ERROR", "Facebook connect failed.", null);
				Debug.LogError("Facebook account cannot be linked");
			}
			HideSwitchPanel ();
		});
		GameAnalyticsSDK.GA_Design.NewEvent (AnalyticsConstants.EVENT_SETTINGS_FACEBOOK_LINK_TO_ME);
	}

	/// <summary>
	/// Adopts the cloud account: on OK it sets LoadingController.takeInCloudProgress and moves to
	/// LoadingSync only after the message box is dismissed.
	/// </summary>
	public void SwitchToPlayer() {
		noTouchGlass.SetActive (true);
		GameSparksCloudManager.Instance.LinkToSocial(CloudConstants.SocialPlatform.FACEBOOK, FacebookManager.Instance.GetCurrentAccessToken (), true, delegate(CloudConstants.LinkResult linkResult, IDictionary<string, object> map) {
			if (linkResult == CloudConstants.LinkResult.OK) {
				noTouchGlass.SetActive (false);
				LoadingController.takeInCloudProgress = true;
				MessageBox.Instance.Show("INFO", "Facebook connect completed.\nYour data has been synced with cloud progress.", delegate {
					SoundManager.Instance.StopLoopableSFX ();
					TransitionManager.Instance.TransitionTo ("LoadingSync");
				});
			} else {
				// Disconnect runs before HideSwitchPanel, whose row refresh reads
				// FacebookManager.connected.
				FacebookManager.Instance.Disconnect();
				HideSwitchPanel();
				MessageBox.Instance.Show("ERROR", "Facebook connect failed.", null);
				Debug.LogError("Error during player switch: disconnecting from Facebook and bailing out!");
			}
		});
		GameAnalyticsSDK.GA_Design.NewEvent(AnalyticsConstants.EVENT_SETTINGS_FACEBOOK_SWITCH_PLAYER);
	}

	/// <summary>
	/// Shared exit from the switch panel: refreshes the row, unblocks input and forgets the pending
	/// player id.
	/// </summary>
	private void HideSwitchPanel() {
		UpdateSocialConnectionState ();
		noTouchGlass.SetActive (false);
		playerIdToOverwrite = null;
		switchPanelController.gameObject.SetActive (false);
	}

	public void CreditsClicked() {
		SoundManager.Instance.StopLoopableSFX ();
		TransitionManager.Instance.TransitionTo ("Credits");
		GameAnalyticsSDK.GA_Design.NewEvent(AnalyticsConstants.EVENT_SETTINGS_CREDITS_CLICKED);
	}

	/// <summary>
	/// The native loading indicator shown here is hidden in OnRestoreTransactionsFinished.
	/// </summary>
	public void RestorePurchases() {
		MobileNative.ShowLoading();
		Soomla.Store.SoomlaStore.RestoreTransactions();
	}

	void OnRestoreTransactionsStarted() {
	}
	
	void OnRestoreTransactionsFinished(bool success) {
		MobileNative.HideLoading();
		MessageBox.Instance.Show("INFO", "Restore transactions " + (success ? "completed!" : "failed."), null);
	}

	public void TutorialClicked() {
		tutorial.SetActive(true);
	}

}

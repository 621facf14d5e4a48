/*
 * Builds the settings screen and plays through it. Build makes the main panel, the online name
 * editor and the account switch panel, and binds every button and toggle to one
 * SettingsController. Play changes switches and the online name and restores purchases. It then
 * sets up a reachable network, a social sign-in account and two server players, and reopens the
 * scene to link, cancel, link, and close through LoadingSync. Finally it reopens once more to
 * switch player, with Synced reporting coins and rank after each trip to the game. Every lookup in
 * Play is a path built from ROOT and PANEL, so renaming an object in Build breaks those lookups.
 */
using Soomla.Store;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>Settings: sound and reminder switches, the online name and picture, the Facebook link
	/// (with the choice of player when the account is another player's), restoring purchases, the
	/// version, credits and tutorial; closing saves and goes on through LoadingSync, which after a
	/// switch to the other player takes in that player's coins and rank.</summary>
	public static class SettingsScene
	{
		/// <summary>
		/// PANEL and SOCIAL extend ROOT, so these paths and the hierarchy made in Build must stay
		/// in step.
		/// </summary>
		private const string ROOT = "/Canvas/Settings/";
		private const string PANEL = ROOT + "Main/Panel/";
		private const string SOCIAL = PANEL + "BtnSocial/ToggleFacebookConnection";

		public static void Build()
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			Transform canvas = Make.Canvas();
			Transform root = Make.Ui("Settings", canvas).transform;
			SettingsController settings = root.gameObject.AddComponent<SettingsController>();
			GameObject tutorial = Make.Ui("Tutorial", root);
			Make.Text("Tutorial/Text", root, "TAP A ROCK TO HARPOON IT, TAP TRASH TO SHOOT IT");
			// The close button captures the tutorial object and hides it directly, without going
			// through the controller.
			Make.Button("Tutorial/BtnClose", root, () => tutorial.SetActive(false));

			Transform panel = Make.Ui("Main/Panel", root).transform;
			Toggle(panel, "ToggleMusic", settings.ToggleMusic);
			Toggle(panel, "ToggleSfx", settings.ToggleSfx);
			Toggle(panel, "ToggleReminders", settings.ToggleAlerts);
			Make.Button("BtnOnlineName", panel, settings.ShowOnlineNameEditor);
			Make.Image("BtnOnlineName/Icon/ImageAvatar", panel);
			Make.Text("BtnOnlineName/LabelName", panel);
			Make.Text("BtnOnlineName/GeneratedName", panel);
			Make.Text("BtnSocial/LabelSocialName", panel);
			Make.Image("BtnSocial/LoadingIcon", panel);
			Make.Image("BtnSocial/NoConnectionIcon", panel);
			Make.Button("BtnSocial/ToggleFacebookConnection", panel, settings.ToggleFacebookConnection);
			Make.Text("BtnSocial/ToggleFacebookConnection/Label", panel);
			Make.Button("BtnRestorePurchases", panel, settings.RestorePurchases);
			Make.Button("BtnCredits", panel, settings.CreditsClicked);
			Make.Text("BtnCredits/LabelVersion", panel);
			Make.Button("BtnTutorial", panel, settings.TutorialClicked);
			Make.Button("BtnClose", panel, settings.CloseSettingsClicked);
			Make.Image("Main/NoTouchGlass", root);

			Transform editor = Make.Ui("OnlineNameEditor", root).transform;
			Make.Ui("Panel/InputName", editor).AddComponent<InputField>();
			Make.Ui("Panel/Avatars/Grid", editor).AddComponent<AvatarSelectorController>().avatarPrefab = Make.Prefab("Avatar", go =>
			{
				go.AddComponent<RectTransform>();
				go.AddComponent<Image>();
				go.AddComponent<Button>();
				go.AddComponent<AvatarProperties>();
			});
			Make.Button("Panel/BtnOk", editor, settings.CloseEditor);

			Transform switchPanel = Make.Ui("SwitchPanel", root).transform;
			foreach (string side in new[] { "BtnLinkToMe", "BtnSwitch" })
			{
				// The cast gives the conditional one delegate type that both method groups convert
				// to. BtnSwitch calls SwitchToPlayer, and BtnLinkToMe calls LinkToMe.
				Make.Button(side, switchPanel, side == "BtnSwitch" ? (UnityAction)settings.SwitchToPlayer : settings.LinkToMe);
				Make.Image(side + "/BoxAccount/ImageAvatar", switchPanel);
				foreach (string label in new[] { "LabelName", "LabelRank", "LabelCoins" }) Make.Text(side + "/" + label, switchPanel);
			}
			// Only the switch side carries the social image and social name.
			Make.Image("BtnSwitch/BoxFacebook/ImageFacebook", switchPanel);
			Make.Text("BtnSwitch/LabelSocialName", switchPanel);
			Make.Button("BtnCancel", switchPanel, settings.CancelSwitch);
			switchPanel.gameObject.AddComponent<SwitchPanelController>();
			Shared.AddMessageBox(canvas);
		}

		private static void Toggle(Transform panel, string name, UnityAction<bool> onValueChanged)
		{
			// The Toggle goes on the image's own object, and onValueChanged passes the new on/off
			// value on each change.
			Make.Image(name, panel).gameObject.AddComponent<Toggle>().onValueChanged.AddListener(onValueChanged);
		}

		public static void Play()
		{
			Host.Run(0.5f);
			SocialRow();
			// Music and reminders are tapped once each. State then prints the live values and
			// isDirty before anything is saved.
			Host.Tap(PANEL + "ToggleMusic");
			Host.Tap(PANEL + "ToggleReminders");
			State("settings now");

			Host.Tap(PANEL + "BtnOnlineName");
			Type("ACE");
			// GetChild(3) is the fourth avatar, so the grid must already hold at least four; the
			// editor is opened first for that reason.
			Transform avatar = GameObject.Find(ROOT + "OnlineNameEditor/Panel/Avatars/Grid").transform.GetChild(3);
			Host.Say("tap picture 3");
			InputHook.Click(avatar.gameObject);
			// Two frames let the click be handled before BtnOk is tapped.
			Host.Run(2 * Host.FRAME);
			Host.Tap(ROOT + "OnlineNameEditor/Panel/BtnOk");
			Host.Say("picture shown: " + GameObject.Find(PANEL + "BtnOnlineName/Icon/ImageAvatar").GetComponent<Image>().sprite.name);
			Host.Run(1);
			Host.Tap(PANEL + "BtnOnlineName");
			// An empty name is tried next; State afterwards shows what the controller kept.
			Type("");
			Host.Tap(ROOT + "OnlineNameEditor/Panel/BtnOk");
			Host.Run(1);
			State("settings now");

			Host.Tap(PANEL + "BtnTutorial");
			Host.Tap(ROOT + "Tutorial/BtnClose");

			// Subscribed only around this one tap, so exactly this restore's start is narrated,
			// with the indicator state at that moment.
			StoreEvents.OnRestoreTransactionsStarted += RestoreStarted;
			Host.Tap(PANEL + "BtnRestorePurchases");
			StoreEvents.OnRestoreTransactionsStarted -= RestoreStarted;
			// Counts restored items as enabled characters plus enabled hats.
			Host.Say(string.Format("loading indicator shown: {0}; characters and hats restored: {1}", MobileNative.LoadingShown, StoreManager.Instance.enabledCharacters.Count + StoreManager.Instance.enabledGravityHats.Count));
			Ok();

			Host.Say("(stand-ins set up for the rest: a Facebook account this device can sign in with, and the game server reachable, holding this device's player and another)");
			// Reachability, the sign-in account and the two server players are set before the
			// scene is reloaded, so the new scene starts with them in place.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			FacebookManager.SetUpAccountForTest("fb-1001", "Robin Example", "fb-token-1001");
			// Ranks are stored from zero; Synced prints them plus one, so rank 6 would read RANK
			// 7.
			GameSparksCloudManager.Player other = new GameSparksCloudManager.Player { id = "player-2", generatedName = "SWEEPER-0042", displayName = "ROBIN", rank = 6, coins = 420, photoId = 2 };
			GameSparksCloudManager.Player device = new GameSparksCloudManager.Player { id = "player-1", generatedName = "SWEEPER-4821" };
			GameSparksCloudManager.BringOnlineForTest(device, other);
			Host.Say("(the settings are opened again)");
			Engine.LoadScene("Settings");
			Host.Run(1);
			SocialRow();

			Host.Tap(SOCIAL);
			Ok();
			Host.Tap(SOCIAL);
			Ok();
			Host.Say("(on another device, player-2 links the same Facebook account)");
			// Giving player-2 the same account id makes the next social tap lead to the switch
			// panel, whose cancel and link buttons are tapped next.
			other.facebookId = "fb-1001";
			Host.Tap(SOCIAL);
			Host.Tap(ROOT + "SwitchPanel/BtnCancel");
			Ok();
			Host.Tap(SOCIAL);
			Host.Tap(ROOT + "SwitchPanel/BtnLinkToMe");
			Ok();
			// An unset facebookId is printed as the word "nothing".
			Host.Say(string.Format("server: {0} linked to {1}, {2} to {3}", device.id, device.facebookId ?? "nothing", other.id, other.facebookId ?? "nothing"));

			Host.Tap(PANEL + "BtnClose");
			// Closing saves, then leads through LoadingSync. State then reads the cached, saved
			// values.
			Host.RunUntil(() => Host.Scene == "LoadingSync", 5);
			State("saved settings");
			Synced();

			Host.Say("(on another device, player-2 takes the Facebook link back; the settings are opened again)");
			// Set again so that player-2 holds the link whatever the link step left in it.
			other.facebookId = "fb-1001";
			Engine.LoadScene("Settings");
			Host.Run(1);
			Host.Tap(SOCIAL);
			Ok();
			Host.Tap(SOCIAL);
			// Switching takes this device to the other player; Synced then shows the game's coins
			// and rank after LoadingSync.
			Host.Tap(ROOT + "SwitchPanel/BtnSwitch");
			Ok();
			Synced();
		}

		/// <summary>Once in the Game scene after LoadingSync: the coins and rank (as the switch panel
		/// shows it) of the game and of this device's player on the server.</summary>
		private static void Synced()
		{
			Host.RunUntil(() => Host.Scene == "Game", 5);
			// The narration runs inside the GetPlayerData callback, so it appears whenever the
			// server answers, possibly after Synced returns.
			GameSparksCloudManager.Instance.GetPlayerData(player => Host.Say(string.Format("game: {0} COINS, RANK {1}; server, {2}: {3} COINS, RANK {4}",
				StoreManager.Instance.GetAvailableCoinsAcrossDevices(), ProgressManager.Instance.rank + 1, player["id"], player["coins"], (int)player["rank"] + 1)));
		}

		private static void Type(string name)
		{
			Host.Say(string.Format("type \"{0}\" as the online name", name));
			GameObject.Find(ROOT + "OnlineNameEditor/Panel/InputName").GetComponent<InputField>().text = name;
		}

		/// <summary>Closes the message box, then lets the screen settle for a second.</summary>
		private static void Ok()
		{
			Host.Tap("/Canvas/MessageBox/Panel/BtnOk");
			Host.Run(1);
		}

		private static void RestoreStarted()
		{
			Host.Say("restore started; loading indicator shown: " + MobileNative.LoadingShown);
		}

		private static void SocialRow()
		{
			// GameObject.Find skips inactive objects, so the list names, in this fixed order,
			// which social-row parts are active.
			string[] parts = { "NoConnectionIcon", "LoadingIcon", "ToggleFacebookConnection" };
			string shown = "";
			foreach (string part in parts)
				if (GameObject.Find(PANEL + "BtnSocial/" + part) != null) shown += " " + part;
			Host.Say("social row shows:" + shown);
		}

		private static void State(string what)
		{
			SettingsManager s = SettingsManager.Instance;
			SettingsSaveData saved = s.GetCachedData();
			// Only the label "saved settings" prints the cached data; any other label prints the
			// live manager fields and isDirty.
			Host.Say(what == "saved settings"
				? string.Format("{0}: muteMusic={1} muteSfx={2} reminders={3} onlineName={4} photoId={5}", what, saved.muteMusic, saved.muteSfx, saved.reminders, saved.onlineName, saved.photoId)
				: string.Format("{0}: muteMusic={1} muteSfx={2} reminders={3} onlineName={4} photoId={5} (unsaved changes: {6})", what, s.muteMusic, s.muteSfx, s.reminders, s.onlineName, s.photoId, s.isDirty));
		}
	}
}

/*
 * Drives the Settings scene by tapping its buttons, then checks the labels, the saved settings and
 * the test Facebook and GameSparks accounts. The constructor and Dispose both call Clear, so every
 * test starts and ends with no Facebook account, the server offline and no loading spinner. Online
 * sets up the accounts and then loads the scene again, so the scene sees them when it starts.
 * ToSwitchPanel builds on Online and gives the Facebook id to the other player, so that tapping
 * CONNECT opens the switch panel. Message reads the message box, and Ok dismisses it and asserts
 * that it closed.
 */
using System;
using Example;
using Soomla.Store;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The Settings scene as the player uses it: switches, online name and picture, the
	/// Facebook link with the choice of player, restoring purchases, credits and tutorial.</summary>
	public class SettingsTests : SceneTest, IDisposable
	{
		private const string ROOT = "/Canvas/Settings/";
		private const string PANEL = ROOT + "Main/Panel/";
		/// <summary>
		/// The toggle's Label child shows CONNECT or CONNECTED, and a second tap on a connected
		/// toggle disconnects.
		/// </summary>
		private const string SOCIAL = PANEL + "BtnSocial/ToggleFacebookConnection";
		private const string SWITCH = ROOT + "SwitchPanel/";
		private const string BOX = "/Canvas/MessageBox/Panel/";
		/// <summary>
		/// The link-to-me path expects a different wording ("progress" without "your"), so this
		/// constant fits only a plain connect.
		/// </summary>
		private const string CONNECTED = "Facebook connect completed.\nFrom now on your progress will be synced across all your devices.";

		private GameSparksCloudManager.Player device, other;

		public SettingsTests() { Clear(); }

		/// <summary>
		/// The class lists IDisposable again, so this method replaces base.Dispose as the interface
		/// method. It resets the accounts before the base teardown runs.
		/// </summary>
		public new void Dispose()
		{
			Clear();
			base.Dispose();
		}

		private static void Clear()
		{
			// With all three values null there is no account to sign in with.
			// AFailedSignInOrLinkDisconnectsWithAnError relies on this to make sign-in fail.
			FacebookManager.SetUpAccountForTest(null, null, null);
			GameSparksCloudManager.TakeOfflineForTest();
			MobileNative.HideLoading();
		}

		/// <summary>
		/// Gives "Title: Message", for example "INFO: Facebook disconnect completed.", or null when
		/// the box is hidden.
		/// </summary>
		private static string Message() { return Shown(BOX + "Message") ? Label(BOX + "Title") + ": " + Label(BOX + "Message") : null; }
		/// <summary>
		/// Avatar grid child i and a player's photoId both map to this index.
		/// </summary>
		private static Sprite Photo(int i) { return SharedResourceManager.Instance.photoSprites[i]; }

		private static void Ok()
		{
			Host.Tap(BOX + "BtnOk");
			// The 0.2 seconds let the box close before the assertion checks that it is gone.
			Host.Run(0.2f);
			Assert.Null(Message());
		}

		/// <summary>Opens Settings with the internet reachable, a Facebook account to sign in with and
		/// the server holding this device's player and another one.</summary>
		private void Online(string facebookName = "Robin Example", string token = "fb-token-1001", string accountId = "fb-1001")
		{
			// The accounts must exist before the scene loads, because the scene reads them when it
			// starts.
			FacebookManager.SetUpAccountForTest(accountId, facebookName, token);
			device = new GameSparksCloudManager.Player { id = "player-1", generatedName = "SWEEPER-4821" };
			// rank is 0-based, so rank 6 shows as RANK 7. photoId 2 is the picture the switch
			// panel expects.
			other = new GameSparksCloudManager.Player { id = "player-2", generatedName = "SWEEPER-0042", displayName = "ROBIN", rank = 6, coins = 420, photoId = 2 };
			GameSparksCloudManager.BringOnlineForTest(device, other);
			Load("Settings");
			// The scene is loaded a second time after internet access is turned on, so it starts
			// in the online state. The 0.2 seconds let that state show.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Engine.LoadScene("Settings");
			Host.Run(0.2f);
		}

		private void EditName(string name, int avatar = -1)
		{
			Host.Tap(PANEL + "BtnOnlineName");
			Find<InputField>(ROOT + "OnlineNameEditor/Panel/InputName").text = name;
			// -1 keeps the current picture. After a click, two frames let the grid selection apply
			// before OK is tapped.
			if (avatar >= 0) {
				InputHook.Click(GameObject.Find(ROOT + "OnlineNameEditor/Panel/Avatars/Grid").transform.GetChild(avatar).gameObject);
				Host.Run(2 * Host.FRAME);
			}
			Host.Tap(ROOT + "OnlineNameEditor/Panel/BtnOk");
		}

		private void CloseSettings()
		{
			Host.Tap(PANEL + "BtnClose");
			// Closing must clear isDirty, which shows the settings were saved, and then move to
			// LoadingSync within 5 seconds.
			Assert.False(SettingsManager.Instance.isDirty, "saved on close");
			Assert.True(Host.RunUntil(() => Host.Scene == "LoadingSync", 5));
		}

		[Fact]
		public void TogglesAreSavedOnCloseAndSurviveARestart()
		{
			Load("Settings");
			// Each tap flips one setting from its default. Music and sound effects become muted,
			// and reminders are turned off.
			foreach (string toggle in new[] { "ToggleMusic", "ToggleSfx", "ToggleReminders" }) Host.Tap(PANEL + toggle);
			Assert.True(SettingsManager.Instance.isDirty);
			CloseSettings();
			SettingsSaveData saved = SettingsManager.Instance.GetCachedData();
			Assert.True(saved.muteMusic && saved.muteSfx && !saved.reminders);

			Restart("Settings");
			Assert.True(SettingsManager.Instance.muteMusic && SettingsManager.Instance.muteSfx && !SettingsManager.Instance.reminders);
			// After the restart every toggle shows off, which matches the saved muted and
			// no-reminder values.
			foreach (string toggle in new[] { "ToggleMusic", "ToggleSfx", "ToggleReminders" }) Assert.False(Find<Toggle>(PANEL + toggle).isOn, toggle);
		}

		[Fact]
		public void NameEditorSavesTheTypedNameAndPicture()
		{
			Load("Settings");
			Host.Tap(PANEL + "BtnOnlineName");
			// A player who never set a name sees the default name in the editor.
			Assert.Equal(GameConstants.DEFAULT_PLAYER_NAME, Find<InputField>(ROOT + "OnlineNameEditor/Panel/InputName").text);
			EditName("ACE", 3);
			Assert.False(Shown(ROOT + "OnlineNameEditor"));
			Assert.Equal("ACE", Label(PANEL + "BtnOnlineName/LabelName"));
			Assert.Same(Photo(3), Find<Image>(PANEL + "BtnOnlineName/Icon/ImageAvatar").sprite);
			CloseSettings();

			Restart("Settings");
			Assert.Equal("ACE", Label(PANEL + "BtnOnlineName/LabelName"));
			Assert.Same(Photo(3), Find<Image>(PANEL + "BtnOnlineName/Icon/ImageAvatar").sprite);
			Host.Tap(PANEL + "BtnOnlineName");
			Transform grid = GameObject.Find(ROOT + "OnlineNameEditor/Panel/Avatars/Grid").transform;
			// In the grid, the chosen avatar is tinted white and the others are not.
			Assert.Equal(Color.white, grid.GetChild(3).GetComponent<Image>().color);
			Assert.NotEqual(Color.white, grid.GetChild(0).GetComponent<Image>().color);
		}

		/// <summary>An empty name: the first word of the Facebook name, at most 8 letters, while
		/// signed in; else the default name.</summary>
		[Theory]
		[InlineData(null, GameConstants.DEFAULT_PLAYER_NAME)]
		[InlineData("Ann Marie Lee", "Ann")]
		[InlineData("Bartholomew", "Bartholo")]
		public void AnEmptyNameFallsBack(string facebookName, string expected)
		{
			Online(facebookName);
			// The test connects only when there is a Facebook name. With null it stays signed out
			// and expects the default name. "Bartholomew" is cut to 8 letters, giving "Bartholo".
			if (facebookName != null) {
				Host.Tap(SOCIAL);
				Ok();
			}
			EditName("");
			Assert.Equal(expected, Label(PANEL + "BtnOnlineName/LabelName"));
			Assert.Equal(expected, SettingsManager.Instance.onlineName);
		}

		[Fact]
		public void VersionShowsAndTutorialAndCreditsOpen()
		{
			Load("Settings");
			Assert.Equal("Release " + GameConstants.VERSION, Label(PANEL + "BtnCredits/LabelVersion"));
			Assert.False(Shown(ROOT + "Tutorial"));
			Host.Tap(PANEL + "BtnTutorial");
			Assert.True(Shown(ROOT + "Tutorial"));
			Host.Tap(PANEL + "BtnCredits");
			Assert.True(Host.RunUntil(() => Host.Scene == "Credits", 5));
		}

		/// <summary>The social row: no connection icon offline, a spinner while the server is not
		/// up, the CONNECT button and the server's generated name once both are.</summary>
		[Fact]
		public void SocialRowFollowsTheConnection()
		{
			Load("Settings");
			Assert.True(Shown(PANEL + "BtnSocial/NoConnectionIcon"));
			// With no internet, only the no-connection icon shows.
			Assert.False(Shown(SOCIAL) || Shown(PANEL + "BtnSocial/LoadingIcon") || Shown(PANEL + "BtnSocial/LabelSocialName"));
			Assert.Equal("", Label(PANEL + "BtnOnlineName/GeneratedName"));

			// Internet is reachable, but Clear left the server offline, so the row shows the
			// spinner.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			Engine.LoadScene("Settings");
			Host.Run(0.2f);
			Assert.True(Shown(PANEL + "BtnSocial/LoadingIcon"));
			Assert.False(Shown(SOCIAL) || Shown(PANEL + "BtnSocial/NoConnectionIcon"));

			Online();
			Assert.True(Shown(SOCIAL));
			Assert.False(Shown(PANEL + "BtnSocial/LoadingIcon") || Shown(PANEL + "BtnSocial/NoConnectionIcon"));
			Assert.Equal("CONNECT", Label(SOCIAL + "/Label"));
			// The generated name comes from the server's player, so it is empty while offline.
			Assert.Equal("SWEEPER-4821", Label(PANEL + "BtnOnlineName/GeneratedName"));
		}

		[Fact]
		public void ConnectLinksTheAccountAndDisconnectUnlinks()
		{
			Online();
			Host.Tap(SOCIAL);
			Assert.Equal("INFO: " + CONNECTED, Message());
			Assert.Equal("fb-1001", device.facebookId);
			Assert.Equal("CONNECTED", Label(SOCIAL + "/Label"));
			Assert.Equal("Robin Example", Label(PANEL + "BtnSocial/LabelSocialName"));
			// After the connect, the spinner and the touch-blocking glass are gone, so the screen
			// takes input again.
			Assert.False(Shown(PANEL + "BtnSocial/LoadingIcon") || Shown(ROOT + "Main/NoTouchGlass"));
			Ok();

			Host.Tap(SOCIAL);
			Assert.Equal("INFO: Facebook disconnect completed.", Message());
			Assert.Null(device.facebookId);
			Assert.False(FacebookManager.Instance.connected);
			Assert.Equal("CONNECT", Label(SOCIAL + "/Label"));
			Assert.True(Shown(SOCIAL));
		}

		/// <summary>Online, with player-2 holding the Facebook link; taps CONNECT.</summary>
		private void ToSwitchPanel(int coins = 0)
		{
			Online();
			// Only this device's coins change. The other player keeps its 420.
			StoreManager.Instance.AddCoins(coins);
			// This is set after Online, so the server holds the link when CONNECT is tapped.
			other.facebookId = "fb-1001";
			Host.Tap(SOCIAL);
			Assert.True(Shown(SWITCH + "BtnCancel"));
			Assert.Null(Message());
		}

		[Fact]
		public void ASocialIdHeldByAnotherPlayerShowsBothPlayers()
		{
			ToSwitchPanel(35);
			// This device's player has no displayName, rank or photoId, so it shows RANK 1 and
			// picture 0.
			Assert.Equal("SWEEPER|RANK 1|35 COINS", Label(SWITCH + "BtnLinkToMe/LabelName") + "|" + Label(SWITCH + "BtnLinkToMe/LabelRank") + "|" + Label(SWITCH + "BtnLinkToMe/LabelCoins"));
			Assert.Equal("ROBIN|RANK 7|420 COINS", Label(SWITCH + "BtnSwitch/LabelName") + "|" + Label(SWITCH + "BtnSwitch/LabelRank") + "|" + Label(SWITCH + "BtnSwitch/LabelCoins"));
			Assert.Equal("Robin Example", Label(SWITCH + "BtnSwitch/LabelSocialName"));
			Assert.Same(Photo(0), Find<Image>(SWITCH + "BtnLinkToMe/BoxAccount/ImageAvatar").sprite);
			Assert.Same(Photo(2), Find<Image>(SWITCH + "BtnSwitch/BoxAccount/ImageAvatar").sprite);
			Image facebook = Find<Image>(SWITCH + "BtnSwitch/BoxFacebook/ImageFacebook");
			// The Facebook picture is named after the account id.
			Assert.Equal("Profile fb-1001", facebook.sprite.name);
			Assert.Equal(Color.white, facebook.color);
			Assert.False(Shown(ROOT + "Main/NoTouchGlass"));
		}

		[Fact]
		public void LinkToMeMovesTheLinkToThisPlayer()
		{
			ToSwitchPanel();
			Host.Tap(SWITCH + "BtnLinkToMe");
			Assert.Equal("INFO: Facebook connect completed.\nFrom now on progress will be synced across all your devices.", Message());
			Assert.Equal("fb-1001", device.facebookId);
			// Linking to this device removes the link from the other player.
			Assert.Null(other.facebookId);
			Assert.False(Shown(SWITCH + "BtnCancel"));
			Assert.Equal("CONNECTED", Label(SOCIAL + "/Label"));
		}

		/// <summary>The switch takes in that player's coins and rank (0-based, RANK 7 on the panel) at
		/// the sync, for the next run and the next start.</summary>
		[Fact]
		public void SwitchToPlayerBecomesThatPlayerAndSyncs()
		{
			ToSwitchPanel(35);
			Host.Tap(SWITCH + "BtnSwitch");
			Assert.Equal("INFO: Facebook connect completed.\nYour data has been synced with cloud progress.", Message());
			Ok();
			Assert.True(Host.RunUntil(() => Host.Scene == "Game", 5));
			// The next run uses the switched player's progress. These HUD values are what the test
			// expects for it.
			Assert.Equal(new[] { "x8", "FLY OVER 1 BLACK HOLES" }, new[] { Label("/Canvas/HUD/Multiplier/Max"), Label("/Canvas/HUD/Objective1/Description") });
			Restart("Game");
			// After a restart, the coins are the other player's 420 rather than this device's 35,
			// and the rank is its 6.
			Assert.Equal(new[] { 420, 6 }, new[] { StoreManager.Instance.GetAvailableCoinsAcrossDevices(), ProgressManager.Instance.rank });
		}

		[Fact]
		public void CancelSwitchSignsOutAndLeavesTheLinkAlone()
		{
			ToSwitchPanel();
			Host.Tap(SWITCH + "BtnCancel");
			Assert.Equal("INFO: Facebook disconnect completed.", Message());
			Assert.False(FacebookManager.Instance.connected);
			Assert.Null(device.facebookId);
			// Cancel signs out but leaves the other player's link in place.
			Assert.Equal("fb-1001", other.facebookId);
			Assert.False(Shown(SWITCH + "BtnCancel"));
			Assert.Equal("CONNECT", Label(SOCIAL + "/Label"));
		}

		/// <summary>A failed sign-in (no account) or a failed link (the server does not take the
		/// token) signs out and tells the player; the row is usable again.</summary>
		[Theory]
		[InlineData(null, null)]
		[InlineData("fb-1001", null)]
		public void AFailedSignInOrLinkDisconnectsWithAnError(string accountId, string token)
		{
			// The first case has no account, so sign-in fails. The second has an account but no
			// token, so the link fails.
			Online("Robin Example", token, accountId);
			Host.Tap(SOCIAL);
			Assert.Equal("ERROR: Facebook connect failed.", Message());
			Assert.False(FacebookManager.Instance.connected);
			Assert.Null(device.facebookId);
			Assert.Equal("CONNECT", Label(SOCIAL + "/Label"));
			Assert.True(Shown(SOCIAL));
			Assert.False(Shown(PANEL + "BtnSocial/LoadingIcon") || Shown(ROOT + "Main/NoTouchGlass"));
		}

		/// <summary>Either choice fails when the server is gone meanwhile: error, panel closed.</summary>
		[Theory]
		[InlineData("BtnLinkToMe")]
		[InlineData("BtnSwitch")]
		public void ASwitchChoiceFailsWithAnErrorWhenTheServerIsGone(string choice)
		{
			ToSwitchPanel();
			// The server goes offline after the panel is already open, so the failure comes from
			// the choice itself.
			GameSparksCloudManager.TakeOfflineForTest();
			Host.Tap(SWITCH + choice);
			Assert.Equal("ERROR: Facebook connect failed.", Message());
			Assert.False(Shown(SWITCH + "BtnCancel") || Shown(ROOT + "Main/NoTouchGlass"));
			Ok();
			// No sync starts after the error, so the scene stays Settings.
			Host.Run(0.5f);
			Assert.Equal("Settings", Host.Scene);
		}

		[Fact]
		public void RestoreShowsLoadingThenTheMessage()
		{
			Load("Settings");
			bool loadingWhileRestoring = false;
			// The handler records whether the spinner was showing when the restore started.
			Action started = () => loadingWhileRestoring = MobileNative.LoadingShown;
			StoreEvents.OnRestoreTransactionsStarted += started;
			try {
				Host.Tap(PANEL + "BtnRestorePurchases");
			} finally {
				// The handler is removed even if the tap throws, so it cannot affect later tests.
				StoreEvents.OnRestoreTransactionsStarted -= started;
			}
			Assert.True(loadingWhileRestoring);
			// Once the restore finishes, the spinner is hidden and only the message remains.
			Assert.False(MobileNative.LoadingShown);
			Assert.Equal("INFO: Restore transactions completed!", Message());
		}
	}
}

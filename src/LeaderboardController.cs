/*
 * Runs a three-tab leaderboard (local, social, global). Awake caches the tab roots, content
 * containers, no-connection and loading icons, and label colors. Start shows only the local tab
 * and fills it at once from stored scores. When online, it also requests the global list, and the
 * social list if the Facebook manager is connected; their callbacks fill those tabs later.
 * SwitchLeaderboard uses index 0, 1 or 2 to toggle each tab's visibility and label color.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardController : MonoBehaviour {

    private GameObject localLeaderboard;
    private GameObject socialLeaderboard;
    private GameObject globalLeaderboard;
    private GameObject localLeaderboardContent;
    private GameObject socialLeaderboardContent;
    private GameObject globalLeaderboardContent;

    private Text localButtonText;
    private Text socialButtonText;
    private Text globalButtonText;
    private Color enabledColor;
    private Color disabledColor;

    private GameObject socialNoConnectionIcon;
    private GameObject globalNoConnectionIcon;
    private GameObject socialLoadingIcon;
    private GameObject globalLoadingIcon;

    void Awake() {
        localLeaderboard = transform.FindChild("Local").gameObject;
        socialLeaderboard = transform.FindChild("Social").gameObject;
        globalLeaderboard = transform.FindChild("Global").gameObject;

        socialNoConnectionIcon = transform.FindChild("Social/NoConnectionIcon").gameObject;
        globalNoConnectionIcon = transform.FindChild("Global/NoConnectionIcon").gameObject;
        socialLoadingIcon = transform.FindChild("Social/LoadingIcon").gameObject;
        globalLoadingIcon = transform.FindChild("Global/LoadingIcon").gameObject;

        localLeaderboardContent = transform.FindChild("Local/ScrollView/Viewport/Content").gameObject;
        socialLeaderboardContent = transform.FindChild("Social/ScrollView/Viewport/Content").gameObject;
        globalLeaderboardContent = transform.FindChild("Global/ScrollView/Viewport/Content").gameObject;

        localButtonText = transform.FindChild("Front/BtnLocal/Text").GetComponent<Text>();
        socialButtonText = transform.FindChild("Front/BtnSocial/Text").GetComponent<Text>();
        globalButtonText = transform.FindChild("Front/BtnGlobal/Text").GetComponent<Text>();

        // Both colors are read from the labels as set up in the scene, so the local label's
        // starting color marks a selected tab and the global label's color marks an unselected
        // one.
        enabledColor = localButtonText.color;
        disabledColor = globalButtonText.color;
    }

    void Start() {
        socialLeaderboard.SetActive(false);
        globalLeaderboard.SetActive(false);

        // Online, the no-connection icons are hidden and the loading icons stay until a callback
        // arrives; offline, it is the reverse. If the player is online but the Facebook manager is
        // not connected, no social request is made, so the social loading icon stays visible.
        if(NetworkManager.Instance.IsConnectedToInternet()) {
            socialNoConnectionIcon.SetActive(false);
            globalNoConnectionIcon.gameObject.SetActive(false);

            if(FacebookManager.Instance.connected) {
                LeaderboardManager.Instance.RequestSocialLeaderboard(OnSocialLeaderboardReceived);
            }
            LeaderboardManager.Instance.RequestGlobalLeaderboard(OnGlobalLeaderboardReceived);
        } else {
            socialLoadingIcon.SetActive(false);
            globalLoadingIcon.SetActive(false);
        }

        // Fill local leaderboards
        List<HighScore> localLeaderboard = LeaderboardManager.Instance.GetLocalLeaderboard();
        for(int i = 0; i < localLeaderboard.Count; i++) {
            HighScore item = localLeaderboard[i];
            GameObject leaderboardItemObject = Instantiate(GameResourceManager.Instance.otherPrefabs["LeaderboardItem"]);
            // Passing false keeps the prefab's local layout values relative to the content
            // container instead of its world position.
            leaderboardItemObject.transform.SetParent(localLeaderboardContent.transform, false);
            // Local rows are ranked by list position starting at 1 and show their stored photo;
            // every row receives the current user's Facebook id.
            leaderboardItemObject.GetComponent<LeaderboardItemController>().SetData(i + 1, item.name, FacebookManager.Instance.GetUserId(), item.score, item.photoId, item.isPlayer);
        }
    }

    public void SwitchLeaderboard(int leaderboard) {
        localLeaderboard.SetActive(leaderboard == 0);
        socialLeaderboard.SetActive(leaderboard == 1);
        globalLeaderboard.SetActive(leaderboard == 2);

        // Example: 1 activates only Social and colors only its label as enabled; any value outside
        // 0 to 2 hides all three tabs and grays every label.
        localButtonText.color = (leaderboard == 0) ? enabledColor : disabledColor;
        socialButtonText.color = (leaderboard == 1) ? enabledColor : disabledColor;
        globalButtonText.color = (leaderboard == 2) ? enabledColor : disabledColor;
    }

    void OnSocialLeaderboardReceived(List<HighScore> leaderboard) {
        // Rows are built only if the scene named "Game" is loaded when the response arrives;
        // otherwise the list is dropped and the loading icon stays.
        if(Application.loadedLevelName == "Game") {
            socialLoadingIcon.SetActive(false);
            for(int i = 0; i < leaderboard.Count; i++) {
                HighScore item = leaderboard[i];
                GameObject leaderboardItemObject = Instantiate(GameResourceManager.Instance.otherPrefabs["LeaderboardItem"]);
                leaderboardItemObject.transform.SetParent(socialLeaderboardContent.transform, false);
                // Social rows use the server rank and the social id with photoId -1, so each row
                // loads that profile picture.
                leaderboardItemObject.GetComponent<LeaderboardItemController>().SetData((int)item.rank, item.name, item.socialId, item.score, -1, item.isPlayer);
            }
        }
    }

    void OnGlobalLeaderboardReceived(List<HighScore> leaderboard) {
        if(Application.loadedLevelName == "Game") {
            globalLoadingIcon.SetActive(false);
            for(int i = 0; i < leaderboard.Count; i++) {
                HighScore item = leaderboard[i];
                GameObject leaderboardItemObject = Instantiate(GameResourceManager.Instance.otherPrefabs["LeaderboardItem"]);
                leaderboardItemObject.transform.SetParent(globalLeaderboardContent.transform, false);
                // Global rows pass no id, so a row with photoId -1 gets a random built-in picture.
                leaderboardItemObject.GetComponent<LeaderboardItemController>().SetData((int)item.rank, item.name, null, item.score, item.photoId, item.isPlayer);
            }
        }
    }
}

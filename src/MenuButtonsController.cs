/*
 * Button handlers that each start a transition to a named scene. Three of them also log a design
 * analytics event, and the two menu handlers differ only in their target, "Loading" or
 * "LoadingSync".
 */
using UnityEngine;
using GameAnalyticsSDK;

public class MenuButtonsController : MonoBehaviour {

    public void ExplorerSelectionClicked() {
        TransitionManager.Instance.TransitionTo("ExplorerSelection");
        GA_Design.NewEvent(AnalyticsConstants.EVENT_MENU_SELECTOR_CLICKED);
    }

    public void MenuClicked() {
        TransitionManager.Instance.TransitionTo("Loading");
    }

    public void MenuAndSyncClicked() {
        TransitionManager.Instance.TransitionTo("LoadingSync");
    }

    public void HallOfTrashClicked() {
        TransitionManager.Instance.TransitionTo("HallOfTrash");
        GA_Design.NewEvent(AnalyticsConstants.EVENT_MENU_HALL_OF_FAME_CLICKED);
    }

    public void StickerAlbumClicked() {
        TransitionManager.Instance.TransitionTo("AcroStickerAlbum");
        GA_Design.NewEvent(AnalyticsConstants.EVENT_MENU_STICKER_ALBUM_CLICKED);
    }
}

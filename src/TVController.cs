/*
 * Runs the selection TV, where the player switches between the gravity hat and character
 * selectors, buys, inspects and shares the chosen item, and starts play. It listens for store
 * purchase events only while enabled. BuySelected either grants the item directly in fake store
 * mode and calls the purchase handler itself, or asks the store for a paid purchase and waits for
 * the event. selectorToggle decides which item kind every handler acts on, and selectedItemId
 * names the item to buy.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using System.Collections.Generic;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

public class TVController : MonoBehaviour {

    private GravityHatSelectorController gravityHatSelector;
    private BodySelectorController characterSelector;
    private bool selectorToggle; // true -> gravity hat, false -> character (body)
    public string selectedItemId;
    private ProjectorController projector;

    void Awake() {
        // Physics2D.gravity is global, and the prize machine changes it, so normal downward
        // gravity is restored here.
        Physics2D.gravity = Vector2.down * 9.81f;

        SoundManager.Instance.ChangeState(SoundManager.SoundState.SELECTION);
        projector = GameObject.Find("/LoungeHall/Projector").GetComponent<ProjectorController>();
        gravityHatSelector = transform.FindChild("GravityHatSelector").GetComponent<GravityHatSelectorController>();
        characterSelector = transform.FindChild("BodySelector").GetComponent<BodySelectorController>();

    }

    /// <summary>
    /// Handlers added here are removed in OnDisable, so a disabled TV ignores store events and
    /// repeated enable cycles add no duplicate subscriptions.
    /// </summary>
    void OnEnable() {
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchaseDeferred += OnMarketPurchaseDeferred;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
    }
    
    void OnDisable() {
        StoreEvents.OnMarketPurchase -= OnMarketPurchase;
        StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchaseDeferred -= OnMarketPurchaseDeferred;
        StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
    }

    public void Toggle() {
        selectorToggle = !selectorToggle;
        gravityHatSelector.gameObject.SetActive(selectorToggle);
        characterSelector.gameObject.SetActive(!selectorToggle);

        // After switching, the kind just left is set back to its cached saved choice, and its
        // selector and projector are refreshed so that unbought previews do not stay equipped.
        if (selectedItemId != null) {
            if (selectorToggle) {
                SettingsManager.Instance.currentCharacterName = SettingsManager.Instance.GetCachedData().currentCharacter;
                characterSelector.SelectDefault();
                projector.UpdateCharacter();
            } else {
                SettingsManager.Instance.currentGravityHatName = SettingsManager.Instance.GetCachedData().currentGravityHat;
                gravityHatSelector.SelectDefault();
                projector.UpdateGravityHat();
            }
        }
    }

    public void BuySelected() {
        if (GameConstants.FAKE_STORE) {
            if (selectorToggle) {
                StoreManager.Instance.enabledGravityHats.Add(selectedItemId);
            } else {
                StoreManager.Instance.enabledCharacters.Add(selectedItemId);
            }
            StoreManager.Instance.Save();
            // Calls the handler with nulls, so it falls back to selectedItemId for the analytics
            // id.
            this.OnMarketPurchase(null, null, null);
        } else {
            // In the paid path, the outcome arrives later through the store events subscribed in
            // OnEnable.
            StoreManager.Instance.PurchaseItemWithMoney(selectedItemId);
        }
    }

    public void PlaySelected() {
		UnityJellySprite.ClearMaterials();
        // Saves the settings before the scene transition so the current choice carries over.
        SettingsManager.Instance.Save();
        TransitionManager.Instance.TransitionTo("LoadingSync");
    }
    
    /// <summary>
    /// The bonus is looked up from the item currently set in SettingsManager for the active kind,
    /// not from pvi; the coins are added and saved before the purchase highlight is shown.
    /// </summary>
    private void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {       
        int bonus = 0;
        if (selectorToggle) {
            GravityHatProperties props = CharactersResourceManager.Instance.gravityHatsPrefabs[SettingsManager.Instance.currentGravityHatName].GetComponent<GravityHatProperties>();
            bonus = props.purchaseBonusCoins;
        } else {
            CharacterProperties props = CharactersResourceManager.Instance.menPrefabs[SettingsManager.Instance.currentCharacterName].GetComponent<CharacterProperties>();
            bonus = props.purchaseBonusCoins;
        }

        StoreManager.Instance.AddCoins(bonus);
        StoreManager.Instance.Save();

        SelectionCanvasManager.Instance.HighlightPurchase(selectorToggle);

        // pvi is null in fake store mode, so selectedItemId names the item instead.
        string itemId = (pvi != null) ? pvi.ItemId : selectedItemId;
        GA_Design.NewEvent(string.Format(AnalyticsConstants.EVENT_STORE_PURCHASE_COMPLETED, itemId));
    }

    private void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
        MessageBox.Instance.Show("INFO", "Can't purchase this item now.", null);
    }

    private void OnMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload) {
        MessageBox.Instance.Show("INFO", "Purchase has been deferred.", null);
    }

    private void OnUnexpectedStoreError(int errorCode) {
        Debug.LogWarningFormat("Soomla store unexpected error: {0}", errorCode);
    }
    
    public void ShowItemInfo() {
        if (selectorToggle) {
            GravityHatProperties props = CharactersResourceManager.Instance.gravityHatsPrefabs[SettingsManager.Instance.currentGravityHatName].GetComponent<GravityHatProperties>();
            // info is used as a format string whose {0} receives the purchase bonus coins.
            MessageBox.Instance.Show("INFO", string.Format(props.info, props.purchaseBonusCoins), null);
        } else {
            CharacterProperties props = CharactersResourceManager.Instance.menPrefabs[SettingsManager.Instance.currentCharacterName].GetComponent<CharacterProperties>();
            MessageBox.Instance.Show("INFO", string.Format(props.info, props.purchaseBonusCoins), null);
        }
    }

    public void SharePurchased() {
        MobileNative.ShareScreenshot(string.Format("Here's my new {0} in #WasteInSpace!!", selectorToggle ? "gravity hat" : "character"));
    }
}

/*
 * Drives the focus effect for one item on a scrolling selection rail. Each frame the item checks
 * whether it sits within 0.75 world units of x = 0. While it does, it grows toward maxScale at z =
 * -1; otherwise it shrinks toward minScale at z = 0. On entering focus it sends the item's stats
 * to SelectionCanvasManager, then either clears the TV's selected item or switches to buy mode
 * with a price, and moves its renderers to the "FocusedItems" sorting layer. Once fully grown and
 * held for more than half a second, it stores the item's name in SettingsManager and asks the
 * projector to rebuild its preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class FocusController : MonoBehaviour
{
		public bool isAttachedToGravityHat;
		public string objectName;
	
		public float minScale;
		public float maxScale;
		public float scaleSpeed = 2.5f;

		/// <summary>
		/// True while the item was inside the focus zone on the previous frame, so entry and exit
		/// actions in Update fire once per crossing.
		/// </summary>
		private bool selected;
		/// <summary>
		/// Ensures the settings write and projector update happen only once per stay in focus.
		/// </summary>
		private bool notifiedSelection;
		/// <summary>
		/// Time spent at full scale; it starts counting only after the grow phase ends.
		/// </summary>
		private float selectedTime;

		private ProjectorController projector;

		/// <summary>
		/// Availability of the attached item, read once in Start. False makes BringForward show buy
		/// mode instead of plain info.
		/// </summary>
		private bool enabled;
		private TVController tvController;

		private Button selectorToggle;

		void Awake ()
		{
				// These scene paths must exist when Awake runs, or the lookups fail before any
				// selection logic can work.
				selectorToggle = GameObject.Find ("/Canvas/Selector").GetComponent<Button> ();
				projector = GameObject.Find ("/LoungeHall/Projector").GetComponent<ProjectorController> ();
				tvController = GameObject.Find ("/TV").GetComponent<TVController> ();
		}

		// Use this for initialization
		void Start ()
		{
				if (isAttachedToGravityHat) {
						var properties = GetComponent<GravityHatProperties> ();
						// isAttachedToGravityHat must be set before Start. A component added with
						// AddComponent gets its Start later, so the selector can still set the
						// flag right after adding it.
						enabled = properties.available;
				} else {
						var properties = GetComponent<CharacterProperties> ();
						enabled = properties.available;
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Focus zone test: an item at x = 0.6 counts as selected, one at x = -0.8 does
				// not.
				bool isSelected = Mathf.Abs (transform.position.x) < 0.75f;
				if (isSelected) {
						if (!selected) {
								BringForward (true);
								selected = true;
								// The selector button is locked while the item settles and is
								// unlocked again once the selection is committed below.
								selectorToggle.interactable = false;
	
								SoundManager.Instance.PlayMenuSFX (SoundManager.SFX_MENU_CHANGE_SELECTION, 1f);
						}
		
						// Growth example: with scaleSpeed 7 at about 60 fps, each frame adds about
						// 0.117, so scaling from 0.3 to 0.75 takes four frames. The clamp stops it
						// overshooting maxScale.
						if (transform.localScale.x < maxScale) {
								float increase = Time.deltaTime * scaleSpeed;
								transform.localScale += Vector3.one * increase;
								if (transform.localScale.x > maxScale) {
										transform.localScale = Vector3.one * maxScale;
								}
						} else {
								selectedTime += Time.deltaTime;
								// The 0.5 s hold keeps items that only pass through the centre
								// during a swipe from changing the settings.
								if (!notifiedSelection && selectedTime > 0.5f) {
										notifiedSelection = true;
										selectorToggle.interactable = true;
										if (isAttachedToGravityHat) {
												SettingsManager.Instance.currentGravityHatName = objectName;
												projector.UpdateGravityHat ();
										} else {
												SettingsManager.Instance.currentCharacterName = objectName;
												projector.UpdateCharacter ();
										}
				
										SoundManager.Instance.PlayMenuSFX (SoundManager.SFX_MENU_GENERIC_FADEIN, 1f);
								}
						}
						transform.position = new Vector3 (transform.position.x, transform.position.y, -1f);
					
				} else {

						if (selected) {
								BringForward (false);
								selected = false;
						}
						// Resetting here makes a later return to focus wait the full half second
						// again and notify again.
						selectedTime = 0;
						notifiedSelection = false;
		
						if (transform.localScale.x > minScale) {
								float decrease = Time.deltaTime * scaleSpeed;
								transform.localScale -= Vector3.one * decrease;
								if (transform.localScale.x < minScale) {
										transform.localScale = Vector3.one * minScale;
								}
						}

						transform.position = new Vector3 (transform.position.x, transform.position.y, 0f);

				}
		}

		private void BringForward (bool forward)
		{
				// Only entering focus refreshes the info panel; leaving focus just restores the
				// sorting layers below.
				if (forward) {
						if (isAttachedToGravityHat) {
								var properties = GetComponent<GravityHatProperties> ();
								// The last argument is true only for an unavailable item that has
								// non-empty info text.
								SelectionCanvasManager.Instance.SetGravityHatInfo (properties.boostDuration, properties.gunRechargeSpeed, !properties.available && !string.IsNullOrEmpty (properties.info));
						} else {
								var properties = GetComponent<CharacterProperties> ();
								SelectionCanvasManager.Instance.SetCharacterInfo (properties.description, properties.gunHitPoints, properties.gunAmmo, !properties.available && !string.IsNullOrEmpty (properties.info));
						}

						if (enabled) {
								SelectionCanvasManager.Instance.SetBuyMode (false);
								// A null id tells the TV there is nothing to buy for an owned
								// item.
								tvController.selectedItemId = null;
						} else {
								SelectionCanvasManager.Instance.SetBuyMode (true);
								if (isAttachedToGravityHat) {
										tvController.selectedItemId = GetComponent<GravityHatProperties> ().storeItemId;
								} else {
										tvController.selectedItemId = GetComponent<CharacterProperties> ().storeItemId;
								}
								var purchasableVirtualItem = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId (tvController.selectedItemId);
								// Direct cast, so the store item must use a PurchaseWithMarket
								// purchase type or an InvalidCastException is thrown.
								var purchaseWithMarket = (Soomla.Store.PurchaseWithMarket)purchasableVirtualItem.PurchaseType;
								string price = purchaseWithMarket.MarketItem.MarketPriceAndCurrency;
								if (string.IsNullOrEmpty (price)) {
										// Fallback when the market gives no localized price: a
										// Price of 0.99 becomes "$0.99".
										price = string.Format ("${0:0.00}", purchaseWithMarket.MarketItem.Price);
								}
								SelectionCanvasManager.Instance.SetPriceInfo (price);
						}
			
				}

				// Both the item's mesh and every child sprite switch layers together, so the whole
				// item draws above or with the other bodies.
				MeshRenderer outerRenderer = GetComponent<MeshRenderer> ();
				if (outerRenderer != null) {
						if (forward) {
								outerRenderer.sortingLayerName = "FocusedItems";
						} else {
								outerRenderer.sortingLayerName = "Bodies";
						}
				}

				SpriteRenderer[] innerRenderers = transform.GetComponentsInChildren<SpriteRenderer> ();
				foreach (var innerRenderer in innerRenderers) {
						if (forward) {
								innerRenderer.sortingLayerName = "FocusedItems";
						} else {
								innerRenderer.sortingLayerName = "Bodies";
						}
				}
		}
}

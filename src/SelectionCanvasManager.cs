using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ExplorerSelection scene's canvas: the info panel of the side being browsed, buy mode (price
/// and buy button instead of play) for a locked item, the info button, and the highlight of a
/// purchased item.
/// </summary>
public class SelectionCanvasManager : MonoBehaviour {

	public enum SelectionCanvasState { CHARACTER_SELECTION, GRAVITY_HAT_SELECTION }

	private static SelectionCanvasManager _instance;
	public static SelectionCanvasManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SelectionCanvasManager>();
			}
			return _instance;
		}
	}

	private GravityHatInfo gravityHatInfo;
	private CharacterInfo characterInfo;
	private PriceInfo priceInfo;
	private GameObject playButton;
	private GameObject buyButton;
	private GameObject infoButton;
	private GameObject shareButton;

	void Awake() {
		_instance = this;
		gravityHatInfo = transform.FindChild("GravityHatInfo").GetComponent<GravityHatInfo>();
		characterInfo = transform.FindChild("CharacterInfo").GetComponent<CharacterInfo>();
		priceInfo = transform.FindChild("PriceInfo").GetComponent<PriceInfo>();
		playButton = transform.FindChild("BtnPlay").gameObject;
		buyButton = transform.FindChild("BtnBuy").gameObject;
		infoButton = transform.FindChild("BtnInfo").gameObject;
		shareButton = transform.FindChild("BtnShare").gameObject;
	}

	/// <summary>
	/// Runs after the panels' own Awake, which finds their texts. The TV and the selector button
	/// both start on characters.
	/// </summary>
	void Start() {
		shareButton.SetActive(false);
		ChangeState(SelectionCanvasState.CHARACTER_SELECTION);
	}

	/// <summary>
	/// Shows the info panel of the chosen side. Buy mode and the info button are dropped: the item
	/// centred on that side sets them again when it comes forward, and one that stayed centred
	/// while its side was hidden is an owned one.
	/// </summary>
	public void ChangeState(SelectionCanvasState state) {
		characterInfo.gameObject.SetActive(state == SelectionCanvasState.CHARACTER_SELECTION);
		gravityHatInfo.gameObject.SetActive(state == SelectionCanvasState.GRAVITY_HAT_SELECTION);
		infoButton.SetActive(false);
		SetBuyMode(false);
	}

	public void SetGravityHatInfo(int boost, int recharge, bool showInfo) {
		gravityHatInfo.UpdateInfo(boost, recharge);
		infoButton.SetActive(showInfo);
	}

	public void SetCharacterInfo(string description, int hitPoints, int ammo, bool showInfo) {
		characterInfo.UpdateInfo(description, hitPoints, ammo);
		infoButton.SetActive(showInfo);
	}

	/// <summary>
	/// Buy mode shows the price and the buy button in place of the play button, so a locked item
	/// cannot be taken into a run.
	/// </summary>
	public void SetBuyMode(bool buyMode) {
		playButton.SetActive(!buyMode);
		buyButton.SetActive(buyMode);
		priceInfo.gameObject.SetActive(buyMode);
	}

	public void SetPriceInfo(string price) {
		priceInfo.UpdateInfo(price);
	}

	/// <summary>
	/// Shows the item just bought (the current selection) hanging in the highlight panel, leaves buy
	/// mode, and keeps the play and share buttons above the panel.
	/// </summary>
	public void HighlightPurchase(bool isGravityHat) {
		HighlightController highlight = Instantiate(Resources.Load<GameObject>("Prefabs/Panels/HighlightPanel")).GetComponent<HighlightController>();
		highlight.transform.SetParent(transform, false);
		if (isGravityHat) {
			highlight.HighlightGravityHat(SettingsManager.Instance.currentGravityHatName);
		} else {
			highlight.HighlightCharacter(SettingsManager.Instance.currentCharacterName);
		}

		infoButton.SetActive(false);
		SetBuyMode(false);
		playButton.transform.SetAsLastSibling();
		shareButton.SetActive(true);
		shareButton.transform.SetAsLastSibling();
	}
}

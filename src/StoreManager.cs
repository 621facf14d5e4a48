using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Soomla.Store;
using GameAnalyticsSDK;

/// <summary>
/// The player's coins, the characters and gravity hats bought (with money or coins) and the gift
/// timer, kept in PlayerPrefs. Hands the catalogue to the store and enables what the store
/// reports as bought.
/// </summary>
public class StoreManager : MonoBehaviour {

	public enum ItemType { CHARACTER, GRAVITY_HAT }

	private const string KEY_COINS = "store.coins";
	private const string KEY_ENABLED_CHARACTERS = "store.enabledCharacters";
	private const string KEY_ENABLED_GRAVITY_HATS = "store.enabledGravityHats";
	/// <summary>UTC time of the last gift (or of the first start), in ticks.</summary>
	private const string KEY_LAST_GIFT_TIME = "store.lastGiftTime";

	private static StoreManager _instance;
	public static StoreManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<StoreManager>();
				if (_instance == null) {
					_instance = new GameObject("StoreManager").AddComponent<StoreManager>();
				}
				DontDestroyOnLoad(_instance.gameObject);
				_instance.Init();
			}
			return _instance;
		}
	}

	public List<string> enabledCharacters = new List<string>();
	public List<string> enabledGravityHats = new List<string>();

	private int coins;
	private long lastGiftTicks;
	private bool initialized;
	private static bool purchaseEventSubscribed;

	void Awake() {
		if (_instance == null || _instance == this) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		} else {
			Destroy(gameObject);
		}
	}

	private void Init() {
		if (initialized) {
			return;
		}
		initialized = true;
		coins = PlayerPrefs.GetInt(KEY_COINS, 0);
		enabledCharacters = Split(PlayerPrefs.GetString(KEY_ENABLED_CHARACTERS, string.Empty));
		enabledGravityHats = Split(PlayerPrefs.GetString(KEY_ENABLED_GRAVITY_HATS, string.Empty));
		// On the first start the gift timer starts running.
		if (!long.TryParse(PlayerPrefs.GetString(KEY_LAST_GIFT_TIME, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out lastGiftTicks)) {
			lastGiftTicks = DateTime.UtcNow.Ticks;
			PlayerPrefs.SetString(KEY_LAST_GIFT_TIME, lastGiftTicks.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
		}

		SoomlaStore.Initialize(new WasteInSpaceAssets());
		// Static, so a purchase always reaches the live manager.
		if (!purchaseEventSubscribed) {
			purchaseEventSubscribed = true;
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
		}
	}

	public void AddCoins(int coins) {
		this.coins += coins;
	}

	public int GetAvailableCoinsAcrossDevices() {
		return coins;
	}

	public bool IsItemEnabled(string storeItemId) {
		return !Util.IsEmpty(storeItemId) && (enabledCharacters.Contains(storeItemId) || enabledGravityHats.Contains(storeItemId));
	}

	/// <summary>
	/// Spends the coins and enables the item; nothing happens when the coins are not enough.
	/// </summary>
	public void PurchaseItemWithCoins(ItemType type, string storeItemId, int price) {
		if (coins < price) {
			Debug.LogWarningFormat("Not enough coins to buy {0}: {1} of {2}", storeItemId, coins, price);
			return;
		}
		coins -= price;
		EnableItem(type, storeItemId);
	}

	/// <summary>
	/// Asks the store to sell the item; it is enabled only when the store reports it paid
	/// (OnMarketPurchase).
	/// </summary>
	public void PurchaseItemWithMoney(string storeItemId) {
		SoomlaStore.BuyMarketItem(storeItemId, string.Empty);
	}

	/// <summary>
	/// Seconds until the next gift, 0 when it is ready; -1 when the saved time of the last gift
	/// lies in the future (the device clock was turned back), so the timer cannot be trusted.
	/// </summary>
	public float GetTimeToNextGift() {
		double elapsed = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - lastGiftTicks).TotalSeconds;
		if (elapsed < 0) {
			return -1f;
		}
		return (float)Math.Max(0, GameConstants.GIFT_INTERVAL_SECONDS - elapsed);
	}

	/// <summary>
	/// Grants GIFT_COINS and restarts the timer, only when the gift is ready.
	/// </summary>
	public void RedeemGift() {
		if (GetTimeToNextGift() != 0) {
			Debug.LogWarning("The gift is not ready");
			return;
		}
		coins += GameConstants.GIFT_COINS;
		lastGiftTicks = DateTime.UtcNow.Ticks;
		GA_Resource.NewEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, AnalyticsConstants.RESOURCE_CURRENCY_COIN,
			GameConstants.GIFT_COINS, AnalyticsConstants.RESOURCE_ITEM_TYPE_REWARD, AnalyticsConstants.RESOURCE_ITEM_ID_GIFT);
		Save();
	}

	public void Save() {
		PlayerPrefs.SetInt(KEY_COINS, coins);
		PlayerPrefs.SetString(KEY_ENABLED_CHARACTERS, string.Join(",", enabledCharacters));
		PlayerPrefs.SetString(KEY_ENABLED_GRAVITY_HATS, string.Join(",", enabledGravityHats));
		PlayerPrefs.SetString(KEY_LAST_GIFT_TIME, lastGiftTicks.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A paid purchase: the item is a character or a hat according to the prefab that carries its
	/// store id.
	/// </summary>
	private static void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		Instance.EnableBoughtItem(pvi.ItemId);
	}

	private void EnableBoughtItem(string storeItemId) {
		CharactersResourceManager resources = CharactersResourceManager.Instance;
		if (resources != null) {
			foreach (GameObject prefab in resources.menPrefabs.Values) {
				if (prefab.GetComponent<CharacterProperties>().storeItemId == storeItemId) {
					EnableItem(ItemType.CHARACTER, storeItemId);
					Save();
					return;
				}
			}
			foreach (GameObject prefab in resources.gravityHatsPrefabs.Values) {
				if (prefab.GetComponent<GravityHatProperties>().storeItemId == storeItemId) {
					EnableItem(ItemType.GRAVITY_HAT, storeItemId);
					Save();
					return;
				}
			}
		}
		Debug.LogWarning("Purchased item not found among the characters and gravity hats: " + storeItemId);
	}

	private void EnableItem(ItemType type, string storeItemId) {
		List<string> items = (type == ItemType.CHARACTER) ? enabledCharacters : enabledGravityHats;
		if (!Util.IsEmpty(storeItemId) && !items.Contains(storeItemId)) {
			items.Add(storeItemId);
		}
	}

	private static List<string> Split(string list) {
		return new List<string>(list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
	}
}

/// <summary>
/// Names of the analytics design events ("Area:Action") and of the resource flow fields.
/// </summary>
public static class AnalyticsConstants {

	// menus
	public const string EVENT_MENU_SELECTOR_CLICKED = "Menu:SelectorClicked";
	public const string EVENT_MENU_HALL_OF_FAME_CLICKED = "Menu:HallOfFameClicked";
	public const string EVENT_MENU_STICKER_ALBUM_CLICKED = "Menu:StickerAlbumClicked";
	public const string EVENT_MENU_REVIEW_CLICKED = "Menu:ReviewClicked";

	// run
	public const string EVENT_GAME_REWARDED_VIDEO_CLICKED = "Game:RewardedVideoClicked";

	// settings
	public const string EVENT_SETTINGS_SFX_ENABLE = "Settings:SfxEnable";
	/// <summary>
	/// Each switch has separate Enable and Disable events, so the new state is told by which name
	/// is sent rather than by a value.
	/// </summary>
	public const string EVENT_SETTINGS_SFX_DISABLE = "Settings:SfxDisable";
	public const string EVENT_SETTINGS_MUSIC_ENABLE = "Settings:MusicEnable";
	public const string EVENT_SETTINGS_MUSIC_DISABLE = "Settings:MusicDisable";
	public const string EVENT_SETTINGS_REMINDERS_ENABLE = "Settings:RemindersEnable";
	public const string EVENT_SETTINGS_REMINDERS_DISABLE = "Settings:RemindersDisable";
	public const string EVENT_SETTINGS_ONLINE_NAME_EDIT = "Settings:OnlineNameEdit";
	/// <summary>
	/// Facebook account actions are logged under the Settings area, with one name per action.
	/// </summary>
	public const string EVENT_SETTINGS_FACEBOOK_CONNECT = "Settings:FacebookConnect";
	public const string EVENT_SETTINGS_FACEBOOK_DISCONNECT = "Settings:FacebookDisconnect";
	public const string EVENT_SETTINGS_FACEBOOK_LINK_TO_ME = "Settings:FacebookLinkToMe";
	public const string EVENT_SETTINGS_FACEBOOK_SWITCH_PLAYER = "Settings:FacebookSwitchPlayer";
	public const string EVENT_SETTINGS_CREDITS_CLICKED = "Settings:CreditsClicked";

	/// <summary>{0} is the store item id.</summary>
	public const string EVENT_STORE_PURCHASE_COMPLETED = "Store:PurchaseCompleted:{0}";

	// resource flow
	public const string RESOURCE_CURRENCY_COIN = "Coin";
	/// <summary>
	/// Purchase and Reward fill the item type field of a resource flow, while Prize and Gift fill
	/// its item id field. Coin is the only currency named here.
	/// </summary>
	public const string RESOURCE_ITEM_TYPE_PURCHASE = "Purchase";
	public const string RESOURCE_ITEM_TYPE_REWARD = "Reward";
	public const string RESOURCE_ITEM_ID_PRIZE = "Prize";
	public const string RESOURCE_ITEM_ID_GIFT = "Gift";
}

using UnityEngine;

/// <summary>
/// Values shared by the game's scripts: tags, limits, store and rank settings and display texts.
/// </summary>
public static class GameConstants {

	public const string VERSION = "1.0.0";
	public const string GOOGLE_PLAY_APP_NAME = "com.example.game";

	// tags
	public const string TAG_PLAYER = "Player";
	public const string TAG_BODY_PART = "BodyPart";
	public const string TAG_PRIZE = "Prize";
	public const string TAG_MAIN_CAMERA = "MainCamera";
	public const string TAG_BLOCK = "Block";
	public const string TAG_TARGET = "Target";
	public const string TAG_BODY = "Body";
	public const string TAG_BONUS = "Bonus";
	public const string TAG_COMET = "Comet";
	public const string TAG_FROZEN_PLAYER = "FrozenPlayer";
	public const string TAG_LOST_LIMB = "LostLimb";

	// input, sorting layers and HUD children (paths under the HUD object)
	public const string INPUT_BTN_JUMP = "Jump";
	public const string SORTING_LAYER_HIGHLIGHT = "Highlight";
	public const string SORTING_LAYER_PROJECTED = "Projected";
	public const string GO_HUD_SCORE = "Score";
	public const string GO_HUD_COINS = "Coins";

	// screen: a portrait 768x1024 layout, so the width is 0.75 of the height
	public static readonly Vector2 SCREEN_SIZE = new Vector2(768f, 1024f);
	public const float ASPECT_RATIO = 768f / 1024f;
	public const float FIXED_TIME_STEP = 0.02f;

	// physics limits (world units per second, degrees per second, seconds)
	public const float BLOCK_MAX_VELOCITY = 3f;
	public const float BLOCK_MAX_ANGULAR_VELOCITY = 90f;
	public const float TARGET_MAX_VELOCITY = 8f;
	public const float TARGET_MAX_ANGULAR_VELOCITY = 180f;
	/// <summary>The strongest push a target is given when spawned (trash storms use their own).</summary>
	public const float TARGET_MAX_APPLIED_FORCE = 150f;
	public const float BULLET_MAX_SPEED = 40f;
	public const float HARPOON_MAX_SPEED = 50f;
	public const float PLAYER_ICE_MAX_VELOCITY = 10f;
	public const float PLAYER_MAX_FLOATING_TIME = 2f;
	public const float PLAYER_LIMB_MAX_FLOATING_TIME = 5f;
	public const int MAX_PLAYER_QUALITY_VALUE = 10;

	// coins and store
	public const int COINS_TO_WIN_PRIZE = 100;
	public const int RED_COIN_VALUE = 10;
	public const int GIFT_COINS = 20;
	public const int GIFT_INTERVAL_SECONDS = 4 * 60 * 60;
	/// <summary>Both stay false: either one unlocks paid items without paying.</summary>
	public const bool ENABLE_ALL = false;
	public const bool FAKE_STORE = false;

	// player
	public const string DEFAULT_PLAYER_NAME = "SWEEPER";
	public const int PLAYER_PROFILE_PICTURES_COUNT = 6;

	// ranks: 0 to MAX_RANK; the review prompt shows when (rank + 2) is a multiple of this
	public const int MAX_RANK = 15;
	public const int ASK_FOR_REVIEW_RANKS = 3;

	/// <summary>
	/// The name of each rank; the rank-up screen reads the one reached (rank + 1), which is
	/// MAX_RANK + 1 when the last rank's objectives are completed.
	/// </summary>
	public static readonly string[] RANK_DESCRIPTIONS = {
		"TRAINEE",
		"ROOKIE SWEEPER",
		"JUNIOR SWEEPER",
		"SWEEPER",
		"SENIOR SWEEPER",
		"TRASH HUNTER",
		"JUNK BUSTER",
		"DEBRIS RANGER",
		"ORBIT CLEANER",
		"SPACE JANITOR",
		"GALACTIC JANITOR",
		"WASTE MARSHAL",
		"WASTE COMMANDER",
		"DUMP ADMIRAL",
		"TRASH LEGEND",
		"LORD OF WASTE",
		"MASTER OF THE UNIVERSE"
	};

	/// <summary>
	/// One colour per multiplier value, x1 first; the rank-based maximum multiplier can reach
	/// MAX_RANK + 2.
	/// </summary>
	public static readonly Color[] COLOR_MULTIPLIER = {
		new Color(1f, 1f, 1f),
		new Color(0.6f, 1f, 0.6f),
		new Color(0.3f, 1f, 0.3f),
		new Color(0.3f, 1f, 0.8f),
		new Color(0.3f, 0.9f, 1f),
		new Color(0.3f, 0.6f, 1f),
		new Color(0.5f, 0.4f, 1f),
		new Color(0.7f, 0.3f, 1f),
		new Color(0.9f, 0.3f, 1f),
		new Color(1f, 0.3f, 0.8f),
		new Color(1f, 0.3f, 0.5f),
		new Color(1f, 0.3f, 0.3f),
		new Color(1f, 0.5f, 0.2f),
		new Color(1f, 0.7f, 0.2f),
		new Color(1f, 0.85f, 0.2f),
		new Color(1f, 1f, 0.2f),
		new Color(1f, 1f, 0.6f)
	};

	public static readonly Color COLOR_YELLOW_WASTE_IN_SPACE = new Color(1f, 0.84f, 0.1f);
	public static readonly Color COLOR_RED_WASTE_IN_SPACE = new Color(0.93f, 0.2f, 0.2f);

	/// <summary>
	/// Poses read by AcrobaticsReader: ids from 1 (index id - 1). The torso angle is its world z
	/// rotation; limb angles are the hinge joint angles, matched within 45 and 10 degrees.
	/// </summary>
	public static readonly Acrobatic[] ACROBATICS = {
		new Acrobatic(1, 0, "THE STAR", 100, 0f, 90f, -90f, 45f, -45f),
		new Acrobatic(2, 1, "THE SCARECROW", 150, 0f, 90f, -90f, 0f, 0f),
		new Acrobatic(3, 2, "THE RUNNER", 200, 0f, 45f, -45f, -45f, 45f),
		new Acrobatic(4, 3, "THE SPLITS", 250, 0f, 0f, 0f, 90f, -90f),
		new Acrobatic(5, 4, "THE HANDSTAND", 300, 180f, 90f, -90f, 0f, 0f),
		new Acrobatic(6, 6, "THE CANNONBALL", 400, 90f, 135f, -135f, 90f, -90f),
		new Acrobatic(7, 8, "THE SKYDIVER", 500, 270f, 90f, -90f, 45f, -45f),
		new Acrobatic(8, 10, "THE PIROUETTE", 600, 0f, 135f, -135f, 0f, 90f)
	};

	public static readonly string[] SPACE_TIPS = {
		"TAP A ROCK TO SHOOT YOUR HARPOON AT IT",
		"YOUR GUN RECHARGES BY ITSELF: KEEP SHOOTING THE TRASH",
		"STRIKE A POSE WHILE FLYING TO SCORE AN ACROBATIC",
		"A FULL BOOST SMASHES ANY TRASH IN YOUR WAY",
		"KEEP AWAY FROM BLACK HOLES, OR FLY RIGHT OVER THEM",
		"RED COINS ARE WORTH MORE THAN YELLOW ONES"
	};
}

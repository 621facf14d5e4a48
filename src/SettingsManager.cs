/*
 * Holds the player's settings in a SettingsSaveData, loaded once from PlayerPrefs and written back
 * by Save. Every setter marks isDirty. Save clears it and refreshes cachedData, a separate copy of
 * the values last saved or loaded, so callers can compare it with the current values. Instance and
 * Awake both call Init, which loads only on its first call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's settings, kept in PlayerPrefs: the chosen character and gravity hat, the online
/// name and photo, and the sound and reminder switches. Any change sets isDirty until Save.
/// </summary>
public class SettingsManager : MonoBehaviour {

	private const string KEY_CHARACTER = "settings.currentCharacter";
	private const string KEY_GRAVITY_HAT = "settings.currentGravityHat";
	private const string KEY_ONLINE_NAME = "settings.onlineName";
	private const string KEY_PHOTO_ID = "settings.photoId";
	private const string KEY_MUTE_MUSIC = "settings.muteMusic";
	private const string KEY_MUTE_SFX = "settings.muteSfx";
	private const string KEY_REMINDERS = "settings.reminders";

	private static SettingsManager _instance;
	public static SettingsManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SettingsManager>();
				if (_instance == null) {
					_instance = new GameObject("SettingsManager").AddComponent<SettingsManager>();
				}
				DontDestroyOnLoad(_instance.gameObject);
				_instance.Init();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Any setter sets this, even when it assigns the value already held. Defaults filled in by the
	/// character and hat getters do not set it.
	/// </summary>
	public bool isDirty;

	private SettingsSaveData data;
	/// <summary>
	/// This is a separate object made by Copy, so setters never change it. It changes only after
	/// Save.
	/// </summary>
	private SettingsSaveData cachedData;
	private bool initialized;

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
		data = new SettingsSaveData();
		data.currentCharacter = PlayerPrefs.GetString(KEY_CHARACTER, string.Empty);
		data.currentGravityHat = PlayerPrefs.GetString(KEY_GRAVITY_HAT, string.Empty);
		data.onlineName = PlayerPrefs.GetString(KEY_ONLINE_NAME, string.Empty);
		data.photoId = PlayerPrefs.GetInt(KEY_PHOTO_ID, 0);
		// The booleans are stored as 1 or 0, and any other stored number reads as false. Reminders
		// default to on, and both mutes default to off.
		data.muteMusic = PlayerPrefs.GetInt(KEY_MUTE_MUSIC, 0) == 1;
		data.muteSfx = PlayerPrefs.GetInt(KEY_MUTE_SFX, 0) == 1;
		data.reminders = PlayerPrefs.GetInt(KEY_REMINDERS, 1) == 1;
		cachedData = Copy(data);
	}

	/// <summary>
	/// Until one is chosen, the character is the first bonus one among the prefabs.
	/// </summary>
	public string currentCharacterName {
		get {
			// The default is filled in lazily and kept in data without marking isDirty. When no
			// CharactersResourceManager exists, the empty string is returned and the next read
			// tries again.
			if (Util.IsEmpty(data.currentCharacter) && CharactersResourceManager.Instance != null) {
				data.currentCharacter = FirstBonusPrefab(CharactersResourceManager.Instance.menPrefabs, false);
			}
			return data.currentCharacter;
		}
		set { data.currentCharacter = value; isDirty = true; }
	}

	/// <summary>
	/// Until one is chosen, the hat is the first bonus one among the prefabs.
	/// </summary>
	public string currentGravityHatName {
		get {
			if (Util.IsEmpty(data.currentGravityHat) && CharactersResourceManager.Instance != null) {
				data.currentGravityHat = FirstBonusPrefab(CharactersResourceManager.Instance.gravityHatsPrefabs, true);
			}
			return data.currentGravityHat;
		}
		set { data.currentGravityHat = value; isDirty = true; }
	}

	public string onlineName {
		get { return data.onlineName; }
		set { data.onlineName = value; isDirty = true; }
	}

	public int photoId {
		get { return data.photoId; }
		set { data.photoId = value; isDirty = true; }
	}

	public bool muteMusic {
		get { return data.muteMusic; }
		set { data.muteMusic = value; isDirty = true; }
	}

	public bool muteSfx {
		get { return data.muteSfx; }
		set { data.muteSfx = value; isDirty = true; }
	}

	public bool reminders {
		get { return data.reminders; }
		set { data.reminders = value; isDirty = true; }
	}

	public void Save() {
		// These go through the getters, so a character or hat that was never chosen gets its
		// default saved. The null check turns a null value into an empty string.
		PlayerPrefs.SetString(KEY_CHARACTER, currentCharacterName ?? string.Empty);
		PlayerPrefs.SetString(KEY_GRAVITY_HAT, currentGravityHatName ?? string.Empty);
		PlayerPrefs.SetString(KEY_ONLINE_NAME, data.onlineName ?? string.Empty);
		PlayerPrefs.SetInt(KEY_PHOTO_ID, data.photoId);
		PlayerPrefs.SetInt(KEY_MUTE_MUSIC, data.muteMusic ? 1 : 0);
		PlayerPrefs.SetInt(KEY_MUTE_SFX, data.muteSfx ? 1 : 0);
		PlayerPrefs.SetInt(KEY_REMINDERS, data.reminders ? 1 : 0);
		PlayerPrefs.Save();
		cachedData = Copy(data);
		isDirty = false;
	}

	/// <summary>
	/// The settings as last saved (as loaded, before any save).
	/// </summary>
	public SettingsSaveData GetCachedData() {
		return cachedData;
	}

	private static SettingsSaveData Copy(SettingsSaveData source) {
		SettingsSaveData copy = new SettingsSaveData();
		copy.currentCharacter = source.currentCharacter;
		copy.currentGravityHat = source.currentGravityHat;
		copy.onlineName = source.onlineName;
		copy.photoId = source.photoId;
		copy.muteMusic = source.muteMusic;
		copy.muteSfx = source.muteSfx;
		copy.reminders = source.reminders;
		return copy;
	}

	/// <summary>
	/// Gives the first prefab, in dictionary order, whose bonus flag is set, and otherwise the
	/// first prefab's name. With A (no bonus) and B (bonus) it returns "B". With neither flagged it
	/// returns "A", and an empty dictionary gives the empty string. Each prefab needs the
	/// GravityHatProperties or CharacterProperties component matching the flag.
	/// </summary>
	public static string FirstBonusPrefab(Dictionary<string, GameObject> prefabs, bool gravityHats) {
		string first = string.Empty;
		foreach (GameObject prefab in prefabs.Values) {
			if (Util.IsEmpty(first)) {
				first = prefab.name;
			}
			bool bonus = gravityHats ? prefab.GetComponent<GravityHatProperties>().bonus : prefab.GetComponent<CharacterProperties>().bonus;
			if (bonus) {
				return prefab.name;
			}
		}
		return first;
	}
}

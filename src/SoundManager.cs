using UnityEngine;

/// <summary>
/// Plays the game's sounds through audio sources it adds to itself: one-shot effects, menu
/// effects, commentary, one looping effect and the music of the current state. The SFX ids index
/// sfxClips; runs marked "to" are picked by offset from their first id and must stay
/// consecutive. The SettingsManager mute flags are honoured: muteSfx silences every effect and the
/// commentary, muteMusic the music.
/// </summary>
public class SoundManager : MonoBehaviour {

	public const int SFX_ACRO_DONE = 0;
	public const int SFX_ACRO_GOOD = 1;                 // to 4, commentary
	public const int SFX_BALLOON_SQUEAK_1 = 5;          // to 7
	public const int SFX_BODY_HIT_1 = 8;                // to 10
	public const int SFX_BOMB_EXPLOSION = 11;
	public const int SFX_BONE_CRACK = 12;
	public const int SFX_BOOST_EXHAUSTED = 13;
	public const int SFX_BOOST_READY = 14;
	public const int SFX_COIN_PICKUP = 15;
	public const int SFX_COMET = 16;
	public const int SFX_COMET_SIGNAL = 17;
	public const int SFX_LASER_HIT_ROCK = 18;
	public const int SFX_NEGATIVE_HIT = 19;
	public const int SFX_ROCK_IMPACT = 20;
	public const int SFX_SMASH_ROCK_1 = 21;             // to 23
	public const int SFX_SPONGE_ROCK_BOING_1 = 24;      // to 28
	public const int SFX_STORM_ALARM = 29;
	public const int SFX_TARGET_HIT = 30;
	public const int SFX_TOXIC = 31;
	public const int SFX_WHIP_1 = 32;                   // to 37
	public const int SFX_ZAPPER = 38;
	public const int SFX_MENU_BAD_PRIZE = 39;
	public const int SFX_MENU_BUTTON_STANDARD = 40;
	public const int SFX_MENU_CHANGE_SELECTION = 41;
	public const int SFX_MENU_GENERIC_FADEIN = 42;
	public const int SFX_MENU_GOOD_PRIZE = 43;
	public const int SFX_MENU_HIGHSCORE_BLINK = 44;
	public const int SFX_MENU_NEW_RANK = 45;
	public const int SFX_MENU_NEW_RANK_FADEIN = 46;
	public const int SFX_MENU_NEW_RANK_TARGET_1 = 47;   // to 50
	public const int SFX_MENU_OBJECTIVE_COMPLETED = 51;
	public const int SFX_MENU_PRIZE_MACHINE = 52;       // loop
	public const int SFX_MENU_SETTINGS_GEARS = 53;      // loop
	public const int SFX_MENU_TOGGLE_OFF = 54;
	public const int SFX_MENU_TOGGLE_ON = 55;

	public enum SoundState { MAIN_TITLE, SELECTION, SHOWING_ADS, GAME }

	private static SoundManager _instance;
	public static SoundManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SoundManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
					_instance.Init();
				}
			}
			return _instance;
		}
	}

	/// <summary>Indexed by the SFX ids above.</summary>
	public AudioClip[] sfxClips;
	/// <summary>Indexed by SoundState; a null entry (as for SHOWING_ADS) means silence.</summary>
	public AudioClip[] musicClips;

	private AudioSource sfxSource;
	private AudioSource menuSfxSource;
	private AudioSource commentarySource;
	private AudioSource loopSource;
	private AudioSource musicSource;
	private bool initialized;
	private bool stateSet;
	private SoundState state;

	void Awake() {
		if (_instance == null || _instance == this) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		} else {
			// A copy in a newly loaded scene gives way to the one kept across loads.
			Destroy(gameObject);
		}
	}

	private void Init() {
		if (initialized) {
			return;
		}
		initialized = true;
		sfxSource = gameObject.AddComponent<AudioSource>();
		menuSfxSource = gameObject.AddComponent<AudioSource>();
		commentarySource = gameObject.AddComponent<AudioSource>();
		loopSource = gameObject.AddComponent<AudioSource>();
		loopSource.loop = true;
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
	}

	/// <summary>
	/// Mute changes made in the settings screen take effect at once: a muted loop or music
	/// stops, and unmuted music starts again.
	/// </summary>
	void Update() {
		if (SettingsManager.Instance.muteSfx && loopSource.isPlaying) {
			loopSource.Stop();
		}
		if (SettingsManager.Instance.muteMusic) {
			if (musicSource.isPlaying) {
				musicSource.Stop();
			}
		} else if (!musicSource.isPlaying && musicSource.clip != null) {
			musicSource.Play();
		}
	}

	public void PlaySFX(int id, float volume = 1f) {
		PlayOneShot(sfxSource, id, volume);
	}

	public void PlayMenuSFX(int id, float volume) {
		PlayOneShot(menuSfxSource, id, volume);
	}

	/// <summary>A new comment cuts the one still playing.</summary>
	public void PlayCommentary(int id, float volume) {
		AudioClip clip = GetClip(id);
		if (clip == null || SettingsManager.Instance.muteSfx) {
			return;
		}
		commentarySource.Stop();
		commentarySource.clip = clip;
		commentarySource.volume = volume;
		commentarySource.Play();
	}

	/// <summary>Only one loop plays at a time; a new one replaces it.</summary>
	public void PlayLoopableSFX(int id, float volume) {
		AudioClip clip = GetClip(id);
		if (clip == null || SettingsManager.Instance.muteSfx) {
			return;
		}
		loopSource.Stop();
		loopSource.clip = clip;
		loopSource.volume = volume;
		loopSource.Play();
	}

	public void StopLoopableSFX() {
		loopSource.Stop();
		loopSource.clip = null;
	}

	public void PlayTitleMusic() {
		ChangeState(SoundState.MAIN_TITLE);
	}

	/// <summary>
	/// Switches to the music of the state; called every frame by some screens, so the same state
	/// again changes nothing.
	/// </summary>
	public void ChangeState(SoundState newState) {
		if (stateSet && state == newState) {
			return;
		}
		stateSet = true;
		state = newState;
		int index = (int)newState;
		AudioClip clip = (musicClips != null && index < musicClips.Length) ? musicClips[index] : null;
		musicSource.Stop();
		musicSource.clip = clip;
		if (clip != null && !SettingsManager.Instance.muteMusic) {
			musicSource.Play();
		}
	}

	private void PlayOneShot(AudioSource source, int id, float volume) {
		AudioClip clip = GetClip(id);
		if (clip == null || SettingsManager.Instance.muteSfx) {
			return;
		}
		source.PlayOneShot(clip, volume);
	}

	private AudioClip GetClip(int id) {
		if (sfxClips == null || id < 0 || id >= sfxClips.Length || sfxClips[id] == null) {
			Debug.LogWarning("No sound clip for SFX id " + id);
			return null;
		}
		return sfxClips[id];
	}
}

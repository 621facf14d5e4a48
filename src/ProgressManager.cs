/*
 * Keeps the player's rank, the collected target and acrobatic ids, and the progress of the current
 * rank's objectives, loading them once from PlayerPrefs and writing them back in Save. Game code
 * reports events through ReportGameEvent. It updates StatsManager metrics and the collected lists,
 * advances every active objective that watches the event, refreshes the matching
 * ObjectiveNotifyControllers, and saves when a run finishes. Objectives are fresh copies of one
 * fixed table row per rank, so RankUp swaps in a new set. Instance and Awake both call Init, which
 * only works on its first call, so loading happens whichever is reached first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress, kept in PlayerPrefs: the rank, the targets and acrobatics collected and
/// the objectives of the rank. Every game event reported here advances the matching objectives
/// and feeds the statistics.
/// </summary>
public class ProgressManager : MonoBehaviour {

	/// <summary>
	/// The argument noted beside a member is what ReportGameEvent reads from args[0]. For
	/// RUN_FINISHED it reads args[1] and args[2] instead.
	/// </summary>
	public enum GameEvent {
		TRASH_DESTROYED_WITH_GUN,     // args: TargetProperties
		TRASH_DESTROYED_WITH_BOOST,   // args: TargetProperties
		ROCK_DESTROYED_WITH_GUN,
		ROCK_DESTROYED_WITH_BOOST,
		BOMB_EXPLODED,                // args: TargetProperties
		ZAPPER_EXPLODED,              // args: TargetProperties
		ANIMAL_TOUCHED,               // args: TargetProperties
		FREEZE_DESTROYED,
		BOUNCED_ON_SPONGE_ROCK,
		FLIED_OVER_BLACK_HOLE,
		FLIED_OVER_COMET,
		COLLECTED_COIN,
		ACROBATIC_COMPLETED,          // args: int acrobatic id
		SOMERSAULT_COMPLETED,         // args: int flips
		HIT_ON_BODY,
		LIMB_LOST,
		ROCK_GRABBED,
		JUMP_COMPLETED,               // args: float distance
		RUN_STARTED,
		RUN_FINISHED                  // args: long score, int depth, float seconds
	}

	/// <summary>
	/// RUN objectives are reset to 0 at each RUN_STARTED unless already completed. TOTAL objectives
	/// keep counting across runs.
	/// </summary>
	private const ObjectiveDef.CountType RUN = ObjectiveDef.CountType.RUN;
	private const ObjectiveDef.CountType TOTAL = ObjectiveDef.CountType.TOTAL;

	/// <summary>
	/// The objectives of each rank, 0 to MAX_RANK. Events of blocks and targets that unlock later
	/// appear from the rank they unlock at: Freezer 4, Bomb 5, BlackHole 6, Zapper 8, animals 10.
	/// </summary>
	private static readonly ObjectiveDef[][] OBJECTIVES = {
		new ObjectiveDef[] { Objective(1, GameEvent.COLLECTED_COIN, RUN, 10), Objective(2, GameEvent.TRASH_DESTROYED_WITH_GUN, TOTAL, 10), Objective(3, GameEvent.ROCK_GRABBED, RUN, 10) },
		new ObjectiveDef[] { Objective(4, GameEvent.SOMERSAULT_COMPLETED, RUN, 1), Objective(5, GameEvent.ROCK_DESTROYED_WITH_GUN, TOTAL, 5), Objective(6, GameEvent.COLLECTED_COIN, TOTAL, 50) },
		new ObjectiveDef[] { Objective(7, GameEvent.BOUNCED_ON_SPONGE_ROCK, TOTAL, 3), Objective(8, GameEvent.TRASH_DESTROYED_WITH_BOOST, TOTAL, 10), Objective(9, GameEvent.ACROBATIC_COMPLETED, RUN, 1) },
		new ObjectiveDef[] { Objective(10, GameEvent.ROCK_DESTROYED_WITH_BOOST, TOTAL, 5), Objective(11, GameEvent.TRASH_DESTROYED_WITH_GUN, RUN, 15), Objective(12, GameEvent.JUMP_COMPLETED, RUN, 20) },
		new ObjectiveDef[] { Objective(13, GameEvent.FREEZE_DESTROYED, TOTAL, 1), Objective(14, GameEvent.SOMERSAULT_COMPLETED, RUN, 3), Objective(15, GameEvent.COLLECTED_COIN, RUN, 30) },
		new ObjectiveDef[] { Objective(16, GameEvent.BOMB_EXPLODED, TOTAL, 3), Objective(17, GameEvent.HIT_ON_BODY, RUN, 5), Objective(18, GameEvent.ACROBATIC_COMPLETED, TOTAL, 10) },
		new ObjectiveDef[] { Objective(19, GameEvent.FLIED_OVER_BLACK_HOLE, TOTAL, 1), Objective(20, GameEvent.TRASH_DESTROYED_WITH_BOOST, RUN, 10), Objective(21, GameEvent.ROCK_GRABBED, RUN, 30) },
		new ObjectiveDef[] { Objective(22, GameEvent.FLIED_OVER_COMET, TOTAL, 1), Objective(23, GameEvent.ROCK_DESTROYED_WITH_GUN, RUN, 10), Objective(24, GameEvent.COLLECTED_COIN, TOTAL, 300) },
		new ObjectiveDef[] { Objective(25, GameEvent.ZAPPER_EXPLODED, TOTAL, 1), Objective(26, GameEvent.ACROBATIC_COMPLETED, RUN, 3), Objective(27, GameEvent.LIMB_LOST, TOTAL, 10) },
		new ObjectiveDef[] { Objective(28, GameEvent.BOMB_EXPLODED, RUN, 3), Objective(29, GameEvent.SOMERSAULT_COMPLETED, RUN, 5), Objective(30, GameEvent.TRASH_DESTROYED_WITH_GUN, TOTAL, 300) },
		new ObjectiveDef[] { Objective(31, GameEvent.ANIMAL_TOUCHED, TOTAL, 5), Objective(32, GameEvent.FLIED_OVER_COMET, RUN, 2), Objective(33, GameEvent.COLLECTED_COIN, RUN, 60) },
		new ObjectiveDef[] { Objective(34, GameEvent.FREEZE_DESTROYED, RUN, 2), Objective(35, GameEvent.FLIED_OVER_BLACK_HOLE, RUN, 2), Objective(36, GameEvent.JUMP_COMPLETED, TOTAL, 1000) },
		new ObjectiveDef[] { Objective(37, GameEvent.ZAPPER_EXPLODED, RUN, 2), Objective(38, GameEvent.ANIMAL_TOUCHED, RUN, 3), Objective(39, GameEvent.ROCK_DESTROYED_WITH_BOOST, RUN, 10) },
		new ObjectiveDef[] { Objective(40, GameEvent.ACROBATIC_COMPLETED, RUN, 5), Objective(41, GameEvent.TRASH_DESTROYED_WITH_BOOST, RUN, 25), Objective(42, GameEvent.RUN_FINISHED, TOTAL, 100) },
		new ObjectiveDef[] { Objective(43, GameEvent.SOMERSAULT_COMPLETED, RUN, 10), Objective(44, GameEvent.BOUNCED_ON_SPONGE_ROCK, RUN, 10), Objective(45, GameEvent.COLLECTED_COIN, RUN, 100) },
		new ObjectiveDef[] { Objective(46, GameEvent.TRASH_DESTROYED_WITH_GUN, RUN, 50), Objective(47, GameEvent.FLIED_OVER_COMET, RUN, 3), Objective(48, GameEvent.ACROBATIC_COMPLETED, RUN, 8) }
	};

	/// <summary>
	/// Init falls back to defaults for missing keys, so renaming a key makes saved players start
	/// from scratch.
	/// </summary>
	private const string KEY_RANK = "progress.rank";
	private const string KEY_COLLECTED_TARGETS = "progress.collectedTargets";
	private const string KEY_COLLECTED_ACROBATICS = "progress.collectedAcrobatics";
	/// <summary>The active objectives' values, as "id:value" pairs.</summary>
	private const string KEY_OBJECTIVES = "progress.objectives";

	private static ProgressManager _instance;
	public static ProgressManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ProgressManager>();
				if (_instance == null) {
					_instance = new GameObject("ProgressManager").AddComponent<ProgressManager>();
				}
				DontDestroyOnLoad(_instance.gameObject);
				// Init also runs here in case Instance is read before the object's Awake; a second
				// call returns at once.
				_instance.Init();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Always within 0..GameConstants.MAX_RANK, because Init clamps the saved value and RankUp
	/// stops at the top.
	/// </summary>
	public int rank;
	/// <summary>
	/// Distinct ids, in order of first collection, saved as comma-separated text.
	/// </summary>
	public List<int> collectedTargets = new List<int>();
	public List<int> collectedAcrobatics = new List<int>();

	/// <summary>
	/// Null until Init has run, and Init uses that null to know it has not run yet. RankUp and
	/// LoadObjectives replace it with a new dictionary.
	/// </summary>
	private Dictionary<int, ObjectiveDef> activeObjectives;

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
		if (activeObjectives != null) {
			return;
		}
		// Out-of-range saved ranks are clamped: -3 becomes 0 and anything above MAX_RANK becomes
		// MAX_RANK. OBJECTIVES must have a row for every rank up to MAX_RANK.
		rank = Mathf.Clamp(PlayerPrefs.GetInt(KEY_RANK, 0), 0, GameConstants.MAX_RANK);
		collectedTargets = SplitInts(PlayerPrefs.GetString(KEY_COLLECTED_TARGETS, string.Empty));
		collectedAcrobatics = SplitInts(PlayerPrefs.GetString(KEY_COLLECTED_ACROBATICS, string.Empty));
		// The zero-valued objectives must exist before the loop, which only fills ids of the
		// current rank. At rank 1 (ids 4 to 6), the saved text "4:1,5:3,9:2,6:x" sets 4 to 1 and 5
		// to 3. It ignores id 9 and the malformed "6:x", so objective 6 stays at 0.
		LoadObjectives();
		foreach (string pair in PlayerPrefs.GetString(KEY_OBJECTIVES, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] idAndValue = pair.Split(':');
			int id, value;
			if (idAndValue.Length == 2 && int.TryParse(idAndValue[0], out id) && int.TryParse(idAndValue[1], out value) && activeObjectives.ContainsKey(id)) {
				activeObjectives[id].currentValue = value;
			}
		}
	}

	public void ReportGameEvent(GameEvent gameEvent, params object[] args) {
		// Null or empty args give arg = null. RUN_FINISHED indexes args directly and so needs at
		// least three arguments.
		object arg = (args != null && args.Length > 0) ? args[0] : null;
		StatsManager stats = StatsManager.Instance;

		switch (gameEvent) {
			// This returns before AdvanceObjectives, so starting a run never counts toward any
			// objective.
			case GameEvent.RUN_STARTED:
				stats.ResetRun();
				// Run objectives start again, unless already completed.
				foreach (ObjectiveDef objective in activeObjectives.Values) {
					// Finished run objectives keep their value, so a rank's objectives can be
					// completed over several runs. Coins at 10/10 stay 10 when the next run
					// starts, while 7/10 drops back to 0.
					if (objective.countType == RUN && objective.currentValue < objective.targetValue) {
						objective.currentValue = 0;
					}
				}
				return;
			case GameEvent.TRASH_DESTROYED_WITH_GUN:
			case GameEvent.TRASH_DESTROYED_WITH_BOOST:
			case GameEvent.BOMB_EXPLODED:
			case GameEvent.ZAPPER_EXPLODED:
				// Bombs and zappers count as waste destroyed, just like trash. Rock events and the
				// others without a case only advance objectives.
				stats.Add(StatData.Metric.WASTE_DESTROYED, 1);
				CollectTarget(arg as TargetProperties);
				break;
			case GameEvent.ANIMAL_TOUCHED:
				CollectTarget(arg as TargetProperties);
				break;
			case GameEvent.ACROBATIC_COMPLETED:
				int acrobaticId = Convert.ToInt32(arg);
				if (!collectedAcrobatics.Contains(acrobaticId)) {
					collectedAcrobatics.Add(acrobaticId);
				}
				break;
			case GameEvent.HIT_ON_BODY:
				stats.Add(StatData.Metric.HITS_RECEIVED, 1);
				break;
			case GameEvent.ROCK_GRABBED:
				stats.Add(StatData.Metric.ROCKS_GRABBED, 1);
				break;
			case GameEvent.JUMP_COMPLETED:
				// Math.Round rounds ties to even: a 2.5 distance adds 2 and a 3.5 distance adds 4.
				stats.AddSingle(StatData.Metric.JUMP_DISTANCE, (long)Math.Round(Convert.ToDouble(arg)));
				break;
			case GameEvent.RUN_FINISHED:
				// args[1] is the depth and args[2] the seconds, rounded the same way (61.5 s gives
				// 62). The score in args[0] is not read here.
				stats.Add(StatData.Metric.DISTANCE_COVERED, Convert.ToInt64(args[1]));
				stats.Add(StatData.Metric.TIME_PLAYED, (long)Math.Round(Convert.ToDouble(args[2])));
				break;
		}

		// A flips event counts each flip; any other event counts once.
		int amount = (gameEvent == GameEvent.SOMERSAULT_COMPLETED) ? Convert.ToInt32(arg) : 1;
		AdvanceObjectives(gameEvent, amount);

		// Of all events, only a finished run writes to PlayerPrefs; the rest change memory only.
		if (gameEvent == GameEvent.RUN_FINISHED) {
			Save();
		}
	}

	/// <summary>
	/// Objective id to objective; the same objects are updated as the events come.
	/// </summary>
	public Dictionary<int, ObjectiveDef> GetActiveObjectivesMap() {
		// RankUp and LoadObjectives replace the dictionary, so a caller holding an earlier one
		// keeps seeing the old rank's objects.
		return activeObjectives;
	}

	/// <summary>
	/// A format string whose {0} takes the objective's target value.
	/// </summary>
	public static string GetObjectiveDescription(GameEvent metric) {
		// The default case is reached only by RUN_STARTED and gives "RUN_STARTED {0}". Formatting
		// COLLECTED_COIN's string with 10 gives "COLLECT 10 COINS".
		switch (metric) {
			case GameEvent.TRASH_DESTROYED_WITH_GUN: return "SHOOT {0} PIECES OF TRASH";
			case GameEvent.TRASH_DESTROYED_WITH_BOOST: return "SMASH {0} PIECES OF TRASH WITH THE BOOST";
			case GameEvent.ROCK_DESTROYED_WITH_GUN: return "SHOOT DOWN {0} ROCKS";
			case GameEvent.ROCK_DESTROYED_WITH_BOOST: return "SMASH {0} ROCKS WITH THE BOOST";
			case GameEvent.BOMB_EXPLODED: return "BLOW UP {0} BOMBS";
			case GameEvent.ZAPPER_EXPLODED: return "SET OFF {0} ZAPPERS";
			case GameEvent.ANIMAL_TOUCHED: return "PET {0} SPACE ANIMALS";
			case GameEvent.FREEZE_DESTROYED: return "BREAK OUT OF THE ICE {0} TIMES";
			case GameEvent.BOUNCED_ON_SPONGE_ROCK: return "BOUNCE ON {0} SPONGE ROCKS";
			case GameEvent.FLIED_OVER_BLACK_HOLE: return "FLY OVER {0} BLACK HOLES";
			case GameEvent.FLIED_OVER_COMET: return "SURF {0} COMETS";
			case GameEvent.COLLECTED_COIN: return "COLLECT {0} COINS";
			case GameEvent.ACROBATIC_COMPLETED: return "STRIKE {0} ACROBATIC POSES";
			case GameEvent.SOMERSAULT_COMPLETED: return "DO {0} FLIPS";
			case GameEvent.HIT_ON_BODY: return "GET HIT {0} TIMES";
			case GameEvent.LIMB_LOST: return "LOSE {0} LIMBS";
			case GameEvent.ROCK_GRABBED: return "HARPOON {0} ROCKS";
			case GameEvent.JUMP_COMPLETED: return "COMPLETE {0} JUMPS";
			case GameEvent.RUN_FINISHED: return "PLAY {0} GAMES";
			default: return metric + " {0}";
		}
	}

	public bool AreActiveObjectivesCompleted() {
		// Every rank row holds three objectives, and all of them must reach their target.
		foreach (ObjectiveDef objective in activeObjectives.Values) {
			if (objective.currentValue < objective.targetValue) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Moves to the next rank (none past MAX_RANK, whose objectives then start over) with its
	/// objectives, and saves.
	/// </summary>
	public void RankUp() {
		// From rank 3, the rank becomes 4, the objectives with ids 13 to 15 load at 0, and Save
		// stores both, so a restart resumes there.
		rank = Mathf.Min(rank + 1, GameConstants.MAX_RANK);
		LoadObjectives();
		Save();
	}

	public void Save() {
		PlayerPrefs.SetInt(KEY_RANK, rank);
		PlayerPrefs.SetString(KEY_COLLECTED_TARGETS, string.Join(",", collectedTargets));
		PlayerPrefs.SetString(KEY_COLLECTED_ACROBATICS, string.Join(",", collectedAcrobatics));
		List<string> values = new List<string>();
		foreach (ObjectiveDef objective in activeObjectives.Values) {
			// The pairs are joined into text such as "1:10,2:4,3:0", which Init parses back.
			values.Add(objective.id + ":" + objective.currentValue);
		}
		PlayerPrefs.SetString(KEY_OBJECTIVES, string.Join(",", values));
		PlayerPrefs.Save();
		// The stats are saved along with the progress, so both stores are written together.
		StatsManager.Instance.Save();
	}

	private void CollectTarget(TargetProperties target) {
		// A missing target is ignored, and an id that is already collected is not added again.
		if (target != null && !collectedTargets.Contains(target.id)) {
			collectedTargets.Add(target.id);
		}
	}

	/// <summary>
	/// Completed objectives stay as they are; each one advanced tells its notification.
	/// </summary>
	private void AdvanceObjectives(GameEvent gameEvent, int amount) {
		foreach (ObjectiveDef objective in activeObjectives.Values) {
			// Zero or negative amounts change nothing, such as a flips report of 0.
			if (objective.gameMetric != gameEvent || objective.currentValue >= objective.targetValue || amount <= 0) {
				continue;
			}
			// Progress stops at the target: 8/10 plus 5 gives 10, not 13.
			objective.currentValue = Mathf.Min(objective.currentValue + amount, objective.targetValue);
			// Every ObjectiveNotifyController in the scene is searched on each advance, and only
			// those showing this objective's id are refreshed.
			foreach (ObjectiveNotifyController notify in FindObjectsOfType<ObjectiveNotifyController>()) {
				if (notify.objectiveId == objective.id) {
					notify.UpdateProgress();
				}
			}
		}
	}

	/// <summary>The objectives of the current rank, from zero.</summary>
	public void LoadObjectives() {
		activeObjectives = new Dictionary<int, ObjectiveDef>();
		foreach (ObjectiveDef template in OBJECTIVES[rank]) {
			// Copies are made so the static OBJECTIVES templates never carry a currentValue.
			activeObjectives.Add(template.id, Objective(template.id, template.gameMetric, template.countType, template.targetValue));
		}
	}

	private static ObjectiveDef Objective(int id, GameEvent gameMetric, ObjectiveDef.CountType countType, int targetValue) {
		ObjectiveDef objective = new ObjectiveDef();
		objective.id = id;
		objective.gameMetric = gameMetric;
		objective.countType = countType;
		objective.targetValue = targetValue;
		return objective;
	}

	/// <summary>
	/// Empty or unparsable items are skipped: "1,,x,3" gives [1, 3], and an empty string gives an
	/// empty list.
	/// </summary>
	private static List<int> SplitInts(string list) {
		List<int> values = new List<int>();
		foreach (string item in list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
			int value;
			if (int.TryParse(item, out value)) {
				values.Add(value);
			}
		}
		return values;
	}
}

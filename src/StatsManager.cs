using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's statistics, fed by ProgressManager: each metric's value in the current (or last)
/// run, its best run and its sum over all runs. Best and global are kept in PlayerPrefs.
/// </summary>
public class StatsManager : MonoBehaviour {

	private static StatsManager _instance;
	public static StatsManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<StatsManager>();
				if (_instance == null) {
					_instance = new GameObject("StatsManager").AddComponent<StatsManager>();
				}
				DontDestroyOnLoad(_instance.gameObject);
				_instance.Init();
			}
			return _instance;
		}
	}

	private Dictionary<StatData.Metric, StatData> stats;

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
		if (stats != null) {
			return;
		}
		stats = new Dictionary<StatData.Metric, StatData>();
		foreach (StatData.Metric metric in Enum.GetValues(typeof(StatData.Metric))) {
			StatData stat = new StatData();
			stat.metric = metric;
			stat.best = LoadLong(BestKey(metric));
			stat.global = LoadLong(GlobalKey(metric));
			stats.Add(metric, stat);
		}
	}

	public Dictionary<StatData.Metric, StatData> GetStatsMap() {
		return stats;
	}

	public void ResetRun() {
		foreach (StatData stat in stats.Values) {
			stat.run = 0;
		}
	}

	/// <summary>Adds to the run and to the global sum; the run is the best when it beats it.</summary>
	public void Add(StatData.Metric metric, long amount) {
		StatData stat = stats[metric];
		stat.run += amount;
		stat.global += amount;
		stat.best = Math.Max(stat.best, stat.run);
	}

	/// <summary>
	/// A single measure (such as one jump): added to the global sum, while the run and the best
	/// keep the largest one.
	/// </summary>
	public void AddSingle(StatData.Metric metric, long amount) {
		StatData stat = stats[metric];
		stat.run = Math.Max(stat.run, amount);
		stat.global += amount;
		stat.best = Math.Max(stat.best, amount);
	}

	public void Save() {
		foreach (StatData stat in stats.Values) {
			PlayerPrefs.SetString(BestKey(stat.metric), stat.best.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.SetString(GlobalKey(stat.metric), stat.global.ToString(CultureInfo.InvariantCulture));
		}
		PlayerPrefs.Save();
	}

	private static string BestKey(StatData.Metric metric) {
		return "stats." + metric + ".best";
	}

	private static string GlobalKey(StatData.Metric metric) {
		return "stats." + metric + ".global";
	}

	private static long LoadLong(string key) {
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}
}

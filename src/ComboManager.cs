using UnityEngine;

/// <summary>
/// Builds the combo from the goodies the player collects: every GOODIES_PER_STEP goodies in a row
/// raise the score multiplier by one, up to the run's maximum. A bad hit drops it back to x1.
/// </summary>
public class ComboManager : MonoBehaviour {

	private static int GOODIES_PER_STEP = 3;

	private static ComboManager _instance;
	public static ComboManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ComboManager>();
				if (_instance == null) {
					_instance = new GameObject("ComboManager").AddComponent<ComboManager>();
				}
			}
			return _instance;
		}
	}

	private int goodies = 0;

	public void ReportGoodie() {
		goodies++;
		if (goodies >= GOODIES_PER_STEP) {
			goodies = 0;
			GameData data = GameData.Instance;
			if (data.GetMultiplier() < data.GetMaxMultiplier()) {
				data.SetMultiplier(data.GetMultiplier() + 1);
			}
		}
	}

	public void InvalidateCombo() {
		goodies = 0;
		GameData.Instance.SetMultiplier(1);
	}
}

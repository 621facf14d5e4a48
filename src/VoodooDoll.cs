using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The doll that mirrors the player's limbs: each child VoodooLimbController is named after the
/// body limb it shows, and flashes when that limb is hit. Limbs without a doll part are ignored.
/// </summary>
public class VoodooDoll : MonoBehaviour {

	private static VoodooDoll _instance;
	public static VoodooDoll Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<VoodooDoll>();
			}
			return _instance;
		}
	}

	private Dictionary<string, VoodooLimbController> limbs = new Dictionary<string, VoodooLimbController>();

	void Awake() {
		_instance = this;
		foreach (VoodooLimbController limb in GetComponentsInChildren<VoodooLimbController>(true)) {
			limbs[limb.name] = limb;
		}
	}

	public void LimbHit(string limbName) {
		VoodooLimbController limb;
		if (limbs.TryGetValue(limbName, out limb)) {
			limb.Hit();
		}
	}
}

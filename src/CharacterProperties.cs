using UnityEngine;

/// <summary>
/// Settings of a character prefab. info is a format string whose {0} receives
/// purchaseBonusCoins; limbLostSfxIds are SoundManager SFX ids.
/// </summary>
public class CharacterProperties : MonoBehaviour {

	/// <summary>Worked out by the screens that show the character (bonus or bought).</summary>
	public bool available;
	public bool bonus;
	public string storeItemId;
	public string description;
	public string info;
	public int gunHitPoints;
	public int gunAmmo;
	public int limbHitPoints;
	public int[] limbLostSfxIds;
	public int purchaseBonusCoins;
	public bool availableInPrizeMachine;
}

using UnityEngine;

/// <summary>
/// Settings of a gravity hat prefab. info is a format string whose {0} receives
/// purchaseBonusCoins; bodyAnchorPoint is where the character's body hangs from the hat.
/// </summary>
public class GravityHatProperties : MonoBehaviour {

	/// <summary>Worked out by the screens that show the hat (bonus or bought).</summary>
	public bool available;
	public bool bonus;
	public string storeItemId;
	public string info;
	public int boostDuration;
	public int gunRechargeSpeed;
	public Vector2 bodyAnchorPoint;
	public bool hideBodyFace;
	public int purchaseBonusCoins;
	public bool availableInPrizeMachine;
}

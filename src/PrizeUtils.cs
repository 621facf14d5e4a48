using UnityEngine;

/// <summary>
/// Makes the display copies of characters and gravity hats that are won or bought: tagged Prize,
/// carrying PrizeProperties and PrizeSpeedLimiter, with their in-run logic switched off.
/// Rotations are euler angles.
/// </summary>
public static class PrizeUtils {

	private static string[] SPARE_MEMBERS = { "GloveLeft", "GloveRight", "BootLeft", "BootRight" };

	public static GameObject CreateMan(GameObject prefab, Vector3 position, Vector3 rotation) {
		GameObject man = GameObject.Instantiate(prefab, position, Quaternion.Euler(rotation));
		CharacterProperties properties = man.GetComponent<CharacterProperties>();
		MakePrize(man, prefab.name, properties.storeItemId, false, properties.bonus);

		// The spare gloves and boots hang from joints of their own, so they are hidden.
		foreach (string spare in SPARE_MEMBERS) {
			Transform member = man.transform.FindChild(spare);
			if (member != null) {
				member.gameObject.SetActive(false);
			}
		}

		// Limbs keep their BodyPart tag and colliders so the harpoon can catch them. Their
		// controllers are removed, not just disabled: contact messages reach disabled scripts too,
		// and a limb's handler asks for the player, which these scenes do not have.
		foreach (LimbController limb in man.GetComponentsInChildren<LimbController>(true)) {
			limb.enabled = false;
			Object.Destroy(limb);
		}

		// Without a hat the torso has nothing to hang from, so its joint and controller are off.
		GameObject torso = man.transform.FindChild("Torso").gameObject;
		torso.GetComponent<BodyController>().enabled = false;
		torso.GetComponent<HingeJoint2D>().enabled = false;

		// No hat covers the face of a prize.
		man.transform.FindChild("Face").gameObject.SetActive(true);
		return man;
	}

	public static GameObject CreateGravityHat(GameObject prefab, float scale, Vector3 position, Vector3 rotation) {
		GameObject hat = GameObject.Instantiate(prefab, position, Quaternion.Euler(rotation));
		hat.GetComponent<GravityHatController>().enabled = false;
		GravityHatProperties properties = hat.GetComponent<GravityHatProperties>();
		MakePrize(hat, prefab.name, properties.storeItemId, true, properties.bonus);
		hat.GetComponent<UnityJellySprite>().ScaleBetter(scale);
		return hat;
	}

	/// <summary>
	/// The jelly passes the Prize tag on to its points, where the harpoon hits a hat.
	/// </summary>
	private static void MakePrize(GameObject prize, string name, string storeId, bool isGravityHat, bool isBonus) {
		prize.tag = GameConstants.TAG_PRIZE;
		PrizeProperties prizeProperties = prize.AddComponent<PrizeProperties>();
		prizeProperties.goName = name;
		prizeProperties.storeId = storeId;
		prizeProperties.isGravityHat = isGravityHat;
		prizeProperties.isBonus = isBonus;
		prize.AddComponent<PrizeSpeedLimiter>().isGravityHat = isGravityHat;
	}
}

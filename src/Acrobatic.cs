/// <summary>
/// A pose the player can strike in free flight: the torso angle and the four limb hinge angles
/// to match, the rank that unlocks it and the points it scores.
/// </summary>
public class Acrobatic {

	public int id;
	public int rank;
	public string description;
	public int score;
	public float bodyAngle;
	public float leftArmAngle;
	public float rightArmAngle;
	public float leftLegAngle;
	public float rightLegAngle;

	public Acrobatic(int id, int rank, string description, int score, float bodyAngle, float leftArmAngle, float rightArmAngle, float leftLegAngle, float rightLegAngle) {
		this.id = id;
		this.rank = rank;
		this.description = description;
		this.score = score;
		this.bodyAngle = bodyAngle;
		this.leftArmAngle = leftArmAngle;
		this.rightArmAngle = rightArmAngle;
		this.leftLegAngle = leftLegAngle;
		this.rightLegAngle = rightLegAngle;
	}
}

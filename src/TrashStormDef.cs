/// <summary>
/// A kind of trash storm: spawnFactor multiplies how many targets it spawns, force is the push
/// given to each storm target, targetNames null means any target the generator picks, and rank
/// is the rank that unlocks it.
/// </summary>
public class TrashStormDef {

	public enum Type { NORMAL, TNT, SPECIAL, TOXIC }

	public Type type;
	public float spawnFactor;
	public float force;
	public string[] targetNames;
	public int rank;

	public TrashStormDef(Type type, float spawnFactor, float force, string[] targetNames, int rank) {
		this.type = type;
		this.spawnFactor = spawnFactor;
		this.force = force;
		this.targetNames = targetNames;
		this.rank = rank;
	}
}

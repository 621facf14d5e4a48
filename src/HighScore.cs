/// <summary>
/// A leaderboard row.
/// </summary>
public class HighScore {

	public string name;
	public long score;
	public int photoId;
	public bool isPlayer;
	public long rank;
	public string socialId;
}

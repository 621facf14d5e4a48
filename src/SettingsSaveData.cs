/// <summary>
/// The settings as last saved.
/// </summary>
public class SettingsSaveData {

	public string currentCharacter;
	public string currentGravityHat;
	public string onlineName;
	public int photoId;
	public bool muteMusic;
	public bool muteSfx;
	public bool reminders;
}

/// <summary>
/// One value of a top list, which PlayerStateManager parses from PlayerPrefs.
/// </summary>
public class HighScoreEntry {

	public int value;
}

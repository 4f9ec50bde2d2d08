/// <summary>
/// Holds the game modes; PlayerStateManager saves the chosen one, defaulting to Normal.
/// </summary>
public static class PlayerState {

	public enum GameMode {
		Normal,
		Zen
	}
}

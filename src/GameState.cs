/// <summary>
/// States the battle can be in, held in GameSceneManager.gameState.
/// </summary>
public enum GameState {
	Rivive,
	FailResult
}

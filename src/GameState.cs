public enum GameState {
	Playing,
	Rivive,
	FailResult
}

public class LevelInfo {
	public int Id;
	public int TaskId;
	public int FightValue;
	public int[] MonsterIds;
	/// <summary>
	/// The NPC id of the level's boss; 0 for a level without one.
	/// </summary>
	public int BossId;
}

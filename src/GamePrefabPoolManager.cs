/// <summary>
/// Holds one spawn pool, used for battle objects such as NPCs and effects.
/// </summary>
public class GamePrefabPoolManager {

	public SpawnPool spawnPool = new SpawnPool ();
}

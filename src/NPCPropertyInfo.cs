/// <summary>
/// One NPC table row: resource path, skills and battle stats.
/// </summary>
public class NPCPropertyInfo {
	public int Id;
	public string ResPath;
	public int[] SkillIds;
	public int AttackLevel;
	public int ProtectLevel;
	public int Health;
	public int Crit;
	public int Sidestep;
	public int Energy;
	public float AtkTime;
	public float WalkSpeed;
}

/// <summary>
/// Holds a skill's Id and Name; SkillViewManager shows Name and picks the icon by Id.
/// </summary>
public class SkillInfo {
	public int Id;
	public string Name;
}

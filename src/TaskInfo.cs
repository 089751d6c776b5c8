/// <summary>
/// Plain data for a task: id, type, text, icon path and object ids.
/// </summary>
public class TaskInfo {
	public int Id;
	public int Type;
	public string Desc;
	public string IconPath;
	public int[] ObjectIDs;
}

/// <summary>
/// Plain data for a suit: its Id and Name.
/// </summary>
public class SuitInfo {
	public int Id;
	public string Name;
}

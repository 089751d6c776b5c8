/// <summary>
/// One drop entry: a prop id and its chance out of 10000.
/// </summary>
public class DropPropItem {
	public int Id;
	public int DropProbability;
}

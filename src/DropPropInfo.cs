using System.Collections.Generic;

/// <summary>
/// Drop groups tried in order; within a group the entries' DropProbability (out of 10000) add up.
/// </summary>
public class DropPropInfo {
	public int Id;
	public List<DropPropItem[]> MutexPorps;
}

/// <summary>
/// One lottery table row, chosen by Type and StartLevel in ReadLotteryInfo.
/// </summary>
public class LotteryInfo {
	public int Type;
	public int StartLevel;
	public int DropId;
	public int SpcailId;
	public int[] ShowIds;
}

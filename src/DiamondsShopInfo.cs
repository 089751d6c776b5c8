/// <summary>
/// A diamond-shop table row that pairs a pay point with a diamond count.
/// </summary>
public class DiamondsShopInfo {
	public int PayPoint;
	public int Diamonds;
}

/// <summary>
/// Price of a pay point, in fen.
/// </summary>
public class PayInfo {
	public int Id;
	public int Money;

	public static PayInfo getPayInfo(int payPoint) {
		return ReadConfigureInfo.ReadTable<PayInfo>("Pay").Find(info => info.Id == payPoint);
	}

	public int getMoney() {
		return Money;
	}
}

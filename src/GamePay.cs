/// <summary>
/// Payment entry point, called with a pay point number.
/// </summary>
public interface GamePay {

	void pay (int payPointNum);
}

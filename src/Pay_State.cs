/// <summary>
/// States of a payment request: end, request, success and failure.
/// </summary>
public enum Pay_State {
	PAY_END,
	PAY_REQUEST,
	PAY_SUCCESS,
	PAY_FAIL
}

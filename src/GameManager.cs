/*
 * A static holder for the GamePay implementation, set by init and read by getPayInstance.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

		private static GamePay payInstance = null;

		public static void init(GamePay payInstance)
		{
				GameManager.payInstance = payInstance;
		}

		public static GamePay getPayInstance()
		{
				return payInstance;
		}

}

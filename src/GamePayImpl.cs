/*
 * Bridges payments and platform calls between Unity and the Android activity. When payInAndroid is
 * true, requests go to the current activity through AndroidJavaClass, and results arrive through
 * paySuccess and payFail, which take the pay point as a string. Otherwise pay reports success at
 * once. paySuccess grants each pay point's reward by writing PlayerPrefs and AngleInfo. Awake
 * registers this component with GameManager and keeps it across scene loads.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;

public class GamePayImpl : MonoBehaviour,GamePay {

		/// <summary>
		/// The last pay point reported back, parsed from the callback string.
		/// </summary>
		public static int payPoint;

		//true使用android方式支付
		public static bool payInAndroid = true;

		/// <summary>
		/// Goes to PAY_REQUEST in pay and to PAY_SUCCESS or PAY_FAIL in the callbacks.
		/// </summary>
		public static Pay_State payState = Pay_State.PAY_END;
		
		void Awake () {
				GameManager.init(this);
				DontDestroyOnLoad(gameObject);
		}

		public void pay(int payPointNum)
		{
				payState = Pay_State.PAY_REQUEST;
				if(payInAndroid)
				{
						printLog("pay request 0"+payPointNum);
						AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
						// The point number is sent as a string to the activity's "pay" method.
						jo.Call("pay", payPointNum+"");
				}else{
						// Outside Android, success runs synchronously, so payState is PAY_SUCCESS
						// before pay returns.
						paySuccess(payPointNum+"");
				}
		}
		
		public void paySuccess(string payPointNum)
		{	
				printLog("Unity paySuccess "+payPointNum);
				// Clears the failure flag that payFail sets for this point.
				PlayerPrefs.SetInt("payFailPoint_"+payPointNum,0);
				// int.Parse throws on non-numeric text before payState changes.
				payPoint = int.Parse(payPointNum);
				payState = Pay_State.PAY_SUCCESS;
				PayInfo payInfo = PayInfo.getPayInfo(payPoint);
				int money = payInfo.getMoney();

				if(payPoint == 1)
				{
						PlayerPrefs.SetInt("hasWing",1);
						// Builds a copy of the worn decoration ids that is one element longer,
						// puts 310001 last, then refreshes the angle's properties.
						int[] wearIds = new int[GamePropManager.Instance.WearDecorationIds.Length+1];
						for(int i =0;i<GamePropManager.Instance.WearDecorationIds.Length;i++)
						{
								wearIds[i] = GamePropManager.Instance.WearDecorationIds[i];
						}
						
						wearIds[GamePropManager.Instance.WearDecorationIds.Length] = 310001;
						GamePropManager.Instance.WearDecorationIds= wearIds;
						GamePropManager.Instance.refrashAnglePreprotyInfos();
				}else if(payPoint == 3)
				{
						AngleInfo.Angle.Gold += 10000;
						PlayerPrefs.SetInt("GoldLevelTimes",5);
						PlayerPrefs.SetInt("IsGoldLevel",1);
						PlayerPrefs.SetInt("HasBuyGold",1);
				}else if(payPoint == 4)
				{
						Debug.Log("pay role up");
						PlayerPrefs.SetInt("AngleResourse",3);
						// The angle is reloaded after the resource pref changes, and setAngleBase
						// then writes base stats from NPC row 100002.
						GlobalManager.loadAngle();
						setAngleBase(100002);
				}else if(payPoint == 5)
				{	
						// Clears the failure flags for points 1 and 2, then grants the same item
						// as point 1.
						PlayerPrefs.SetInt("payFailPoint_1",0);
						PlayerPrefs.SetInt("payFailPoint_2",0);
						PlayerPrefs.SetInt("hasWing",1);
						int[] wearIds = new int[GamePropManager.Instance.WearDecorationIds.Length+1];
						for(int i =0;i<GamePropManager.Instance.WearDecorationIds.Length;i++)
						{
								wearIds[i] = GamePropManager.Instance.WearDecorationIds[i];
						}

						wearIds[GamePropManager.Instance.WearDecorationIds.Length] = 310001;
						GamePropManager.Instance.WearDecorationIds= wearIds;
						GamePropManager.Instance.refrashAnglePreprotyInfos();
				}else if(payPoint == 6)
				{
						AngleInfo.Angle.Diamonds += 100;
						// Raising MapTopInfo.updateInfo after a currency change matches
						// LevelRewardTip and ManualTip.
						MapTopInfo.updateInfo = true;
				}else if(payPoint == 7)
				{
						AngleInfo.Angle.Diamonds += 170;
						MapTopInfo.updateInfo = true;
				}else if(payPoint == 8)
				{
						AngleInfo.Angle.Diamonds += 30;
						MapTopInfo.updateInfo = true;
				}else if(payPoint == 9)
				{
						AngleInfo.Angle.Diamonds += 65;
						MapTopInfo.updateInfo = true;
				}else if(payPoint == 10)
				{
						AngleInfo.Angle.Diamonds += 135;
						MapTopInfo.updateInfo = true;
				}else if(payPoint == 11)
				{
						PlayerPrefs.SetInt("Buy0.1",1);
						AngleInfo.Angle.Diamonds += 5;
						MapTopInfo.updateInfo = true;
				}
		}

		/// <summary>
		/// The angel's skills, base stats and speeds from its NPC row; the hero's stats follow them.
		/// </summary>
		public static void setAngleBase(int npcId)
		{
				// Copies the config row's fields into PlayerPrefs. HurtRatio is reset to 0
				// whatever the row holds, and properties are refreshed afterwards.
				NPCPropertyInfo info = ReadConfigureInfo.ReadNpcInfo(npcId);
				PrefsUtil.SetArrayInt("SkillIds",info.SkillIds);
				PlayerPrefs.SetInt("BaseSidestep",info.Sidestep);
				PlayerPrefs.SetInt("BaseCrit",info.Crit);
				PlayerPrefs.SetInt("Energy",info.Energy);
				PlayerPrefs.SetInt("BaseHealth",info.Health);
				PlayerPrefs.SetInt("BaseProtectLevel",info.ProtectLevel);
				PlayerPrefs.SetInt("BaseAttackLevel",info.AttackLevel);
				PlayerPrefs.SetFloat("AtkTime",info.AtkTime);
				PlayerPrefs.SetFloat("HurtRatio",0);
				PlayerPrefs.SetFloat("WalkSpeed",info.WalkSpeed);

				GamePropManager.Instance.refrashAnglePreprotyInfos();
		}

		public void payFail(string payPointNum)
		{	
				printLog("Unity payFail "+payPointNum);
				payPoint = int.Parse(payPointNum);
				payState = Pay_State.PAY_FAIL;
				// Marks payFailPoint_N as 1, which a later success for N clears.
				PlayerPrefs.SetInt("payFailPoint_"+payPointNum,1);
		}

		public void setVoiceSwitch(string open)
		{	
				printLog("Unity setVoiceSwitch "+open);
				// Only the exact string "true" turns sound on, and any other value turns it off.
				if(open == "true")
				{
						PlayerPrefs.SetInt("OpenSound",1);
				}else{
						PlayerPrefs.SetInt("OpenSound",0);
				}
		}

		public void SetCardType(string type)
		{
		  // int.Parse throws if type is not numeric.
		  PlayerPrefs.SetInt("CardType", int.Parse(type));
		}

		private void initVoiceSet()
		{
				// BgVoice and SoundVoice prefs drive music and effects separately. Each manager is
				// null-checked before use.
				if(PlayerPrefs.GetInt("BgVoice") == 1)
				{
						if(AudioManager.getInstance() != null)
						{
								AudioManager.getInstance().setAllowPlay(true);
								AudioManager.getInstance().Play(SoundInfo.getMusicName(1));
						}
				}else{

						if(AudioManager.getInstance() != null)
						{
								AudioManager.getInstance().setAllowPlay(false);
								AudioManager.getInstance().Stop();
						}
				}
					
				if(PlayerPrefs.GetInt("SoundVoice") == 1)
				{
						if(SoundManager.getInstance() != null)
						{	
								SoundManager.getInstance().setAllowPlay(true);
						}
				}else{
						if(SoundManager.getInstance() != null)
						{
								SoundManager.getInstance().setAllowPlay(false);
								SoundManager.getInstance().Clean();
						}
				}
		}

		public void setProjectInfo(string info)
		{
			  // Expects "name;version". Text without ';' makes index 1 throw.
			  PlayerPrefs.SetString("ProjectName", info.Split(';')[0]);
				PlayerPrefs.SetString("Version", info.Split(';')[1]);
		}
		
		/// <summary>
		/// Off Android, quits directly. On Android, the activity receives the request, and QuitGame
		/// performs the quit when passed "true".
		/// </summary>
		public static void quitRequest()
		{
				if(!payInAndroid)
				{ 
					  // "ddHHmm" stores day, hour and minute only. For example, 14:05 on the 3rd
					  // gives "031405".
					  PlayerPrefs.SetString("QuitTime",System.DateTime.Now.ToString("ddHHmm"));
						Application.Quit();
				}else if(payInAndroid)
				{
						AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
						jo.Call("quitGameRequest");
				}
		}

		public void QuitGame(string quit)
		{
				if(quit == "true")
				{
						PlayerPrefs.SetString("QuitTime",System.DateTime.Now.ToString("ddHHmm"));
						Application.Quit();
				}
		}
		
		/// <summary>
		/// Does nothing outside Android. On Android it forwards the message to the activity's
		/// printLog.
		/// </summary>
		public static void printLog(string msg)
		{
				if(!payInAndroid)
				{ 
						return;
				}else if(payInAndroid)
				{
						AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
						jo.Call("printLog",msg);
				}
		}

		public static void enterLevel(int levelId)
		{ 
				if(!payInAndroid)
				{ 
						return;
				}
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				// Level 12 gives the event pair "_enter_12" and "enter_level12". passLevel and
				// failLevel follow the same pattern.
				jo.Call("markUserCostom","_enter_"+levelId,"enter_level"+levelId);
		}
		
		public static void passLevel(int levelId)
		{	
				if(!payInAndroid)
				{ 
						return;
				}
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("markUserCostom","_pass_"+levelId,"pass_level"+levelId);
		}
		
		public static void failLevel(int levelId)
		{
				if(!payInAndroid)
				{ 
						return;
				}
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("markUserCostom","_fail_"+levelId,"fail_level"+levelId);
		}

		public static void doMoreGame()
		{	
		
				// Unlike the other platform calls, this does not check payInAndroid.
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("doMoreGame");
				
		}
}

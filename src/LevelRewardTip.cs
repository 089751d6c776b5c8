/*
 * Shows a gold reward as sprite digits across six Image slots. Pressing the button adds the gold,
 * shows a result tip, re-enables map touch, lets MapManager deal with its pay tip and destroys the
 * panel. initInfo must run before the button is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRewardTip : MonoBehaviour {

		public Image[] nums;
		public Sprite[] numSprites;
		private int money;
		private MapManager mapManager;

		public void OnButtonClick()
		{
				AngleInfo.Angle.Gold += money;
				mapManager.showResultTip(new string[1]{"获得金币"+money});
				MapTopInfo.updateInfo = true;
				MapManager.canTouch = true;
				mapManager.dealPayTip();
				Destroy(this.gameObject);
		}
		

		public void initInfo(MapManager mapManager, int money)
		{
				this.mapManager = mapManager;
				this.money = money;
				// Digits fill slots from slot 1 rightward, and slot 0 is used only for six-digit
				// amounts. For example, 2500 puts 2, 5, 0, 0 in slots 1 to 4 and hides slots 0 and
				// 5. Amounts under 100 keep leading zeros, so 45 shows 0, 4, 5.
				if(money < 1000)
				{
						nums[1].sprite = numSprites[money/100];
						nums[2].sprite = numSprites[money%100/10];
						nums[3].sprite = numSprites[money%100%10];
						nums[0].gameObject.SetActive(false);
						nums[4].gameObject.SetActive(false);
						nums[5].gameObject.SetActive(false);
				}else if(money <10000)
				{
						nums[1].sprite = numSprites[money/1000];
						nums[2].sprite = numSprites[money%1000/100];
						nums[3].sprite = numSprites[money%1000%100/10];
						nums[4].sprite = numSprites[money%1000%100%10];
						nums[0].gameObject.SetActive(false);
						nums[5].gameObject.SetActive(false);
				}else if(money <100000)
				{
						nums[1].sprite = numSprites[money/10000];
						nums[2].sprite = numSprites[money%10000/1000];
						nums[3].sprite = numSprites[money%10000%1000/100];
						nums[4].sprite = numSprites[money%10000%1000%100/10];
						nums[5].sprite = numSprites[money%10000%1000%100%10];
						nums[0].gameObject.SetActive(false);
				}else if(money < 1000000)
				{
						// Six digits fill every slot. Since slots are only hidden and never
						// re-shown, each panel is initialised once.
						nums[0].sprite = numSprites[money/100000];
						nums[1].sprite = numSprites[money%100000/10000];
						nums[2].sprite = numSprites[money%100000%10000/1000];
						nums[3].sprite = numSprites[money%100000%10000%1000/100];
						nums[4].sprite = numSprites[money%100000%10000%1000%100/10];
						nums[5].sprite = numSprites[money%100000%10000%1000%100%10];
				}
		}
}

/*
 * Tests paying, the shops and the rewards on the map: GamePayImpl's pay and paySuccess, the
 * first-pay offer, the diamond shop, the gem tip, the lottery and the prompts that hand out props.
 * A pay call made here comes back failed and records payFailPoint_N, so the tests reach each grant
 * by calling paySuccess with the point number and stepping frames until the map shows it. Panels
 * that live in the map pool are spawned through MapPrefabPoolManager the way the map does, so a
 * closed panel can come back from the pool with state from its last use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static GamePayImpl Pay { get { return (GamePayImpl)GameManager.getPayInstance(); } }

	static T Spawn<T>(MapManager map, string name) where T : Component
	{
		// The pool must be registered by name before Spawn can hand out an instance.
		Singleton<MapPrefabPoolManager>.Instance.addPool(name);
		Transform t = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn(name);
		t.parent = map.guiLayer.transform;
		return t.GetComponent<T>();
	}

	/// <summary>Steps the seconds and collects every text floated meanwhile (pooled texts are reused).</summary>
	static HashSet<string> Watch(float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		for (float t = 0; t < seconds; t += 1f / 30) { Engine.Step(1f / 30); seen.UnionWith(Floated()); }
		return seen;
	}

	/// <summary>
	/// The float text expected when the prop with this id is granted.
	/// </summary>
	static string Got(int id) { return "获得道具" + ReadConfigureInfo.getPropInfo(id).Name; }

	[Fact]
	public void PayComesBackUnpaidAndTheMapShowsWhatASuccessGrants()
	{
		MapManager map = OpenMap();
		GameObject firstPay = map.buttonManager.firstPayBtn;
		firstPay.SetActive(false);
		Pay.pay(6);
		// The failed pay sets payFailPoint_6 and grants nothing.
		Assert.Equal(Pay_State.PAY_FAIL, GamePayImpl.payState);
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_6"));
		Assert.Equal(0, AngleInfo.Angle.Diamonds);
		Engine.Step(1f / 30);
		Assert.Equal(Pay_State.PAY_END, GamePayImpl.payState);
		Assert.Equal(0, GamePayImpl.payPoint);
		// One frame later the pay state returns to PAY_END, the point to 0, and the hidden
		// first-pay button is shown again.
		Assert.True(firstPay.activeSelf);
		Pay.paySuccess("6");
		Assert.Contains("获得钻石100个", Watch(0.5f));
		Assert.Equal("100", Find<MapTopInfo>().diamondInfo.text);
		// Point 6 grants 100 diamonds, shown in the top bar, and clears its fail flag.
		Assert.Equal(0, PlayerPrefs.GetInt("payFailPoint_6"));
		Pay.paySuccess("3");
		Engine.Step(1f / 30);
		// Point 3 hides the first-pay button for good.
		Assert.False(firstPay.activeSelf);
		Pay.paySuccess("5");
		HashSet<string> seen = Watch(2.5f);
		int[] pack = { 314101, 314201, 314301, 314401, 314501, 314601 };
		// Point 5 floats all six props of its pack and then offers a prompt.
		Assert.All(pack, id => Assert.Contains(Got(id), seen));
		Assert.True(RewardTipManager.RewardOnTip);
		Assert.Equal("守护长剑", Find<RewardPropTip>().name.text);
	}

	[Fact]
	public void EachPayPointGrantsWhatGamePayImplWrites()
	{
		OpenMap();
		// Diamonds granted by point p, indexed by p; points 1 to 5 grant none.
		int[] diamonds = { 0, 0, 0, 0, 0, 0, 100, 170, 30, 65, 135, 5 };
		int attack = AngleInfo.Angle.AttackLevel;
		for (int p = 1; p <= 11; p++) {
			int before = AngleInfo.Angle.Diamonds;
			PlayerPrefs.SetInt("payFailPoint_1", 1);
			PlayerPrefs.SetInt("payFailPoint_2", 1);
			PlayerPrefs.SetInt("payFailPoint_" + p, 1);
			Pay.paySuccess("" + p);
			Assert.Equal(Pay_State.PAY_SUCCESS, GamePayImpl.payState);
			Assert.Equal(p, GamePayImpl.payPoint);
			Assert.Equal(0, PlayerPrefs.GetInt("payFailPoint_" + p));
			// Point 5 clears the flags of points 1 and 2 as well as its own.
			Assert.Equal(p == 1 || p == 5 ? 0 : 1, PlayerPrefs.GetInt("payFailPoint_1"));
			Assert.Equal(p == 2 || p == 5 ? 0 : 1, PlayerPrefs.GetInt("payFailPoint_2"));
			Assert.Equal(diamonds[p], AngleInfo.Angle.Diamonds - before);
			// Gold is 10000 from point 3 onward: point 3 grants it and later points leave it
			// alone.
			Assert.Equal(p >= 3 ? 10000 : 0, AngleInfo.Angle.Gold);
			Assert.Equal(p >= 11 ? 1 : 0, PlayerPrefs.GetInt("Buy0.1"));
			if (p == 1) {
				Assert.Equal(1, PlayerPrefs.GetInt("hasWing"));
				Assert.Equal(new[] { 310001 }, GamePropManager.Instance.WearDecorationIds);
				Assert.Equal(attack + 100, AngleInfo.Angle.AttackLevel);
			} else if (p == 3) {
				Assert.Equal(5, PlayerPrefs.GetInt("GoldLevelTimes"));
				Assert.Equal(1, PlayerPrefs.GetInt("IsGoldLevel"));
				Assert.Equal(1, PlayerPrefs.GetInt("HasBuyGold"));
			} else if (p == 4) {
				NPCPropertyInfo npc = ReadConfigureInfo.ReadNpcInfo(100002);
				Assert.Equal(3, PlayerPrefs.GetInt("AngleResourse"));
				Assert.Equal(npc.SkillIds, PrefsUtil.GetArrayInt("SkillIds"));
				Assert.Equal(npc.Health, PlayerPrefs.GetInt("BaseHealth"));
				// Point 4 switches the resource to 3, takes skills and base health from that
				// config entry, and rebuilds attack from the entry, 40 per rank and the +100 worn
				// since point 1.
				Assert.Equal(npc.AttackLevel + 40 * AngleInfo.Angle.Rank + 100, AngleInfo.Angle.AttackLevel);
			} else if (p == 5) {
				// Point 5 adds a second copy of the prop point 1 put on.
				Assert.Equal(new[] { 310001, 310001 }, GamePropManager.Instance.WearDecorationIds);
			}
		}
	}

	[Fact]
	public void FirstPayOfferShowsSixPropsAsksPointThreeAndCloses()
	{
		MapManager map = OpenMap();
		map.buttonManager.FirstPayClick();
		Assert.False(MapManager.canTouch);
		Engine.Step(1f / 30);
		FirstPayManager offer = Find<FirstPayManager>();
		Assert.Equal(new[] { "equip_1_5", "equip_2_5", "equip_3_5", "gold_icon", "gold_level", "manual_icon" }, offer.icons.Take(6).Select(i => i.sprite.name));
		// The first five entries are quality 5 and the last quality 4.
		Assert.Equal(new[] { 5, 5, 5, 5, 5, 4 }.Select(q => "quality_" + q), offer.qualitys.Take(6).Select(i => i.sprite.name));
		offer.OnIcon5Click();
		Assert.Equal("gold_level", Find<PropGUIView>().icon.sprite.name);
		offer.OnPayClick();
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_3"));
		// The pay for point 3 fails, so the offer stays open.
		Engine.Step(1f / 30);
		Assert.True(offer.gameObject.activeSelf);
		map.buttonManager.firstPayBtn.SetActive(false);
		offer.OnButtonClose();
		Engine.Step(1f / 30);
		Assert.Equal(1, PlayerPrefs.GetInt("showFirstPay"));
		// Closing records showFirstPay, shows the map button again and restores touch.
		Assert.True(map.buttonManager.firstPayBtn.activeSelf);
		Assert.True(MapManager.canTouch);
		Assert.Null(Find<FirstPayManager>());
		map.buttonManager.FirstPayClick();
		Engine.Step(1f / 30);
		Pay.paySuccess("3");
		Engine.Step(1f / 30);
		// A successful point 3 closes the offer.
		Assert.Null(Find<FirstPayManager>());
		Assert.True(MapManager.canTouch);
	}

	[Fact]
	public void DiamondShopListsOffersBuysTheirPointsAndOpensTheOtherShops()
	{
		MapManager map = OpenMap();
		// angelActive is static, so the finally block puts it back for later tests.
		AngelInfoPart.angelActive = true;
		try {
			Find<MapTopInfo>().OnDiamondClick();
			Assert.True(MapTopInfo.onTipState);
			// Opening the shop marks a tip as showing and sets angelState to 2.
			Assert.Equal(2, AngelInfoPart.angelState);
			Engine.Step(1f / 30);
			DiamondsShopView shop = Find<DiamondsShopView>();
			DiamondsShopItem[] items = shop.content.GetComponentsInChildren<DiamondsShopItem>(true);
			Assert.Equal(new[] { "5", "30", "65", "100", "135", "170" }, items.Select(i => i.diamonds.text));
			Assert.Equal(new[] { "0.1元", "3元", "6元", "10元", "12元", "15元" }, items.Select(i => i.price.text));
			// The pay point asked by each offer, matching the diamonds table of the pay-point
			// test: 5 is point 11, 170 is point 7.
			int[] points = { 11, 8, 9, 6, 10, 7 };
			for (int i = 0; i < items.Length; i++) {
				items[i].BtnBuyClick();
				Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_" + points[i]));
			}
			shop.GoldPay();
			BuyGoldTip gold = Find<BuyGoldTip>();
			Assert.Equal("6元", gold.price.text);
			gold.BtnBuyClick();
			Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_3"));
			shop.ManulPay();
			Assert.Equal("2", Find<ManualTip>().dimaonsCount.text);
			Pay.paySuccess("11");
			Engine.Step(1f / 30);
			// Point 11 grants 5 diamonds, shown after a frame.
			Assert.Equal("5", Find<MapTopInfo>().diamondInfo.text);
			DiamondsShopView second = Spawn<DiamondsShopView>(map, "DiamondsShopView");
			second.initInfo(2);
			Engine.Step(1f / 30);
			// Opened with type 2, the shop lists the same offers without the first one.
			Assert.Equal(new[] { "30", "65", "100", "135", "170" }, second.content.GetComponentsInChildren<DiamondsShopItem>(true).Select(i => i.diamonds.text));
			second.CloseButtonClick();
			// Closing the nested shop keeps the tip state; only closing the first restores
			// angelState 1 and clears onTipState.
			Assert.Equal(2, AngelInfoPart.angelState);
			Assert.True(MapTopInfo.onTipState);
			shop.CloseButtonClick();
			Assert.Equal(1, AngelInfoPart.angelState);
			Assert.False(MapTopInfo.onTipState);
			Assert.False(shop.gameObject.activeSelf);
		} finally {
			AngelInfoPart.angelActive = false;
		}
	}

	[Fact]
	public void GemTipSellsOneForTwoOrFiveForTenAndSendsShortBuyersToTheShop()
	{
		MapManager map = OpenMap();
		AngleInfo.Angle.Manual = 3;
		AngleInfo.Angle.Diamonds = 11;
		PlayerPrefs.SetInt("startRevivorManual", 1);
		MapManager.manualPassTime = 130;
		ManualTip tip = Spawn<ManualTip>(map, "ManualTip");
		tip.initInfo(1);
		Assert.True(MapTopInfo.onTipState);
		// manualPassTime 130 leaves 600 - 130 = 470 s, shown as 07:50.
		Assert.Equal("剩余时间 07:50", tip.timer.text);
		Assert.Equal("11", tip.currentDiamons.text);
		// The price is shown in the normal colour when diamonds cover it.
		Assert.Equal(ColorUtil._waite, tip.dimaonsCount.color);
		tip.BtnManual5Click();
		Assert.Equal("10", tip.dimaonsCount.text);
		tip.BtnBuyClick();
		Assert.Equal(8, AngleInfo.Angle.Manual);
		Assert.Equal(1, AngleInfo.Angle.Diamonds);
		// Five gems for 10 diamonds: 3 becomes 8, 11 becomes 1; above five gems the refill stops
		// and the timer goes blank.
		Assert.Equal(0, PlayerPrefs.GetInt("startRevivorManual"));
		Assert.Equal("", tip.timer.text);
		Assert.Equal(ColorUtil._red, tip.dimaonsCount.color);
		Assert.Contains("获得体力5点", Watch(0.4f));
		tip.BtnManual1Click();
		Assert.Equal("2", tip.dimaonsCount.text);
		Assert.Equal(ColorUtil._red, tip.dimaonsCount.color);
		tip.BtnBuyClick();
		Assert.Equal(8, AngleInfo.Angle.Manual);
		// With 1 diamond against a price of 2, buying opens the diamond shop and grants nothing.
		Assert.NotNull(Find<DiamondsShopView>());
		AngleInfo.Angle.Diamonds = 2;
		tip.BtnBuyClick();
		Assert.Equal(9, AngleInfo.Angle.Manual);
		Assert.Equal("0", tip.currentDiamons.text);
		Assert.Contains("获得体力1点", Watch(0.4f));
		foreach (int d in new[] { 9, 10 }) {
			AngleInfo.Angle.Diamonds = d;
			tip.BtnManual5Click();
			// The five-gem price turns red at 9 diamonds and back to normal at 10.
			Assert.Equal(d < 10 ? ColorUtil._red : ColorUtil._waite, tip.dimaonsCount.color);
		}
		tip.BtnCloseClick();
		Assert.False(MapTopInfo.onTipState);
		Assert.False(tip.gameObject.activeSelf);
		// reopened from the pool after the five-gem choice: back to one gem for two diamonds
		Assert.Same(tip, Spawn<ManualTip>(map, "ManualTip"));
		tip.initInfo(2);
		tip.BtnBuyClick();
		Assert.Equal(10, AngleInfo.Angle.Manual);
		// The reopened tip charges 2 for one gem: 9 becomes 10 and 10 diamonds become 8.
		Assert.Equal(8, AngleInfo.Angle.Diamonds);
		// manualPassTime is static, so it is reset for later tests.
		MapManager.manualPassTime = 0;
	}

	[Fact]
	public void GemTipCountdownShowsTheLastFullMinute()
	{
		MapManager map = OpenMap();
		AngleInfo.Angle.Manual = 4;
		PlayerPrefs.SetInt("startRevivorManual", 1);
		MapManager.manualPassTime = 540;
		ManualTip tip = Spawn<ManualTip>(map, "ManualTip");
		tip.initInfo(2);
		// 540 s passed leaves exactly 60 s, shown as 01:00.
		Assert.Equal("剩余时间 01:00", tip.timer.text);
		MapManager.manualPassTime = 541;
		Engine.Run(1.1f);
		// The tip's timer follows manualPassTime each frame: 541 reads 00:59.
		Assert.Equal("剩余时间 00:59", tip.timer.text);
		MapManager.manualPassTime = 0;
	}

	[Fact]
	public void LotteryDrawsFivePropsStoresTheWorseAndOffersTheBetter()
	{
		MapManager map = OpenMap();
		map.buttonManager.QiFuClick();
		Engine.Run(0.2f);
		Lotterydiamond lottery = Find<Lotterydiamond>();
		Assert.Equal(Enumerable.Range(1, 6).Select(i => "equip_" + i), lottery.showProplayer.GetComponentsInChildren<LotteryItem>(true).Select(i => i.icon.sprite.name));
		// A gold draw costs 20000; opening the lottery records FirstOpenLottery and shows the
		// guide arrow.
		Assert.Equal("20000", lottery.goldNum.text);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstOpenLottery"));
		Assert.NotNull(Named("guide_arrow(Clone)"));
		AngleInfo.Angle.Gold = 19999;
		lottery.goldLotteryClick();
		// One short of the price: nothing is spent and the gold shop opens.
		Assert.Equal(19999, AngleInfo.Angle.Gold);
		Find<BuyGoldTip>().BtnCloseClick();
		AngleInfo.Angle.Gold = 20000;
		// With all six slots filled by these props, every drawn prop counts as worse.
		GamePropManager.Instance.WearDecorationIds = new[] { 316101, 316201, 316301, 316401, 316501, 316601 };
		lottery.goldLotteryClick();
		lottery.BtnCloseClick();
		// The draw plays on after the lottery is closed, so frames are watched for 4.5 s.
		HashSet<string> seen = Watch(4.5f);
		Assert.Equal(0, AngleInfo.Angle.Gold);
		Assert.Equal(2, PlayerPrefs.GetInt("FirstOpenLottery"));
		Assert.Null(Named("guide_arrow(Clone)"));
		int[] stored = GamePropManager.Instance.BackpackIds;
		Assert.Equal(5, stored.Length);
		Assert.All(stored, id => Assert.Contains(Got(id), seen));
		// All five draws go to the backpack, all within this id range, and no prompt is offered.
		Assert.All(stored, id => Assert.InRange(id, 312101, 314601));
		Assert.False(RewardTipManager.RewardOnTip);
		Assert.Equal("20000", lottery.againNum.text);
		lottery.BtnBackClick();
		Assert.Equal(Vector3.zero, lottery.showLotteryPart.transform.localScale);
		AngleInfo.Angle.Diamonds = 50;
		GamePropManager.Instance.WearDecorationIds = new int[0];
		// the last of a diamond draw's five comes from the first group of the special table that hits: a wing
		DropPropInfo special = ReadConfigureInfo.ReadDropInfo(ReadConfigureInfo.ReadLotteryInfo(10, 2).SpcailId);
		List<DropPropItem[]> groups = special.MutexPorps;
		// Every group now sums to 10000, so the first group always hits.
		special.MutexPorps = new List<DropPropItem[]> { new[] { new DropPropItem { Id = 310001, DropProbability = 10000 } }, new[] { new DropPropItem { Id = 312101, DropProbability = 10000 } } };
		try {
			lottery.diamondLotteryClick();
			seen = Watch(4.5f);
		} finally {
			special.MutexPorps = groups;
		}
		Assert.Contains(Got(310001), seen);
		Assert.Equal(0, AngleInfo.Angle.Diamonds);
		Assert.Equal("50", lottery.againNum.text);
		// Four props go to the backpack and the fifth is offered, since no prop is worn.
		Assert.Equal(5, GamePropManager.Instance.BackpackIds.Length);
		Assert.True(RewardTipManager.RewardOnTip);
		Assert.Contains("获得道具" + Find<RewardPropTip>().name.text, seen);
		lottery.lotteryAnginTenClick();
		// With no diamonds left, the ten-draw button opens the diamond shop.
		Assert.NotNull(Find<DiamondsShopView>());
		lottery.BtnBackClick();
		lottery.BtnCloseClick();
		Assert.False(lottery.gameObject.activeSelf);
		Assert.True(MapManager.canTouch);
	}

	[Fact]
	public void RewardPromptsSwapAddOrStoreEachBetterProp()
	{
		MapManager map = OpenMap();
		GamePropManager.Instance.WearDecorationIds = new[] { 314101, 313201 };
		GamePropManager.Instance.setSuit();
		GamePropManager.Instance.refrashAnglePreprotyInfos();
		RewardTipManager tip = Spawn<RewardTipManager>(map, "RewardTipManager");
		// Three props against the worn 314101 and 313201: the first outranks a worn prop, the
		// second fills an empty slot, the third is worse.
		tip.initInfo(new[] { 315101, 314301, 312201 }.Select(ReadConfigureInfo.getPropInfo).ToArray());
		Assert.True(RewardTipManager.RewardOnTip);
		RewardPropTip prop = tip.rewardPropTip;
		Assert.Equal("圣光长剑", prop.name.text);
		Assert.Equal(ColorUtil.getQualityColor(5), prop.name.color);
		Assert.Equal("li_ji_zhuang_bei", prop.btn_desc.sprite.name);
		prop.OnButtonClick();
		HashSet<string> seen = Watch(1);
		Assert.Equal(new[] { 315101, 313201 }, GamePropManager.Instance.WearDecorationIds);
		// The swapped-out 314101 moves to the backpack, and the floats show the stat gain and the
		// activated suit piece.
		Assert.Equal(new[] { 314101 }, GamePropManager.Instance.BackpackIds);
		Assert.Contains("攻击增加20", seen);
		Assert.Contains("激活圣光套装1件属性", seen);
		Assert.Equal("守护铠甲", prop.name.text);
		prop.OnButtonClick();
		seen = Watch(1);
		// The second prop is added as a new worn piece.
		Assert.Equal(new[] { 315101, 313201, 314301 }, GamePropManager.Instance.WearDecorationIds);
		Assert.Contains("血量增加600", seen);
		Assert.Equal("普通头冠", prop.name.text);
		// For a worse prop the button changes to the accept sprite, and accepting stores it.
		Assert.Equal("li_ji_jie_shou", prop.btn_desc.sprite.name);
		prop.OnButtonClick();
		Engine.Run(0.2f);
		Assert.Equal(new[] { 314101, 312201 }, GamePropManager.Instance.BackpackIds);
		Assert.Equal(3, GamePropManager.Instance.WearDecorationIds.Length);
		Assert.False(RewardTipManager.RewardOnTip);
		// After the last prompt the manager clears RewardOnTip and goes back to the pool.
		Assert.False(tip.gameObject.activeSelf);
	}

	[Fact]
	public void MapPackOffersOnlyThePropsItDidNotStore()
	{
		OpenMap();
		GamePropManager.Instance.WearDecorationIds = new[] { 315101, 315201, 315301 };
		// Point 2 grants a pack; the three ids already worn are stored, and the others are offered
		// one by one.
		Pay.paySuccess("2");
		Engine.Run(2.5f);
		List<string> offered = new List<string>();
		RewardPropTip prop;
		// The cap of six stops the loop if the prompts never end.
		while ((prop = Find<RewardPropTip>()) != null && offered.Count < 6) {
			offered.Add(prop.name.text);
			prop.OnButtonClick();
			Engine.Run(2);
		}
		Assert.Equal(new[] { "守护护腕", "守护战靴", "守护项链" }, offered);
		Assert.Equal(new[] { 314101, 314201, 314301 }, GamePropManager.Instance.BackpackIds);
	}
}

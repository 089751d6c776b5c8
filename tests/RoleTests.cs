/*
 * Checks the role screen and the prop bookkeeping behind it: opening the role view from the map,
 * the backpack grid's layout and paging, wearing, selling and bulk selling, rank upgrades, and
 * skill and reward prompts. It also checks the GamePropManager, PrefsUtil and ReadConfigureInfo
 * helpers. The UI tests seed the worn and backpack ids before the view opens and locate grid cells
 * by where the layout places them. They then check both what cells show and the id arrays
 * GamePropManager keeps. The later tests call the managers directly with no map and check the
 * stats, suits and config data they produce.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoleTests : GameTest
{
	static GamePropManager Props { get { return GamePropManager.Instance; } }

	/// <summary>The map on an existing save with these worn props and backpack units.</summary>
	static MapManager Map(int[] worn, params int[] backpack)
	{
		// The ids are written after the map has loaded; views opened later read them. The backpack
		// holds one entry per unit, so a repeated id forms one stacked cell.
		MapManager map = OpenMap(10);
		Props.WearDecorationIds = worn;
		PrefsUtil.SetArrayInt("BackpackIds", backpack);
		return map;
	}

	static T Tip<T>(MapManager map, string prefab) where T : Component
	{
		// The prefab is instantiated directly rather than spawned from the pool, and parented
		// under the GUI layer like the map's own tips.
		GameObject tip = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefab/MapPool/" + prefab), Vector3.zero, Quaternion.identity);
		tip.transform.parent = map.guiLayer.transform;
		return tip.GetComponent<T>();
	}

	static GameObject[] Cells(RoleView view)
	{
		Transform content = view.gridViewScript.viewContent.transform;
		// Only active children count, since the grid hides cells away from the pages near the
		// scroll position.
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject).Where(o => o.activeSelf).ToArray();
	}

	/// <summary>Cell i of the grid, found where the layout puts it: 4 a row, 96 by 92 apart.</summary>
	static BackpackItem Item(RoleView view, int i)
	{
		// Cell 5 sits at x = -146 + 96 = -50, y = -44 - 92 = -136; Single throws unless exactly
		// one visible cell is there.
		Vector3 at = new Vector3(-146 + i % 4 * 96, -44 - i / 4 * 92, 0);
		return Cells(view).Single(o => o.transform.localPosition == at).GetComponent<BackpackItem>();
	}

	[Fact]
	public void RoleViewLaysOutTheBackpackAndWearsOrSellsTheClickedProp()
	{
		// Seven units but 360001 three times, so five cells hold items.
		MapManager map = Map(new[] { 312101 }, 312101, 313101, 360001, 360001, 360001, 314201, 312601);
		AngleInfo.Angle.Gold = 50;
		Find<MapAngelManager>().angelIconClick();
		Engine.Step(1f / 30);
		RoleView view = Find<RoleView>();
		GridViewManager grid = view.gridViewScript;
		Assert.False(MapManager.canTouch);
		// The grid keeps at least 20 cells, and its height covers only the filled rows: (5 + 3) /
		// 4 = 2 rows of 92 = 184.
		Assert.Equal(20, Cells(view).Length);
		Assert.Equal(5, FindAll<BackpackItem>().Length);
		Assert.Equal(184f, grid.viewContent.GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal("50", grid.moneyInfo.text);
		Assert.Equal(AngleInfo.Angle.Effective + "", view.angleInfoScript.fightInfo.text);
		// Only cell 1 is marked as better than what is worn.
		Assert.Equal(new[] { false, true, false, false, false }, Enumerable.Range(0, 5).Select(i => Item(view, i).canUp.activeSelf));
		BackpackItem sword = Item(view, 1);
		sword.getClick();
		Assert.Equal("quality_3", Find<PropGUIView>().quality.sprite.name);
		view.OnWearClick();
		Assert.Equal(new[] { 313101 }, Props.WearDecorationIds);
		// Wearing swaps out the worn 312101, which goes to the end of the backpack, and the prop
		// view closes.
		Assert.Equal(new[] { 312101, 360001, 360001, 360001, 314201, 312601, 312101 }, Props.BackpackIds);
		Assert.Equal("quality_2", sword.quality_light.sprite.name);
		Assert.Equal("160", view.angleInfoScript.attackInfo.text);
		Assert.Null(Find<PropGUIView>());
		BackpackItem helmet = Item(view, 3);
		helmet.getClick();
		view.OnWearClick();
		// The helmet fills an empty slot, so it is added to the worn list; its cell is left blank
		// instead of the other cells shifting.
		Assert.Equal(new[] { 313101, 314201 }, Props.WearDecorationIds);
		Assert.False(helmet.btn.enabled);
		Assert.False(helmet.icon.gameObject.activeSelf);
		Item(view, 4).getClick();
		view.OnSellClick();
		// Selling the prop in cell 4 pays 100: 50 becomes 150, while the money label updates only
		// on the next frame.
		Assert.Equal(150, AngleInfo.Angle.Gold);
		Assert.DoesNotContain(312601, Props.BackpackIds);
		Assert.False(Item(view, 4).btn.enabled);
		Assert.Contains("获得金币100", Floated());
		Engine.Step(1f / 30);
		Assert.Equal("150", grid.moneyInfo.text);
		grid.closeBtnClick();
		Assert.Null(Find<RoleView>());
		Assert.True(MapManager.canTouch);
		// Closing restores map touch, and the risen fight value shows its tip.
		Assert.NotNull(Find<FightUpTip>());
	}

	[Fact]
	public void GridPadsToWholeRowsOfAtLeastTwentyAndShowsOnlyNearPages()
	{
		Map(new int[0]);
		Find<FunctionButtonManager>().RoleClick();
		Engine.Step(1f / 30);
		RoleView view = Find<RoleView>();
		// Each pair is units given and cells expected: 9 pads to 20 and 22 to 24 (six full rows),
		// while the height stays (units + 3) / 4 rows, e.g. 9 gives 3 × 92 = 276.
		foreach (int[] c in new[] { new[] { 9, 20 }, new[] { 20, 20 }, new[] { 22, 24 }, new[] { 40, 40 } }) {
			PrefsUtil.SetArrayInt("BackpackIds", Enumerable.Repeat(312101, c[0]).ToArray());
			view.initGridData();
			Engine.Run(0.5f);
			Assert.Equal(c[1], Cells(view).Length);
			Assert.Equal((c[0] + 3) / 4 * 92f, view.gridViewScript.viewContent.GetComponent<RectTransform>().sizeDelta.y);
		}
		view.gridViewScript.viewContent.transform.localPosition = new Vector3(0, 463 * 3, 0);
		view.gridViewScript.moveListener();
		// Scrolled three pages down, only 10 of the 40 cells stay active; back at the top all 40
		// are shown.
		Assert.Equal(10, Cells(view).Length);
		view.gridViewScript.viewContent.transform.localPosition = Vector3.zero;
		view.gridViewScript.moveListener();
		Assert.Equal(40, Cells(view).Length);
	}

	[Fact]
	public void StackShowsItsUnitCountAndSellsOneUnitAtATime()
	{
		Map(new int[0], 360001, 360001, 360001);
		Find<MapAngelManager>().angelIconClick();
		Engine.Step(1f / 30);
		RoleView view = Find<RoleView>();
		BackpackItem stack = Item(view, 0);
		Assert.Equal("3", stack.count.text);
		stack.getClick();
		view.OnSellClick();
		// Selling from a stack removes one unit; the cell stays clickable and its count drops from
		// 3 to 2.
		Assert.Equal(new[] { 360001, 360001 }, Props.BackpackIds);
		Assert.Equal("2", stack.count.text);
		Assert.True(stack.btn.enabled);
	}

	[Fact]
	public void RoleTipOpensTheRoleViewWithThePropGuideOnTheFirstProp()
	{
		MapManager map = Map(new int[0], 313101, 312101);
		RoleTip tip = Tip<RoleTip>(map, "RoleTip");
		tip.initInfo(map, 1);
		Assert.Equal("大侠,多余的装备会自动放进背包哦!", tip.tipText.text);
		tip.OnButtonClick();
		Engine.Step(1f / 30);
		PropLookGuide guide = Find<PropLookGuide>();
		Assert.Equal("quality_3", guide.quality.sprite.name);
		// This path does not set guideProp; only the map's tip sequence does.
		Assert.False(PlayerPrefs.HasKey("guideProp"));
		// angelState is 2 while the guide covers the view and returns to 1 once its item is
		// clicked.
		Assert.Equal(2, AngelInfoPart.angelState);
		guide.onItemClick();
		Assert.Equal(1, AngelInfoPart.angelState);
		Assert.Equal("quality_3", Find<PropGUIView>().quality.sprite.name);
		Engine.Step(1f / 30);
		Assert.Null(Find<PropLookGuide>());
		Assert.Null(Find<RoleTip>());
	}

	[Fact]
	public void SellByQualityStartsWithWhiteAndGreenAndSellsTheTicked()
	{
		Map(new int[0], 312101, 312201, 313101, 314101, 360001);
		AngleInfo.Angle.Gold = 10;
		Find<MapAngelManager>().angelIconClick();
		Engine.Step(1f / 30);
		Find<RoleView>().gridViewScript.OnSaleAllClick();
		PropSaleTip sale = Find<PropSaleTip>();
		// The panel opens with the first two choices ticked, worth 500 here, next to the current
		// gold of 10.
		Assert.Equal("500", sale.moneyInfo.text);
		Assert.Equal("10", sale.totleMoney.text);
		Assert.True(sale.choice_btns[0].activeSelf && sale.choice_btns[1].activeSelf);
		sale.OnCheck_3Click();
		// Ticking check 3 adds 800, and unticking choice 1 takes 200 back, leaving 1100.
		Assert.Equal("1300", sale.moneyInfo.text);
		sale.OnChoice_1Click();
		Assert.Equal("1100", sale.moneyInfo.text);
		Assert.False(sale.choice_btns[0].activeSelf);
		sale.OnConfirmBtnClick();
		Assert.Equal(1110, AngleInfo.Angle.Gold);
		Assert.Equal("1110", sale.totleMoney.text);
		Assert.Equal("0", sale.moneyInfo.text);
		// Confirm sells what is ticked: gold goes from 10 to 1110, the sell total resets to 0 and
		// every choice is unticked.
		Assert.Equal(new[] { 312101, 312201, 360001 }, Props.BackpackIds);
		Assert.Contains("获得金币1100", Floated());
		Assert.All(sale.choice_btns, b => Assert.False(b.activeSelf));
		Engine.Step(1f / 30);
		// The grid drops the sold cells one frame later.
		Assert.Equal(3, FindAll<BackpackItem>().Length);
	}

	[Fact]
	public void EachQualityToggleAddsAndTakesBackItsOwnSellValue()
	{
		Map(new int[0], 312101, 313101, 314101, 315101, 316101, 360001, 325001);
		Find<MapAngelManager>().angelIconClick();
		Find<RoleView>().gridViewScript.OnSaleAllClick();
		PropSaleTip s = Find<PropSaleTip>();
		Assert.Equal("400", s.moneyInfo.text);
		System.Action[] taps = { s.OnCheck_3Click, s.OnCheck_4Click, s.OnCheck_5Click, s.OnChoice_1Click, s.OnChoice_2Click, s.OnChoice_3Click, s.OnChoice_4Click, s.OnChoice_5Click };
		// Each toggle moves the total by its own value: +800, +2000, +5000, then -100, -300, -800,
		// -2000, -5000 down to 0.
		int[] totals = { 1200, 3200, 8200, 8100, 7800, 7000, 5000, 0 };
		for (int i = 0; i < taps.Length; i++) {
			taps[i]();
			Assert.Equal(totals[i] + "", s.moneyInfo.text);
		}
	}

	[Fact]
	public void ReopenedSalePanelTicksOnlyWhiteAndGreen()
	{
		Map(new int[0], 312101, 313101, 315101);
		Find<MapAngelManager>().angelIconClick();
		GridViewManager grid = Find<RoleView>().gridViewScript;
		grid.OnSaleAllClick();
		PropSaleTip s = Find<PropSaleTip>();
		s.OnCheck_4Click();
		s.OnCancelBtnClick();
		grid.OnSaleAllClick();
		s = Find<PropSaleTip>();
		// A cancelled change is not kept: reopening ticks only the first two choices again, worth
		// 400.
		Assert.Equal(new[] { true, true, false, false, false }, s.choice_btns.Take(5).Select(b => b.activeSelf));
		Assert.Equal("400", s.moneyInfo.text);
	}

	[Fact]
	public void RoleUpGuideRaisesTheRankForItsCostOrOffersGold()
	{
		MapManager map = Map(new int[0]);
		AngleInfo.Angle.Rank = 1;
		AngleInfo.Angle.Gold = 1000;
		Props.refrashAnglePreprotyInfos();
		RoleTip tip = Tip<RoleTip>(map, "RoleTip");
		tip.initInfo(map, 0);
		Assert.Equal("大侠,角色是时候提升战力了!", tip.tipText.text);
		tip.OnButtonClick();
		Find<RoleUpClickGuide>().OnButtonClick();
		RoleUpTip up = Find<RoleUpTip>();
		// Rank 1 costs 1000 and adds 20 attack, 20 defence and 240 health, the same numbers the
		// floats show.
		Assert.Equal(new[] { "1000", "1000", "20", "20", "240" }, new[] { up.needGold.text, up.currentGold.text, up.addAttack.text, up.addProtect.text, up.addHealth.text });
		Assert.Equal(2, AngelInfoPart.angelState);
		Find<RoleUpTipClick>().OnButtonClick();
		Assert.Equal(2, AngleInfo.Angle.Rank);
		Assert.Equal(0, AngleInfo.Angle.Gold);
		// The upgrade spends all 1000 gold, raises rank to 2, and the next cost of 1500 turns red
		// because gold is 0.
		Assert.Equal(new[] { 140, 90, 1480 }, new[] { AngleInfo.Angle.AttackLevel, AngleInfo.Angle.ProtectLevel, AngleInfo.Angle.Health });
		Assert.Equal("2", Find<RoleView>().angleInfoScript.rankInfo.text);
		Assert.Equal("1500", up.needGold.text);
		Assert.Equal(ColorUtil._red, up.needGold.color);
		List<string> seen = new List<string>();
		for (int i = 0; i < 30; i++) {
			Engine.Step(0.1f);
			seen.AddRange(Floated());
		}
		// The floats come one after another over three seconds, so the loop gathers them frame by
		// frame.
		Assert.Equal(new[] { "攻击+20", "血量+240", "防御+20" }, seen.Distinct());
		up.OnUpBtnClick();
		// Short of gold, the button opens the gold shop and leaves the rank unchanged.
		Assert.NotNull(Find<BuyGoldTip>());
		Assert.Equal(2, AngleInfo.Angle.Rank);
		up.OnCLoseBtnClick();
		Assert.Equal(1, AngelInfoPart.angelState);
		Assert.Null(Find<RoleUpTip>());
		RoleView view = Find<RoleView>();
		AngleInfo.Angle.Gold = 1500;
		view.OnRoleUpClick();
		up = Find<RoleUpTip>();
		// Opened from the view rather than the guide, no click guide is shown.
		Assert.Null(Find<RoleUpTipClick>());
		up.OnUpBtnClick();
		Assert.Equal(3, AngleInfo.Angle.Rank);
		up.OnCLoseBtnClick();
		view.closeView();
		Engine.Step(0.1f);
		MapAngelManager angel = Find<MapAngelManager>();
		// The map's level digits redraw after the view closes, with digit image 1 showing 3.
		Assert.Equal(angel.levelNumSprites[3], angel.angleLevels[1].sprite);
	}

	[Fact]
	public void SkillTipListsTheSkillsAndSkillRewardLeadsToThePropPrompts()
	{
		MapManager map = OpenMap(10);
		PrefsUtil.SetArrayInt("SkillIds", new[] { 200011, 200013 });
		PlayerPrefs.SetInt("ShowSkillNew", 1);
		OpenFunctionTip tip = Tip<OpenFunctionTip>(map, "OpenFunctoinTip");
		tip.initInfo(3, map);
		// Tip type 3 shows the icon of the skill numbered 3.
		Assert.Equal("skill3", tip.btnIcon.sprite.name);
		tip.OnButtonClick();
		Assert.Equal(0, PlayerPrefs.GetInt("ShowSkillNew"));
		SkillViewManager skills = Find<SkillViewManager>();
		// Only the owned skills' rows are active, in the order of SkillIds.
		Assert.Equal(new[] { "圣光斩", "审判之剑" }, skills.skillNames.Where(n => n.gameObject.activeSelf).Select(n => n.text));
		Assert.Equal(new[] { "skill1", "skill3" }, skills.skillIcons.Where(n => n.gameObject.activeSelf).Select(n => n.sprite.name));
		skills.OnCloseClick();
		Assert.True(MapManager.canTouch);
		WinTip win = new GameObject("WinTip").AddComponent<WinTip>();
		win.rewardProps = new[] { ReadConfigureInfo.getPropInfo(315101) };
		RewardSkillTip reward = new GameObject("RewardSkillTip").AddComponent<RewardSkillTip>();
		reward.initInfo(win, ReadConfigureInfo.ReadSkillInfo(200012));
		Assert.Equal("神圣护盾", reward.name.text);
		Assert.Equal("skill2", reward.icon.sprite.name);
		reward.OnButtonClick();
		// Accepting the skill reward goes on to the prop prompts for the win's reward props.
		Assert.Equal("圣光长剑", Find<RewardPropTip>().name.text);
		Engine.Step(1f / 30);
		Assert.Null(Find<RewardSkillTip>());
	}

	[Fact]
	public void StatsComeFromBaseRankGrowthAndWornProps()
	{
		foreach (string k in new[] { "BaseAttackLevel", "BaseProtectLevel", "BaseHealth", "BaseCrit", "BaseSidestep" })
			PlayerPrefs.SetInt(k, k == "BaseHealth" ? 1000 : 10);
		AngleInfo.Angle.Rank = 3;
		Props.WearDecorationIds = new[] { 316601, 314401, 312201 };
		foreach (int[] c in new[] { new[] { 1, 20, 240 }, new[] { 3, 40, 480 } }) {
			PlayerPrefs.SetInt("AngleResourse", c[0]);
			Props.refrashAnglePreprotyInfos();
			// Rank 3 with growth 20/240 (resource 1): attack 10 + 60 + 50 = 120, defence 10 + 60 +
			// 15 = 85, health 1000 + 720 + 500 = 2220. Crit is 16, sidestep unchanged.
			Assert.Equal(new[] { 10 + 3 * c[1] + 50, 10 + 3 * c[1] + 15, 1000 + 3 * c[2] + 500, 16, 10 },
				new[] { AngleInfo.Angle.AttackLevel, AngleInfo.Angle.ProtectLevel, AngleInfo.Angle.Health, AngleInfo.Angle.Crit, AngleInfo.Angle.Sidestep });
		}
		int geared = AngleInfo.Angle.Effective;
		Props.WearDecorationIds = new int[0];
		Props.refrashAnglePreprotyInfos();
		// With no props and resource 3: attack and defence 10 + 3 × 40 = 130, health 1000 + 3 ×
		// 480 = 2440, crit back to 10.
		Assert.Equal(new[] { 130, 130, 2440, 10 }, new[] { AngleInfo.Angle.AttackLevel, AngleInfo.Angle.ProtectLevel, AngleInfo.Angle.Health, AngleInfo.Angle.Crit });
		Assert.True(AngleInfo.Angle.Effective < geared);
	}

	[Fact]
	public void BackpackAddsAndRemovesUnitByUnit()
	{
		PropInfo water = ReadConfigureInfo.getPropInfo(360001);
		Assert.Empty(Props.BackpackIds);
		// Adding three units appends three entries, in the order added.
		Props.addBackPackId(water, 3);
		Props.addBackPackId(ReadConfigureInfo.getPropInfo(312101), 1);
		Assert.Equal(new[] { 360001, 360001, 360001, 312101 }, Props.BackpackIds);
		// Removing two units leaves one entry of 360001 and keeps the other ids in place.
		Props.MinusBackPackId(water, 2);
		Assert.Equal(new[] { 360001, 312101 }, Props.BackpackIds);
	}

	[Fact]
	public void SuitCountsFollowTheWornSetPieces()
	{
		Props.WearDecorationIds = new[] { 314101, 315101, 314201, 312101, 314301 };
		Props.setSuit();
		// Four of the five worn ids belong to suits 1 and 2 with 3 and 1 pieces; 312101 counts
		// toward neither.
		Assert.Equal(new[] { 1, 2 }, PrefsUtil.GetArrayInt("WearSuitIds"));
		Assert.Equal(new[] { 3, 1 }, PrefsUtil.GetArrayInt("WearSuitCounts"));
		Props.WearDecorationIds = new[] { 312101 };
		Props.setSuit();
		// Wearing only 312101 leaves both stored arrays empty.
		Assert.Empty(PrefsUtil.GetArrayInt("WearSuitIds"));
		Assert.Empty(PrefsUtil.GetArrayInt("WearSuitCounts"));
	}

	[Fact]
	public void ArrayPrefsKeepTheirValuesAndAMissingKeyIsEmpty()
	{
		Assert.Empty(PrefsUtil.GetArrayInt("Nothing"));
		PrefsUtil.SetArrayInt("A", new[] { 5, -2, 310001 });
		Assert.Equal(new[] { 5, -2, 310001 }, PrefsUtil.GetArrayInt("A"));
		PrefsUtil.SetArrayInt("A", new int[0]);
		// Storing an empty array reads back empty, the same as a key never set.
		Assert.Empty(PrefsUtil.GetArrayInt("A"));
	}

	[Fact]
	public void EveryLevelNamesLoadableDataAndEveryDrawFillsFiveSlots()
	{
		for (int l = 1; l <= 200; l++) {
			LevelInfo level = ReadConfigureInfo.ReadLevelInfo(l);
			Assert.Equal(l, level.Id);
			Assert.NotNull(ReadConfigureInfo.ReadTaskInfo(level.TaskId));
			// Every monster and the boss, when BossId is positive, must name a skeleton that
			// loads.
			foreach (int npc in level.MonsterIds.Concat(level.BossId > 0 ? new[] { level.BossId } : new int[0]))
				Assert.NotNull(Resources.Load<TextAsset>("RoleAnimations/" + ReadConfigureInfo.ReadNpcInfo(npc).ResPath + "/skeleton"));
			for (int type = 1; type <= 2; type++) {
				LotteryInfo lottery = ReadConfigureInfo.ReadLotteryInfo(l, type);
				Assert.All(lottery.ShowIds, id => Assert.NotNull(ReadConfigureInfo.getPropInfo(id)));
				// Type 1 draws from DropId only; type 2 also uses SpcailId.
				foreach (int drop in type == 1 ? new[] { lottery.DropId } : new[] { lottery.DropId, lottery.SpcailId }) {
					List<DropPropItem[]> groups = ReadConfigureInfo.ReadDropInfo(drop).MutexPorps;
					Assert.All(groups.SelectMany(g => g), e => Assert.NotNull(ReadConfigureInfo.getPropInfo(e.Id)));
					// a roll of 0..9999 must hit in some group before the search stops
					Assert.Contains(groups.TakeWhile(g => g.Sum(e => e.DropProbability) > 0), g => g.Sum(e => e.DropProbability) >= 10000);
				}
			}
		}
	}
}

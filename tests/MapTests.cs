/*
 * Drives the level map the way a player would, on top of the GameTest base. Each test opens the
 * map on a fresh save, then taps level buttons, injects touches, edits PlayerPrefs and static
 * flags, and steps frames. It then checks what the map's panels show and store. Most helpers only
 * write the state the map reads on its next frame and end with a single step, so a test's asserts
 * must come after that step. Several flags (canTouch, onTipState, updateManul, startMove) are
 * statics shared by the map and its tips, so a test can observe a panel's effect on the map
 * through them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>
	/// One frame at 30 frames per second, the step size used wherever a single frame is enough.
	/// </summary>
	const float F = 1f / 30;

	static MapManager Map(int level = 10)
	{
		// With the default open level 10, level 11 is locked and levels 1 to 10 can be tapped.
		return OpenMap(level);
	}

	// Back on the live map from a scene, as the result screen would send it.
	static void Back(string scene)
	{
		// LastScene picks what the map does on re-entry: "WinScene" slides the levels back and
		// "FailScene" handles action_type. startMove makes the map act on it again without a
		// reload, and 0.1 s gives it frames to start.
		PlayerPrefs.SetString("LastScene", scene);
		MapManager.startMove = true;
		Engine.Run(0.1f);
	}

	static void Tap(int level)
	{
		// Named only finds active objects, so tapping a level that is hidden or not loaded on the
		// current page throws instead of clicking nothing.
		Input.Click(Named("level_" + level).transform.Find("click").position);
		Engine.Step(F);
	}

	static void Drag(float dx, int frames = 1, TouchPhase phase = TouchPhase.Moved)
	{
		for (int i = 0; i < frames; i++) {
			// Each frame feeds one horizontal delta of dx; passing TouchPhase.Ended makes the last
			// frame a release, which starts the fling.
			Input.AddTouch(new Touch { phase = phase, deltaPosition = new Vector2(dx, 0), deltaTime = F });
			Engine.Step(F);
		}
	}

	static void Refill(int manual, int secondsAgo)
	{
		AngleInfo.Angle.Manual = manual;
		PlayerPrefs.SetInt("startRevivorManual", 1);
		// The start time is written in the same "ddHHmmss" form the map parses, secondsAgo in the
		// past, and updateManul makes the map recompute gems and timer on the next frame. For
		// example, Refill(3, 610) credits one gem for the first 600 s.
		PlayerPrefs.SetString("ReviveManulTime", DateTime.Now.AddSeconds(-secondsAgo).ToString("ddHHmmss"));
		MapManager.updateManul = true;
		Engine.Step(F);
	}

	// The countdown for s seconds left, or one less if the clock ticked.
	static string[] Left(int s)
	{
		// Left(475) gives "剩余时间 07:55" and "07:54" (475 / 60 = 7, 475 % 60 = 55); asserts use
		// Contains so a clock tick between set-up and read passes.
		return new[] { s, s - 1 }.Select(t => "剩余时间 " + (t / 60).ToString("00") + ":" + (t % 60).ToString("00")).ToArray();
	}

	// The digits the shown images draw.
	static string Shown(Image[] images, Sprite[] sprites)
	{
		// Maps each active image's sprite to its index in the digit sprite array; images whose
		// sprite is not a digit yield -1 and are dropped, so only drawn digits are joined in array
		// order.
		return string.Concat(images.Where(i => i.gameObject.activeSelf).Select(i => Array.IndexOf(sprites, i.sprite)).Where(d => d >= 0));
	}

	static void Fight(int attack)
	{
		AngleInfo.Angle.AttackLevel = attack;
		// Zeroing the other stats leaves Effective driven by attack alone. The panel test shows it
		// as twice the attack: 49999 reads 99998 and 2410 reads 4820.
		AngleInfo.Angle.ProtectLevel = AngleInfo.Angle.Health = AngleInfo.Angle.Crit = AngleInfo.Angle.Sidestep = 0;
	}

	[Fact]
	public void DragMovesTheLevelsFlingsStopsAtTheEndsAndLoadsTheEarlierPage()
	{
		Map(30);
		LevelLayerManager levels = Find<LevelLayerManager>();
		Transform layer = levels.transform;
		// A one-unit drag leaves the layer at 0, while twenty units per frame moves it.
		Drag(1);
		Assert.Equal(0, layer.position.x, 3);
		Drag(20, 2);
		// Two frames of 20 move 1.2, so 0.6 per frame; the same rate gives the +3 after five
		// frames at the end.
		Assert.Equal(1.2f, layer.position.x, 3);
		Drag(20, 1, TouchPhase.Ended);
		float x0 = layer.position.x;
		Engine.Step(F);
		float x1 = layer.position.x;
		Engine.Step(F);
		// After release the layer keeps moving, with each frame's step below 1 and no larger than
		// the previous one: a slowing fling.
		Assert.InRange(x1 - x0, layer.position.x - x1 + 1e-4f, 1);
		Engine.Run(0.6f);
		float x = layer.position.x;
		Engine.Step(F);
		// By 0.6 s later the fling has stopped completely.
		Assert.Equal(x, layer.position.x);
		Drag(20, 20);
		// At open level 30 the page holds levels 34 down to 19, sixteen in all, highest first;
		// twenty frames of drag stay within it, so the loading part stays hidden.
		Assert.Equal(Enumerable.Range(19, 16).Reverse().Select(i => "level_" + i), levels.levelObjs.Select(o => o.name));
		Assert.False(levels.loadPart.activeSelf);
		Drag(20, 150);
		// A long drag keeps loading earlier pages until level 1, then stops with the last level
		// between -4.5 and -3.9.
		Assert.Equal(Enumerable.Range(1, 34).Reverse().Select(i => "level_" + i), levels.levelObjs.Select(o => o.name));
		Assert.InRange(levels.levelObjs.Last().transform.position.x, -4.5f, -3.9f);
		Drag(-20, 150);
		// Dragging the other way stops with the first, highest level between 3.4 and 4.
		Assert.InRange(levels.levelObjs[0].transform.position.x, 3.4f, 4f);
		x = layer.position.x;
		Drag(20, 5);
		// Clamping at the end does not slow later drags: five frames still move 3.
		Assert.Equal(x + 3, layer.position.x, 3);
	}

	[Fact]
	public void TappingALevelOpensEnterTipOrGemShopOrNothing()
	{
		Map();
		// Level 11 lies past the open level 10, so tapping it opens no tip.
		Tap(11);
		Assert.Null(Find<EnterManager>());
		Tap(10);
		EnterManager enter = Find<EnterManager>();
		Assert.Equal("击败首领", enter.taskDesc.text);
		// The open tip blocks map touches until its close button restores canTouch.
		Assert.False(MapManager.canTouch);
		enter.closeBtnClick();
		Assert.True(MapManager.canTouch);
		Assert.Null(Find<EnterManager>());
		Tap(7);
		Assert.Equal("收集尽可能多的金币", Find<EnterManager>().taskDesc.text);
		Find<EnterManager>().closeBtnClick();
		// On the second visit level 7 opens nothing while GoldLevelTimes is 0; the tap asks pay
		// point 3 instead, and that pay comes back failed, which leaves payFailPoint_3 set.
		Tap(7);
		Assert.Null(Find<EnterManager>());
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_3"));
		PlayerPrefs.SetInt("GoldLevelTimes", 1);
		Tap(7);
		Find<EnterManager>().closeBtnClick();
		AngleInfo.Angle.Manual = 0;
		// With no gems, level 9 opens the gem tip instead of the enter tip and marks a tip as
		// showing.
		Tap(9);
		Assert.Null(Find<EnterManager>());
		Assert.NotNull(Find<ManualTip>());
		Assert.True(MapTopInfo.onTipState);
	}

	[Fact]
	public void EnterTipShowsTheLevelAndEnteringSpendsAGemAndLoadsTheGame()
	{
		LevelInfo info = ReadConfigureInfo.ReadLevelInfo(9);
		int old = info.FightValue;
		// The test edits the config object in place, so the finally block restores FightValue for
		// later tests that read level 9.
		info.FightValue = 1234567;
		try {
			Map();
			Tap(9);
			EnterManager enter = Find<EnterManager>();
			Assert.Equal("收集全部宝箱", enter.taskDesc.text);
			Assert.Equal("task_box", enter.taskIcon.sprite.name);
			// 1234567 is grouped in threes from the right.
			Assert.Equal("1,234,567", enter.fightValue.text);
			Assert.Equal("5", Shown(enter.manualNums, enter.manualSprites));
			// The level number always draws two digits, so 9 reads "09".
			Assert.Equal("09", Shown(enter.levelNums, enter.levelSprites));
			enter.gameBtnClick();
			// The second click spends nothing: one gem goes from 5 to 4.
			enter.gameBtnClick();
			Assert.Equal(4, AngleInfo.Angle.Manual);
			Assert.Equal("4", Shown(enter.manualNums, enter.manualSprites));
			// Dropping below five gems starts the refill.
			Assert.Equal(1, PlayerPrefs.GetInt("startRevivorManual"));
			Engine.Run(0.6f);
			// The timer shows a fresh 10:00 countdown while the scene switch waits.
			Assert.Contains(Find<MapTopInfo>().timer.text, Left(600));
			Assert.DoesNotContain("GameScene", scenes);
			Engine.Run(0.2f);
			// GameScene loads between 0.6 and 0.8 s after the click.
			Assert.Equal("GameScene", scenes.Last());
			Assert.Equal(9, PlayerPrefs.GetInt("CurrentLevelId"));
			Assert.Equal("MapScene", PlayerPrefs.GetString("LastScene"));
		} finally {
			info.FightValue = old;
		}
	}

	[Fact]
	public void EnterTipGroupsFightValuesAndShowsTwoGemDigitsAndTheCountdown()
	{
		LevelInfo info = ReadConfigureInfo.ReadLevelInfo(9);
		int old = info.FightValue;
		try {
			Map();
			// Three gems with the refill started 125 s ago: both timers read 600 - 125 = 475, i.e.
			// 07:55.
			Refill(3, 125);
			Tap(9);
			EnterManager enter = Find<EnterManager>();
			Assert.Equal("3", Shown(enter.manualNums, enter.manualSprites));
			Assert.Contains(enter.timer.text, Left(475));
			Assert.Contains(Find<MapTopInfo>().timer.text, Left(475));
			AngleInfo.Angle.Manual = 12;
			// Inner groups keep their zeros: 20040 reads "20,040" and 1020300 reads "1,020,300",
			// while 999 has no comma.
			foreach (string t in new[] { "999", "1,005", "20,040", "3,000,050", "1,020,300" }) {
				info.FightValue = int.Parse(t.Replace(",", ""));
				enter.initInfo(9);
				Assert.Equal(t, enter.fightValue.text);
			}
			Assert.Equal("12", Shown(enter.manualNums, enter.manualSprites));
			AngleInfo.Angle.Manual = 150;
			enter.initInfo(9);
			// The gem count draws at most two digits, so 150 reads "99".
			Assert.Equal("99", Shown(enter.manualNums, enter.manualSprites));
			// with no gem the play button enters nothing
			AngleInfo.Angle.Manual = 0;
			enter.initInfo(9);
			enter.gameBtnClick();
			Engine.Run(1);
			Assert.Equal(0, AngleInfo.Angle.Manual);
			Assert.DoesNotContain("GameScene", scenes);
		} finally {
			info.FightValue = old;
		}
	}

	[Fact]
	public void GemsRefillOnePer600SecondsUpToFiveThenTheTimerStops()
	{
		Map();
		MapTopInfo top = Find<MapTopInfo>();
		Refill(3, 610);
		// 610 s covers one full 600 s period, so 3 becomes 4; after 1.1 s the timer is back at
		// 10:00, so the 10 extra seconds are not carried over.
		Assert.Equal(4, AngleInfo.Angle.Manual);
		Assert.Equal("4", top.manualInfo.text);
		Engine.Run(1.1f);
		Assert.Contains(top.timer.text, Left(600));
		Refill(4, 3700);
		// 3700 s covers six periods, but the count stops at 5, the timer goes blank and
		// startRevivorManual is cleared.
		Assert.Equal(5, AngleInfo.Angle.Manual);
		Assert.Equal("5", top.manualInfo.text);
		Assert.Equal("", top.timer.text);
		Assert.Equal(0, PlayerPrefs.GetInt("startRevivorManual"));
		AngleInfo.Angle.Manual = 3;
		Engine.Run(2);
		// Without updateManul the label is not redrawn, so it still reads 5 after the count is
		// lowered to 3.
		Assert.Equal("5", top.manualInfo.text);
	}

	[Fact]
	public void RefillCountdownCountsTheSecondsOfARefillStartedLastMinute()
	{
		Map();
		// n is one more than the current second of the clock, so the start time falls in the
		// previous minute; the countdown must still be 600 - n.
		int n = DateTime.Now.Second + 1;
		Refill(4, n);
		Assert.Contains(Find<MapTopInfo>().timer.text, Left(600 - n));
	}

	[Fact]
	public void SignInOnLaunchMarksTheDayGrantsItsRewardThenShowsTheLevelGuide()
	{
		// Last sign-in three days ago at midnight with marks for days 1 to 3, so today is offered
		// as day 4.
		PlayerPrefs.SetString("showSignDay", DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd 00:00:00"));
		PrefsUtil.SetArrayInt("signMark", new[] { 1, 1, 1, 0, 0, 0, 0 });
		Launch();
		SignTip sign = Find<SignTip>();
		Assert.Equal("第4天", sign.dayInfo.text);
		Assert.Equal(new[] { true, true, true, false, false }, sign.signMarks.Take(5).Select(m => m.activeSelf));
		int gold = AngleInfo.Angle.Gold;
		sign.OnSignClick();
		sign.OnSignClick();
		// Two clicks grant day 4's 5000 gold once.
		Assert.Equal(gold + 5000, AngleInfo.Angle.Gold);
		Assert.True(sign.signMarks[3].activeSelf);
		Assert.Equal("Other_QianDao_4", Find<SignRewardTip>().GetComponent<Image>().sprite.name);
		Engine.Step(F);
		// The top bar's gold label catches up one frame later.
		Assert.Equal((gold + 5000) + "", Find<MapTopInfo>().goldInfo.text);
		sign.OnCloseClick();
		LevelLayerManager levels = Find<LevelLayerManager>();
		// Closing the sign-in shows the level guide, and the newest level stays hidden until its
		// button is pressed.
		Assert.False(levels.levelObjs.Last().activeSelf);
		Find<LevelGuide>().OnButtonClick();
		Engine.Step(F);
		Assert.True(levels.levelObjs.Last().activeSelf);
		Assert.Null(Find<LevelGuide>());
		Assert.Equal("收集全部宝箱", Find<EnterManager>().taskDesc.text);
	}

	[Fact]
	public void SignInCycleRestartsAfterDaySevenAndAGemRewardStopsTheRefill()
	{
		// Seven days ago with all seven marks set starts a new cycle: day 1, marks cleared, and
		// showSignDay moved to today's midnight.
		PlayerPrefs.SetString("showSignDay", DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd 00:00:00"));
		PrefsUtil.SetArrayInt("signMark", Enumerable.Repeat(1, 7).ToArray());
		MapManager map = Launch();
		SignTip sign = Find<SignTip>();
		Assert.Equal("第1天", sign.dayInfo.text);
		Assert.DoesNotContain(sign.signMarks.Take(7), m => m.activeSelf);
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"), PlayerPrefs.GetString("showSignDay"));
		AngleInfo.Angle.Manual = 1;
		PlayerPrefs.SetInt("startRevivorManual", 1);
		sign.initInfo(map, 2, 2);
		sign.OnSignClick();
		// Claiming this reward takes gems from 1 to 6 and ends the refill.
		Assert.Equal(6, AngleInfo.Angle.Manual);
		Assert.Equal(0, PlayerPrefs.GetInt("startRevivorManual"));
		Assert.Equal("Other_QianDao_3", Find<SignRewardTip>().GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void WinSlidesTheLevelsBackThenTheLevelRewardPaysGoldAndOffersThePayPoint()
	{
		Map(11);
		Transform layer = Find<LevelLayerManager>().transform;
		// The layer starts at x 2 so the win slide can be measured.
		layer.position = new Vector3(2, 0, 0);
		PlayerPrefs.SetInt("levelRewardProgress", 2);
		PlayerPrefs.SetInt("ShowPayPoint", 2);
		Back("WinScene");
		// 0.1 s after the win the layer is part way back, and after 2 s more it sits at 0.
		Assert.InRange(layer.position.x, 0.5f, 1.95f);
		Engine.Run(2);
		Assert.Equal(0, layer.position.x);
		LevelRewardTip reward = Find<LevelRewardTip>();
		Assert.Equal("2000", Shown(reward.nums, reward.numSprites));
		// Reward progress 2 shows 2000 gold and advances the stored progress to 3 as soon as it is
		// shown.
		Assert.Equal(3, PlayerPrefs.GetInt("levelRewardProgress"));
		int gold = AngleInfo.Angle.Gold;
		reward.OnButtonClick();
		Engine.Step(F);
		Assert.Equal(gold + 2000, AngleInfo.Angle.Gold);
		Assert.Contains("获得金币2000", Floated());
		// Collecting also asks the pay point held in ShowPayPoint, here 2; that pay fails and sets
		// payFailPoint_2, and ShowPayPoint is cleared.
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_2"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowPayPoint"));
	}

	[Fact]
	public void MapTipsComeInTurnAndFailActionsOpenLotteryOrRole()
	{
		MapManager map = Map();
		PlayerPrefs.SetInt("action_type", 1);
		Back("FailScene");
		Assert.NotNull(Find<Lotterydiamond>());
		// action_type 1 opens the lottery and 2 the role view; each is reset to 0 once handled.
		Assert.Equal(0, PlayerPrefs.GetInt("action_type"));
		PlayerPrefs.SetInt("action_type", 2);
		Back("FailScene");
		Assert.NotNull(Find<RoleView>());
		foreach (string key in new[] { "FirseChangeWear", "ShowRoleUpGuide", "showGoldLevelTip", "showLotteryTip" }) PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("OpenSkillId", 200012);
		GamePropManager.Instance.addBackPackId(ReadConfigureInfo.getPropInfo(314101), 1);
		// With every flag raised, each call of dealMapSceneTip shows the next tip in turn: prop
		// guide, role up, gold level, lottery, then skill.
		map.dealMapSceneTip();
		Assert.Equal("大侠,多余的装备会自动放进背包哦!", Find<RoleTip>().tipText.text);
		Find<RoleTip>().OnButtonClick();
		Assert.Equal(1, PlayerPrefs.GetInt("guideProp"));
		map.dealMapSceneTip();
		Assert.Equal("大侠,角色是时候提升战力了!", Find<RoleTip>().tipText.text);
		Find<RoleTip>().OnButtonClick();
		map.dealMapSceneTip();
		OpenFunctionTip gold = Find<OpenFunctionTip>();
		Assert.Equal("btn_gold_level", gold.btnIcon.sprite.name);
		Engine.Run(1.4f);
		// The unlocked button flies in: it is absent at 1.4 s and at full scale by 2.2 s.
		Assert.Null(Find<OpenBtnPrefab>());
		Engine.Run(0.8f);
		Assert.Equal(Vector3.one, Find<OpenBtnPrefab>().transform.localScale);
		Find<OpenBtnPrefab>().OnButtonClick();
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_3"));
		map.dealMapSceneTip();
		OpenFunctionTip lottery = FindAll<OpenFunctionTip>().Last();
		Assert.Equal("btn_lottery", lottery.btnIcon.sprite.name);
		lottery.OnButtonClick();
		// Unity's overloaded == reports the tip destroyed after its click.
		Assert.True(lottery == null);
		map.dealMapSceneTip();
		OpenFunctionTip skill = FindAll<OpenFunctionTip>().Last();
		Assert.Equal("skill2", skill.btnIcon.sprite.name);
		// Showing the skill tip consumes OpenSkillId.
		Assert.Equal(0, PlayerPrefs.GetInt("OpenSkillId"));
		PlayerPrefs.SetInt("ShowSkillNew", 1);
		PlayerPrefs.SetInt("ShowPayPoint", 5);
		skill.OnButtonClick();
		Assert.NotNull(Find<SkillViewManager>());
		Assert.Equal(0, PlayerPrefs.GetInt("ShowSkillNew"));
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_5"));
		RoleTip timed = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/MapPool/RoleTip"))).GetComponent<RoleTip>();
		timed.initInfo(map, 2);
		PlayerPrefs.SetInt("ShowPayPoint", 6);
		// This role tip closes itself between 3.9 and 4.1 s and then asks pay point 6 from
		// ShowPayPoint.
		Engine.Run(3.9f);
		Assert.NotNull(Find<RoleTip>());
		Engine.Run(0.2f);
		Assert.Null(Find<RoleTip>());
		Assert.Equal(1, PlayerPrefs.GetInt("payFailPoint_6"));
		PlayerPrefs.SetInt("GoldLevelTimes", 2);
		gold.OnButtonClick();
		Engine.Step(F);
		Assert.Equal("GameScene", scenes.Last());
		// Entering the gold level uses one of its times (2 to 1) and flags IsGoldLevel before
		// loading GameScene.
		Assert.Equal(1, PlayerPrefs.GetInt("GoldLevelTimes"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsGoldLevel"));
	}

	[Fact]
	public void FightRiseShowsTheTipAndAFallMovesTheBaseline()
	{
		MapManager map = Map();
		int before = MapManager.fightValue;
		// The map's baseline starts at the current Effective value, so an unchanged fight shows no
		// tip.
		Assert.Equal(AngleInfo.Angle.Effective, before);
		map.chargeFightChange();
		Assert.Null(Find<FightUpTip>());
		AngleInfo.Angle.AttackLevel += 50;
		map.chargeFightChange();
		FightUpTip tip = Find<FightUpTip>();
		// 50 more attack raises the fight value by 100.
		Assert.Equal("+100", tip.addInfo.text);
		Assert.True(FightUpTip.onFightUpTip);
		Engine.Run(1.1f);
		// After 1.1 s the fight label reads the new total, and by 2.2 s the tip is gone with the
		// new value as baseline.
		Assert.Equal((before + 100) + "", tip.fightInfo.text);
		Engine.Run(1.1f);
		Assert.Null(Find<FightUpTip>());
		Assert.False(FightUpTip.onFightUpTip);
		Assert.Equal(before + 100, MapManager.fightValue);
		AngleInfo.Angle.AttackLevel -= 80;
		map.chargeFightChange();
		Assert.Null(Find<FightUpTip>());
		// Losing 80 attack (-160) shows no tip but still moves the baseline, to before + 100 -
		// 160.
		Assert.Equal(before - 60, MapManager.fightValue);
	}

	[Fact]
	public void AngelPanelDrawsNameFightAndLevelDigitsAndHead()
	{
		MapManager map = Map();
		MapAngelManager angel = Find<MapAngelManager>();
		Fight(49999);
		AngleInfo.Angle.Rank = 47;
		PlayerPrefs.SetInt("AngleResourse", 3);
		angel.initAngleInfo(map);
		Assert.Equal("天使", angel.angleName.text);
		Assert.Equal("99998", Shown(angel.fightNums, angel.fightNumSprites));
		Assert.Equal("47", Shown(angel.angleLevels, angel.levelNumSprites));
		// The head sprite follows AngleResourse, read again by initAngleInfo.
		Assert.Equal("MainUI_Hero03", angel.angelHead.sprite.name);
		Fight(2410);
		AngleInfo.Angle.Rank = 305;
		MapAngelManager.updateInfo = true;
		// updateInfo makes the panel redraw on the next frame without another initAngleInfo call.
		Engine.Step(F);
		Assert.Equal("4820", Shown(angel.fightNums, angel.fightNumSprites));
		Assert.Equal("305", Shown(angel.angleLevels, angel.levelNumSprites));
		angel.setAngleLevel(1000);
		// Levels are capped at three digits, and a single-digit level draws one digit with no
		// padding.
		Assert.Equal("999", Shown(angel.angleLevels, angel.levelNumSprites));
		angel.setAngleLevel(5);
		Assert.Equal("5", Shown(angel.angleLevels, angel.levelNumSprites));
	}
}

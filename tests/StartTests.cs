/*
 * Exercises the game's startup path end to end. Building LoadScene seeds first-run PlayerPrefs and
 * the pay instance, and stepping the engine then moves through LoadingScene into MapScene. The map
 * then shows the sign-in tip, factories, level buttons and the loading bar. Each test drives
 * scenes with Scenes.Build and Engine.Step or Run, then inspects results through Find and the
 * recorded scenes list.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LaunchWritesTheNewSaveOnceRegistersPayAndLoadsTheMap()
	{
		// The wider screen is set only for this block so the logo scale can be checked; finally
		// restores the 1136x640 size the other tests expect.
		Screen.width = 2272; Screen.height = 1280;
		try {
			Scenes.Build("LoadScene");
			Engine.Step(1f / 30);
			Assert.Equal(1, PlayerPrefs.GetInt("OpenLevelId"));
			Assert.Equal(5, PlayerPrefs.GetInt("AngelManual"));
			Assert.Equal(ReadConfigureInfo.ReadNpcInfo(100001).AttackLevel, PlayerPrefs.GetInt("BaseAttackLevel"));
			Assert.IsType<GamePayImpl>(GameManager.getPayInstance());
			Assert.Equal(0.5f, Find<LoadSceneManager>().logo.transform.localScale.x, 3);
			Assert.Equal(0, PlayerPrefs.GetInt("alreadyLoad"));
			Engine.Run(4);
			Assert.Equal(new[] { "LoadingScene", "MapScene" }, scenes);
			Assert.Equal("LoadScene", PlayerPrefs.GetString("LastScene"));
		} finally {
			Screen.width = 1136; Screen.height = 640;
		}
		// A second launch keeps a stored OpenLevelId but still resets alreadyLoad to 0.
		PlayerPrefs.SetInt("OpenLevelId", 3);
		PlayerPrefs.SetInt("alreadyLoad", 1);
		Scenes.Build("LoadScene");
		Assert.Equal(3, PlayerPrefs.GetInt("OpenLevelId"));
		Assert.Equal(0, PlayerPrefs.GetInt("alreadyLoad"));
	}

	[Fact]
	public void AReturningPlayersLaunchShowsTheNewDaysSignInThenGivesTouch()
	{
		Scenes.Build("LoadScene");
		PlayerPrefs.SetInt("GuideLevel", 1);
		// Dating the last sign-in to yesterday makes this launch a new day, so the tip shows day
		// 2.
		PlayerPrefs.SetString("showSignDay", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
		Engine.Run(8);
		SignTip sign = Find<SignTip>();
		Assert.Equal("第2天", sign.dayInfo.text);
		Assert.False(MapManager.canTouch);
		sign.OnCloseClick();
		Assert.True(MapManager.canTouch);
	}

	[Fact]
	public void MapLoadBuildsFactoriesPanelButtonsAndEightLevels()
	{
		MapManager map = OpenMap(12);
		Assert.NotNull(GlobalManager.angle_factory);
		Assert.NotNull(GlobalManager.angle_skill_factory);
		foreach (int monster in ReadConfigureInfo.ReadLevelInfo(12).MonsterIds)
			Assert.Contains(ReadConfigureInfo.ReadNpcInfo(monster).ResPath, GlobalManager.npcResourses);
		MapAngelManager angel = Find<MapAngelManager>();
		Assert.Equal("天使", angel.angleName.text);
		Assert.Equal("MainUI_Hero01", angel.angelHead.sprite.name);
		Assert.NotNull(Find<FunctionButtonManager>());
		string[] levels = Find<LevelLayerManager>().levelObjs.Select(o => o.name).ToArray();
		// Level 12 lies in the page of levels 9 to 16, listed from level_16 down to level_9.
		Assert.Equal(Enumerable.Range(9, 8).Reverse().Select(i => "level_" + i), levels);
		Assert.False(map.LoadLayer.activeSelf);
	}

	[Fact]
	public void JumpShowsTheLoadingBar()
	{
		Scenes.Build("LoadScene");
		Engine.Run(3.1f);
		MapManager map = Find<MapManager>();
		map.OnJumpClick();
		Engine.Run(0.2f);
		Assert.StartsWith("loading", map.loadInfo.text);
		Assert.EndsWith("%", map.loadInfo.text);
		// Skips the 7-character "loading" prefix; for example, "loading50%" gives 50, so the bar
		// width must be 232.
		int progress = int.Parse(map.loadInfo.text.Substring(7).TrimEnd('%'));
		Assert.Equal(4.64f * progress, map.loadImg.GetComponent<RectTransform>().sizeDelta.x, 2);
	}
}

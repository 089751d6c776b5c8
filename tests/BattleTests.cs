/*
 * Checks how the battle-scene scripts behave when driven through the engine stubs. Each test
 * builds objects with Make, advances frames with Engine.Step or Engine.Run, then asserts on object
 * state, PlayerPrefs, the game state and console output. Log captures console output, so the calls
 * the stubbed Android activity prints can be checked. Several tests share static state:
 * GameSceneManager.gameState through State, AngleInfo.Angle's diamonds and gold, PlayerPrefs,
 * MapTopInfo.onTipState and singleton managers. That is why Battle resets the battle fields first,
 * and why a test that sets onTipState clears it again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DragonBones.Factorys;
using DragonBones.Objects;
using DragonBones.Textures;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	/// <summary>
	/// The sprites are named "0" to "9", so a drawn number can be read back by joining the names of
	/// the sprites the renderers hold.
	/// </summary>
	static readonly Sprite[] Digits = Enumerable.Range(0, 10).Select(i => new Sprite { name = "" + i }).ToArray();

	/// <summary>
	/// Shorthand for the static game state that the revive, pause and result code reads and writes;
	/// tests set it directly to stage a situation.
	/// </summary>
	static GameState State { get { return GameSceneManager.gameState; } set { GameSceneManager.gameState = value; } }

	static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// Reads a private instance field by reflection; a wrong name makes GetField return null, so
	/// the call throws NullReferenceException.
	/// </summary>
	static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

	/// <summary>
	/// Redirects Console.Out while act runs, so Debug.Log output and the printed activity calls can
	/// be asserted; the finally block restores the old writer even if act throws.
	/// </summary>
	static string Log(Action act)
	{
		TextWriter old = Console.Out, w = new StringWriter();
		Console.SetOut(w);
		try { act(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>
	/// Prepares a battle: camera transform, top bar, angel with 100 health and the level info for
	/// level 3. Level 3 is why the quit test expects "_fail_3" in the log.
	/// </summary>
	static GameSceneManager Battle()
	{
		GameSceneManager g = Singleton<GameSceneManager>.Instance;
		g.camTransform = new GameObject("Main Camera").transform;
		g.topManager = Make<GameTopManager>("top");
		g.angleManager = Make<AngleManager>("angel");
		g.angleManager.health = 100;
		g.currentLevelInfo = ReadConfigureInfo.ReadLevelInfo(3);
		// Starting at FailResult lets the revive tests see the change to Rivive.
		State = GameState.FailResult;
		// While this flag is set a revive countdown does not fail the battle, as the third revive
		// test shows, so each battle starts with it off.
		MapTopInfo.onTipState = false;
		return g;
	}

	[Fact]
	public void PauseTogglesSoundResumesAndQuitCountsAsFail()
	{
		GameSceneManager g = Battle();
		PausePanel pause = Make<PausePanel>("PausePanel");
		// One frame lets the panel set its icon: with sound off it shows voiceSprites[1].
		Engine.Step(0.1f);
		Assert.Same(pause.voiceSprites[1], pause.voiceImg.sprite);
		// The first click turns sound on: SoundVoice becomes 1, the music source plays game_music,
		// effects are allowed and the icon switches to voiceSprites[0].
		pause.btnVoiceClick();
		AudioSource music = AudioManager.getInstance().GetComponent<AudioSource>();
		Func<bool> effects = () => (bool)Field(SoundManager.getInstance(), "allowPlay");
		Assert.True(PlayerPrefs.GetInt("SoundVoice") == 1 && music.isPlaying && music.clip.name == "game_music" && effects());
		Assert.Same(pause.voiceSprites[0], pause.voiceImg.sprite);
		// The second click turns everything off again: BgVoice and SoundVoice both 0, music
		// stopped, effects disallowed.
		pause.btnVoiceClick();
		Assert.False(PlayerPrefs.GetInt("BgVoice") + PlayerPrefs.GetInt("SoundVoice") > 0 || music.isPlaying || effects());
		Assert.Same(pause.voiceSprites[1], pause.voiceImg.sprite);

		// Resuming clears pauseTime and hides the panel.
		g.pauseTime = true;
		pause.btnGameClick();
		Assert.False(g.pauseTime || pause.gameObject.activeSelf);

		SpawnPool pool = Singleton<GamePrefabPoolManager>.Instance.spawnPool;
		// The pool singleton may already hold npc_bomb, and the check keeps the prefab from being
		// added twice.
		if (!pool.HasPrefab("npc_bomb")) pool.AddPrefab(Resources.Load<GameObject>("Prefab/Pool/npc_bomb"));
		Transform effect = pool.Spawn("npc_bomb");
		// Quitting counts as a loss: spawned effects are despawned, the fail event for level 3 is
		// reported and LastScene becomes FailScene; the following frame loads only MapScene.
		string log = Log(pause.btnQuitClick);
		Assert.False(effect.gameObject.activeSelf);
		Assert.Contains("activity.markUserCostom(_fail_3, fail_level3)", log);
		Assert.Equal("FailScene", PlayerPrefs.GetString("LastScene"));
		Engine.Step(0.1f);
		Assert.Equal(new[] { "MapScene" }, scenes);
	}

	[Fact]
	public void RevivePaysTwiceTheTimesElseFailsAfterFiveSeconds()
	{
		Battle();
		AngleInfo.Angle.Diamonds = 10;
		ReviveTip tip = Make<ReviveTip>("tip");
		// Reviving costs twice the times passed in: 3 times costs 6 diamonds, so 10 drops to 4
		// after the click, which also hides the tip and sets Rivive.
		tip.initInfo(3);
		Assert.True(!tip.free.activeSelf && tip.moneyPart.activeSelf);
		Assert.Same(tip.numSprites[2], tip.moneyNum.sprite);
		Engine.Run(2);
		Assert.Equal(306, tip.timePin.transform.eulerAngles.z, 1);
		tip.btnOnClick();
		Assert.True(AngleInfo.Angle.Diamonds == 4 && State == GameState.Rivive && !tip.gameObject.activeSelf);

		// Re-opening the same tip restarts its five-second countdown: after 4.9 s the state is
		// still Rivive and after 5.1 s it has failed, with the tip hidden.
		State = GameState.Rivive;
		// the pool hands the same tip out again, and its countdown starts over
		ReviveTip late = tip;
		late.gameObject.SetActive(true);
		late.initInfo(1);
		Engine.Run(4.9f);
		Assert.Equal(GameState.Rivive, State);
		Engine.Run(0.2f);
		Assert.True(State == GameState.FailResult && !late.gameObject.activeSelf);
	}

	[Fact]
	public void ReviveFreeShortOfDiamondsAndWhileATipIsOpen()
	{
		Battle();
		ReviveTip free = Make<ReviveTip>("tip");
		// With 0 times the revive is free: the free part shows, the price is hidden and a click
		// revives without spending diamonds.
		free.initInfo(0);
		Assert.True(free.free.activeSelf && !free.moneyNum.gameObject.activeSelf);
		free.btnOnClick();
		Assert.Equal(GameState.Rivive, State);

		State = GameState.FailResult;
		// One time costs 2, so with 1 diamond the click opens the diamond shop under the tip's
		// parent canvas, spends nothing and leaves the tip open.
		AngleInfo.Angle.Diamonds = 1;
		Transform canvas = new GameObject("Canvas").transform;
		ReviveTip tip = Make<ReviveTip>("tip");
		tip.transform.SetParent(canvas);
		tip.initInfo(1);
		tip.btnOnClick();
		Assert.Same(canvas, Find<DiamondsShopView>().transform.parent);
		Assert.True(AngleInfo.Angle.Diamonds == 1 && tip.gameObject.activeSelf);
		AngleInfo.Angle.Diamonds = 2;
		tip.btnOnClick();
		Assert.True(AngleInfo.Angle.Diamonds == 0 && State == GameState.Rivive);

		// While onTipState is set, 6 s pass without failing. Once it is cleared, the tip fails
		// within a further 5.1 s. The finally block clears the flag even if the assert throws.
		State = GameState.Rivive;
		Make<ReviveTip>("tip").initInfo(1);
		MapTopInfo.onTipState = true;
		try {
			Engine.Run(6);
			Assert.Equal(GameState.Rivive, State);
		} finally { MapTopInfo.onTipState = false; }
		Engine.Run(5.1f);
		Assert.Equal(GameState.FailResult, State);
	}

	[Fact]
	public void BossGoldArcsLandsAndFliesToTheCounter()
	{
		GameSceneManager g = Battle();
		// The camera sits at x 5, so the drops' target is off the origin.
		g.camTransform.position = new Vector3(5, 0, 0);
		AngleInfo.Angle.Gold = 100;
		BossDropGold right = Make<BossDropGold>("gold"), left = Make<BossDropGold>("gold");
		right.initInfo(true);
		left.initInfo(false);
		// After 1.6 s each drop has moved more than 1 unit to its own side and lies at a y between
		// -2.7 and -2.3.
		Engine.Run(1.6f);
		Assert.True(right.transform.position.x > 1 && left.transform.position.x < -1);
		foreach (BossDropGold c in new[] { right, left }) Assert.InRange(c.transform.position.y, -2.7f, -2.3f);
		// After 6.2 s in all, both drops sit at the same counter position and are hidden; gold
		// rose by 80 to 120 from 100, and the top bar's getGold text shows exactly the gain.
		Engine.Run(4.6f);
		Assert.True(right.transform.position == new Vector3(8.44f, 2.93f, 0) && left.transform.position == right.transform.position);
		Assert.InRange(AngleInfo.Angle.Gold, 180, 220);
		Assert.Equal("" + (AngleInfo.Angle.Gold - 100), g.topManager.getGold.text);
		Assert.False(right.gameObject.activeSelf || left.gameObject.activeSelf);
	}

	/// <summary>
	/// Places the bomb at x 10; the angel's distance from it decides whether the countdown runs.
	/// </summary>
	static BombTimer Bomb(int time, NpcController npc)
	{
		Engine.Step(0.1f);
		BombTimer bomb = Make<BombTimer>("bomb");
		bomb.transform.position = new Vector3(10, 0, 0);
		bomb.initInfo(time, npc);
		return bomb;
	}

	/// <summary>
	/// Drops the first 12 characters of each of the first two digit sprites' names, leaving the
	/// shown digits, e.g. "03".
	/// </summary>
	static string Shown(BombTimer b) { return string.Concat(b.times.Take(2).Select(t => t.sprite.name.Substring(12))); }

	[Fact]
	public void BombCountsDownNearTheAngelThenBlastsAndKills()
	{
		GameSceneManager g = Battle();
		NpcController npc = Make<NpcController>("npc");
		// With the angel at x 0, 10 units away, the timer stays at "03" for 2 s.
		BombTimer bomb = Bomb(3, npc);
		Engine.Run(2);
		Assert.Equal("03", Shown(bomb));
		// At 2.5 units away the countdown starts and shows "02" within 0.1 s.
		g.angleManager.transform.position = new Vector3(7.5f, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal("02", Shown(bomb));
		// At "00" the blast effect appears 1.5 below the bomb. The angel's health drops to 0 only
		// a second later, and then the top bar shows 0 health and 0 energy and the npc is gone.
		Engine.Run(3);
		Assert.Equal("00", Shown(bomb));
		Assert.Equal(new Vector3(10, -1.5f, 0), bomb.transform.Find("npc_bomb(Clone)").position);
		Assert.Equal(100, g.angleManager.health);
		Engine.Run(1);
		Assert.Equal("0 0 0 False", g.angleManager.health + " " + g.topManager.angleHealth.text + " " + g.topManager.angleEnergy.text + " " + npc.gameObject.activeSelf);
	}

	[Fact]
	public void BombTwoDigitsTriggerEdgeAndAngelOutOfBlastSurvives()
	{
		GameSceneManager g = Battle();
		// At x 13.1 the angel is 3.1 units away and the timer holds at "10". At x 13, exactly 3
		// away, it counts down, so 3 units is inside the trigger range.
		g.angleManager.transform.position = new Vector3(13.1f, 0, 0);
		NpcController npc = Make<NpcController>("npc");
		BombTimer bomb = Bomb(10, npc);
		Engine.Run(1);
		Assert.Equal("10", Shown(bomb));
		g.angleManager.transform.position = new Vector3(13, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal("09", Shown(bomb));
		// At 5.7 units the angel is outside the blast and keeps 100 health, yet the npc still dies
		// when the bomb goes off.
		g.angleManager.transform.position = new Vector3(15.7f, 0, 0);
		Engine.Run(11);
		Assert.True(g.angleManager.health == 100 && !npc.gameObject.activeSelf);
	}

	[Fact]
	public void FloatingNumbersDrawEachPlaceRiseFadeAndReturnToThePool()
	{
		HurtNum hurt = Make<HurtNum>("HurtNum");
		// 472 fills the first three renderers with 4, 7 and 2 and hides the fourth place.
		hurt.drawNum(472, 2, Digits);
		Assert.Equal("472", string.Concat(hurt.numObjects.Take(3).Select(r => r.sprite.name)));
		Assert.False(hurt.numObjects[3].gameObject.activeSelf);
		SpriteRenderer critMark = Make<SpriteRenderer>("BaojiNum");
		BaojiNumPre baoji = critMark.gameObject.AddComponent<BaojiNumPre>();
		baoji.drawNum(30561, 1, Digits);
		Assert.Equal("30561", string.Concat(baoji.numObjects.Take(5).Select(r => r.sprite.name)));
		SpriteRenderer dodgeMark = Make<SpriteRenderer>("Shanbi");
		GameObject dodge = dodgeMark.gameObject;
		dodge.AddComponent<ShanbiController>();
		dodge.transform.localPosition = new Vector3(0, 2, 0);
		GoNextWaveTip wave = Make<GoNextWaveTip>("GoNextWaveTip");

		// After 1.1 s the hurt number is still rising. The crit number's scale is back at one. The
		// dodge mark has finished: it rose 1.5 from y 2 to 3.5, faded to alpha 0 and was hidden.
		Engine.Run(1.1f);
		Assert.True(hurt.gameObject.activeSelf);
		Assert.InRange(hurt.transform.localPosition.y, 2.5f, 3.7f);
		Assert.Equal(Vector3.one, baoji.transform.localScale);
		Assert.True(!dodge.activeSelf && dodge.transform.localPosition == new Vector3(0, 3.5f, 0) && dodgeMark.color.a == 0);
		// After 2.1 s the hurt number has ended at y 3.5 with its digits faded, while the crit
		// number and wave tip are still shown.
		Engine.Run(1);
		Assert.True(!hurt.gameObject.activeSelf && hurt.transform.localPosition == new Vector3(0, 3.5f, 0));
		Assert.Equal(0, hurt.numObjects[1].color.a);
		Assert.True(baoji.gameObject.activeSelf && wave.gameObject.activeSelf);
		// After 3.1 s the crit number and wave tip are hidden, and the crit number is at y 2.5
		// with its mark and last digit at alpha 0.
		Engine.Run(1);
		Assert.False(baoji.gameObject.activeSelf || wave.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 2.5f, 0), baoji.transform.localPosition);
		Assert.Equal(0, critMark.color.a + baoji.numObjects[4].color.a);
		// the dodge mark spawned again from the pool floats up again and goes back
		dodge.SetActive(true);
		dodge.transform.localPosition = new Vector3(0, -1, 0);
		Engine.Run(1.1f);
		Assert.True(!dodge.activeSelf && dodge.transform.localPosition == new Vector3(0, 0.5f, 0));
	}

	[Fact]
	public void HurtNumDrawsEveryWidth()
	{
		HurtNum hurt = Make<HurtNum>("HurtNum");
		// The same HurtNum draws one-, two-, four- and five-digit numbers. Only active renderers
		// among the first five count, so unused places must be hidden.
		foreach (string n in new[] { "7", "58", "9031", "30561" }) {
			hurt.drawNum(int.Parse(n), 0, Digits);
			Assert.Equal(n, string.Concat(hurt.numObjects.Take(5).Where(r => r.gameObject.activeSelf).Select(r => r.sprite.name)));
		}
	}

	[Fact]
	public void BossSkillPreviewPlaysOnceOrLoopsAndShowsTheEffect()
	{
		BossManager boss = Make<BossManager>("boss_30005");
		// One frame creates the boss's effect object exactly once (Single would throw otherwise),
		// still inactive.
		Engine.Step(0.1f);
		GameObject effect = Engine.Objects.Single(o => o.name == "boss_30005(Clone)");
		Assert.False(effect.activeSelf);
		// PlaySkill builds an armature playing the boss_30005 animation, with PlayTimes read back
		// as NaN. It registers the armature with the world clock, shows the effect at local (0,
		// -1, 0) and places the Boss object at (0, -1, 0).
		boss.PlaySkill();
		DragonBones.Armature once = (DragonBones.Armature)Field(boss, "armature");
		Assert.Equal("boss_30005", once.Animation.LastAnimationName);
		Assert.True(float.IsNaN(once.Animation.PlayTimes));
		Assert.True(DragonBones.Animation.WorldClock.Clock.Contains(once));
		Assert.True(effect.activeSelf && effect.transform.localPosition == new Vector3(0, -1, 0) && Named("Boss").transform.position == new Vector3(0, -1, 0));
		// The looping preview replaces the armature with one whose PlayTimes is 0, removes the old
		// one from the clock and keeps a single Boss object.
		boss.PlaySkillLoop();
		Assert.Equal(0f, ((DragonBones.Armature)Field(boss, "armature")).Animation.PlayTimes);
		Assert.False(DragonBones.Animation.WorldClock.Clock.Contains(once));
		Assert.Single(Engine.Objects, o => o.name == "Boss");
	}

	static Dictionary<string, object> Json(string path)
	{
		// Parses the TextAsset under RoleAnimations with the JSON reader; the cast throws unless
		// the top level is an object.
		return (Dictionary<string, object>)Com.Viperstudio.Utils.Json.Deserialize(new StringReader(Resources.Load<TextAsset>("RoleAnimations/" + path).text));
	}

	/// <summary>
	/// Reads the private atlases dictionary, which must hold exactly one atlas, and gives that
	/// atlas's texture name.
	/// </summary>
	static string Texture(UnityFactory f) { return ((Dictionary<string, TextureAtlas>)Field(f, "atlases")).Values.Single().Texture.name; }

	[Fact]
	public void AngelFactoriesPickTheTextureAndNpcFactoriesAreCached()
	{
		GlobalManager.atlasData = AtlasDataParser.ParseAtlasData(Json("tian_shi/texture"));
		GlobalManager.skeletonData = ObjectDataParser.ParseSkeletonData(Json("tian_shi/skeleton"));
		GlobalManager.atlasData_skill = AtlasDataParser.ParseAtlasData(Json("tian_shi_skill/texture"));
		GlobalManager.skeletonData_skill = ObjectDataParser.ParseSkeletonData(Json("tian_shi_skill/skeleton"));
		// AngleResourse 3 makes both angel factories use texture_2, while 2 makes them use
		// texture.
		PlayerPrefs.SetInt("AngleResourse", 3);
		GlobalManager.loadAngle();
		Assert.Equal("texture_2 texture_2", Texture(GlobalManager.angle_factory) + " " + Texture(GlobalManager.angle_skill_factory));
		PlayerPrefs.SetInt("AngleResourse", 2);
		GlobalManager.loadAngle();
		Assert.Equal("texture texture", Texture(GlobalManager.angle_factory) + " " + Texture(GlobalManager.angle_skill_factory));

		// NPC factories are cached by name, so a second request gives the same instance.
		UnityFactory npc = GlobalManager.getNpcFactory("monster_2");
		Assert.Same(npc, GlobalManager.getNpcFactory("monster_2"));
		Assert.NotNull(npc.BuildArmature("monster_2", null, "monster_2"));
		// An unknown monster throws NullReferenceException and is not added to npcResourses.
		Assert.Throws<NullReferenceException>(() => GlobalManager.getNpcFactory("monster_9"));
		Assert.DoesNotContain("monster_9", GlobalManager.npcResourses);
	}

	[Fact]
	public void ResultScreenLoadsUnderTheInfoLayerThenShowsIt()
	{
		ResultLoadManager result = Make<ResultLoadManager>("ResultLoad");
		// During the first 0.2 s the info layer has scale zero and no children, and the loading
		// layer shows. By 0.4 s the ResultManager copy sits under the info layer, which is at full
		// scale, and loading is hidden.
		Engine.Run(0.2f);
		Assert.Equal(Vector3.zero, result.infoLayer.transform.localScale);
		Assert.True(result.infoLayer.transform.childCount == 0 && result.loadLayer.activeSelf);
		Engine.Run(0.2f);
		Assert.Equal("ResultManager(Clone)", result.infoLayer.transform.GetChild(0).name);
		Assert.True(result.infoLayer.transform.localScale == Vector3.one && !result.loadLayer.activeSelf);
	}

	[Fact]
	public void EffectsPlayEveryPartLoopedOrOnceAndTheUvScrolls()
	{
		ParticleAndAnimation fx = Make<ParticleAndAnimation>("fx");
		ParticleSystem sparks = Make<ParticleSystem>("sparks");
		sparks.transform.SetParent(fx.transform);
		Animation wing = Make<Animation>("wing");
		wing.transform.SetParent(sparks.transform);
		wing.gameObject.SetActive(false);
		// PlayLoop reaches nested parts, including an inactive grandchild, setting loop and
		// WrapMode.Loop; PlayOnce switches them to no loop and WrapMode.Once.
		fx.PlayLoop();
		Assert.True(sparks.isPlaying && sparks.loop && wing.isPlaying && wing.wrapMode == WrapMode.Loop);
		fx.PlayOnce();
		Assert.True(!sparks.loop && wing.wrapMode == WrapMode.Once);

		GameObject bg = new GameObject("bg");
		Renderer r = bg.AddComponent<SpriteRenderer>();
		test_uv uv = bg.AddComponent<test_uv>();
		uv.xspeed = 2;
		uv.yspeed = -1;
		// The offset grows by speed times elapsed time: 2 × 0.05 = 0.1 and -1 × 0.05 = -0.05,
		// checked to four decimal places.
		Engine.Run(0.05f, 1f / 60);
		Assert.Equal(0.1f, r.materials[0].mainTextureOffset.x, 4);
		Assert.Equal(-0.05f, r.materials[0].mainTextureOffset.y, 4);
	}

	[Fact]
	public void ActivityCallbacksWritePrefsAndEscapeInTheMapQuits()
	{
		OpenMap();
		GamePayImpl pay = (GamePayImpl)GameManager.getPayInstance();
		// "true" and "false" map to OpenSound 1 and 0; "Angel;1.3" is split at the semicolon into
		// ProjectName and Version.
		pay.setVoiceSwitch("true");
		int on = PlayerPrefs.GetInt("OpenSound");
		pay.setVoiceSwitch("false");
		pay.SetCardType("2");
		pay.setProjectInfo("Angel;1.3");
		Assert.Equal("1 0 2 Angel 1.3", on + " " + PlayerPrefs.GetInt("OpenSound") + " " + PlayerPrefs.GetInt("CardType") + " " + PlayerPrefs.GetString("ProjectName") + " " + PlayerPrefs.GetString("Version"));
		// QuitGame("false") neither quits nor records QuitTime.
		pay.QuitGame("false");
		Assert.False(Application.quitCalled || PlayerPrefs.HasKey("QuitTime"));

		// Escape in the map prints quitGameRequest. The stub activity answers with
		// QuitGame("true"), which quits and stores QuitTime as six digits.
		string log = Log(() => { Input.PressKey(KeyCode.Escape); Engine.Step(0.1f); });
		Assert.True(log.Contains("activity.quitGameRequest()") && Application.quitCalled);
		Assert.Matches(@"^\d{6}$", PlayerPrefs.GetString("QuitTime"));

		// Each level event is printed as markUserCostom with an "_event_4" code and an
		// "event_level4" label.
		log = Log(() => { GamePayImpl.enterLevel(4); GamePayImpl.passLevel(4); GamePayImpl.failLevel(4); });
		foreach (string e in new[] { "enter", "pass", "fail" })
			Assert.Contains("activity.markUserCostom(_" + e + "_4, " + e + "_level4)", log);
	}
}

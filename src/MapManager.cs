/*
 * Runs the level map scene. Start launches loadResource, which does two things. On the first entry
 * it builds the angel animation factories, the monster factories and the UI pools. On every entry
 * it spawns the angel panel, the function buttons and the level layer, then sets loadEnd and
 * startMove for Update to consume. Update then hides the loading layer and starts moveLevelLayer,
 * which picks a chain of tips by the PlayerPrefs "LastScene" value. While canTouch is set and no
 * tip flag is on, Update handles level clicks and drag scrolling. Most progress lives in
 * PlayerPrefs keys; public static flags let outside code steer this class. updateManual refills
 * AngelManual points over time, and dealPay polls GamePayImpl each frame.
 */
using UnityEngine;
using System.Collections;
using DragonBones.Textures;
using DragonBones.Animation;
using System.IO;
using DragonBones.Utils;
using DragonBones.Objects;
using System.Collections.Generic;
using System;
using Com.Viperstudio.Utils;
using DragonBones.Factorys;
using UnityEngine.UI;

public class MapManager : MonoBehaviour {
    /// <summary>
    /// Gates dealInput and moveLevelScene in Update. Start clears it, and it stays false until a
    /// tip chain ends or a popup hands control back, so the map ignores touches while loading or
    /// while a tip is up.
    /// </summary>
    public static bool canTouch = false;
	//load
	public Text loadInfo;
	public Image loadImg;
	public Image loadPage;
	public Image loadBaffle;
	public GameObject jump;
	public GameObject LoadLayer;
	public GameObject animPart;
	/// <summary>
	/// Stays true until OnJumpClick. While true, the fade animations between load stages play; once
	/// false, Update draws the numeric progress bar through showLoad instead.
	/// </summary>
	private bool showLoadAnim = true;
	//gui_Layer
	public GameObject guiLayer;

	//level_Layer
	public GameObject mapLayer;
	private GameObject levelLayer;
	private LevelLayerManager levelMgr;
	/// <summary>
	/// Set once the level layer is spawned. Update reads it once to hide LoadLayer and restore the
	/// scale of the GUI and map layers.
	/// </summary>
	bool loadEnd=false;
	//关卡滚动
	public static bool updateManul=false;
	/// <summary>
	/// Raised at the end of loading. Update clears it in the same frame and starts moveLevelLayer,
	/// so the scene-entry tips run once per load.
	/// </summary>
	public static bool startMove=false;
	public static Vector3 currentLevelPos=Vector3.zero;
	/// <summary>
	/// Scales a touch delta in pixels to a world move. For example, a 10 pixel drag moves the level
	/// layer 0.3 units.
	/// </summary>
	float speed=0.03f;
	RaycastHit2D hit;
	Vector3 inputPos;

	//function_buttons
	private MapManager mapManager;
	/// <summary>
	/// Assigned during loadResource once the function buttons are spawned. dealPay, moveLevelLayer
	/// and doPayPoint_2 call into it, so it is null before that step.
	/// </summary>
	[HideInInspector]
	public FunctionButtonManager buttonManager;

	//top infomation
	private MapTopInfo topMgr;
    /// <summary>
    /// Baseline of AngelInfo Effective power. It is taken on the first load, and chargeFightChange
    /// compares against it to show a power increase.
    /// </summary>
    public static int fightValue = 0;
	public GameObject topObj;
	//debug
	public Text gameInfo;

	//load data
    private int loadProgress = 0;
	/// <summary>
	/// mapManager is this same component; it is handed to every spawned panel and tip as their link
	/// back to the map. canTouch is cleared here so no input is handled until loading ends.
	/// </summary>
	void Start () {
        AudioManager.getInstance().Play(SoundInfo.getMusicName(1));

		canTouch = false;
		mapManager=this.gameObject.GetComponent<MapManager>();
		topMgr=topObj.GetComponent<MapTopInfo>();

		StartCoroutine (loadResource ());
	}

	/// <summary>
	/// Clearing showLoadAnim skips every later fade block in loadResource and makes Update show the
	/// percentage bar. A fade loop already running still completes, because its while loop does not
	/// check the flag.
	/// </summary>
	public void OnJumpClick(){
		animPart.SetActive(false);
		showLoadAnim=false;
	}
	/// <summary>
	/// load resource
	/// </summary>
	/// <returns>The resource.</returns>
	private IEnumerator loadResource(){
        // Reset the tip flags so the touch gate in Update is not left closed by a tip from an
        // earlier visit of this scene.
        RewardTipManager.RewardOnTip = false;
        FightUpTip.onFightUpTip = false;
        jump.SetActive(false);
        loadBaffle.color = new Color(1,1,1,1);

        // A missing key reads 0, so only the first entry loads the heavy resources and then sets
        // the flag. Later entries go straight to spawning the panels, using the factories, atlas
        // data and pools that GlobalManager and the pool manager still hold.
        if (PlayerPrefs.GetInt("alreadyLoad") == 0)
        {
            jump.SetActive(true);
            // Records the starting power so chargeFightChange can later measure gains against it.
            fightValue = AngleInfo.Angle.Effective;
            PlayerPrefs.SetInt("alreadyLoad",1);
            loadBaffle.color = new Color(1, 1, 1, 0);
			
			#region mapAngel
			// An AngleResourse value of 3 swaps only the texture image. The atlas JSON on the next
			// line is read from the same path in both cases, so both images are cut by one region
			// layout.
			string textureDir= "RoleAnimations/tian_shi/texture";

			if(PlayerPrefs.GetInt("AngleResourse")==3){
				textureDir= "RoleAnimations/tian_shi/texture_2";
			}
			GlobalManager.angle_factory = new UnityFactory();
			TextAsset jsonReader = Resources.Load("RoleAnimations/tian_shi/texture", typeof(TextAsset)) as TextAsset;
			loadProgress = 3;
			// Each yield waits one frame, so the loading bar can redraw between the stages of this
			// single long coroutine.
			yield return 0;
			TextReader reader = new StringReader(jsonReader.text);
			// The JSON becomes a dictionary tree that AtlasDataParser turns into region data; the
			// TextureAtlas built below pairs that data with the loaded image.
			Dictionary<string, object> atlasRawData = Json.Deserialize(reader) as Dictionary<string, object>;
			GlobalManager.atlasData = AtlasDataParser.ParseAtlasData(atlasRawData);
			loadProgress = 6;
			yield return 0;
			
			UnityEngine.Texture _textures = Resources.Load<UnityEngine.Texture>(textureDir);
			TextureAtlas textureAtlas = new TextureAtlas(_textures, GlobalManager.atlasData);
			
			GlobalManager.angle_factory.AddTextureAtlas(textureAtlas);
			
			loadProgress = 9;
			yield return 0;
			
			//II骨骼资源:
			jsonReader = Resources.Load("RoleAnimations/tian_shi/skeleton", typeof(TextAsset)) as TextAsset;
			reader = new StringReader(jsonReader.text);
			Dictionary<string, object> skeletonRawData = Json.Deserialize(reader) as Dictionary<string, object>;
			
			loadProgress = 12;
			yield return 0;
			
			// The skeleton is registered under its own Name, which later armature lookups on
			// angle_factory will need to match.
			GlobalManager.skeletonData = ObjectDataParser.ParseSkeletonData(skeletonRawData);
			GlobalManager.angle_factory.AddSkeletonData(GlobalManager.skeletonData, GlobalManager.skeletonData.Name);

			GlobalManager.angle_skill_factory = new UnityFactory();
			textureDir= "RoleAnimations/tian_shi_skill/texture";
			if(PlayerPrefs.GetInt("AngleResourse")==3){
				textureDir= "RoleAnimations/tian_shi_skill/texture_2";
			}
			UnityEngine.Texture _textures1 = Resources.Load<UnityEngine.Texture>(textureDir);

			loadProgress = 15;
			yield return 0;

			TextAsset jsonReader1 = Resources.Load("RoleAnimations/tian_shi_skill/texture", typeof(TextAsset)) as TextAsset;

			// rate is 1 / 0.5 = 2, so i reaches 1 after about 0.5 seconds. At 60 frames per
			// second, each frame adds about 0.033.
			float i=0;
			float time=0.5f;
			double rate=1/time;
			// The baffle is shown opaque over the new load page image, then faded out with
			// easeOutBack. The skill atlas JSON is already loaded, and its parsing waits until
			// after this fade.
			if(showLoadAnim){
                loadBaffle.gameObject.SetActive(true);
                loadBaffle.color=new Color(1,1,1,1);
                loadPage.sprite=Resources.Load<SpriteRenderer>("Prefab/loadIcon2").sprite;
                while (i < 1)
                {
                    i = i + Time.deltaTime * (float)rate;
                    loadBaffle.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, i));

                    yield return 0;
                }
                // The eased value need not land exactly on 0, so the baffle is forced fully clear
                // and then hidden.
                loadBaffle.color=new Color(1,1,1,0);
                loadBaffle.gameObject.SetActive(false);
            }

			TextReader reader1 = new StringReader(jsonReader1.text);
			Dictionary<string, object> atlasRawData1 = Json.Deserialize(reader1) as Dictionary<string, object>;

			GlobalManager.atlasData_skill = AtlasDataParser.ParseAtlasData(atlasRawData1);
			
			loadProgress = 20;
			yield return 0;	

			TextureAtlas textureAtlas1 = new TextureAtlas(_textures1, GlobalManager.atlasData_skill);
			
			GlobalManager.angle_skill_factory.AddTextureAtlas(textureAtlas1);
			
			loadProgress = 25;
			yield return 0;	
			
			//骨骼数据资源:
			jsonReader = Resources.Load("RoleAnimations/tian_shi_skill/skeleton", typeof(TextAsset)) as TextAsset;
			reader = new StringReader(jsonReader.text);
			
			loadProgress = 30;
			yield return 0;	
			
			Dictionary<string, object> skeletonRawData1 = Json.Deserialize(reader) as Dictionary<string, object>;
			
			GlobalManager.skeletonData_skill = ObjectDataParser.ParseSkeletonData(skeletonRawData1);
			GlobalManager.angle_skill_factory.AddSkeletonData(GlobalManager.skeletonData_skill, GlobalManager.skeletonData_skill.Name);
			
		
			loadProgress = 35;
			yield return 0;	
			#endregion
			if(showLoadAnim){
				i=0;
                loadBaffle.gameObject.SetActive(true);
                loadBaffle.color=new Color(1,1,1,1);
                loadPage.sprite=Resources.Load<SpriteRenderer>("Prefab/loadIcon3").sprite;
                while (i < 1)
                {
                    i = i + Time.deltaTime * (float)rate;
                    loadBaffle.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, i));
                    yield return 0;
                }
                loadBaffle.color=new Color(1,1,1,0);
                loadBaffle.gameObject.SetActive(false);
            }
            //load monsters
            int[] monsters = ReadConfigureInfo.ReadLevelInfo(PlayerPrefs.GetInt("OpenLevelId")).MonsterIds;
            for (int i1 = 0; i1 < monsters.Length; i1++)
            {
                GlobalManager.getNpcFactory(ReadConfigureInfo.ReadNpcInfo(monsters[i1]).ResPath);
                loadProgress +=5;
                yield return 0;
            }

			//load pool
			Singleton<MapPrefabPoolManager>.Instance.addPool("MapAngel");
			Singleton<MapPrefabPoolManager>.Instance.addPool("FunctionButton");
			Singleton<MapPrefabPoolManager>.Instance.addPool("LevelLayerManager");
            Singleton<MapPrefabPoolManager>.Instance.addPool("GetDropDesc");
            loadProgress = 65;
            yield return 0;
			if(showLoadAnim){
				i=0;
                loadBaffle.gameObject.SetActive(true);
                loadBaffle.color=new Color(1,1,1,1);
				loadPage.sprite=Resources.Load<SpriteRenderer>("Prefab/loadIcon4").sprite;
                while (i < 1)
                {
                    i = i + Time.deltaTime * (float)rate;
                    loadBaffle.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Tween.easeOutBack(0, 1, i));
                    yield return 0;
                }
                loadBaffle.color=new Color(1,1,1,0);
                loadBaffle.gameObject.SetActive(false);
            }
        }
		

        // Setting transform.parent keeps the world scale, so localScale is reset to 1 to fit the
        // GUI canvas. Every panel spawned in this class repeats this step.
        GameObject angelTop = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("MapAngel").gameObject;
        angelTop.transform.parent=guiLayer.transform;
        angelTop.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
        angelTop.GetComponent<MapAngelManager>().initAngleInfo(mapManager);
        loadProgress = 70;
        yield return 0;

        //function_buttons
        GameObject functionButton = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("FunctionButton").gameObject;
        functionButton.transform.parent = guiLayer.transform;
        functionButton.GetComponent<RectTransform>().localPosition = Vector3.zero;
        functionButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
		buttonManager= functionButton.GetComponent<FunctionButtonManager> ();
		buttonManager.initInfo (mapManager);
		loadProgress = 75;
		yield return 0;

		//top info
        if (PlayerPrefs.GetInt("startRevivorManual") > 0)
        {
            StartCoroutine(updateManual());
        }
        else
        {
            if (PlayerPrefs.GetInt("AngelManual") < 5)
            {
                PlayerPrefs.SetInt("startRevivorManual", 1);
                // The stamp is day of month, hour, minute and second as one number, which
                // updateManual parses as an int.
                PlayerPrefs.SetString("ReviveManulTime", DateTime.Now.ToString("ddHHmmss"));
                StartCoroutine(updateManual());
            }
            else
            {
                PlayerPrefs.SetInt("startRevivorManual", 0);
                topMgr.initManulInfo();
            }
        }

        loadProgress = 80;
        yield return 0;

        // Runs a collection after the large JSON trees and textures are loaded, before the level
        // layer is spawned.
        System.GC.Collect();
        loadProgress = 95;
        yield return 0;
        //levels
        levelLayer = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("LevelLayerManager").gameObject;
        levelLayer.transform.parent = mapLayer.transform;
        levelLayer.transform.localScale = new Vector3(1, 1, 1);
        // After a won level with more than three levels open, the layer starts at x 2, so
        // moveLevelLayer can slide it back to 0.
        if (PlayerPrefs.GetInt("OpenLevelId") > 3 && PlayerPrefs.GetString("LastScene").Equals("WinScene"))
        {
            levelLayer.transform.position = new Vector3(2, levelLayer.transform.position.y, levelLayer.transform.position.z);
        }

        // Cached here because tips, arrows and scroll bounds all go through levelMgr, which is
        // null until this point.
        levelMgr = levelLayer.GetComponent<LevelLayerManager>();
        loadProgress = 100;
        loadEnd = true;
        // startMove has Update start moveLevelLayer, which shows the tips for the scene the map
        // was entered from.
        startMove = true;
        // Yielding a plain value waits one frame, so the particle system is created after Update
        // has processed loadEnd and startMove.
        yield return 2;
        Instantiate(Resources.Load<GameObject>("Prefab/Pool/MapParticleSystem"), Vector3.zero, Quaternion.identity);
    }

	/// <summary>
	/// deal sign tip
	/// </summary>
	private void dealSignTip(){
		if (!PlayerPrefs.HasKey ("showSignDay")) {
			PlayerPrefs.SetString ("showSignDay", System.DateTime.Now.ToString ("yyyy-MM-dd 00:00:00"));
			PlayerPrefs.SetInt ("SignDayCount", 0);
			showSignTip ();
		} else {
			if(getTimeOff() >= 1){
				PlayerPrefs.SetInt ("SignDayCount", getTimeOff ());
				//next circle
				if(PlayerPrefs.GetInt("SignDayCount")>6){
					PlayerPrefs.SetString ("showSignDay", System.DateTime.Now.ToString ("yyyy-MM-dd 00:00:00"));
					PlayerPrefs.SetInt ("SignDayCount", 0);
					PrefsUtil.SetArrayInt("signMark",new int[7]);
				}
				showSignTip ();
			}else{
				dealMapSceneTip();
			}
		}
	}

	/// <summary>
	/// Takes the absolute difference of the two tick counts and returns whole days. Because the
	/// stamp is a midnight, the result rises at each midnight: a stamp at 00:00 and now 34 hours
	/// later gives 1.
	/// </summary>
	public int getTimeOff(){
		DateTime signTime = Convert.ToDateTime (PlayerPrefs.GetString ("showSignDay"));
		DateTime nowTime = System.DateTime.Now;
		TimeSpan signSpan = new TimeSpan(signTime.Ticks);
		TimeSpan nowSpan = new TimeSpan(nowTime.Ticks);
		TimeSpan timespan = signSpan.Subtract(nowSpan).Duration();  

		return timespan.Days;
	}

	/// <summary>
	/// The SignTip pool is added on demand, and the tip is placed under guiLayer's parent so it
	/// sits above the GUI layer. The current SignDayCount and the value 2 are passed to it.
	/// </summary>
	private void showSignTip(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (3));
		Singleton<MapPrefabPoolManager>.Instance.addPool("SignTip");
		GameObject signTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("SignTip").gameObject;
		signTip.transform.parent=guiLayer.transform.parent;
		signTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
		signTip.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
		signTip.GetComponent<SignTip> ().initInfo (mapManager, PlayerPrefs.GetInt ("SignDayCount"),2);
	}

	/// <summary>
	/// Activates the last entry of levelMgr.levelObjs and enables touch before the guide overlay is
	/// created, so the guide can point at an active level.
	/// </summary>
	public void showLevelGuide(){
		levelMgr.levelObjs [levelMgr.levelObjs.Count - 1].SetActive (true);
		canTouch = true;
		levelMgr.setLevel1 (false);
		GameObject levelTemp = Instantiate (Resources.Load<GameObject> ("Prefab/Pool/LevelGuide"), Vector3.zero, Quaternion.identity) as GameObject;
		levelTemp.transform.parent = guiLayer.transform;
		levelTemp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		levelTemp.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		levelTemp.GetComponent<LevelGuide> ().initInfo (levelMgr);
	}

	/// <summary>
	/// deal map scene tip
	/// </summary>
	public void dealMapSceneTip(){
		if(!PlayerPrefs.HasKey("GuideLevel")){
			PlayerPrefs.SetInt("GuideLevel",1);
			showLevelGuide();
		}else{
			//show level reward
			if(PlayerPrefs.GetInt("levelRewardProgress") < PrefsUtil.GetArrayInt("LevelRewardId").Length
			   && PrefsUtil.GetArrayInt("LevelRewardId")[PlayerPrefs.GetInt("levelRewardProgress")]
			   .Equals(PlayerPrefs.GetInt("OpenLevelId") - 1)){
				SoundManager.getInstance ().Play (SoundInfo.getMusicName (3));
				GameObject levelRewardTip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/LevelRewardTip"), Vector3.zero, Quaternion.identity) as GameObject;
				levelRewardTip.transform.parent = guiLayer.transform;
				levelRewardTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				levelRewardTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
				levelRewardTip.GetComponent<LevelRewardTip> ().initInfo (mapManager,PrefsUtil.GetArrayInt("LevelRewardAmount")[PlayerPrefs.GetInt("levelRewardProgress")]);
				PlayerPrefs.SetInt("levelRewardProgress",PlayerPrefs.GetInt("levelRewardProgress")+1);
			}else{
				if (PlayerPrefs.HasKey("FirseChangeWear"))
				{
					PlayerPrefs.DeleteKey("FirseChangeWear");
					GameObject roleTip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/RoleTip"), Vector3.zero, Quaternion.identity) as GameObject;
					roleTip.transform.parent = guiLayer.transform;
					roleTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
					roleTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
					roleTip.GetComponent<RoleTip> ().initInfo (mapManager,1);
				}else if(PlayerPrefs.HasKey("ShowRoleUpGuide")){
					PlayerPrefs.DeleteKey("ShowRoleUpGuide");
					GameObject roleTip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/RoleTip"), Vector3.zero, Quaternion.identity) as GameObject;
					roleTip.transform.parent = guiLayer.transform;
					roleTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
					roleTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
					roleTip.GetComponent<RoleTip> ().initInfo (mapManager,0);
				}else if(PlayerPrefs.HasKey("showGoldLevelTip")&&PlayerPrefs.GetInt("showGoldLevelTip").Equals(1)){
					PlayerPrefs.SetInt("showGoldLevelTip",2);
					GameObject openFunctionTip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/OpenFunctoinTip"), Vector3.zero, Quaternion.identity) as GameObject;
					openFunctionTip.transform.parent = guiLayer.transform;
					openFunctionTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
					openFunctionTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
					openFunctionTip.GetComponent<OpenFunctionTip> ().initInfo (1, mapManager);
				}else if(PlayerPrefs.HasKey("showLotteryTip")&&PlayerPrefs.GetInt("showLotteryTip").Equals(1)){
					PlayerPrefs.SetInt("showLotteryTip",2);
					GameObject openFunctionTip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/OpenFunctoinTip"), Vector3.zero, Quaternion.identity) as GameObject;
					openFunctionTip.transform.parent = guiLayer.transform;
					openFunctionTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
					openFunctionTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
					openFunctionTip.GetComponent<OpenFunctionTip> ().initInfo (0, mapManager);
				}else{
					if(PlayerPrefs.GetInt("OpenSkillId")!=0){
						GameObject openFunctionTip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/OpenFunctoinTip"), Vector3.zero, Quaternion.identity) as GameObject;
						openFunctionTip.transform.parent = guiLayer.transform;
						openFunctionTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
						openFunctionTip.GetComponent<RectTransform>().localPosition=Vector3.zero;
						// The id is offset by 200010 before being handed to the tip; for example,
						// 200012 passes 2. The key is then zeroed so the tip is not repeated.
						openFunctionTip.GetComponent<OpenFunctionTip> ().initInfo (PlayerPrefs.GetInt("OpenSkillId")-200010, mapManager);
						PlayerPrefs.SetInt("OpenSkillId",0);
					}else{
						canTouch = true;
						dealPayTip ();
					}
				}
			}
		}
	}

	/// <summary>
	/// A nonzero ShowPayPoint either opens the in-game pay popup or, when payInAndroid is set,
	/// calls pay directly. The value is then zeroed so this runs once. Without a pending point, the
	/// down arrow is added only after the level guide has been seen.
	/// </summary>
	public void dealPayTip(){
		if (PlayerPrefs.GetInt ("ShowPayPoint") != 0) {
			levelMgr.addArrowDown();
            if (!GamePayImpl.payInAndroid)
            {
                GameObject gamePayTip = Instantiate(Resources.Load<GameObject>("Prefab/Pool/GamePayTip"), Vector3.zero, Quaternion.identity) as GameObject;
                gamePayTip.transform.parent = guiLayer.transform;
                gamePayTip.GetComponent<RectTransform>().localPosition = Vector3.zero;
                gamePayTip.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                gamePayTip.GetComponent<GamePayTip>().initInfo(PlayerPrefs.GetInt("ShowPayPoint"));
            }
            else
            {
                GameManager.getPayInstance().pay(PlayerPrefs.GetInt("ShowPayPoint"));
            }
			PlayerPrefs.SetInt("ShowPayPoint",0);
		} else {
			if (PlayerPrefs.HasKey ("GuideLevel")) {
				levelMgr.addArrowDown();
			}
		}
	}

	/// <summary>
	/// charge fight change
	/// </summary>
	public void chargeFightChange(){
		if (fightValue < AngleInfo.Angle.Effective) {
			Singleton<MapPrefabPoolManager>.Instance.addPool("FightUpTip");
			GameObject fightUpTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("FightUpTip").gameObject;
			fightUpTip.transform.parent = guiLayer.transform;
			fightUpTip.transform.localScale = new Vector3 (1, 1, 1);
			fightUpTip.transform.localPosition = Vector3.zero;
			fightUpTip.GetComponent<FightUpTip> ().initInfo (AngleInfo.Angle.Effective - fightValue, fightValue);
		} else {
			fightValue=AngleInfo.Angle.Effective;
		}
	}

	/// <summary>
	/// Seconds elapsed since ReviveManulTime. It is public static so code outside this class can
	/// read the live countdown.
	/// </summary>
	public static int manualPassTime=0;
	/// <summary>
	/// start updateManual
	/// </summary>
	/// <returns>The manual.</returns>
	public IEnumerator updateManual(){
		int nowTime=0;
		int startTime=int.Parse(PlayerPrefs.GetString("ReviveManulTime"));
		manualPassTime=0;
		while (PlayerPrefs.GetInt("startRevivorManual") > 0) {
			nowTime = int.Parse (DateTime.Now.ToString ("ddHHmmss"));
			// Days, hours, minutes and seconds are each subtracted and weighted, so a time that
			// crosses a minute, hour or day counts right: 5140320 to 6140320 gives 1*86400 = 86400
			// seconds, and 5105950 to 5110003 gives 13.
			manualPassTime=((nowTime/1000000)-(startTime/1000000))*3600*24
			+((nowTime%1000000/10000)-(startTime%1000000/10000))*3600
				+((nowTime%1000000%10000/100)-(startTime%1000000%10000/100))*60
				+((nowTime%1000000%10000%100)-(startTime%1000000%10000%100));
			// One point of AngelManual is refilled per 600 seconds; below that the top bar shows
			// the seconds left, e.g. manualPassTime 120 shows 480.
			if(manualPassTime<600){
				// If the points were brought to 5 by other means while the timer ran, the timer
				// stops and the top bar shows the full count.
				if (PlayerPrefs.GetInt ("AngelManual") < 5) {
					topMgr.updateManualTime(600-manualPassTime);
				} else {
					PlayerPrefs.SetInt("startRevivorManual",0);
					topMgr.initManulInfo();
				}
			}else{
				// Whole 600 second periods are added and the total is capped at 5, e.g. 3 points
				// plus manualPassTime 1900 gives 3 + 3 = 6, stored as 5.
				if(PlayerPrefs.GetInt ("AngelManual") + (manualPassTime/600) > 5){
					PlayerPrefs.SetInt ("AngelManual", 5);
				}else{
					PlayerPrefs.SetInt ("AngelManual", PlayerPrefs.GetInt ("AngelManual") + (manualPassTime/600));
				}
				topMgr.initManulInfo();
				// After a refill, the timer restarts from the current time, so leftover seconds
				// are dropped. For example, 1900 seconds yields 3 points, and the remaining 100
				// seconds do not carry over.
				if (PlayerPrefs.GetInt ("AngelManual") < 5) {
                    Debug.Log("revive");
					PlayerPrefs.SetInt ("startRevivorManual", 1);
					PlayerPrefs.SetString ("ReviveManulTime", DateTime.Now.ToString ("ddHHmmss"));
					startTime=int.Parse(PlayerPrefs.GetString("ReviveManulTime"));
				} else {
					PlayerPrefs.SetInt ("startRevivorManual", 0);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Per frame, Update does the following in order: quit keys, the load bar, one-shot consumption
	/// of loadEnd and startMove, gated input, payment polling, the manual-refill request, and
	/// finally advancing the animation clock by this frame's time.
	/// </summary>
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GamePayImpl.quitRequest();
        }
        else if (Input.GetKeyDown(KeyCode.Home))
        {
            GamePayImpl.quitRequest();
        }
        // The percentage bar appears only after the player has skipped the load animation, and
        // only until loading reaches 100.
        if (!showLoadAnim && loadProgress < 100)
        {
            showLoad();
        }
		//load
		if(loadEnd){
			loadEnd=false;
			LoadLayer.SetActive(false);
			guiLayer.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
			mapLayer.transform.localScale = new Vector3(1,1,1);
		}
		if(startMove){
			startMove=false;
			StartCoroutine(moveLevelLayer());
		}

        //touch
        if (canTouch && !MapTopInfo.onTipState && !RewardTipManager.RewardOnTip && !FightUpTip.onFightUpTip)
        {
            dealInput();
            moveLevelScene();
        }
        dealPay();
		if (updateManul) {
			updateManul=false;
			StartCoroutine(updateManual());
		}
        // Advances the shared animation clock that drives the armatures built by the factories.
        WorldClock.Clock.AdvanceTime(Time.deltaTime);
	}

	/// <summary>
	/// deal pay result
	/// </summary>
	private void dealPay(){
		if (GamePayImpl.payState.Equals(Pay_State.PAY_SUCCESS)) {
			GamePayImpl.payState=Pay_State.PAY_END;
			switch(GamePayImpl.payPoint){
			case 2:
			case 5:
				StartCoroutine(doPayPoint_2());
				break;
			case 6:
				showResultTip(new string[]{"获得钻石100个"});
				break;
			case 7:
				showResultTip(new string[]{"获得钻石170个"});
				break;
			case 8:
				showResultTip(new string[]{"获得钻石30个"});
				break;
			case 9:
				showResultTip(new string[]{"获得钻石65个"});
				break;
			case 10:
				showResultTip(new string[]{"获得钻石135个"});
				break;
			case 11:
				showResultTip(new string[]{"获得钻石5个"});
				break;
			case 1:
				buttonManager.updateBtnInfo ();
				RoleView.showWingBtn = true;
				chargeFightChange ();
				break;
			default:
				chargeFightChange ();
				buttonManager.updateBtnInfo ();
				break;
			}
			GamePayImpl.payPoint=0;
		} else if (GamePayImpl.payState.Equals(Pay_State.PAY_FAIL)) {
			GamePayImpl.payState=Pay_State.PAY_END;
			GamePayImpl.payPoint=0;
			buttonManager.updateBtnInfo ();
		}
	}

    /// <summary>
    /// The bar is 4.64 units wide per percent, so 464 at 100. Its centre sits at half the width
    /// minus 232, which keeps the left edge at -232. For example, 50 percent gives width 232 and x
    /// -116.
    /// </summary>
    private void showLoad()
    {
        loadInfo.text="loading" + loadProgress + "%";
        loadImg.GetComponent<RectTransform>().sizeDelta=new Vector2(4.64f*loadProgress,16);
        loadImg.GetComponent<RectTransform>().localPosition = new Vector3(loadImg.GetComponent<RectTransform>().sizeDelta.x / 2 - 480+248, -201, 0);
    }

	/// <summary>
	/// move levelLayer
	/// </summary>
	private IEnumerator moveLevelLayer(){
		if(PlayerPrefs.GetString("LastScene").Equals("WinScene")){
			if (PlayerPrefs.GetInt ("OpenLevelId") > 3) {
				float speed = 1f;
				while (levelLayer.transform.position.x > 0.5f) {
					levelLayer.transform.position = levelLayer.transform.position - new Vector3 (speed * Time.deltaTime * 2, 0, 0);
					yield return 0;
				}
				while (levelLayer.transform.position.x > 0.0f) {
					levelLayer.transform.position = levelLayer.transform.position - new Vector3 (speed * Time.deltaTime/2, 0, 0);
					yield return 0;
				}
				// Snaps to exactly 0, because the last frame's step can overshoot below 0.
				levelLayer.transform.position = new Vector3 (0, levelLayer.transform.position.y, levelLayer.transform.position.z);
			}
			dealMapSceneTip ();
		}else if(PlayerPrefs.GetString("LastScene").Equals("LoadScene")){
			dealSignTip();
		}else if(PlayerPrefs.GetString("LastScene").Equals("FailScene")){
			yield return 0;
			canTouch = true;
			if(PlayerPrefs.GetInt("action_type").Equals(1)){
				PlayerPrefs.SetInt("action_type",0);
				buttonManager.QiFuClick();
			}else if(PlayerPrefs.GetInt("action_type").Equals(2)){
				PlayerPrefs.SetInt("action_type",0);
				buttonManager.RoleClick();
			}else{
				dealPayTip ();
			}
		}
	}

	/// <summary>
	/// scrollPositionX holds this frame's horizontal move, scrollVelocity the glide speed after
	/// release, timeTouchPhaseEnded the release time, and lastDeltaPosX the direction or bounce
	/// value used to compute the glide.
	/// </summary>
	private float scrollPositionX = 0;
	private float scrollVelocity = 0;
	private float timeTouchPhaseEnded;
	private float lastDeltaPosX = 0;
	/// <summary>
	/// level moving
	/// </summary>
	private void moveLevelScene(){
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				gameInfo.text=""+Input.GetTouch(0).deltaPosition.x;
				scrollPositionX = Input.GetTouch (0).deltaPosition.x;
				if(Mathf.Abs(scrollPositionX)<1.5f){
					scrollPositionX = 0;
					lastDeltaPosX = 0;
					return;
				}
				if (scrollPositionX > 0) {
					lastDeltaPosX = 1;
					// Scrolling right stops when the last level is at x -4.5 or more; from -5.2
					// the earlier page of levels is loaded and the fling is reversed.
					if (levelMgr.levelObjs [levelMgr.levelObjs.Count - 1].transform.position.x >= -4.5f) {
						scrollPositionX = 0;
						lastDeltaPosX = 0;
					} else if (levelMgr.levelObjs [levelMgr.levelObjs.Count - 1].transform.position.x >= -5.2f) {
						lastDeltaPosX = -scrollPositionX;
						levelMgr.loadFrontLevels ();
					}
				} else if (scrollPositionX < 0) {
					lastDeltaPosX = -1;
					// Scrolling left stops once the first level is at x 4 or less; between 4 and
					// 4.5 the release glide is reversed, with no levels loaded.
					if (levelMgr.levelObjs [0].transform.position.x <= 4f) {
						scrollPositionX = 0;
						lastDeltaPosX = 0;
					} else if (levelMgr.levelObjs [0].transform.position.x <= 4.5f) {
						lastDeltaPosX = -scrollPositionX;
					}
				}
			} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				// Glide speed is lastDeltaPosX times 0.5 over the last touch frame time, truncated
				// to int. For example, direction 1 with a 0.016 second frame gives 31, and a
				// bounce value of -12 gives -375.
				scrollVelocity = (int)(lastDeltaPosX*0.5f / Input.GetTouch (0).deltaTime);
				timeTouchPhaseEnded = Time.time;
			}

			levelLayer.transform.position += new Vector3 (scrollPositionX * speed, 0f);
		} else if (scrollVelocity != 0) {      
			//slow down the movement using linear interpolation
			float timeSinceTouchPhaseEnded = (Time.time - timeTouchPhaseEnded) / 0.5f;                               //animationLength ---> how long should the scrolling last
			float newLerpedScrollPositionX = Mathf.Lerp (scrollVelocity, 0, timeSinceTouchPhaseEnded);

			scrollPositionX = newLerpedScrollPositionX * Time.deltaTime;

			// Once the half second is over, the velocity is cleared, so this branch stops running
			// until the next release.
			if (timeSinceTouchPhaseEnded >= 1f)            //1 ---> animationLength
				scrollVelocity = 0;
			levelLayer.transform.position += new Vector3 (scrollPositionX * speed, 0f);
		}
	}

	/// <summary>
	/// Blocks touch and announces six fixed props 0.3 seconds apart. wearWorths maps each worn
	/// decoration slot (DecorationID 1 to 6; 7 is skipped) to its Worth. A prop no better than the
	/// worn item in its slot goes to the backpack, and better ones are listed in RewardTipManager.
	/// For example, worn worth 50 against prop worth 40 goes to the backpack, while 60 is shown.
	/// Empty slots stay 0, so any prop with a positive worth is shown.
	/// </summary>
	private IEnumerator doPayPoint_2(){
		canTouch = false;
		int[] propIds = new int[]{314101,314201,314301,
			314401,314501,314601};
		PropInfo[] props = new PropInfo[6];
		for (int i = 0; i < props.Length; i++) {
			props[i] = ReadConfigureInfo.getPropInfo(propIds[i]);
		}
		for(int i = 0;i < props.Length;i++){
			GameObject descObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("GetDropDesc").gameObject;
			descObj.transform.parent=guiLayer.transform;
			descObj.GetComponent<RectTransform>().localPosition=Vector3.zero;
			descObj.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
			descObj.GetComponent<GetDropDesc>().initInfo("获得道具"+props[i].Name);
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.5f);
		int[] wearWorths=new int[6];

		List<PropInfo> showProps = new List<PropInfo>();
		for(int i=0;i<GamePropManager.Instance.WearDecorationIds.Length;i++){
			PropInfo wearOne = ReadConfigureInfo.getPropInfo(GamePropManager.Instance.WearDecorationIds[i]);
			if(wearOne.DecorationID != 7){
				wearWorths[wearOne.DecorationID-1]=wearOne.Worth;
			}
		}
		for(int i = 0;i < props.Length;i++){
			if(props[i].Worth<=wearWorths[props[i].DecorationID-1]){
				GamePropManager.Instance.addBackPackId(props[i],1);
			}else{
				showProps.Add(props[i]);
			}
		}
		//show pack tip

		canTouch = true;
		levelMgr.addArrowDown();
		buttonManager.updateBtnInfo();
		Singleton<MapPrefabPoolManager>.Instance.addPool("RewardTipManager");
		GameObject tip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("RewardTipManager").gameObject;
		tip.transform.parent=guiLayer.transform;
		tip.GetComponent<RectTransform>().localPosition=Vector3.zero;
		tip.GetComponent<RectTransform>().localScale= new Vector3(1,1,1);
		tip.GetComponent<RewardTipManager>().initInfo(showProps.ToArray());
	}

	/// <summary>
	/// Shared with showResultTips, which reads it while it runs and nulls it at the end. A second
	/// call before the first finishes replaces the array the running loop reads.
	/// </summary>
	private string[] tips;
	public void showResultTip(string[] tips){
		this.tips = tips;
		StartCoroutine(showResultTips ());
	}

	/// <summary>
	/// Spawns one drop message per string, 0.8 seconds apart, under guiLayer's parent so the
	/// messages sit above the GUI layer.
	/// </summary>
	private IEnumerator showResultTips(){
		for (int i = 0; i < tips.Length; i++) {
			GameObject descObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("GetDropDesc").gameObject;
			descObj.transform.parent = guiLayer.transform.parent;
			descObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			descObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			descObj.GetComponent<GetDropDesc> ().initInfo (tips[i]);
			yield return new WaitForSeconds (0.8f);
		}
		tips = null;
	}
	/// <summary>
	/// A press is turned into a world point and tested with a zero-length 2D raycast. A hit counts
	/// as a level when its parent or grandparent is named level_i, with i running only up to
	/// OpenLevelId, so locked levels never respond. Entering needs at least one AngelManual point;
	/// otherwise ManualTip opens. Level 7 shows its entry tip freely the first time, then needs
	/// GoldLevelTimes of at least 1, or else pay point 3 is requested and touch is handed back.
	/// </summary>
	private void dealInput(){
		if (Input.GetMouseButtonDown (0)) {
			inputPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			inputPos.z = 0;
			hit = Physics2D.Raycast (inputPos, new Vector2 (0, 0), 0.1F, -1);
			if (hit.collider != null) {
				for (int i = 1; i <= PlayerPrefs.GetInt ("OpenLevelId"); i++) {
					if (hit.transform.parent.name.Equals ("level_" + i) || hit.transform.parent.parent.name.Equals ("level_" + i)) {
						if (PlayerPrefs.GetInt ("AngelManual") > 0) {
							canTouch = false;
							SoundManager.getInstance ().Play (SoundInfo.getMusicName (3));
							if (i.Equals (7)) {
								if (!PlayerPrefs.HasKey ("firstEnter7")) {
									PlayerPrefs.SetInt ("firstEnter7", 1);
									Singleton<MapPrefabPoolManager>.Instance.addPool ("EnterTip");
									GameObject enterTipObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("EnterTip").gameObject;
									enterTipObj.transform.parent = guiLayer.transform.parent;
									enterTipObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
									enterTipObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
									enterTipObj.GetComponent<EnterManager> ().initInfo (i);
								} else if (PlayerPrefs.GetInt ("GoldLevelTimes") >= 1) {
									Singleton<MapPrefabPoolManager>.Instance.addPool ("EnterTip");
									GameObject enterTipObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("EnterTip").gameObject;
									enterTipObj.transform.parent = guiLayer.transform.parent;
									enterTipObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
									enterTipObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
									enterTipObj.GetComponent<EnterManager> ().initInfo (i);
								} else {
									canTouch = true;
									if (!GamePayImpl.payInAndroid) {
										GameObject gamePayTip = Instantiate (Resources.Load<GameObject> ("Prefab/Pool/GamePayTip"), Vector3.zero, Quaternion.identity) as GameObject;
										gamePayTip.transform.parent = this.transform.parent;
										gamePayTip.GetComponent<RectTransform> ().localPosition = Vector3.zero;
										gamePayTip.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
										gamePayTip.GetComponent<GamePayTip> ().initInfo (3);
									} else {
										GameManager.getPayInstance ().pay (3);
									}
								}
							} else {
								Singleton<MapPrefabPoolManager>.Instance.addPool ("EnterTip");
								GameObject enterTipObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("EnterTip").gameObject;
								enterTipObj.transform.parent = guiLayer.transform.parent;
								enterTipObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
								enterTipObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
								enterTipObj.GetComponent<EnterManager> ().initInfo (i);
							}
						} else {
							SoundManager.getInstance ().Play (SoundInfo.getMusicName (3));
							Singleton<MapPrefabPoolManager>.Instance.addPool ("ManualTip");
							GameObject manualTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("ManualTip").gameObject;
							manualTip.transform.parent = guiLayer.transform.parent;
							manualTip.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
							manualTip.GetComponent<RectTransform> ().localPosition = Vector3.zero;
							manualTip.GetComponent<ManualTip> ().initInfo (1);
						}
					}
				}
			}
		}
	}
}

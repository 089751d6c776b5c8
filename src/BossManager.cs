/*
 * Loads a DragonBones skeleton, texture and atlas from Resources once in Start, then on each play
 * request rebuilds the boss armature from that factory, places it, registers it with the shared
 * world clock and plays an animation once or in a loop. The GameObject's own name chooses the
 * armature, the animation and the effect prefab, and bossName chooses the resource folders. Start
 * must run before any play call, because the factory and the effect object are created there.
 */
using UnityEngine;
using DragonBones.Factorys;
using Com.Viperstudio.Utils;
using System.Collections.Generic;
using DragonBones.Objects;
using DragonBones.Animation;
using DragonBones.Textures;

public class BossManager : MonoBehaviour {

	private UnityFactory factory;
	private DragonBones.Armature armature;
	private DragonBones.Armature lastArmature;

	private GameObject boss;


	private string armatureName;
	private GameObject effectObj;

	private string bossName = "boss_30005";

	Vector3 bossPosition = new Vector3 (0, -1, 0);

	private bool isLoop;

	private bool showEffect = true;

	void Start () {
		this.initNPCData (bossName);
		if (showEffect) {
			loadAttackEffects();
		}
	}

	public void playSkillBehavior () {
		// The object's name serves as both the armature name and the animation name below.
		armatureName = this.transform.name;

		// An earlier armature's display is destroyed and taken off the world clock first, so
		// repeated plays do not leave an old boss on screen that is still being advanced.
		if (this.armature != null)
		{
			GameObject.Destroy((this.armature.Display as DragonBones.Display.UnityArmatureDisplay).Display);
			DragonBones.Animation.WorldClock.Clock.Remove(this.armature);
		}

		armature = factory.BuildArmature(armatureName, null, bossName, null, null);

		//可以做一些预先设置缩放大小，位置等
		boss = (armature.Display as DragonBones.Display.UnityArmatureDisplay).Display;

		boss.name = "Boss";
		boss.transform.position = bossPosition;

		// Steps the new armature once before the world clock takes over its updates.
		armature.AdvanceTime (1.0f);
		DragonBones.Animation.WorldClock.Clock.Add(armature);

		// The fourth argument is the play count: 0 repeats without end, and NaN leaves the count
		// to the animation data.
		armature.Animation.GotoAndPlay(                       armatureName,                 -1, -1, isLoop ? 0.0f : float.NaN, 0, null, "sameLayerAndGroup", true, true, true);

		//是否显示
		if (showEffect) {
			showSkillEffect ();
		}
	}

	/// <summary>
	/// Play skill base animation and effect(if has).
	/// </summary>
	[ContextMenu("Play Once")]
	public void PlaySkill ()
	{
		isLoop = false;
		playSkillBehavior ();
	}

	/// <summary>
	/// Play loop skill and effect
	/// </summary>
	[ContextMenu("Play Loop")]
	public void PlaySkillLoop () {

		isLoop = true;
		playSkillBehavior ();
	}

	//create armature from json file
	private void initNPCData (string dir) {
		// Reads three assets under RoleAnimations/<dir>: the skeleton text, plus a texture and its
		// atlas text, which share the name texture and differ only by asset type.
		dir = "RoleAnimations/" + dir;

		//create skeletonData.
		TextAsset jsonText = (TextAsset)Resources.Load (dir+"/skeleton",typeof(TextAsset));
		System.IO.TextReader reader = new System.IO.StringReader (jsonText.text); 
		Dictionary<string,object> rawData = Json.Deserialize(reader) as Dictionary<string,object>;
		SkeletonData skeletonData = ObjectDataParser.ParseSkeletonData(rawData);

		//create texture altlas.
		Texture texture = Resources.Load<Texture> (dir+"/texture");
		jsonText = (TextAsset)Resources.Load (dir+"/texture",typeof(TextAsset));
		reader = new System.IO.StringReader (jsonText.text); 
		Dictionary<string,object> rawData2 = Json.Deserialize(reader) as Dictionary<string,object>;
		AtlasData atlasData = AtlasDataParser.ParseAtlasData(rawData2);
		TextureAtlas textureAtlas = new TextureAtlas(texture, atlasData);

		//create factory.
		factory = new UnityFactory();
		// The skeleton is keyed by the name stored in its own data, not by dir.
		factory.AddSkeletonData(skeletonData, skeletonData.Name);
		factory.AddTextureAtlas(textureAtlas, null);
	}

	private void loadAttackEffects () {
		//加载指定的prefab
		string prefabName = "Effect/Prefab/" + bossName + "/" + this.transform.name;
		// The effect is created only once, hidden, at this object's position; showSkillEffect
		// reuses it on every play.
		effectObj = Instantiate(Resources.Load<GameObject>(prefabName), this.transform.position, Quaternion.identity) as GameObject;
		effectObj.SetActive (false);
	}

	public void showSkillEffect() {

		// Rotation and position are reset to the boss position before each replay.
		effectObj.SetActive (true);
		effectObj.transform.localEulerAngles = Vector3.zero;
		effectObj.transform.localPosition = bossPosition;

		effectObj.GetComponent<ParticleAndAnimation> ().PlayOnce ();
	}

}

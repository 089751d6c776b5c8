/*
 * Builds and holds DragonBones UnityFactory instances shared through static fields: one for the
 * angle's body animations, one for its skill animations, and one cached per NPC resource folder.
 * The angle factories pair preset atlas and skeleton data with a texture chosen by the
 * AngleResourse preference, so those data fields must be filled before loadAngle runs. NPC
 * factories are parsed from JSON under Resources on first request and reused afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones.Factorys;
using DragonBones.Objects;
using DragonBones.Textures;
using Com.Viperstudio.Utils;
using System.IO;

public class GlobalManager : MonoBehaviour {

	public static UnityFactory angle_factory;
	public static UnityFactory angle_skill_factory;

	/// <summary>
	/// Parallel lists: the factory at an index belongs to the resource name at the same index in
	/// npcResourses.
	/// </summary>
	public static List<UnityFactory> npc_factorys = new List<UnityFactory>();
	public static List<string> npcResourses = new List<string>();

	public static AtlasData atlasData;
	public static SkeletonData skeletonData;

	public static AtlasData atlasData_skill;
	public static SkeletonData skeletonData_skill;

	public static string[] desc = new string[]{"攻击+", "血量+", "防御+", "获得"};

	public static void loadAngle(){
		loadAngleTxtureInfo ();
		loadAngleSkill ();
	}

	public static void loadAngleTxtureInfo(){
		angle_factory = new UnityFactory ();
		string anglePath = "RoleAnimations/tian_shi/texture";
		// Value 3 swaps in the alternate texture; any other value, including the 0 returned when
		// the key is missing, keeps the default.
		int angleResourse = PlayerPrefs.GetInt ("AngleResourse");
		if (angleResourse == 3) {
			anglePath = "RoleAnimations/tian_shi/texture_2";
		}
		Texture texture = Resources.Load<Texture> (anglePath);
		TextureAtlas myAtlas = new TextureAtlas (texture, atlasData);
		angle_factory.AddTextureAtlas (myAtlas);
		angle_factory.AddSkeletonData (skeletonData, skeletonData.Name);
	}

	public static void loadAngleSkill(){
		angle_skill_factory = new UnityFactory ();
		string anglePath = "RoleAnimations/tian_shi_skill/texture";
		int angleResourse = PlayerPrefs.GetInt ("AngleResourse");
		if (angleResourse == 3) {
			anglePath = "RoleAnimations/tian_shi_skill/texture_2";
		}
		Texture texture = Resources.Load<Texture> (anglePath);
		TextureAtlas myAtlas = new TextureAtlas (texture, atlasData_skill);
		angle_skill_factory.AddTextureAtlas (myAtlas);
		angle_skill_factory.AddSkeletonData (skeletonData_skill, skeletonData_skill.Name);
	}

	/// <summary>
	/// A linear search returns the cached factory, so repeated requests for one name share a single
	/// parsed factory.
	/// </summary>
	public static UnityFactory getNpcFactory(string npcRes){
		for (int i = 0; i < npcResourses.Count; i++) {
			if (npcRes.Equals (npcResourses [i])) {
				return npc_factorys [i];
			}
		}
		UnityFactory factory = new UnityFactory ();
		string path = "RoleAnimations/" + npcRes;

		TextAsset txtAsset = (TextAsset)Resources.Load (path + "/skeleton", typeof(TextAsset));
		TextReader textReader = new StringReader (txtAsset.text);
		Dictionary<string, object> skeletonRawData = Json.Deserialize (textReader) as Dictionary<string, object>;
		SkeletonData npcSkeletonData = ObjectDataParser.ParseSkeletonData (skeletonRawData);

		Texture texture = Resources.Load<Texture> (path + "/texture");

		// The same path "texture" names both the image and its atlas JSON; the type argument picks
		// which asset is loaded.
		txtAsset = (TextAsset)Resources.Load (path + "/texture", typeof(TextAsset));
		textReader = new StringReader (txtAsset.text);
		Dictionary<string, object> atlasRawData = Json.Deserialize (textReader) as Dictionary<string, object>;
		AtlasData npcAtlasData = AtlasDataParser.ParseAtlasData (atlasRawData);
		TextureAtlas myAtlas = new TextureAtlas (texture, npcAtlasData);

		factory.AddSkeletonData (npcSkeletonData, npcSkeletonData.Name);
		factory.AddTextureAtlas (myAtlas);

		npcResourses.Add (npcRes);
		npc_factorys.Add (factory);
		return factory;
	}
}

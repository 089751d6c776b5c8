// Stands in for the DragonBones animation runtime and its Unity renderer: it keeps the parsed names,
// builds empty armature objects and remembers which animation plays; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones.Utils {
	public static class ConstValues {
		public const string A_NAME = "name";
		public const string ARMATURE = "armature";
	}
}

namespace DragonBones.Objects {
	public class SkeletonData {
		public string Name;
		public List<string> ArmatureNames = new List<string> ();
	}

	public static class ObjectDataParser {
		// {"name": ..., "armature": [{"name": ...}, ...]}
		public static SkeletonData ParseSkeletonData (Dictionary<string, object> rawData) {
			SkeletonData data = new SkeletonData ();
			data.Name = (string)rawData [Utils.ConstValues.A_NAME];
			foreach (object armature in (List<object>)rawData [Utils.ConstValues.ARMATURE])
				data.ArmatureNames.Add ((string)((Dictionary<string, object>)armature) [Utils.ConstValues.A_NAME]);
			return data;
		}
	}
}

namespace DragonBones.Textures {
	public class AtlasData {
		public string Name;
	}

	public static class AtlasDataParser {
		// {"name": ...}
		public static AtlasData ParseAtlasData (Dictionary<string, object> rawData) {
			AtlasData data = new AtlasData ();
			data.Name = (string)rawData [Utils.ConstValues.A_NAME];
			return data;
		}
	}

	public class TextureAtlas {
		public Texture Texture;
		public AtlasData AtlasData;
		public string Name { get { return AtlasData.Name; } }

		public TextureAtlas (Texture texture, AtlasData atlasData) {
			Texture = texture;
			AtlasData = atlasData;
		}
	}
}

namespace DragonBones.Display {
	public class UnityArmatureDisplay {
		public GameObject Display;

		public UnityArmatureDisplay (GameObject display) {
			Display = display;
		}
	}
}

namespace DragonBones.Animation {
	public class Animation {
		// What the last GotoAndPlay asked for; playTimes 0 loops, NaN plays as the data says.
		public string LastAnimationName;
		public float PlayTimes;

		/// <summary>
		/// Only records the name and the play count. fadeInTime, duration, layer, group and the
		/// rest are ignored here, while the library uses them to fade and mix animations.
		/// </summary>
		public void GotoAndPlay (string animationName, float fadeInTime = -1, float duration = -1, float playTimes = float.NaN,
			int layer = 0, string group = null, string fadeOutMode = "sameLayerAndGroup",
			bool displayControl = true, bool pauseFadeOut = true, bool pauseFadeIn = true) {
			LastAnimationName = animationName;
			PlayTimes = playTimes;
		}
	}

	public class WorldClock {
		public static WorldClock Clock = new WorldClock ();
		private List<global::DragonBones.Armature> armatures = new List<global::DragonBones.Armature> ();

		public bool Contains (global::DragonBones.Armature armature) {
			return armatures.Contains (armature);
		}

		public void Add (global::DragonBones.Armature armature) {
			if (!armatures.Contains (armature)) armatures.Add (armature);
		}

		public void Remove (global::DragonBones.Armature armature) {
			armatures.Remove (armature);
		}

		public void AdvanceTime (float passedTime) {
			foreach (global::DragonBones.Armature armature in armatures.ToArray ()) armature.AdvanceTime (passedTime);
		}
	}
}

namespace DragonBones {
	public class Armature {
		public string Name;
		public object Display;
		public global::DragonBones.Animation.Animation Animation = new global::DragonBones.Animation.Animation ();

		public Armature (string name, object display) {
			Name = name;
			Display = display;
		}

		// Nothing is drawn, so advancing moves nothing.
		public void AdvanceTime (float passedTime) {
		}
	}
}

namespace DragonBones.Factorys {
	using DragonBones.Objects;
	using DragonBones.Textures;

	public class UnityFactory {
		private Dictionary<string, SkeletonData> skeletons = new Dictionary<string, SkeletonData> ();
		private Dictionary<string, TextureAtlas> atlases = new Dictionary<string, TextureAtlas> ();

		public void AddSkeletonData (SkeletonData data, string name = null) {
			skeletons [name ?? data.Name] = data;
		}

		public void AddTextureAtlas (TextureAtlas textureAtlas, string name = null) {
			atlases [name ?? textureAtlas.Name] = textureAtlas;
		}

		// Null when the skeleton (any, if none is named) holds no armature of that name.
		public Armature BuildArmature (string armatureName, string animationName = null, string skeletonName = null,
			string textureAtlasName = null, string textureName = null) {
			foreach (KeyValuePair<string, SkeletonData> pair in skeletons) {
				if ((skeletonName == null || pair.Key == skeletonName) && pair.Value.ArmatureNames.Contains (armatureName))
					return new Armature (armatureName, new global::DragonBones.Display.UnityArmatureDisplay (new GameObject (armatureName)));
			}
			return null;
		}
	}
}

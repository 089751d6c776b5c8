// The host's part of each scene: Unity would load it from the scene file; here its root objects are
// built bare, carrying the scene's scripts, and the stand-in fills their fields with placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>Builds the named scene's root objects; false for a scene the scripts don't hold.</summary>
	public static bool Build(string scene)
	{
		Application.loadedLevelName = scene;
		switch (scene) {
		case "LoadScene":
			GameObject pay = new GameObject("GameManager");
			pay.AddComponent<GameManager>();
			pay.AddComponent<GamePayImpl>();
			Camera().AddComponent<LoadSceneManager>();
			return true;
		case "LoadingScene":
			Camera().AddComponent<LoadProgressManager>();
			return true;
		case "MapScene":
			Camera();
			GameObject top = new GameObject("top");
			top.AddComponent<MapTopInfo>();
			new GameObject("MapManager").AddComponent<MapManager>().topObj = top;
			return true;
		}
		return false;
	}

	static GameObject Camera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		return cam;
	}
}

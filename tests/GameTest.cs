using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine: the scenes are built as the example builds them, taps are
/// calls of the handlers a button calls, and frames are stepped through the stand-in.
/// </summary>
public abstract class GameTest : System.IDisposable
{
	protected readonly List<string> scenes = new List<string>();

	protected GameTest()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		Engine.LoadScene = scene => { scenes.Add(scene); Scenes.Build(scene); };
		GamePayImpl.payState = Pay_State.PAY_END;
		GamePayImpl.payPoint = 0;
		MapTopInfo.onTipState = false;
	}

	public void Dispose() { Engine.Reset(); }

	/// <summary>The player's start: first scene, loading scene, then the map until it has loaded.</summary>
	protected static MapManager Launch()
	{
		Scenes.Build("LoadScene");
		Engine.Run(8);
		return Find<MapManager>();
	}

	/// <summary>The map entered on a new save from a failed level (LastScene "FailScene": no tips).</summary>
	protected static MapManager OpenMap(int openLevel = 10)
	{
		Scenes.Build("LoadScene");
		PlayerPrefs.SetInt("OpenLevelId", openLevel);
		PlayerPrefs.SetInt("GuideLevel", 1);
		PlayerPrefs.SetString("LastScene", "FailScene");
		Application.LoadLevel("MapScene");
		Engine.Run(4);
		return Find<MapManager>();
	}

	protected static T Find<T>() where T : Component
	{
		return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	protected static T[] FindAll<T>() where T : Component
	{
		return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	protected static GameObject Named(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	}

	/// <summary>The texts floating up (GetDropDesc), shown now or in the pool.</summary>
	protected static string[] Floated()
	{
		return Engine.Objects.Select(o => o.GetComponent<GetDropDesc>()).Where(d => d != null).Select(d => d.desc.text).ToArray();
	}
}

// Starts the game as its host would: the first scene, then each scene the game asks for, with
// frames stepped at 30 a second for the seconds given (default 10).
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0]) : 10;
		bool stop = false;
		Engine.LoadScene = scene => {
			Console.WriteLine("== scene " + scene);
			if (!Scenes.Build(scene)) {
				Console.WriteLine("== " + scene + " was asked for; its battle is not in the scripts, so the run stops here");
				stop = true;
			}
		};
		Console.WriteLine("== scene LoadScene");
		Scenes.Build("LoadScene");
		for (float t = 0; t < seconds && !stop; t += 1f / 30) Engine.Step(1f / 30);
		Console.WriteLine("== shown: " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy && (o.name.EndsWith("(Clone)") || o.name.StartsWith("level_"))).Select(o => o.name)));
	}
}

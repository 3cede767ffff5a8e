// The host's part for the tests: the engine state is static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	// A clean engine with the example's scenes (the map builder serves every map) and one loaded.
	public static void Load(string level, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Engine.Reset();
		Application.platform = platform;
		Engine.AddScene("MainMenuScene", Scenes.MainMenu);
		for (int i = 1; i <= 4; i++)
			Engine.AddScene("GamePlayScene" + i, Scenes.GamePlay);
		Application.LoadLevel(level);
		Engine.Run(0.04f);
	}

	// What the scripts and stand-ins print while the action runs.
	public static string Output(Action action)
	{
		TextWriter was = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(was); }
		return writer.ToString();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static void Tap(string button) { Find(button).SendMessage("OnClick"); }
}

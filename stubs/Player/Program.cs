// Stand-in for the Unity player: starts the first scene, says what each scene the game loads holds, and runs frames until Application.Quit or a limit, with the console as its touch screen.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZENVITEC.DebugScene;

public static class Player
{
	static int Main(string[] args)
	{
		int maxFrames = int.MaxValue;
		double maxSeconds = double.MaxValue;
		string firstScene = "SceneAppStart";
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			switch(args[i])
			{
				case "--frames": maxFrames = int.Parse(args[i + 1]); break;
				case "--seconds": maxSeconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
				case "--scene": firstScene = args[i + 1]; break;
				case "--resource-server": ZENVITEC.Environment.Path.resourceServerAddress = args[i + 1]; break;
				case "--lobby-server": ZENVITEC.Environment.lobbyIp = args[i + 1].Split(':')[0]; ZENVITEC.Environment.lobbyPort = int.Parse(args[i + 1].Split(':')[1]); break;
				case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true); break;
				default: Console.Error.WriteLine("usage: Player [--frames N] [--seconds S] [--scene SceneAppStart|SceneDebug] [--resource-server HOST:PORT/PATH] [--lobby-server HOST:PORT] [--language English]"); return 2;
			}
		}

		SceneManager.sceneBuilder = BuildScene;
		SceneManager.LoadScene(firstScene);
		TouchScreen.Listen();
		var clock = Stopwatch.StartNew();
		double last = 0;
		int frames = 0;
		while(!EngineLoop.quitRequested && frames < maxFrames && clock.Elapsed.TotalSeconds < maxSeconds)
		{
			int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			double now = clock.Elapsed.TotalSeconds;
			double wait = last + 1.0 / rate - now;
			if(wait > 0) { Thread.Sleep(TimeSpan.FromSeconds(wait)); now = clock.Elapsed.TotalSeconds; }
			TouchScreen.Step();
			EngineLoop.RunFrame((float)(frames == 0 ? 0.0 : now - last));
			last = now;
			frames++;
		}
		Console.WriteLine("[Player] stopped after " + frames + " frames, " + clock.Elapsed.TotalSeconds.ToString("F1") + " s" + (EngineLoop.quitRequested ? " (Application.Quit)" : ""));
		return 0;
	}

	// What each scene holds, as blank scene objects (UnityEngine.Blank): the scene's script with its serialized parts blank; the
	// debug scene's settings asset lists this machine's servers, and its start button starts the game; an arena map scene (in
	// the asset bundles) holds the main camera.
	public static void BuildScene(Scene scene)
	{
		switch(scene.name)
		{
			case "SceneAppStart": Blank.SceneObject("SceneAppStart", typeof(ZENVITEC.SceneAppStart)); break;
			case "SceneInit": Blank.SceneObject("SceneInit", typeof(ZENVITEC.SceneInit)); break;
			case "SceneDebug":
				var debug = Blank.SceneObject("SceneDebug", typeof(SceneDebug)).GetComponent<SceneDebug>();
				debug.debugSetting.gameServerAddressList = new[] { new GameServerAddress("local", ZENVITEC.Environment.lobbyIp, ZENVITEC.Environment.lobbyPort) };
				debug.debugSetting.resServerAddressList = new[] { new ResServerAddress("local", ZENVITEC.Environment.Path.resourceServerAddress) };
				var start = new GameObject("StartButton", typeof(RectTransform), typeof(Button));
				start.transform.SetParent(debug.transform, false);
				start.GetComponent<Button>().onClick.AddListener(debug.OnStartButton);
				break;
			default: if(scene.name.StartsWith("ARENA")) { Blank.SceneObject("Main Camera", typeof(Camera)).tag = "MainCamera"; } break;
		}
	}
}

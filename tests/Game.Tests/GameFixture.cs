using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using ZENVITEC;

namespace Game.Tests
{
	// The servers' stand-in (stubs/Server) on free ports of 127.0.0.1, and the game's SystemManager started against it as
	// SceneInit starts it. The application canvas is a prefab (an engine asset): its named areas are made here.
	static class GameFixture
	{
		static ServerHost server;
		/// <summary>What the server stand-in logged: the requests it answered.</summary>
		public static readonly System.Collections.Concurrent.ConcurrentQueue<string> ServerLog = new System.Collections.Concurrent.ConcurrentQueue<string>();

		public static ServerHost Server
		{
			get
			{
				if(server == null)
				{
					string root = AppContext.BaseDirectory;
					while(!File.Exists(Path.Combine(root, "data", "environment.pack"))) { root = Path.GetDirectoryName(root); }
					server = ServerHost.Start(new ServerOptions { DataDir = Path.Combine(root, "data"), HttpPort = 0, HttpsPort = 0, LobbyPort = 0, BattlePort = 0, Log = ServerLog.Enqueue });
				}
				ZENVITEC.Environment.Path.resourceServerAddress = server.ResourceServerAddress;
				return server;
			}
		}

		/// <summary>Runs frames until done() holds; fails after the given seconds of real time.</summary>
		public static void Pump(Func<bool> done, double seconds = 20)
		{
			var clock = Stopwatch.StartNew();
			while(!done())
			{
				if(clock.Elapsed.TotalSeconds > seconds) { throw new TimeoutException("still waiting after " + seconds + " s"); }
				EngineLoop.RunFrame(1f / 30f);
				Thread.Sleep(2);
			}
		}

		/// <summary>
		/// Gives the blank placeholder of a prefab the named children that the code looks up ("A/B" makes B under A), as the
		/// prefab would hold them.
		/// </summary>
		public static GameObject Prefab(string path, params string[] children)
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			foreach(string child in children)
			{
				Transform parent = prefab.transform;
				foreach(string name in child.Split('/'))
				{
					Transform next = parent.Find(name);
					if(next == null) { next = new GameObject(name).transform; next.SetParent(parent); }
					parent = next;
				}
			}
			return prefab;
		}

		/// <summary>Runs frames until the coroutine that start() begins has finished.</summary>
		public static void Run(Func<Coroutine> start, double seconds = 20)
		{
			bool done = false;
			SystemManager.instance.StartCoroutine(Then(start, () => done = true));
			Pump(() => done, seconds);
		}

		static System.Collections.IEnumerator Then(Func<Coroutine> start, Action after)
		{
			yield return start();
			after();
		}

		/// <summary>A fresh engine and the SystemManager's first managers, pointed at the server.</summary>
		public static SystemManager Boot()
		{
			EngineLoop.Reset();
			_ = Server;
			Prefab(ZENVITEC.Environment.Resource.appCanvas, "PopupCanvas", "OverlayCanvas", "PreOverlayCanvas", "UICamera");
			SystemManager system = SystemManager.instance;
			system.coroutineManager = new CoroutineManager(system);
			system.canvasManager = new CanvasManager(system);
			system.downloadManager = new DownloadManager(system);
			system.appDataManager = new AppDataManager(system);
			return system;
		}

		/// <summary>
		/// The steps of SceneInit.InitializeTask up to the lobby, each with the game's own calls: environment, language,
		/// sign-in, lobby connect and auth, asset bundle list, master data.
		/// </summary>
		public static SystemManager StartToLobby()
		{
			SystemManager system = Boot();
			Run(() => ZENVITEC.Context.Load.LoadEnvironment(file => system.appDataManager.environment = file));
			Data.Environment environment = system.appDataManager.environment;
			system.localizeManager = new LocalizeManager(system);
			Run(() => system.localizeManager.SetupLanguage(null, environment.langFileAddressFromLang));
			Run(() => ZENVITEC.Context.GarnorexAuth.Login((code, changed) => { }, environment));
			ZENVITEC.Environment.lobbyIp = environment.lobby_server_map[0].address;
			ZENVITEC.Environment.lobbyPort = environment.lobby_server_map[0].port;
			Run(() => SceneLobby.ConnectToLobbyServer());
			system.assetBundleManager = new AssetBundleManager(system);
			Run(() => system.assetBundleManager.InitializeFromUrl(ZENVITEC.Environment.Path.singleManifestZipFile));
			system.masterDataManager = new MasterDataManager(system);
			Run(() => system.masterDataManager.Initialize());
			return system;
		}
	}
}

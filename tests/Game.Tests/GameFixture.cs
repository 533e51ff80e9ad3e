using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GameServer;
using IO;
using UnityEngine;
using ZENVITEC;

namespace Game.Tests
{
	// The servers' stand-in (stubs/Server) on free ports of 127.0.0.1, and the game's SystemManager started against it as
	// SceneInit starts it; and the scaffolding the tests share: master data of a few tables (Pack, Master), a battle scene
	// manager with its managers, another player's client.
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

		/// <summary>A pack of master data rows, [{"Key":k,"Value":"<row as a JSON string>"}, ...], with the rows written with ' for ".</summary>
		public static string Pack(params (long key, string row)[] rows)
		{
			return "[" + string.Join(",", rows.Select(r => "{\"Key\":" + r.key + ",\"Value\":\"" + r.row.Replace("'", "\\\"") + "\"}")) + "]";
		}

		/// <summary>Master data holding only the tables given (a Data.Master property and its JSON, or its value); the others stay unset.</summary>
		public static MasterDataManager Master(params (string table, object value)[] tables)
		{
			var master = new MasterDataManager(SystemManager.instance);
			foreach((string table, object value) in tables)
			{
				PropertyInfo p = typeof(Data.Master).GetProperty(table);
				p.SetValue(master, value is string json ? Activator.CreateInstance(p.PropertyType, LitJson.JsonMapper.ToObject(json)) : value);
			}
			return master;
		}

		/// <summary>Another player's client on a connection of its own to a server stand-in: signed in, it sends requests framed as the game frames them.</summary>
		public sealed class OtherClient : IDisposable
		{
			readonly PacketChannel channel;
			readonly List<Frame> received = new List<Frame>();
			readonly string garnorexId;

			public OtherClient(int port, string garnorexId)
			{
				this.garnorexId = garnorexId;
				this.channel = new PacketChannel(new TcpClient("127.0.0.1", port));
				Task.Run(async () =>
				{
					try { Frame frame; while((frame = await this.channel.ReadAsync()) != null) { lock(this.received) { this.received.Add(frame); } } }
					catch(Exception) { }
				});
				this.Send(PacketId.AUTH, s => { LobbyServer.Write(s, garnorexId); LobbyServer.Write(s, "token"); LobbyServer.Write(s, ZENVITEC.Environment.appVersion); BinaryStreamWriter.Write(s, 0); });
			}

			public Account Account { get { return Server.Store.SignIn(this.garnorexId); } }

			public void Send(PacketId id, Action<MemoryStream> write) { this.channel.Send(id, write); }

			/// <summary>The body of the first packet of the id that matches, taken once it has come (frames run meanwhile).</summary>
			public MemoryStream Next(PacketId id, Func<MemoryStream, bool> match = null)
			{
				Frame found = null;
				Pump(() =>
				{
					lock(this.received) { found = this.received.FirstOrDefault(f => f.Id == id && (match == null || match(Copy(f.Body)))); }
					return found != null;
				});
				lock(this.received) { this.received.Remove(found); }
				return Copy(found.Body);
			}

			static MemoryStream Copy(MemoryStream body) { return new MemoryStream(body.ToArray()) { Position = body.Position }; }

			public void Dispose() { this.channel.Close(); }
		}

		/// <summary>A battle scene manager holding only the battle managers that the contexts and UI parts under test read.</summary>
		public class BattleScene : BattleSceneManager
		{
			public static BattleScene Make()
			{
				Release();
				var battle = new GameObject("battle").AddComponent<BattleScene>();
				battle.skillCollisionManager = new SkillCollisionManager(battle);
				battle.magicCardManager = new MagicCardManager(battle);
				battle.unitControllerManager = new UnitControllerManager(battle);
				battle.battleCanvasManager = new BattleCanvasManager(battle);
				battle.battleGameDataManager = new BattleGameDataManager(battle, 180, 3f);
				return battle;
			}
		}
	}
}

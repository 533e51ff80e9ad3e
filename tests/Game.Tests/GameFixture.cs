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
using ZENVITEC.UI;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// The servers' stand-in (stubs/Server) on free ports of 127.0.0.1, and the game's SystemManager started against it as
	// SceneInit starts it; and the scaffolding the tests share: prefabs' serialized parts (Part, Fill), master data of a
	// few tables (Pack, Master), blank asset bundles, a battle scene manager with its managers, another player's client.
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

		/// <summary>
		/// Asset bundles as blank placeholders, given at once; the main object of a unit model ("unit/...") holds its hips and
		/// that of a map ("map/...") its camera (which MapManager removes), as the code looks for them.
		/// </summary>
		public class BlankBundles : AssetBundleManager
		{
			public BlankBundles(MonoBehaviour owner) : base(owner) { }

			public override Coroutine LoadManagedBundle(Action<AssetBundle, bool> dst, string bundleName, bool isUnload = true, int? retryCount = null, float? timeout = null)
			{
				var bundle = AssetBundle.LoadFromMemory(new byte[1]);
				Transform main = bundle.LoadAsset<GameObject>(bundle.name).transform;
				if(bundleName.StartsWith("unit/")) { new GameObject("Hips", typeof(MeshRenderer)).transform.SetParent(main); }
				if(bundleName.StartsWith("map/")) { new GameObject("camera", typeof(Camera)).transform.SetParent(main); }
				dst?.Invoke(bundle, false);
				return null;
			}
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

		static int parts;

		/// <summary>
		/// The component of a prefab (or of its child of that name) with the serialized parts its code takes from the prefab, made
		/// as the inspector would hold them; parts already there are kept.
		/// </summary>
		public static Component Part(string path, Type type, string child = null)
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			if(child != null) { prefab = prefab.transform.Find(child)?.gameObject ?? Child(prefab, child); }
			Component c = prefab.GetComponent(type) ?? prefab.AddComponent(type);
			Fill(c, prefab, 6);
			return c;
		}

		/// <summary>
		/// Gives a component (or a serializable object of one) the serialized parts it lacks: a GameObject, a component on its own
		/// object, six of them for an array or a list of them, an empty list of anything else; a variable panel's two layouts get
		/// its design component.
		/// </summary>
		public static void Fill(object target, GameObject owner, int depth)
		{
			for(Type t = target.GetType(); target is Component && t != typeof(Component); t = t.BaseType)
			{
				if(t.Assembly != typeof(GameObject).Assembly) { continue; }
				foreach(PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if(p.CanWrite && p.GetIndexParameters().Length == 0 && p.PropertyType == typeof(RectTransform) && (Object)p.GetValue(target) == null)
					{
						p.SetValue(target, Make(p.PropertyType, owner, p.Name, depth));
					}
				}
			}
			for(Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsLiteral) { continue; }
					object value = f.GetValue(target);
					if(value is Object o ? o != null : value != null && !(value is Array a && a.Length == 0)) { continue; }
					object made = Make(f.FieldType, owner, f.Name, depth);
					if(made != null) { f.SetValue(target, made); }
				}
			}
			if(target is UIVariablePanel panel && depth > 0) { FillLayouts(panel, depth - 1); }
		}

		// A variable panel's two layouts hold its design component: the T of UIVariablePanel<T>, or the type of the
		// component fields its code finds in them.
		static void FillLayouts(UIVariablePanel panel, int depth)
		{
			var designs = new List<Type>();
			for(Type t = panel.GetType(); t != typeof(UIVariablePanel); t = t.BaseType)
			{
				if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(UIVariablePanel<>)) { designs.Add(t.GetGenericArguments()[0]); }
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if(!f.IsDefined(typeof(SerializeField)) && typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType.Assembly == t.Assembly) { designs.Add(f.FieldType); }
				}
			}
			foreach(GameObject layout in new[] { panel.portraitPrefabObject, panel.landscapePrefabObject })
			{
				foreach(Type d in designs.Distinct()) { Fill(layout.GetComponent(d) ?? layout.AddComponent(d), layout, depth); }
			}
		}

		static object Make(Type ft, GameObject owner, string name, int depth)
		{
			if(ft == typeof(GameObject)) { return Child(owner, name); }
			if(typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
			{
				GameObject go = Child(owner, name);
				Component c = go.GetComponent(ft) ?? go.AddComponent(ft);
				if(depth > 0) { Fill(c, go, depth - 1); }
				return c;
			}
			Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			if(element != null && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element)))
			{
				Array array = Array.CreateInstance(element, 6);
				for(int i = 0; i < array.Length; i++) { array.SetValue(Make(element, owner, name + i, depth), i); }
				return ft.IsArray ? array : Activator.CreateInstance(ft, array);
			}
			if(element != null && !ft.IsArray) { return Activator.CreateInstance(ft); }
			if(ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !ft.IsArray && ft.GetConstructor(Type.EmptyTypes) != null && depth > 0)
			{
				object o = Activator.CreateInstance(ft);
				Fill(o, owner, depth - 1);
				return o;
			}
			return null;
		}

		// Parts are made as assets (as a prefab's are, each with its RectTransform): they wake only in the objects made from them.
		public static GameObject Child(GameObject owner, string name)
		{
			GameObject go = Resources.Load<GameObject>("GameFixture/part" + parts++);
			go.name = name;
			go.AddComponent<RectTransform>();
			go.transform.SetParent(owner.transform);
			return go;
		}
	}
}

using UnityEngine;
using Xunit;
using ZENVITEC;

namespace Game.Tests
{
	// The hubs: SystemManager's per-frame work, and the lobby's and battle's scene managers.
	[Collection("Engine")]
	public class HubTests
	{
		class CountingSound : SoundManager
		{
			public int updates;
			public CountingSound(MonoBehaviour owner) : base(owner) { }
			public override void Update() { this.updates++; base.Update(); }
		}

		[Fact]
		public void StartWorkMakesTheManagersUpdateRunEveryFrame()
		{
			SystemManager system = GameFixture.Boot();
			var sound = new CountingSound(system);
			system.soundManager = sound;
			for(int i = 0; i < 3; i++) { EngineLoop.RunFrame(0.03f); }
			Assert.Equal(0, sound.updates);
			system.StartWork();
			for(int i = 0; i < 3; i++) { EngineLoop.RunFrame(0.03f); }
			Assert.Equal(3, sound.updates);
		}

		[Fact]
		public void LobbyManagerBuildsTheLobbyAndItsFramesReadTheConnection()
		{
			SystemManager system = GameFixture.Boot();
			GameFixture.Prefab(ZENVITEC.Environment.Resource.lobbyCanvas, "ContentArea");
			GameFixture.Prefab(ZENVITEC.Environment.Resource.LobbyScrollPanel, "ScrollView");
			LobbySceneManager lobby = LobbySceneManager.instance;
			GameFixture.Run(() => system.StartCoroutine(lobby.Initialize()));
			Assert.NotNull(lobby.lobbyDataManager);
			Assert.NotNull(lobby.lobbyCanvasManager);

			// Connecting asks for the key; the answer waits on the socket until the lobby's frames read it.
			lobby.lobbyConnectionManager = new ConnectionManager(lobby);
			lobby.lobbyConnectionManager.Connect("127.0.0.1", GameFixture.Server.LobbyPort);
			Assert.Equal(Packet.CryptLevel.None, system.cryptInfo.crypt_level);
			GameFixture.Pump(() => system.cryptInfo.crypt_level != Packet.CryptLevel.None);
			Assert.NotEmpty(system.cryptInfo.crypt_key);
		}

		[Fact]
		public void BattleManagerBuildsTheBattleManagers()
		{
			SystemManager system = GameFixture.Boot();
			system.masterDataManager = new MasterDataManager(system);
			GameFixture.Run(() => system.masterDataManager.Initialize());
			BattleSceneManager battle = BattleSceneManager.instance;
			var match = new PacketMatchingResult { BattleTimeSecond = 90 };
			GameFixture.Run(() => system.StartCoroutine(battle.Initialize(new MatchingData(match))));
			Assert.NotNull(battle.battleConnectionManager);
			Assert.NotNull(battle.effectManager);
			Assert.NotNull(battle.magicCardManager);
			Assert.NotNull(battle.skillCollisionManager);
			Assert.NotNull(battle.unitControllerManager);
			Assert.NotNull(battle.mapManager);
			Assert.NotNull(battle.battleCanvasManager);
			Assert.Equal(90, battle.battleGameDataManager.battleTimeData.battleTime);
		}

		class MatchingData : SceneBattle.ImatchingData
		{
			readonly PacketMatchingResult packet;
			public MatchingData(PacketMatchingResult packet) { this.packet = packet; }
			public string host { get { return this.packet.BattleServerHost; } }
			public int port { get { return this.packet.BattleServerPort; } }
			public long matchingNo { get { return this.packet.MatchingNo; } }
			public int battleTime { get { return this.packet.BattleTimeSecond; } }
			public int arenaNo { get { return this.packet.ArenaNo; } }
		}
	}
}

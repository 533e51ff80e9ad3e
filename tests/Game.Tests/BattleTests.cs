using System.IO;
using System.Linq;
using GameServer;
using IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZENVITEC;
using ZENVITEC.Context;
using ZENVITEC.UI;
using ZENVITEC.UI.Battle;
using ZENVITEC.UI.Battle.Hud;
using ZENVITEC.UI.Battle.Result;

namespace Game.Tests
{
	// The battle (SceneBattle, SceneFriendBattle and BattleSceneManager with the battle contexts) from the connect to the result and
	// back to the lobby, against the battle server's stand-in on 127.0.0.1, whose waits (ready, respawn, buffs, battle time) run ten
	// times faster here. Prefabs and asset bundles are the engine stand-in's blank ones, and the scenes are built as the Player builds them.
	[Collection("Engine")]
	public class BattleTests
	{
		const double Speed = 10;

		// The lobby reached as SceneInit reaches it, with the managers the battle uses, and the match's battle server in the
		// matching data (what ranked matching or the friend room hands over).
		static SystemManager StartToLobby()
		{
			SystemManager system = GameFixture.StartToLobby();
			system.screenFade = new ScreenFade(system, system.canvasManager.overlayCanvas);
			system.loadingManager = new LoadingManager(system, system.canvasManager.overlayCanvas);
			system.bgmManager = new BgmManager(system);
			system.soundManager = new SoundManager(system);
			system.soundManager.Initialize();
			system.StartWork();
			SceneManager.sceneBuilder = Player.BuildScene;
			GameFixture.Server.Battle.TimeScale = Speed;
			// The lobby logs out before the battle (SceneLobby.LogoutExec).
			GameFixture.Run(() => LobbyServerAPI.ServerLogOutStart(r => { }));
			LobbySceneManager.instance.lobbyConnectionManager.DisConnect();
			return system;
		}

		static void CleanUp()
		{
			GameFixture.Server.Battle.TimeScale = 1;
			ZENVITEC.Environment.Debug.isPlayerAI = false;
			SceneManager.sceneBuilder = null;
		}

		static PacketMatchingResult Matching(Match match)
		{
			return new PacketMatchingResult { BattleServerHost = "127.0.0.1", BattleServerPort = GameFixture.Server.BattlePort, MatchingNo = match.MatchingNo, BattleTimeSecond = match.BattleTimeSecond, ArenaNo = match.ArenaNo };
		}

		// The other side's client, connected to the match's battle (in clear: it asks for no key).
		static GameFixture.OtherClient Rival(Account other, Match match)
		{
			var rival = new GameFixture.OtherClient(GameFixture.Server.BattlePort, other.GarnorexId);
			rival.Send(PacketId.BATTLE_CONNECT, s => BinaryStreamWriter.Write(s, match.MatchingNo));
			return rival;
		}

		static BattleSceneManager WaitForTheStart()
		{
			GameFixture.Pump(() => !BattleSceneManager.isInstanceNull && BattleSceneManager.instance.unitControllerManager != null && BattleSceneManager.instance.unitControllerManager.isMovable);
			return BattleSceneManager.instance;
		}

		// The result screen's OK leads back to the lobby, which signs in again and gets the account's numbers.
		static PacketAccountInfo CloseResultAndGoBackToTheLobby(SystemManager system)
		{
			PacketAccountInfo before = system.appDataManager.packetAccountInfo;
			GameFixture.Pump(() => UnityEngine.Object.FindObjectOfType<ResultPanel>() != null);
			UnityEngine.Object.FindObjectOfType<ResultPanel>().okButton.onClick.Invoke();
			GameFixture.Pump(() => BattleSceneManager.isInstanceNull && system.appDataManager.packetAccountInfo != before);
			return system.appDataManager.packetAccountInfo;
		}

		[Fact]
		public void RankedBattleWithAnAiUnitRunsFromConnectToResultAndTheTrophiesReachTheLobby()
		{
			SystemManager system = StartToLobby();
			try
			{
				Store store = GameFixture.Server.Store;
				Account me = LobbyStart.Account;
				Match match = store.NewMatch(1, new[] { me }, new[] { store.NewBot() }, false);
				match.BattleTimeSecond = 60;
				system.appDataManager.matchingInfo = Matching(match);
				ZENVITEC.Environment.Debug.isPlayerAI = true;

				SceneBattle.ChangeToBattle(match.ArenaNo);
				BattleSceneManager battle = WaitForTheStart();
				UnitControllerManager units = battle.unitControllerManager;
				BattleGameDataManager data = battle.battleGameDataManager;
				Assert.Equal(BattleTimeData.TimerState.Working, data.battleTimeData.state);
				Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, units.allUnits.Select(u => u.unitNo));
				Assert.IsType<ZENVITEC.Unit.AIUnitController>(units.Find(1));
				Assert.IsType<ZENVITEC.Unit.EnemyUnitController>(units.Find(4));
				Battle server = GameFixture.Server.Battle.Find(match.MatchingNo);
				lock(server) { server.Find(4).Hp = 100; }

				// The AI walks to the nearest enemy and hits it; the hits come back as damage, and the last one kills it.
				GameFixture.Pump(() => units.Find(1).unitModule.skillTargetUnit != null);
				Assert.Equal(4, units.Find(1).unitModule.skillTargetUnit.unitNo);
				GameFixture.Pump(() => units.Find(4).state == UnitGameData.UnitState.Dead);
				Assert.Equal(0, units.Find(4).hp);
				Assert.Equal(1, data.scoreData.FindUnitScore(1).killCount);
				GameFixture.Pump(() => data.scoreData.teamScoreList.Any(s => s.TeamNo == 1 && s.Score == 1));
				// It comes back after the arena's respawn time, at its team's respawn point.
				GameFixture.Pump(() => units.Find(4).state != UnitGameData.UnitState.Dead);
				Assert.Equal(1200, units.Find(4).hp);
				Assert.Equal(new Vector3(22f, 0f, 0f), units.Find(4).transform.position);

				// Time's up: team 1 won, with the ranked win's trophies and a treasure box.
				GameFixture.Pump(() => data.packetBattleResult != null && data.packetBattleReward != null);
				Assert.Equal(1, data.packetBattleResult.WinTeamNo);
				Assert.Contains(data.packetBattleResult.KillLog, k => k.AttackUnitNo == 1 && k.DestroyUnitNo == 4);
				Assert.Equal(30, data.packetBattleResultTrophy.DeltaValue);
				Assert.Equal((int)PacketBattleRewardResult.Status.GET_REWARD, data.packetBattleReward._Status);
				Assert.Equal(BattleTimeData.TimerState.End, data.battleTimeData.state);
				data.onResultTimelineClick.Invoke();
				Assert.NotNull(battle.battleCanvasManager.timeline);

				Assert.Equal(30, CloseResultAndGoBackToTheLobby(system).Trophy);
			}
			finally { CleanUp(); }
		}

		[Fact]
		public void FriendBattleRelaysBothSidesMovesSwitchesAndStampsAndEndsWhenTheOtherSideLeaves()
		{
			SystemManager system = StartToLobby();
			try
			{
				Store store = GameFixture.Server.Store;
				Account me = LobbyStart.Account;
				Account other = store.SignIn("rival" + me.AccountCode);
				// The deck's second card is the move speed buff (buff=SPD,10,10).
				me.Decks[me.ActiveDeckNo].MagicList[1].MagicCardMasterNo = 2005;
				Match match = store.NewMatch(1, new[] { me }, new[] { other }, true);
				system.appDataManager.friendBattleMatchingInfo = new PacketFriendBattleGo { BattleServerHost = "127.0.0.1", BattleServerPort = GameFixture.Server.BattlePort, MatchingNo = match.MatchingNo, BattleTimeSecond = match.BattleTimeSecond };
				using(var rival = Rival(other, match))
				{
					rival.Next(PacketId.BATTLE_CHARA_LIST);
					rival.Send(PacketId.BATTLE_LOAD_END, null);

					SceneFriendBattle.ChangeToFriendBattle(1);
					BattleSceneManager battle = WaitForTheStart();
					UnitControllerManager units = battle.unitControllerManager;

					// The other side's unit runs where its client says.
					rival.Send(PacketId.BATTLE_MOVE, s => { BinaryStreamWriter.Write(s, new Vector3(12f, 0f, -3f)); BinaryStreamWriter.Write(s, 4); });
					GameFixture.Pump(() => units.Find(4).transform.position.x < 19f);
					GameFixture.Pump(() => Mathf.Abs(units.Find(4).transform.position.x - 12f) < 0.1f);
					// And casts where it says; the server takes the chain's SP cost (10 of 100).
					rival.Send(PacketId.INVOKE_SKILL, s =>
					{
						BinaryStreamWriter.Write(s, 100104);
						BinaryStreamWriter.Write(s, new Vector3(0f, 0f, -3f));
						BinaryStreamWriter.Write(s, new Vector3(12f, 0f, -3f));
						BinaryStreamWriter.Write(s, 0);
						BinaryStreamWriter.Write(s, 4);
					});
					GameFixture.Pump(() => units.Find(4).state == UnitGameData.UnitState.Attack);
					GameFixture.Pump(() => units.Find(4).sp == 90);

					// The stick moves the player's unit, and its moves reach the other side; the bench reports where it stands.
					PlayerInputSetter stick = units.playerInputter.CreateSetter(true);
					stick.SetMoveAxis(new Vector2(0f, 1f));
					rival.Next(PacketId.BATTLE_MOVE, b => BinaryStreamReader.ReadInt32(b) == 1 && BinaryStreamReader.ReadVector3(b).x > -19f);
					rival.Next(PacketId.BATTLE_MOVE, b => BinaryStreamReader.ReadInt32(b) == 2);

					// The magic buttons: the damage card hurts the enemy, the buff card speeds the own unit until its time is up.
					MagicInstance damageCard = battle.magicCardManager.GetMagic(2001), buffCard = battle.magicCardManager.GetMagic(2005);
					stick.SetMagicOn(0);
					stick.SetMagicOn(1);
					GameFixture.Pump(() => damageCard.remainNum == 0 && buffCard.remainNum == 0);
					stick.SetMagicOff(0);
					stick.SetMagicOff(1);
					GameFixture.Pump(() => units.Find(1).unitModule.buffStatus.moveSpeedRatio == 1.1f);
					GameFixture.Pump(() => units.Find(4).hp < 1200);
					GameFixture.Pump(() => units.Find(1).unitModule.buffStatus.moveSpeedRatio == 1f);

					// A switch on either side: the bench unit comes in where the leaving one stood.
					battle.battleGameDataManager.onSwitchUnitRequest.Invoke(1);
					Assert.Equal(2, units.playerUnitNow.unitNo);
					MemoryStream sw = rival.Next(PacketId.BATTLE_CHARACTER_SWITCH);
					Assert.Equal(new[] { 1, 2 }, new[] { BinaryStreamReader.ReadInt32(sw), BinaryStreamReader.ReadInt32(sw) });
					rival.Send(PacketId.BATTLE_CHARACTER_SWITCH, s => { BinaryStreamWriter.Write(s, 4); BinaryStreamWriter.Write(s, 5); BinaryStreamWriter.Write(s, new Vector3(12f, 0f, -3f)); });
					GameFixture.Pump(() => !units.Find(5).unitModule.isSystemHide);
					Assert.IsType<ZENVITEC.Unit.EnemyUnitController>(units.Find(5));

					// Stamps go both ways.
					battle.battleGameDataManager.onSendStampRequest.Invoke(3);
					Assert.Equal(3, BinaryStreamReader.ReadInt32(rival.Next(PacketId.STAMP)));
					rival.Send(PacketId.STAMP, s => BinaryStreamWriter.Write(s, 5));
					GameFixture.Pump(() => battle.battleGameDataManager.stampData.opponentDispStamp != null);
					Assert.Equal(5, battle.battleGameDataManager.stampData.opponentDispStamp.stampId);

					rival.Dispose();
					GameFixture.Pump(() => battle.battleGameDataManager.packetBattleResult != null && battle.battleGameDataManager.packetBattleReward != null);
					Assert.Equal(1, battle.battleGameDataManager.packetBattleResult.WinTeamNo);
					Assert.Equal((int)PacketBattleResult.FinishFactor.FINISH_LOGOUT, battle.battleGameDataManager.packetBattleResult.Factor);
					// A friend battle moves no trophies and gives no reward.
					Assert.Equal(0, battle.battleGameDataManager.packetBattleResultTrophy.DeltaValue);
					Assert.Equal((int)PacketBattleRewardResult.Status.NO_REWARD, battle.battleGameDataManager.packetBattleReward._Status);
				}
				Assert.Equal(0, CloseResultAndGoBackToTheLobby(system).Trophy);
			}
			finally { CleanUp(); }
		}

		[Fact]
		public void BattleWhoseOtherPlayerLeavesBeforeTheStartEndsAsNoGameAndGoesBackToTheLobby()
		{
			SystemManager system = StartToLobby();
			try
			{
				Store store = GameFixture.Server.Store;
				Account me = LobbyStart.Account;
				Account other = store.SignIn("leaver" + me.AccountCode);
				Match match = store.NewMatch(1, new[] { me }, new[] { other }, false);
				system.appDataManager.matchingInfo = Matching(match);
				PacketAccountInfo before = system.appDataManager.packetAccountInfo;
				using(var rival = Rival(other, match))
				{
					rival.Next(PacketId.BATTLE_CHARA_LIST);
					SceneBattle.ChangeToBattle(match.ArenaNo);
					GameFixture.Pump(() => !BattleSceneManager.isInstanceNull && BattleSceneManager.instance.battleGameDataManager != null && BattleSceneManager.instance.battleGameDataManager.packetBattleStartCharacterList != null);
				}
				// The other player is gone before loading: the server calls the battle off and the no-game popup shows.
				BattleGameDataManager data = BattleSceneManager.instance.battleGameDataManager;
				GameFixture.Pump(() => UnityEngine.Object.FindObjectOfType<OkPopupView>() != null);
				Assert.False(BattleSceneManager.instance.unitControllerManager.isMovable);
				// Its OK button listens from its first frame (Start).
				EngineLoop.RunFrame(1f / 30f);
				UnityEngine.Object.FindObjectOfType<OkPopupView>().okButton.onClick.Invoke();
				GameFixture.Pump(() => BattleSceneManager.isInstanceNull && system.appDataManager.packetAccountInfo != before);
				Assert.Null(data.packetBattleResult);
			}
			finally { CleanUp(); }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVITEC;
using ZENVITEC.Context;
using ZENVITEC.UI;
using GarnorexAuth = com.garnorex.auth.GarnorexAuth;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// The start up to the built lobby, as SceneInit and then SceneLobby.ChangeToLobby go; the lobby's screens are the engine
	/// stand-in's blank prefabs.
	/// </summary>
	static class LobbyStart
	{
		public static LobbyDataManager Data { get { return LobbySceneManager.instance.lobbyDataManager; } }
		public static LobbyCanvasManager Canvas { get { return LobbySceneManager.instance.lobbyCanvasManager; } }
		/// <summary>The signed-in player's account on the server stand-in.</summary>
		public static Account Account { get { return GameFixture.Server.Store.SignIn(GarnorexAuth.instance.GarnorexID); } }

		public static SystemManager ToLobby()
		{
			SystemManager system = GameFixture.StartToLobby();
			system.screenFade = new ScreenFade(system, system.canvasManager.overlayCanvas);
			system.touchEffect = new TouchEffectCtrl(system.canvasManager.overlayCanvas);
			system.loadingManager = new LoadingManager(system, system.canvasManager.overlayCanvas);
			system.loadingManager.Create();
			system.bgmManager = new BgmManager(system);
			system.soundManager = new SoundManager(system);
			system.soundManager.Initialize();
			system.StartWork();
			int seen = GameFixture.ServerLog.Count;
			GameFixture.Run(() => SceneLobby.ChangeToLobby());
			// The lobby is built when it asks for its boxes; its loop starts once the screen has faded in.
			GameFixture.Pump(() => GameFixture.ServerLog.Skip(seen).Any(l => l.Contains("treasure box list")));
			Frames(45);
			return system;
		}

		public static void Frames(int count)
		{
			for(int i = 0; i < count; i++) { EngineLoop.RunFrame(1f / 30f); System.Threading.Thread.Sleep(1); }
		}

		/// <summary>Runs frames until the server stand-in has logged a line holding the text, after the lines it had.</summary>
		public static string PumpToLog(string text)
		{
			int seen = GameFixture.ServerLog.Count;
			string line = null;
			GameFixture.Pump(() => (line = GameFixture.ServerLog.Skip(seen).FirstOrDefault(l => l.Contains(text))) != null);
			return line;
		}

		/// <summary>The open popup of a type (the newest), once it shows and its buttons are wired.</summary>
		public static T Popup<T>() where T : Component
		{
			T popup = null;
			GameFixture.Pump(() => (popup = Object.FindObjectsOfType<T>().LastOrDefault()) != null);
			Frames(1);
			return popup;
		}
	}

	[Collection("Engine")]
	public class LobbyTests
	{
		[Fact]
		public void LobbySceneLoadsTheArenaBuildsTheLobbyAndCountsTheBoxTimers()
		{
			LobbyStart.ToLobby();
			Assert.Equal("ARENA01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Account account = LobbyStart.Account;
			Assert.Equal(account.Gold, LobbyStart.Data.Gold);
			Assert.Equal(account.Units.Select(u => u.UnitMasterNo), LobbyStart.Data.UnitList.Select(u => u.UnitMasterNo));
			Assert.Equal(3, LobbyStart.Data.DeckLists.Count);
			Assert.NotNull(LobbyStart.Canvas.battleMenuCtrl);

			// A box whose unlocking ends in two seconds: the list push brings it, the loop counts it down and asks again at zero.
			TreasureBoxStruct box = GameFixture.Server.Store.NewBox(account);
			box._Status = (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING;
			account.UnlockEnds[box._BoxId] = DateTime.UtcNow.AddSeconds(2);
			LobbyServerAPI.TreasureBoxListRequest();
			GameFixture.Pump(() => LobbyStart.Data.TreasureBox.Count == 1);
			Assert.InRange(LobbyStart.Data.TreasureBox[0]._NeedSec, 1, 2);
			int asked = GameFixture.ServerLog.Count;
			GameFixture.Pump(() => LobbyStart.Data.TreasureBox[0]._NeedSec == 0 && GameFixture.ServerLog.Skip(asked).Any(l => l.Contains("treasure box list")));
		}

		[Fact]
		public void UnitDeckSwapSwitchAndDetailReachTheServerAndARefusedChangeReloadsTheLists()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			DeckStruct deck = data.GetDeckData(data.ActiveDeckNumber);
			int first = deck.UnitList[0].UnitMasterNo, second = deck.UnitList[1].UnitMasterNo;

			// Two units of the deck picked one after the other change places, here and on the server.
			data.onClickUnitMenu_SelectUnit.Invoke(first);
			Assert.Equal(first, data.SelectUnitNo);
			data.onClickUnitMenu_SelectUnit.Invoke(second);
			LobbyStart.PumpToLog("deck 0 slot 0 unit " + second + ": SUCCESS");
			Assert.Equal(new[] { second, first }, deck.UnitList.Take(2).Select(u => u.UnitMasterNo));

			data.onClickUnitMenu_SelectDeck.Invoke(2);
			LobbyStart.PumpToLog("active deck 2");
			Assert.Equal(2, data.ActiveDeckNumber);

			// A unit not seen yet is marked seen before its detail opens.
			Assert.Equal(1, LobbyDataContext.GetUnitData(first).IsNew);
			data.onClickUnitMenu_ToUnitDetail.Invoke(first);
			LobbyStart.PumpToLog("unit " + first + " inspected: SUCCESS");
			GameFixture.Pump(() => !data.IsDeckTask && LobbyStart.Canvas.deckEditUnitDetaileControl != null);
			Assert.Equal(0, LobbyDataContext.GetUnitData(first).IsNew);
			data.onClickUnitDetail_ToUnitMenu.Invoke();

			// A unit the server no longer holds is refused: the lobby says so and loads its decks and units again.
			account.Units.RemoveAll(u => u.UnitMasterNo == 1003);
			data.onClickUnitMenu_SelectUnit.Invoke(1001);
			data.onClickUnitMenu_SelectUnit.Invoke(1003);
			LobbyStart.PumpToLog("unit 1003: NOT_HAVE_UNIT");
			LobbyStart.Popup<OkPopupView>().okButton.onClick.Invoke();
			GameFixture.Pump(() => !data.IsDeckTask && LobbyDataContext.GetUnitData(1003) == null);
			Assert.Equal(account.Decks[2].UnitList.Select(u => u.UnitMasterNo), data.GetDeckData(2).UnitList.Select(u => u.UnitMasterNo));
		}

		[Fact]
		public void UnitAndSkillLevelUpsTakeGoldAndCardsAndWhatCannotBeIsRefused()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;

			// A new account's unit holds the cards of its level 1 to 2 (10 cards, 100 gold) and of its first skill's (20, 200).
			LevelUp(() => data.onClickUnitDetail_LevelUp.Invoke(1001), "unit 1001 level up: SUCCESS, level 2");
			LevelUp(() => data.onClickUnitDetail_SkillLevelUp.Invoke(1001, 10011), "unit 1001 skill 10011 level up: SUCCESS");
			UnitStruct unit = LobbyDataContext.GetUnitData(1001);
			Assert.Equal(2, LobbyDataContext.GetSkillData(1001, 10011).Level);
			Assert.Equal((2, 0, 700, 5), (unit.Level, unit.Exp, data.Gold, data.UserExp));
			LevelUp(() => data.onClickUnitDetail_LevelUp.Invoke(1002), "unit 1002 level up: SUCCESS, level 2");

			// Refused with a popup, and nothing asked: the skill past the unit's level, the unit without cards, and 1002's
			// level 3 for 600 gold, more than the 500 left.
			int asked = GameFixture.ServerLog.Count(l => l.Contains("level up"));
			Assert.Equal("A skill cannot exceed the unit's level.", Refused(() => data.onClickUnitDetail_SkillLevelUp.Invoke(1001, 10011)));
			Assert.Equal("Not enough cards.", Refused(() => data.onClickUnitDetail_LevelUp.Invoke(1001)));
			Assert.Equal("Not enough gold.", Refused(() => data.onClickUnitDetail_LevelUp.Invoke(1002)));
			Assert.Equal(asked, GameFixture.ServerLog.Count(l => l.Contains("level up")));
			Assert.Equal((2, 2, 500), (LobbyDataContext.GetUnitData(1002).Level, LobbyDataContext.GetSkillData(1001, 10011).Level, data.Gold));
		}

		[Fact]
		public void MagicDeckSwapSlotOpeningAndLevelUpReachTheServer()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			data.onClickUnitMenu_ToMagicMenu.Invoke();
			GameFixture.Pump(() => !data.IsDeckTask && LobbyStart.Canvas.deckEditMagicCardControl != null);
			List<DeckMagicSingleStruct> slots = data.GetDeckData(0).MagicList;
			Assert.Equal(new[] { 2001, 2002, 0, 0 }, slots.Select(m => m.MagicCardMasterNo));

			data.onClickMagicMenu_SelectMagic.Invoke(2001);
			data.onClickMagicMenu_SelectMagic.Invoke(2002);
			LobbyStart.PumpToLog("deck 0 magic slot 0 card 2002: SUCCESS");
			Assert.Equal(new[] { 2002, 2001 }, slots.Take(2).Select(m => m.MagicCardMasterNo));

			// Opening the third slot costs 100 gold; the answer opens it in the lobby's deck.
			data.onClickMagicMenu_OpenMagicSlot.Invoke(2);
			data.onClickOpenMagicSlot_OpenSlot.Invoke(2);
			LobbyStart.PumpToLog("deck 0 open magic slot 2: SUCCESS, gold 900");
			GameFixture.Pump(() => data.GetDeckData(0).MagicList[2].OpenedFlg == 1);
			data.onClickOpenedMagicSlot_ToMagicMenu.Invoke();

			// A new account's card holds the 2 cards of its level 1 to 2, which also takes 100 gold; level 3 is past rank 1's
			// cap: the popup says so and nothing is asked.
			data.onClickMagicMenu_ToMagicDetail.Invoke(2001);
			GameFixture.Pump(() => !data.IsDeckTask && LobbyStart.Canvas.deckEditMagicCradDetailControl != null);
			data.onClickMagicDetail_LevelUpMagic.Invoke(2001);
			LobbyStart.PumpToLog("magic 2001 level up: SUCCESS, level 2, gold 800");
			GameFixture.Pump(() => !data.IsDeckTask);
			Assert.Equal((2, 0, 800), (LobbyDataContext.GetMagicData(2001).Level, LobbyDataContext.GetMagicData(2001).Exp, data.Gold));
			Assert.Equal(5, data.UserExp);
			int asked = GameFixture.ServerLog.Count(l => l.Contains("level up"));
			Refused(() => data.onClickMagicDetail_LevelUpMagic.Invoke(2001));
			Assert.Equal(asked, GameFixture.ServerLog.Count(l => l.Contains("level up")));
		}

		[Fact]
		public void TreasureBoxesUnlockOneAtATimeAndOpenWithTheirRewards()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			TreasureBoxStruct first = GameFixture.Server.Store.NewBox(account), second = GameFixture.Server.Store.NewBox(account);
			LobbyServerAPI.TreasureBoxListRequest();
			GameFixture.Pump(() => data.TreasureBox.Count == 2);

			// Unlocking asks first; OK starts the box's time.
			Box(0).onBoxClickEvent.Invoke(0);
			LobbyStart.Popup<OkCancelPopupView>().okButton.onClick.Invoke();
			LobbyStart.PumpToLog("unlock treasure box " + first._BoxId + ": SUCCESS");
			GameFixture.Pump(() => data.TreasureBox.Find(b => b._Index == 0)._Status == (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING);
			Assert.InRange(data.TreasureBox.Find(b => b._Index == 0)._NeedSec, 890, 900);

			// While one box unlocks, another is not started: a popup says so and nothing is asked.
			Box(1).onBoxClickEvent.Invoke(1);
			LobbyStart.Popup<OkPopupView>().okButton.onClick.Invoke();
			LobbyStart.Frames(2);
			Box(0).onBoxClickEvent.Invoke(0);
			Assert.Contains(data.TreasureBox.Find(b => b._Index == 0)._NeedSec.ToString(), LobbyStart.Popup<OkPopupView>().contentText.text);
			Assert.DoesNotContain(GameFixture.ServerLog, l => l.Contains("unlock treasure box " + second._BoxId));

			// Once its time is up, the box opens: its gold and unit cards come to the lobby's data.
			account.UnlockEnds[first._BoxId] = DateTime.UtcNow;
			LobbyServerAPI.TreasureBoxListRequest();
			GameFixture.Pump(() => data.TreasureBox.Find(b => b._Index == 0)._NeedSec == 0);
			int gold = data.Gold, cards = data.UnitList.Sum(u => u.Exp);
			Box(0).onBoxClickEvent.Invoke(0);
			LobbyStart.PumpToLog("open treasure box " + first._BoxId + ": SUCCESS");
			GameFixture.Pump(() => data.Gold != gold && data.UnitList.Sum(u => u.Exp) == cards + 3);
			Assert.InRange(data.Gold - gold, 20, 50);
			Assert.Equal(account.Gold, data.Gold);
		}

		[Fact]
		public void UnitSaleTakesTheCardsChosenAndPaysTheirPrice()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			account.Units.Find(u => u.UnitMasterNo == 1001).Exp = 5;
			account.Units.Find(u => u.UnitMasterNo == 1002).Exp = 0;
			LobbyServerAPI.UnitListRequest();
			GameFixture.Pump(() => LobbyDataContext.GetUnitData(1001).Exp == 5);

			data.onClickUnitSell.Invoke(1001);
			data.onClickUnitSellPlus.Invoke();
			data.onClickUnitSellPlus.Invoke();
			Assert.Equal((3, 300), (data.currentUnitSellNum, data.currentUnitSellSumPrice));
			data.onClickUnitSellSelected.Invoke();
			data.onClickUnitSellApply.Invoke();
			LobbyStart.PumpToLog("sell 3 of unit 1001: SUCCESS, gold 1300");
			GameFixture.Pump(() => data.Gold == 1300 && LobbyDataContext.GetUnitData(1001).Exp == 2);
			data.onClickUnitSellClose.Invoke();
			Assert.Equal(LobbyDataManager.UnitSellState.None, data.unitSellState);

			// A unit with no card beyond its level has nothing to sell: the server refuses and the sale closes.
			data.onClickUnitSell.Invoke(1002);
			data.onClickUnitSellSelected.Invoke();
			data.onClickUnitSellApply.Invoke();
			LobbyStart.PumpToLog("sell 1 of unit 1002: NOT_ENOUGH_HAVE_EXP");
			LobbyStart.Popup<OkPopupView>().okButton.onClick.Invoke();
			GameFixture.Pump(() => data.unitSellState == LobbyDataManager.UnitSellState.None);
			Assert.Equal(1300, data.Gold);
		}

		[Fact]
		public void RankedMatchingAgainstTheServersPlayerLeadsToTheBattle()
		{
			SystemManager system = LobbyStart.ToLobby();
			Account account = LobbyStart.Account;
			LobbyServer lobby = GameFixture.Server.Lobby;
			TimeSpan wait = lobby.MatchingBotWait;
			lobby.MatchingBotWait = TimeSpan.FromSeconds(0.3);
			try
			{
				LobbyStart.Data.onClickMatchingStart.Invoke();
				GameFixture.Pump(() => system.appDataManager.matchingInfo != null);
			}
			finally { lobby.MatchingBotWait = wait; }
			PacketMatchingResult matched = system.appDataManager.matchingInfo;
			Assert.Equal(("127.0.0.1", GameFixture.Server.BattlePort, account.ArenaLevel), (matched.BattleServerHost, matched.BattleServerPort, matched.ArenaNo));

			// The lobby signs out and gives way to the battle.
			LobbyStart.PumpToLog("log out " + account.AccountCode);
			GameFixture.Pump(() => LobbySceneManager.isInstanceNull);
		}

		[Fact]
		public void RankedMatchingCountsTheAverageTimeAndIsCancelled()
		{
			SystemManager system = LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			LobbyServer lobby = GameFixture.Server.Lobby;
			TimeSpan wait = lobby.MatchingBotWait;
			lobby.MatchingBotWait = TimeSpan.FromSeconds(60);
			try
			{
				data.onClickMatchingStart.Invoke();
				LobbyStart.PumpToLog("matching " + account.AccountCode + ": 1 waiting");
				float remaining = data.matchingRemainingTime;
				Assert.True(remaining > 0);
				LobbyStart.Frames(10);
				Assert.True(data.matchingRemainingTime < remaining);

				data.onClickMatchingCancel.Invoke();
				LobbyStart.PumpToLog("matching cancel " + account.AccountCode + ": SUCCESS");
				GameFixture.Pump(() => LobbyStart.Canvas.matchingPanel == null);
				Assert.Null(system.appDataManager.matchingInfo);

				// A cancel once matching has ended is answered at once, as failed.
				PacketMatchingCancelResult late = null;
				GameFixture.Run(() => LobbyServerAPI.MatchingCancelStart(r => late = r), 3);
				Assert.Equal((int)PacketMatchingCancelResult.Result.FAILED, late.ErrorCode);
			}
			finally { lobby.MatchingBotWait = wait; }
		}

		[Fact]
		public void FriendRoomOwnerTakesAGuestKicksAndClosesAndAMissingRoomIsRefused()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			int code = Recruit("pw");
			Assert.Equal(new[] { account.AccountCode }, data.packetRoomMenberList.AccountInfo.Select(m => m.AccountCode));

			using(var guest = Guest())
			{
				Join(guest, code);
				GameFixture.Pump(() => data.packetRoomMenberList.AccountInfo.Count == 2);
				Assert.Equal(guest.Account.AccountCode, data.packetRoomMenberList.AccountInfo[1].AccountCode);
				Assert.Equal(guest.Account.Decks[0].UnitList[0].UnitMasterNo, data.packetRoomMenberList.AccountInfo[1].DeckList[0].UnitList[0].UnitMasterNo);

				data.onClickFriendBattleKick.Invoke();
				LobbyStart.PumpToLog("room kick of " + guest.Account.AccountCode);
				GameFixture.Pump(() => data.packetRoomMenberList.AccountInfo.Count == 1);

				// The owner leaving removes the room.
				Join(guest, code);
				data.onClickFriendBattleExit.Invoke();
				LobbyStart.PumpToLog("room exit of " + account.AccountCode);
				Assert.Null(data.packetRoomCreateResponse);
			}

			// The room is gone: its code is refused with a popup, and the room code screen comes back.
			data.onClickFriendBattleMenuJoin.Invoke();
			data.onApplyFriendBattleJoinRoomCode.Invoke(code);
			LobbyStart.PumpToLog("room " + code + " info: NOT_FOUND");
			LobbyStart.Popup<OkPopupView>().okButton.onClick.Invoke();
			GameFixture.Pump(() => LobbyStart.Canvas.friendBattleJoinId != null);
			Assert.Null(data.packetRoomInfoResponse);
		}

		[Fact]
		public void FriendRoomJoinedByCodeAndPasswordIsLeftWhenKickedAndGoesToTheBattleWhenBothAreReady()
		{
			SystemManager system = LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			using(var guest = Guest())
			{
				guest.Send(PacketId.ROOM_CREATE, b => LobbyServer.Write(b, "pw"));
				int code = BinaryStreamReader.ReadInt32(guest.Next(PacketId.ROOM_CREATE));
				JoinByCode(code);
				Assert.Equal(new[] { guest.Account.AccountCode, account.AccountCode }, data.packetRoomMenberList.AccountInfo.Select(m => m.AccountCode));

				// Kicked by the owner: a popup, the room's data goes and the friend battle menu comes back.
				guest.Send(PacketId.ROOM_KICK, b => BinaryStreamWriter.Write(b, account.AccountCode));
				LobbyStart.Popup<OkPopupView>().okButton.onClick.Invoke();
				GameFixture.Pump(() => data.packetRoomJoinResponse == null && data.packetRoomMenberList == null);

				JoinByCode(code);
				data.onClickFriendBattleReady.Invoke();
				LobbyStart.PumpToLog(account.AccountCode + " ready in room " + code);
				guest.Send(PacketId.ROOM_FRIEND_BATTLE_READY, b => BinaryStreamWriter.Write(b, 1));
				long matchingNo = BinaryStreamReader.ReadInt64(guest.Next(PacketId.ROOM_FRIEND_BATTLE_GO));
				GameFixture.Pump(() => system.appDataManager.friendBattleMatchingInfo != null);
				PacketFriendBattleGo go = system.appDataManager.friendBattleMatchingInfo;
				Assert.Equal((matchingNo, "127.0.0.1", GameFixture.Server.BattlePort), (go.MatchingNo, go.BattleServerHost, go.BattleServerPort));
				LobbyStart.PumpToLog("log out " + account.AccountCode);
			}
		}

		// The friend battle menu's recruit: a new room with the password; its code.
		static int Recruit(string password)
		{
			LobbyDataManager data = LobbyStart.Data;
			data.onClickFriendBattleMenuRecruit.Invoke();
			data.onApplyFriendBattleRecruitPassword.Invoke(password);
			GameFixture.Pump(() => data.packetRoomCreateResponse != null && data.packetRoomMenberList != null);
			return data.packetRoomCreateResponse.RoomCode;
		}

		// A second player, signed in to the lobby on a connection of its own.
		static GameFixture.OtherClient Guest()
		{
			var guest = new GameFixture.OtherClient(GameFixture.Server.LobbyPort, "guest" + Guid.NewGuid().ToString("N").Substring(0, 8));
			guest.Next(PacketId.AUTH);
			return guest;
		}

		// The second player joins the room with its password "pw".
		static void Join(GameFixture.OtherClient guest, int code)
		{
			guest.Send(PacketId.ROOM_JOIN, b => { BinaryStreamWriter.Write(b, code); LobbyServer.Write(b, "pw"); });
			guest.Next(PacketId.ROOM_JOIN);
		}

		// The friend battle menu's join: the room code, then (the room has one) its password.
		static void JoinByCode(int code)
		{
			LobbyDataManager data = LobbyStart.Data;
			data.onClickFriendBattleMenuJoin.Invoke();
			data.onApplyFriendBattleJoinRoomCode.Invoke(code);
			GameFixture.Pump(() => data.packetRoomInfoResponse != null && LobbyStart.Canvas.friendBattleJoinPass != null);
			Assert.Equal(1, data.packetRoomInfoResponse.RoomInfo.NeedPassword);
			data.onApplyFriendBattleJoinPassword.Invoke("pw");
			GameFixture.Pump(() => data.packetRoomJoinResponse != null && data.packetRoomMenberList != null && data.packetRoomMenberList.AccountInfo.Count == 2);
		}

		[Fact]
		public void LostConnectionShowsItsPopupReloadsTheLobbyAndTheRoomResumes()
		{
			LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			Account account = LobbyStart.Account;
			int code = Recruit("");
			account.Gold = 1234;

			GameFixture.Server.Lobby.CloseAll();
			LobbyStart.Popup<OkPopupView>().okButton.onClick.Invoke();
			// The lobby is torn down and built again from a new sign-in, which brings the account as the server holds it.
			GameFixture.Pump(() => LobbyStart.Data != data && LobbyStart.Data != null && LobbyStart.Data.packetRoomResumeNotify != null);
			Assert.Equal(1234, LobbyStart.Data.Gold);
			Assert.Equal(code, LobbyStart.Data.packetRoomResumeNotify.RoomCode);
			Assert.Equal(code, LobbyStart.Data.currenFrendBattleRoomCode);
		}

		[Fact]
		public void OptionsAreSavedTheUserIdIsShownAndTheFaqOpensInTheWebView()
		{
			SystemManager system = LobbyStart.ToLobby();
			LobbyDataManager data = LobbyStart.Data;
			data.onShowUserIdSelect.Invoke();
			OkPopupView userId = LobbyStart.Popup<OkPopupView>();
			Assert.Equal(LobbyStart.Account.AccountCode.ToString(), userId.contentText.text);
			userId.okButton.onClick.Invoke();

			float bgm = ZENVITEC.Environment.GameConfig.bgmVolume;
			bool rotateLock = ZENVITEC.Environment.GameConfig.isRotateEasyLock;
			try
			{
				data.onGameConfigSelect.Invoke();
				GameOptionVariableView options = Object.FindObjectOfType<GameOptionVariableView>();
				Assert.Same(system.canvasManager.overlayCanvas, options.transform.parent);
				options.OnChangeBgmVolume(0.25f);
				options.OnClickApply();
				Assert.Equal(0.25f, ZENVITEC.Environment.GameConfig.bgmVolume);
				Object.FindObjectOfType<BattleMenu>().rotateLockToggle.onValueChanged.Invoke(!rotateLock);
				Assert.Equal(!rotateLock, ZENVITEC.Environment.GameConfig.isRotateEasyLock);
			}
			finally
			{
				ZENVITEC.Environment.GameConfig.bgmVolume = bgm;
				ZENVITEC.Environment.GameConfig.isRotateEasyLock = rotateLock;
			}

			// The FAQ page opens in the web view, signed in with a post to the web API.
			data.onWebFaqSelect.Invoke();
			Assert.Contains("garnorex_id=" + GarnorexAuth.instance.GarnorexID, LobbyStart.PumpToLog("[Web] shop/login"));
			Assert.NotNull(Object.FindObjectOfType<InGameWebView>());
		}

		static TreasureBoxIconPanel Box(int index)
		{
			return Object.FindObjectsOfType<TreasureBoxIconPanel>().First(icon => icon.boxIndex == index);
		}

		// A level-up refused on the client: the popup's text, once it is tapped away.
		static string Refused(Action click)
		{
			click();
			OkPopupView popup = LobbyStart.Popup<OkPopupView>();
			string text = popup.contentText.text;
			popup.okButton.onClick.Invoke();
			GameFixture.Pump(() => !LobbyStart.Data.IsDeckTask);
			return text;
		}

		// Runs a level-up job to its end: the server's answer, then the level-up screen's steps until it can be tapped away.
		static void LevelUp(Action click, string answer)
		{
			LobbyDataManager data = LobbyStart.Data;
			click();
			LobbyStart.PumpToLog(answer);
			GameFixture.Pump(() => !data.IsDeckTask);
			data.onClickUnitLevelUp_ToUnitDetail.Invoke();
			data.onClickSkillLevelUp_ToUnitDetail.Invoke();
		}
	}
}

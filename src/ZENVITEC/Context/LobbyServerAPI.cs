/*
 * Static lobby-side wrapper that routes packets through the Network helpers, always with the lobby
 * connection manager. Each request method builds a new packet from its arguments. Many operations
 * come as an overload pair: one returns a Coroutine that exchanges the request and hands the typed
 * response to a callback, mostly with no retry and a 10-second timeout. The other only sends and
 * returns at once. Callers yield on the returned Coroutine to wait for the reply.
 */
using System;
using UnityEngine;
using Solnemex;
using Network;

namespace ZENVITEC.Context
{
	public abstract class LobbyServerAPI : LobbyContextAbstract
	{
        /// <summary>
        /// Send only: returns without waiting for any response.
        /// </summary>
        public static void SendPacket(RequestPacket packet) => Network.SendPacket(lobbyConnectionManager, packet);

        /// <summary>
        /// Waits for a packet with the given id. The generic form hands it to dst as T, which must
        /// be a ResponsePacket with a parameterless constructor. A null timeout is forwarded
        /// unchanged.
        /// </summary>
        public static Coroutine WaitReceivePacket(Action<ExchangePacket> dst, PacketId packetId, float? timeout = null) => Network.WaitReceivePacket(lobbyConnectionManager, dst, packetId, timeout);
        public static Coroutine WaitReceivePacket<T>(Action<T> dst, PacketId packetId, float? timeout = null) where T : ResponsePacket, new () => Network.WaitReceivePacket(lobbyConnectionManager, dst, packetId, timeout);
        /// <summary>
        /// Predicate forms: the Func picks which incoming packet ends the wait, and the generic one
        /// then passes it to dst as T.
        /// </summary>
        public static Coroutine WaitReceivePacket(Func<ExchangePacket, bool> dst, float? timeout = null) => Network.WaitReceivePacket(lobbyConnectionManager, dst, timeout);
        public static Coroutine WaitReceivePacket<T>(Func<ExchangePacket, bool> trigger, Action<T> dst, float? timeout = null) where T : ResponsePacket, new() => Network.WaitReceivePacket<T>(lobbyConnectionManager, trigger, dst, timeout);
        /// <summary>
        /// Send-and-wait forms; null retryCount or timeout is forwarded as is, leaving the choice
        /// to Network. Most request methods below go through ExchangeTypePacket.
        /// </summary>
        public static Coroutine ExchangePacket(Action<ExchangePacket> dst, RequestPacket request, int? retryCount = null, float? timeout = null) => Network.ExchangePacket(lobbyConnectionManager, dst, request, retryCount, timeout);
        public static Coroutine ExchangeTypePacket<T>(Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new() => Network.ExchangeTypePacket(lobbyConnectionManager, dst, request, retryCount, timeout);
        public static Coroutine ExchangePacket(Func<ExchangePacket, bool> dst, RequestPacket request, float? timeout = null) => Network.ExchangePacket(lobbyConnectionManager, dst, request, timeout);
        public static Coroutine ExchangeTypePacket<T>(Func<ExchangePacket, bool> trigger, Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new() => Network.ExchangeTypePacket(lobbyConnectionManager, trigger, dst, request, retryCount, timeout);

        /// <summary>
        /// The three KPI senders differ only in the TYPE value, cast to int before it is written
        /// into the packet.
        /// </summary>
        public static void SendKpiGameSetup()
        {
            PacketKpiRequest req = new PacketKpiRequest();
            req.type = (int)PacketKpiRequest.TYPE.GAMESETUP;
            SendPacket(req);
        }

        public static void SendKpiMakingSetup()
        {
            PacketKpiRequest req = new PacketKpiRequest();
            req.type = (int)PacketKpiRequest.TYPE.MAKINGSETUP;
            SendPacket(req);
        }

        public static void SendKpiTitleSetup()
        {
            PacketKpiRequest req = new PacketKpiRequest();
            req.type = (int)PacketKpiRequest.TYPE.TITLESETUP;
            SendPacket(req);
        }


        //認証開始
        public static Coroutine ServerAuthStart(Action<PacketAuthResult> dst, string garnorexId, string garnorexToken, string appVersion, int? retryCount = null)
        {
            // Authentication bypasses the wrappers and goes straight to Network.ServerAuthStart on
            // the lobby connection; retryCount stays null unless given.
            return Network.ServerAuthStart(lobbyConnectionManager, dst, garnorexId, garnorexToken, appVersion, retryCount);
        }

        //ログアウト開始
        public static Coroutine ServerLogOutStart(Action<PacketLogOutResult> dst)
        {

            PacketLogOutRequest req = new PacketLogOutRequest();
            // No retry count or timeout is passed, so Network's defaults apply, unlike the
            // 0-retry, 10-second requests further down.
            return ExchangeTypePacket(dst, req);
        }

        //マッチング開始
        public static void MatchingRequestStart()
        {
            PacketMatchingRequest req = new PacketMatchingRequest();
            // Only sends; nothing here waits for a matching reply.
            SendPacket(req);
        }

        //マッチング想定時間データ取得パケット
        public static Coroutine MatchingAverageTime(Action<PacketMatchingAverageTimeResponse> dst)
        {
            PacketMatchingAverageTimeRequest req = new PacketMatchingAverageTimeRequest();
            // Same request as MatchingTimeRequest, but with Network's default retries and timeout
            // instead of zero retries and 10 seconds.
            return ExchangeTypePacket(dst, req);
        }

        //マッチングキャンセル開始
        public static Coroutine MatchingCancelStart(Action<PacketMatchingCancelResult> dst)
        {
            PacketMatchingCancelRequest req = new PacketMatchingCancelRequest();
            // retryCount is named and 10f fills the timeout in its own position: no retry, wait up
            // to 10 seconds.
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        //マッチング想定時間データ取得パケット
        public static Coroutine MatchingTimeRequest(Action<PacketMatchingAverageTimeResponse> dst)
        {
            PacketMatchingAverageTimeRequest req = new PacketMatchingAverageTimeRequest();
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        //パケット送付
        public static void UnitListRequest()
        {
            PacketUnitListRequest req = new PacketUnitListRequest();
            SendPacket(req);
        }

        //ユニット一覧取得パケット
        public static Coroutine UnitListRequest(Action<PacketUnitListResult> dst)
        {
            PacketUnitListRequest req = new PacketUnitListRequest();
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        //パケット送付
        public static void DeckListRequest()
        {
            // Send-only twin of the callback overload below.
            PacketDeckListRequest req = new PacketDeckListRequest();
            SendPacket(req);
        }

        public static Coroutine DeckListRequest(Action<PacketDeckListResult> dst)
        {
            PacketDeckListRequest req = new PacketDeckListRequest();
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        /// <summary>
        /// selectDeckNumber travels as _DeckNo; the void overload below sends the same packet
        /// without waiting.
        /// </summary>
        public static Coroutine DeckActiveNumber(Action<PacketDeckActiveResult> dst, int selectDeckNumber)
        {
            PacketDeckActiveRequest req = new PacketDeckActiveRequest();
            req._DeckNo = selectDeckNumber;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static void DeckActiveNumber(int selectDeckNumber)
        {
            PacketDeckActiveRequest req = new PacketDeckActiveRequest();
            req._DeckNo = selectDeckNumber;
            SendPacket(req);
        }

        /// <summary>
        /// Puts unitMasterNo into slot index of deck deckNo.
        /// LobbyDataContext.DeckEntryUnitStartInternal wraps this overload and passes on the unit
        /// list only on success.
        /// </summary>
        public static Coroutine DeckEntryUnitRequest(
            Action<PacketDeckEntryUnitResult> dst, int deckNo, int index, int unitMasterNo)
        {
            PacketDeckEntryUnitRequest req = new PacketDeckEntryUnitRequest();
            req._DeckNo = deckNo;
            req._Index = index;
            req._UnitMasterNo = unitMasterNo;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }
 
        public static void DeckEntryUnitRequest(
            int deckNo, int index, int unitMasterNo)
        {
            PacketDeckEntryUnitRequest req = new PacketDeckEntryUnitRequest();
            req._DeckNo = deckNo;
            req._Index = index;
            req._UnitMasterNo = unitMasterNo;
            SendPacket(req);
        }

        /// <summary>
        /// Level-up for one unit master id; the void overload sends the same packet unawaited.
        /// </summary>
        public static Coroutine UnitLevelUpRequest(Action<PacketUnitLevelupResult> dst, int unitMasterId)
        {
            PacketUnitLevelupRequest req = new PacketUnitLevelupRequest();
            req._UnitMasterId = unitMasterId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static void UnitLevelUpRequest(int unitMasterId)
        {
            PacketUnitLevelupRequest req = new PacketUnitLevelupRequest();
            req._UnitMasterId = unitMasterId;
            SendPacket(req);
        }
        
        /// <summary>
        /// Inspection request carrying only the unit master id; it has no send-only form.
        /// </summary>
        public static Coroutine UnitInspectedRequest(Action<PacketUnitInspectedResult> dst, int unitMasterId)
        {
            PacketUnitInspectedRequest req = new PacketUnitInspectedRequest();
            req._UnitMasterId = unitMasterId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        /// <summary>
        /// Skill level-up is keyed by unit and skill together, matching how GetSkillData finds a
        /// skill inside a unit.
        /// </summary>
        public static Coroutine SkillLevelUpRequest(Action<PacketSkillLevelupResult> dst, int unitMasterId, int skillId)
        {
            PacketSkillLevelupRequest req = new PacketSkillLevelupRequest();
            req._UnitMasterId = unitMasterId;
            req._SkillId = skillId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static void SkillLevelUpRequest(int unitMasterId, int skillId)
        {
            PacketSkillLevelupRequest req = new PacketSkillLevelupRequest();
            req._UnitMasterId = unitMasterId;
            req._SkillId = skillId;
            SendPacket(req);
        }

        /// <summary>
        /// Called by LobbyDataContext.UpdateTreasureBoxTimeCount when a box countdown reaches zero;
        /// only sends.
        /// </summary>
        public static void TreasureBoxListRequest() {
            PacketTreasureBoxListRequest req = new PacketTreasureBoxListRequest();
            SendPacket(req);
        }

        /// <summary>
        /// Box ids are 64-bit, unlike the int unit, deck and magic ids.
        /// </summary>
        public static Coroutine TreasureBoxUnlockRequest(Action<PacketTreasureBoxUnlockResult> dst, Int64 boxId)
        {
            PacketTreasureBoxUnlockRequest req = new PacketTreasureBoxUnlockRequest();
            req._BoxId = boxId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static void TreasureBoxUnlockRequest(Int64 boxId)
        {
            PacketTreasureBoxUnlockRequest req = new PacketTreasureBoxUnlockRequest();
            req._BoxId = boxId;
            SendPacket(req);
        }

        /// <summary>
        /// Open request for one box id, shaped like the unlock pair above.
        /// </summary>
        public static Coroutine TreasureBoxOpenRequest(Action<PacketTreasureBoxOpenResult> dst, Int64 boxId)
        {
            PacketTreasureBoxOpenRequest req = new PacketTreasureBoxOpenRequest();
            req._BoxId = boxId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static void TreasureBoxOpenRequest(Int64 boxId)
        {
            PacketTreasureBoxOpenRequest req = new PacketTreasureBoxOpenRequest();
            req._BoxId = boxId;
            SendPacket(req);
        }


        //魔法スロットにマジックカードをセットするリクエスト
        public static Coroutine DeckEntryMagicRequest(
           Action<PacketDeckEntryMagicResult> dst, int deckNo, int index, int magicMasterId)
        {
            // magicMasterId goes into _MagicMasterNo here, while the level-up and inspect packets
            // use _MagicMasterId.
            PacketDeckEntryMagicRequest req = new PacketDeckEntryMagicRequest();
            req._DeckNo = deckNo;
            req._Index = index;
            req._MagicMasterNo = magicMasterId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        //魔法スロットにマジックカードをセットするリクエスト
        public static void DeckEntryMagicRequest(
           int deckNo, int index, int magicMasterId)
        {
            PacketDeckEntryMagicRequest req = new PacketDeckEntryMagicRequest();
            req._DeckNo = deckNo;
            req._Index = index;
            req._MagicMasterNo = magicMasterId;
            SendPacket(req);
        }

        //パケット送付
        public static Coroutine MagicListRequest(Action<PacketMagicListResult> dst)
        {
            // Magic list fetch with no retry and a 10-second timeout.
            PacketMagicListRequest req = new PacketMagicListRequest();
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        //パケット送付
        public static void MagicListRequest()
        {
            PacketMagicListRequest req = new PacketMagicListRequest();
            SendPacket(req);
        }

        /// <summary>
        /// Same id as the void overload below, but waits and returns the typed result.
        /// </summary>
        public static Coroutine MagicLevelUpRequest(Action<PacketMagicLevelupResult> dst, int magicMasterId)
        {
            PacketMagicLevelupRequest req = new PacketMagicLevelupRequest();
            req._MagicMasterId = magicMasterId;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        //魔法スロットにマジックカードをレベルアップするリクエスト
        public static void MagicLevelUpRequest(int magicMasterId)
        {
            PacketMagicLevelupRequest req = new PacketMagicLevelupRequest();
            req._MagicMasterId = magicMasterId;
            SendPacket(req);
        }


        //「スロット開放演出」を終了した時にスロット状態をOpenにするパケット
        public static void OpenMagicIndexRequest(int deckNo, int index)
        {
			// Sends deck number and slot index only; no reply is awaited.
			PacketDeckOpenMagicIndexRequest req = new PacketDeckOpenMagicIndexRequest();
            req._DeckNo = deckNo;
            req._Index = index;
            SendPacket(req);
        }

        //カード性能（魔法）取得    
        public static Coroutine MagicInspectedRequest(Action<PacketMagicInspectedResult> dst, int magicID)
        {
            // magicID is written into _MagicMasterId.
            PacketMagicInspectedRequest req = new PacketMagicInspectedRequest();
            req._MagicMasterId = magicID;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        /* Start:フレンド対戦関連 */
        // 準備完了
        public static void SendFriendBattleReady(bool isReady)
        {
            // The packet field is an int, so the flag goes out as 1 for ready and 0 otherwise.
            PacketRoomFriendBattleReadyRequest req = new PacketRoomFriendBattleReadyRequest();
            req.Ready = isReady ? 1 : 0;
            SendPacket(req);
        }

        // ルーム作成
        public static Coroutine FriendBattleRoomCreateRequest(Action<PacketRoomCretateResponse> dst, string password = "")
        {
            // Room create, info and join pass no retry count or timeout, so Network's defaults
            // apply.
            PacketRoomCreateRequest req = new PacketRoomCreateRequest();
            req.Password = password;
            return ExchangeTypePacket(dst, req);
        }

        // ルーム退出
        public static void SendFriendBattleRoomExit()
        {
            // Exit carries no fields and is sent unawaited.
            SendPacket(new PacketRoomExitRequest());
        }

        // ルーム情報
        public static Coroutine FriendBattleRoomInfoRequest(Action<PacketRoomInfoResponse> dst, int roomNo)
        {
            PacketRoomInfoRequest req = new PacketRoomInfoRequest();
            // roomNo is sent as the room code.
            req.RoomCode = roomNo;
            return ExchangeTypePacket(dst, req);
        }

        public static void SendFriendBattleRoomInfoRequest(int roomNo)
        {
            // Send-only form of the room info request above.
            PacketRoomInfoRequest req = new PacketRoomInfoRequest();
            req.RoomCode = roomNo;
            SendPacket(req);
        }

        // ルーム参加
        public static Coroutine FriendBattleRoomJoinRequest(Action<PacketRoomJoinResponse> dst, int roomNo, string password = "")
        {
            // Join sends room code and password together.
            PacketRoomJoinRequest req = new PacketRoomJoinRequest();
            req.RoomCode = roomNo;
            req.Password = password;
            return ExchangeTypePacket(dst, req);
        }

        // ルームキック
        public static void FriendBattleRoomKickRequest(uint accountCode)
        {
            // Targets an account by its unsigned code; only sends.
            PacketRoomKickRequest req = new PacketRoomKickRequest();
            req.AccountCode = accountCode;
            SendPacket(req);
        }
        /* End:フレンド対戦関連 */

        // ユニット売却
        public static Coroutine UnitSellRequest(Action<PacketUnitSellResult> dst, int unitMasterNo, int sellCount)
        {
            // The unit master number fills _UnitMasterId; sellCount is sent as given, with default
            // retry and timeout.
            PacketUnitSellRequest req = new PacketUnitSellRequest();
            req._UnitMasterId = unitMasterNo;
            req._SellCount = sellCount;
            return ExchangeTypePacket(dst, req);
        }

        public static Coroutine NameSetRequest(Action<PacketAccountNameSetResponse> dst, string name)
        {
            // Name set waits up to 10 seconds with no retry.
            PacketAccountNameSetRequest req = new PacketAccountNameSetRequest();
            req.Name = name;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static Coroutine AuthXignCookie(Action<PacketXignCodeAuthResult> dst, string cookie)
        {
            // The cookie string is forwarded unchanged in the auth request.
            PacketXignCodeAuthRequest req = new PacketXignCodeAuthRequest();
            req.Cookie    = cookie;
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }

        public static Coroutine SeedXignCookie(Action<PacketXignCodeSeedResult> dst)
        {
            // Seed request has no fields; the reply reaches dst.
            PacketXignCodeSeedRequest req = new PacketXignCodeSeedRequest();
            return ExchangeTypePacket(dst, req, retryCount: 0, 10f);
        }
    }
}

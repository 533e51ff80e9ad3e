using System;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Request helpers on the battle connection, the counterpart of LobbyServerAPI. Unit actions
    /// are only sent: the server relays them to the other clients and answers with its own pushes.
    /// </summary>
    public abstract class BattleServerAPI : BattleContextAbstract
    {
        /// <summary>
        /// Sends only. Any reply must be caught with WaitReceivePacket or through other handlers.
        /// </summary>
        public static void SendPacket(RequestPacket packet) => Network.SendPacket(battleConnectionManager, packet);

        public static Coroutine WaitReceivePacket<T>(Action<T> dst, PacketId packetId, float? timeout = null) where T : ResponsePacket, new() => Network.WaitReceivePacket(battleConnectionManager, dst, packetId, timeout);
        public static Coroutine ExchangeTypePacket<T>(Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new() => Network.ExchangeTypePacket(battleConnectionManager, dst, request, retryCount, timeout);

        //認証開始
        public static Coroutine ServerAuthStart(Action<PacketAuthResult> dst, string garnorexId, string garnorexToken, string appVersion, int? retryCount = null)
        {
            return Network.ServerAuthStart(battleConnectionManager, dst, garnorexId, garnorexToken, appVersion, retryCount);
        }

        //バトル接続開始
        public static Coroutine BattleConnectStart(Action<PacketBattleConnectResponse> dst, long matchingNo)
        {
            var req = new PacketBattleConnectRequest();
            req.MatchingNo = matchingNo;
            return ExchangeTypePacket(dst, req);
        }

        //ロード完了通知
        public static void SendBattleLoadEnd()
        {
            SendPacket(new PacketBattleLoadingEnd());
        }

        //ログアウト送信
        public static void ServerLogOutSend()
        {
            // Sent without waiting: the caller disconnects one frame later.
            SendPacket(new PacketLogOutRequest());
        }

        /// <summary>
        /// One DEFENCE_HIT per hit on the unit. The distance rate is the target's distance from the
        /// attacker against the collision's reach (its length, or its radius for a sphere), from
        /// 0 to 1.
        /// </summary>
        public static void SendHitDefencePacket(Unit.UnitModule unit, HitTestResult[] hitResults)
        {
            foreach (var hit in hitResults)
            {
                var req = new PacketDefenceHit();
                req.AttackCollisionNo = hit.collision.id;
                req.TargetUnitNo = unit.unitNo;
                req.SkillNo = hit.skillChain.id;
                req.TargetPosition = unit.transform.position;
                req.CollisionAngle = hit.direction;
                req.AttackUnitNo = hit.ownerUnitId;

                var reach = hit.collision.shape_type == Data.CollisionShapeType.Sphere ? hit.collision.shape_radius : hit.collision.shape_length;
                var attacker = unitControllerManager.GetModule(hit.ownerUnitId);
                req.DistanceRate = (attacker.IsNull() || reach <= 0f) ? 0f : Mathf.Clamp01(Vector3.Distance(attacker.transform.position, unit.transform.position) / reach);

                SendPacket(req);
            }
        }

        //移動
        public static void SendBattleMove(int unitNo, Vector3 position)
        {
            var req = new PacketMove();
            req.UnitNo = unitNo;
            req.Position = position;
            SendPacket(req);
        }

        //ジャンプ
        public static void SendJump(int unitNo, float directionH, float directionV, Vector3 startPosition)
        {
            var req = new PacketJumpRequest();
            req.UnitNo = unitNo;
            req.DirectionH = directionH;
            req.DirectionV = directionV;
            req.StartPosition = startPosition;
            SendPacket(req);
        }

        //回避
        public static void SendRolling(int unitNo, Vector3 startPosition, Vector3 direction)
        {
            var req = new PacketRollingRequest();
            req.UnitNo = unitNo;
            req.StartPosition = startPosition;
            req.Direction = direction;
            SendPacket(req);
        }

        //補正移動
        public static void SendAdjustMove(int unitNo, int skillNo, Vector3 startPosition, Vector3 targetPosition, int targetPostSelected)
        {
            var req = new PacketSkillAdjustMoveRequest();
            req.UnitNo = unitNo;
            req.SkillNo = skillNo;
            req.StartPosition = startPosition;
            // The receiver reads this field as the target point of the move.
            req.Direction = targetPosition;
            req.TargetPostSelected = targetPostSelected;
            SendPacket(req);
        }

        //詠唱開始
        public static void SendCastSpell(int unitNo, int skillNo, Vector3 targetPosition, Vector3 startPosition, int targetPostSelected)
        {
            var req = new PacketCastSpellRequest();
            req.UnitNo = unitNo;
            req.SkillNo = skillNo;
            req.StartPosition = startPosition;
            req.TargetPosition = targetPosition;
            req.TargetPostSelected = targetPostSelected;
            SendPacket(req);
        }

        //スキル発動
        public static void SendInvokeSkill(int unitNo, int skillNo, Vector3 targetPosition, Vector3 startPosition, int targetPostSelected)
        {
            var req = new PacketInvokeSkill();
            req.OwnerUnitNo = unitNo;
            req.SkillNo = skillNo;
            req.StartPosition = startPosition;
            req.TargetPosition = targetPosition;
            req.TargetPostSelected = targetPostSelected;
            SendPacket(req);
        }

        //魔法使用
        public static void SendUseMagic(int masterNo)
        {
            var req = new PacketBattleMagicRequest();
            req.MasterNo = masterNo;
            SendPacket(req);
        }

        //スタンプ送信
        public static void SendStamp(int stampNo)
        {
            var req = new PacketStampRequest();
            req.StampMasterNo = stampNo;
            SendPacket(req);
        }
    }
}

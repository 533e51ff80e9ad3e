/*
 * Owns one server connection, frames and encrypts outgoing request packets, and dispatches
 * incoming packets to handlers registered per packet id. Connect and ReConnect first reset the
 * shared crypt info on systemManager and send a key request. The handler registered in the
 * constructor then stores the key from CRYPT_KEY_NOTIFY there, and later sends and receives use
 * it. Update, called each frame, drains the receive stream, sends a ping once the interval since
 * the last send has passed, and flushes. A failed connect, send or stream update goes through
 * LostConnection, which drops the connection and fires the one-shot lostConnection callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// 通信管理
    /// </summary>
    public class ConnectionManager : AppManagerAbstract
    {
        /// <summary>
        /// 暗号化に関する内部クラス定義
        /// </summary>
        protected abstract class InternalContext : Context.ContextAbstract
        {
            /// <summary>
            /// パケットとレスポンス型の対応マップからレスポンスデータを取り出し、ExchangePacketに変換して返却
            /// </summary>
            /// <param name="manager"></param>
            /// <param name="requestPacket"></param>
            /// <returns></returns>
            public static bool InternalExchange(ConnectionManager manager, RequestPacket requestPacket)
            {
                ExchangePacket response = null;
                PacketId packetId = requestPacket.packetType;
                // A non-null response is handed straight to the receive handlers, and returning
                // true makes SendPacket leave this request out of the bytes it sends. Returning
                // false lets the request be serialized normally.
                if (response.IsNull())
                {
                    return false;
                }
                manager.SendReciveEvent(response);
                return true;
            }

            /// <summary>
            /// 暗号キー通知を受け取り、以後の送受信の暗号情報にする
            /// </summary>
            public static void ReceiveCryptKey(ConnectionManager manager, ExchangePacket packet)
            {
                PacketCryptKeyNotify notify = packet.GetReceivePacket<PacketCryptKeyNotify>();
                // The new CryptInfo combines this manager's encrypt level with the key and pattern
                // from the notify. CreateSendBytes and ReceivePacket read it from systemManager
                // for all traffic after this point.
                systemManager.cryptInfo = new Packet.CryptInfo(manager.encryptLevel, notify.Key, notify.Pattern);
            }

            /// <summary>
            /// 内部レスポンスを受け取ったときに利用するコンテナ
            /// </summary>
            public class InternalExchangePacket : ExchangePacket
            {
                /// <summary>
                /// 内部レスポンスコンテナ構築
                /// </summary>
                /// <param name="packet"></param>
                public InternalExchangePacket(ResponsePacket packet)
                {
                    // This wraps an already built response, so no stream decoding happens, and
                    // both GetReceivePacket overrides hand back this same object.
                    respnsePacket = packet;
                }

                protected virtual ResponsePacket respnsePacket { get; set; }

                public override PacketId packetId
                {
                    get
                    {
                        return respnsePacket.packetType;
                    }
                }

                public override T GetReceivePacket<T>()
                {
                    // The as cast yields null when the wrapped response is not of type T.
                    return respnsePacket as T;
                }

                public override ResponsePacket GetReceivePacket(System.Type type)
                {
                    return respnsePacket;
                }
            }
        }

        /// <summary>
        /// 全通知を受け取るためのパケットタイプ
        /// </summary>
        public static PacketId allReceivePacketId
        {
            // NONE serves as the catch-all key: handlers under it run for every dispatched packet,
            // before the handlers for the packet's own id.
            get { return PacketId.NONE; }
        }

        public ConnectionManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            // The handler is registered at construction, so the key notify is handled even if no
            // other handler is ever added.
            RegistReceivePacketEvent(PacketId.CRYPT_KEY_NOTIFY, (packet) => InternalContext.ReceiveCryptKey(this, packet));
        }

        private Network.ServerConnection _connection;
        private Packet.CryptLevel _cryptLevel = Packet.CryptLevel.Default;
        private Dictionary<PacketId, Action<ExchangePacket>> _receivePacketEventDictionary = new Dictionary<PacketId, Action<ExchangePacket>>();

        /// <summary>
        /// サーバーのアドレス
        /// </summary>
        public virtual string remoteAddress
        {
            get
            {
                // The placeholder text and the -1 port values are returned while no connection
                // object exists.
                return !this.connection.IsNull() ? this.connection.remoteAddress : "--.--.--.--";
            }
        }

        /// <summary>
        /// サーバーのポート番号
        /// </summary>
        public virtual int remotePort
        {
            get
            {
                return !this.connection.IsNull() ? this.connection.remotePort : -1;
            }
        }

        /// <summary>
        /// コンシューマのアドレス
        /// </summary>
        public virtual string localAddress
        {
            get
            {
                return !this.connection.IsNull() ? this.connection.localAddress : "--.--.--.--";
            }
        }

        /// <summary>
        /// コンシューマのポート番号
        /// </summary>
        public virtual int localPort
        {
            get
            {
                return !this.connection.IsNull() ? this.connection.localPort : -1;
            }
        }

        /// <summary>
        /// 接続情報
        /// </summary>
        public virtual string connectionInfo
        {
            get
            {
                return !this.connection.IsNull() ? connection.connectionInfo : "Not connect";
            }
        }

        /// <summary>
        /// 最終送信時刻
        /// </summary>
        protected virtual float progressTimeFromLastSend { get; set; }

        /// <summary>
        /// 接続可否状態
        /// </summary>
        public virtual bool isConnected
        {
            get
            {
                return !this.connection.IsNull() && connection.isConnected;
            }
        }

        protected virtual Network.ServerConnection connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// プロトコル暗号化レベル
        /// </summary>
        protected virtual Packet.CryptLevel encryptLevel
        {
            get { return _cryptLevel; }
            set { _cryptLevel = value; }
        }


        /// <summary>
        /// 受信イベントハンドラマップ
        /// </summary>
        protected Dictionary<PacketId, Action<ExchangePacket>> receivePacketEventDictionary
        {
            get { return _receivePacketEventDictionary; }
        }

        /// <summary>
        /// 受信イベントハンドラ登録
        /// </summary>
        /// <param name="packetId"></param>
        /// <param name="action"></param>
        public virtual void RegistReceivePacketEvent(PacketId packetId, Action<ExchangePacket> action)
        {
            if (!receivePacketEventDictionary.ContainsKey(packetId))
            {
                // A null entry is added first so that += has a key to combine into. Several
                // handlers for one id form a multicast delegate, called in the order they were
                // added.
                receivePacketEventDictionary.Add(packetId, null);
            }
            receivePacketEventDictionary[packetId] += action;
        }

        /// <summary>
        /// 受信イベントハンドラ解除
        /// </summary>
        /// <param name="packetId"></param>
        /// <param name="action"></param>
        public virtual void UnregistReceivePacketEvent(PacketId packetId, Action<ExchangePacket> action)
        {
            if (!receivePacketEventDictionary.ContainsKey(packetId))
            {
                return;
            }
            // Removing the last handler leaves the key with a null value. Dispatch tests for null
            // before invoking, so the key can stay.
            receivePacketEventDictionary[packetId] -= action;
        }

        /// <summary>
        /// 受信イベントハンドラ全受信登録
        /// </summary>
        /// <param name="action"></param>
        public virtual void RegistReceiveAllPacketEvent(Action<ExchangePacket> action)
        {
            RegistReceivePacketEvent(allReceivePacketId, action);
        }

        /// <summary>
        /// 受信イベントハンドラ全受信解除
        /// </summary>
        /// <param name="action"></param>
        public virtual void UnregistReceiveAllPacketEvent(Action<ExchangePacket> action)
        {
            UnregistReceivePacketEvent(allReceivePacketId, action);
        }

        /// <summary>
        /// 指定したアクションが紐づいているpacketIdを利用して受信イベントアクションを探す
        /// </summary>
        /// <param name="packetId"></param>
        /// <returns></returns>
        protected virtual Action<ExchangePacket> FindEventFromPacketId(PacketId packetId)
        {
            // Callers test the result with IsNull before invoking it.
            return receivePacketEventDictionary.TryGetValue(packetId);
        }

        /// <summary>
        /// 通信が強制的に切断されたことを通知する為のイベントハンドラ
        /// </summary>
        public virtual Action lostConnection { get; set; }

        /// <summary>
        /// 接続断通知イベント発火IVoker
        /// </summary>
        protected virtual void InvokeLostConnection()
        {
            if (lostConnection.IsNull())
            {
                return;
            }
            // The handler is cleared after it fires, so it runs once per loss and must be set
            // again before it can report the next one.
            lostConnection();
            lostConnection = null;
        }

        /// <summary>
        /// サーバーに接続
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="portsNumber"></param>
        public void Connect(string ipAddress, int portsNumber)
        {
            if (connection.IsNull())
            {
                // The connection is created once and reused across Connect calls until DisConnect
                // clears it. The receive handler is attached only at creation, so it is not added
                // twice.
                connection = new Network.ServerConnection();
                connection.recivePacketHandler += ReceivePacket;
            }
            try
            {
                this.connection.Connect(ipAddress, portsNumber, this.connection.isConnected);
            }
            catch
            {
                // Any exception from Connect is treated as a lost connection: the connection is
                // dropped, the callback fires and no key request is sent.
                LostConnection();
                return;
            }
            RequestCryptKey();
        }

        /// <summary>
        /// A new connection starts in clear and asks the server for its key (CRYPT_KEY_NOTIFY).
        /// </summary>
        protected virtual void RequestCryptKey()
        {
            // cryptInfo is replaced with a fresh default one before the request goes out, so the
            // key request itself is framed with that info and not with a key from an earlier
            // connection.
            systemManager.cryptInfo = new Packet.CryptInfo();
            SendPacket(new PacketCryptKeyRequest());
        }
        /// <summary>
        /// サーバーに再接続
        /// </summary>
        public void ReConnect()
        {
            if (!connection.IsNull())
            {
                connection.Reconnect();
                // A reconnected link needs a new key, so the key request is repeated.
                RequestCryptKey();
            }
        }

        /// <summary>
        /// サーバーから切断
        /// </summary>
        public void DisConnect()
        {
            if (!connection.IsNull())
            {
                connection.DisConnect(true);
            }
            // The field is cleared even when it is already null, so the next Connect builds a
            // fresh ServerConnection and subscribes to it.
            connection = null;

        }

        /// <summary>
        /// サーバーにリクエスト送信
        /// </summary>
        /// <param name="packets"></param>
        public virtual void SendPacket(params RequestPacket[] packets)
        {
            bool isconnect = this.isConnected;

            // 送信データが0のとき(=異常データ)は送信しない
            if (isconnect && packets.Length > 0)
            {
                // All packets are framed and encrypted one at a time, appended to one byte list
                // and sent with a single call.
                List<byte> containerBytes = new List<byte>();
                for (int index = 0; index < packets.Length; index++)
                {
                    RequestPacket packet = packets[index];
                    if (InternalContext.InternalExchange(this, packet))
                    {
                        continue;
                    }
                    var bytes = CreateSendBytes(packet, systemManager.cryptInfo);
                    containerBytes.AddRange(bytes);
                }

                // The send result replaces the connected flag, so a failed send also leads to
                // LostConnection.
                isconnect = connection.SendPacket(containerBytes.ToArray(), false);
                //定期Pingタイマー初期化
                progressTimeFromLastSend = 0.0f;
            }

            if (!isconnect)
            {
                LostConnection();
            }
        }

        /// <summary>
        /// 送信パケット作成
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="cryptInfo"></param>
        /// <returns></returns>
        protected static byte[] CreateSendBytes(RequestPacket packet, Packet.CryptInfo cryptInfo)
        {
            byte[] buffer = null;
            // 65535 is only the starting capacity; the stream grows if the body is longer.
            using (var stream = new MemoryStream(65535))
            {
                short zero = 0;

                // The header is written before the body: three zero shorts, the packet type as a
                // ushort, then two more zero shorts. The first field is overwritten below with the
                // length.
                IO.BinaryStreamWriter.Write(stream, zero);
                IO.BinaryStreamWriter.Write(stream, zero);
                IO.BinaryStreamWriter.Write(stream, zero);
                IO.BinaryStreamWriter.Write(stream, (ushort)packet.packetType);
                IO.BinaryStreamWriter.Write(stream, zero);
                IO.BinaryStreamWriter.Write(stream, zero);
                packet.WriteRequestBody(stream);

                buffer = stream.ToArray();
                // Encryption works in place on the finished buffer, using the level and key held
                // in cryptInfo.
                Packet.CryptService.EncryptPacket(ref buffer, buffer.Length, cryptInfo.crypt_level, cryptInfo);

                // The length is written after encryption, so offset 0 holds the size of the buffer
                // exactly as sent.
                Packet.Utility.BinUtil.SetShortBe(buffer, 0, buffer.Length);
            }
            return buffer;
        }

        /// <summary>
        /// サーバーからの受信
        /// </summary>
        /// <param name="stream"></param>
        protected virtual void ReceivePacket(MemoryStream stream)
        {
            // Each received stream is wrapped with the crypt info current when it arrives.
            // Decoding waits until a handler calls GetReceivePacket.
            ExchangePacket exchangePacket = new ExchangePacket(stream, systemManager.cryptInfo);
            SendReciveEvent(exchangePacket);
        }

        protected virtual void SendReciveEvent(ExchangePacket exchangePacket)
        {
            // Catch-all handlers run before the handlers registered for the specific id.
            var allReceiveAction = FindEventFromPacketId(allReceivePacketId);
            if (!allReceiveAction.IsNull())
            {
                allReceiveAction(exchangePacket);
            }
            var action = FindEventFromPacketId(exchangePacket.packetId);
            if (!action.IsNull())
            {
                action(exchangePacket);
            }
        }

        /// <summary>
        /// 接続断応答
        /// </summary>
        protected virtual void LostConnection()
        {
            // The connection is dropped before the callback runs, so a callback that calls Connect
            // starts with no connection object and builds a new one.
            DisConnect();
            InvokeLostConnection();
        }

        /// <summary>
        /// ピングタイマーを同期する
        /// </summary>
        public virtual void ResetPingSendInterval()
        {
            // Setting the elapsed time to the full interval makes the next Update send a ping at
            // once. With an interval of 5, that Update sees 5 plus the frame delta, which meets
            // the >= test.
            progressTimeFromLastSend = Environment.pingSendInterval;
        }

        public override void Update()
        {
            if (connection.IsNull())
            {
                return;
            }

            bool isconnect = isConnected;
            //受信ストリーム消化
            if (isconnect)
            {
                // UpdateStream reports whether the link is still up; a false result is handled as
                // a lost connection just below.
                isconnect = connection.UpdateStream();
            }

            //接続断のチェック
            if (!isconnect)
            {
                LostConnection();
                return;
            }


            //定期Ping送信
            progressTimeFromLastSend += Time.unscaledDeltaTime;
            // The elapsed time counts unscaled seconds since the last send, and every successful
            // SendPacket call resets it, so pings go out only on idle links. For example, with an
            // interval of 10, a send at t = 3 pushes the next ping to t = 13.
            if (progressTimeFromLastSend >= Environment.pingSendInterval)
            {
                SendPacket(new PacketPingRequest());
                progressTimeFromLastSend = 0.0f;
            }
            //送信ストリーム消化(Buffering.Breakになった場合は自動送信)
            //一応保険で送信しておく
            connection.FlushStream();

        }

    }
}

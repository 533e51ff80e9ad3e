using UnityEngine;
using System.IO;

namespace ZENVITEC
{
    /// <summary>
    /// パケットデータコンテナ
    /// </summary>
    public class ExchangePacket
    {
        /// <summary>
        /// This constructor is used by containers that carry an already built response instead of a
        /// stream.
        /// </summary>
        public ExchangePacket()
        {
        }

        /// <param name="stream"></param>
        /// <param name="cryptInfo"></param>
        public ExchangePacket(MemoryStream stream, Packet.CryptInfo cryptInfo) : this()
        {
            //復号かをするかどうか評価するためにヘッダーのみ先に取得する
            stream.Seek(0, SeekOrigin.Begin);
            // The header is read first, because its crypt level decides whether the body must be
            // decrypted.
            this.packetHeader = Packet.Header.CreateFromStream(stream);

            //クライン側のプロパティにキャッシュ
            ExchangePacket.crypt_info = cryptInfo;

            //パケットはこの時点では完全に受信しきっている前提
            this.packetStream = stream;
        }

        /// <summary>
        /// クライアント全体の復号情報
        /// </summary>
        protected static Packet.CryptInfo crypt_info { get; set; }

        /// <summary>
        /// パケットストリームの復号化(クライアント全体の復号情報から)
        /// </summary>
        /// <param name="targetStream"></param>
        /// <param name="packetHeader"></param>
        /// <returns></returns>
        protected static MemoryStream DecryptStream(MemoryStream targetStream, Packet.Header packetHeader)
        {
            // 復号化レベルの取得
            if ((short)packetHeader.crypt_level == 0)
            {
                // 復号レベルなしなら復号化しない
                return targetStream;
            }
            // The header's hash_value is also passed as the seek value for decryption.
            return DecryptStream(targetStream, packetHeader.packetCryptSize, packetHeader.hash_value);
        }

        /// <summary>
        /// パケットストリームの復号化(引数から)
        /// </summary>
        /// <param name="targetStream"></param>
        /// <param name="bodySize"></param>
        /// <param name="seekValue"></param>
        /// <returns></returns>
        protected static MemoryStream DecryptStream(MemoryStream targetStream, int bodySize, int seekValue)
        {
            // The body starts after the header. A negative body size, or one larger than the bytes
            // received, returns null, and callers treat that as a failed packet.
            long available = targetStream.Length - Packet.Header.headerSize;
            if (bodySize < 0 || bodySize > available)
            {
                // ヘッダーのサイズが受信データに収まらない場合は復号しない
                return null;
            }
            byte[] buf = new byte[bodySize];
            targetStream.Seek(Packet.Header.headerSize, SeekOrigin.Begin);
            // The decrypted buffer becomes a new stream at position 0 that holds the body only,
            // without the header.
            targetStream.Read(buf, 0, bodySize);
            // 復号の実行
            Packet.CryptService.Decrypt(ref buf, 0, bodySize, crypt_info.crypt_key, seekValue, crypt_info.pattern_array);
            // 復号結果のストリームを作成する
            return new MemoryStream(buf);
        }

        /// <summary>
        /// ハッシュ値比較
        /// </summary>
        /// <param name="targetStream"></param>
        /// <param name="packetHeader"></param>
        /// <returns></returns>
        protected static bool VerifyStream(MemoryStream targetStream, Packet.Header packetHeader)
        {
            return VerifyStream(targetStream, packetHeader.hash_value);
        }

        /// <summary>
        /// ハッシュ値比較
        /// </summary>
        /// <param name="targetStream"></param>
        /// <param name="checkHash"></param>
        /// <returns></returns>
        protected static bool VerifyStream(MemoryStream targetStream, ushort checkHash)
        {
            // The crypted header is read from the stream's current position.
            Packet.CryptedHeader cryptedHeader = Packet.CryptedHeader.CreateFromStream(targetStream);
            return (cryptedHeader.crypt_hash_verify == checkHash);
        }

        /// <summary>
        /// 受信したパケットデータのヘッダー
        /// </summary>
        protected virtual Packet.Header packetHeader { get; set; }

        /// <summary>
        /// 受信したパケットデータ(ストリーム)
        /// </summary>
        protected virtual MemoryStream packetStream { get; set; }

        /// <summary>
        /// 受信したパケット種別を取得
        /// </summary>
        public virtual PacketId packetId
        {
            get
            {
                return packetHeader.packet_id;
            }
        }

        /// <summary>
        /// 受信したパケットデータ(ストリーム)の復号化と型の解釈を行う
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public virtual T GetReceivePacket<T>() where T : ResponsePacket, new()
        {
            // 時間がたったストリームはヘッダーの直後までシークしなおし
            this.packetStream.Seek(Packet.Header.headerSize, SeekOrigin.Begin);

            // Plain packets reuse packetStream itself, which is why the seek to the end of the
            // header above must come first.
            MemoryStream responseStream = (short)packetHeader.crypt_level == 0 ? packetStream : DecryptStream(packetStream, packetHeader);
            if (responseStream == null || !VerifyStream(responseStream, packetHeader))
            {
                // The result is null when the body does not fit the received data or the hash does
                // not match. Callers must handle null.
                return null;
            }
            var response = new T();

            // レスポンスデータを照合
            response.ReadResponse(responseStream);
            return response;
        }

        /// <summary>
        /// 受信したパケットデータ(ストリーム)の復号化と型の解釈を行う
        /// </summary>
        /// <returns></returns>
        public virtual ResponsePacket GetReceivePacket(System.Type type)
        {
            // Unlike the generic overload, this one does not seek: a plain packet is read from
            // where the header read in the constructor left the stream.
            MemoryStream responseStream = (short)packetHeader.crypt_level == 0 ? packetStream : DecryptStream(packetStream, packetHeader);
            if (responseStream == null || !VerifyStream(responseStream, packetHeader))
            {
                return null;
            }
            // The type needs a public parameterless constructor. The "as" cast gives null if the
            // type is not a ResponsePacket.
            var response = type.InvokeMember
                (
                    null,
                    System.Reflection.BindingFlags.CreateInstance,
                    null,
                    null,
                    null
                ) as ResponsePacket;

            // レスポンスデータを照合
            response.ReadResponse(responseStream);
            return response;
        }
    }
}

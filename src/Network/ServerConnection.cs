/*
 * Keeps one TCP connection to a server, buffers outgoing bytes and splits incoming bytes into
 * length-prefixed packets. Connect opens the client, its NetworkStream, a BinaryWriter over a
 * 65535-byte BufferedStream and a BinaryReader. SendPacket writes into that buffer, and
 * FlushStream or DisConnect pushes it out. The caller must poll UpdateStream, which drains the
 * available bytes into reciveStream, hands each complete packet to recivePacketHandler and keeps
 * any partial remainder for the next call. The public operations check for a connection or a
 * client first, so before Connect they return early or give placeholder values.
 */
using System.IO;
using System.Net.Sockets;
using Solnemex.Extension.Standard;

namespace Network
{
    /// <summary>
    /// サーバー接続処理。
    /// </summary>
    public class ServerConnection
    {
        /// <summary>
        /// TCPクライアント。
        /// </summary>
        private TcpClient _tcpClient;
        /// <summary>
        /// TCPクライアント。
        /// </summary>
        public virtual TcpClient tcpClient
        {
            get { return _tcpClient; }
            protected set { _tcpClient = value; }
        }


        /// <summary>
        /// ヘッダーサイズ。
        /// </summary>
        public const int HeaderSize = 8;

        /// <summary>
        /// 接続中かどうか。
        /// </summary>
        public bool isConnected
        {
            // True only while a client exists, the socket reports Connected and the stream from
            // Connect is still held; DisConnect clears these references, so this is false
            // afterwards.
            get { return !tcpClient.IsNull() && tcpClient.Connected && !netStream.IsNull(); }
        }

        /// <summary>
        /// リモートアドレス。
        /// </summary>
        public virtual string remoteAddress
        {
            // The address and port getters fall back to a placeholder string or -1 when there is
            // no client; with a client they cast the socket's endpoint to IPEndPoint.
            get { return !tcpClient.IsNull() ? ((System.Net.IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString() : "--.--.--.--"; }
        }
        /// <summary>
        /// リモートポート。
        /// </summary>
        public virtual int remotePort
        {
            get { return !tcpClient.IsNull() ? ((System.Net.IPEndPoint)tcpClient.Client.RemoteEndPoint).Port : -1; }
        }
        /// <summary>
        /// ローカルアドレス。
        /// </summary>
        public virtual string localAddress
        {
            get { return !tcpClient.IsNull() ? ((System.Net.IPEndPoint)tcpClient.Client.LocalEndPoint).Address.ToString() : "--.--.--.--"; }
        }
        /// <summary>
        /// ローカルポート。
        /// </summary>
        public virtual int localPort
        {
            get { return !tcpClient.IsNull() ? ((System.Net.IPEndPoint)tcpClient.Client.LocalEndPoint).Port : -1; }
        }

        /// <summary>
        /// 接続情報。
        /// </summary>
        public virtual string connectionInfo
        {
            // Builds a Japanese status line from the four endpoint getters; without a client it
            // returns a fixed English text instead.
            get { return !tcpClient.IsNull() ? string.Format("サーバー({0}:{1})と接続しました({2}:{3})。", this.remoteAddress, this.remotePort, this.localAddress, this.localPort) : "Not connect"; }
        }

        /// <summary>
        /// 受信パケットのハンドラ。
        /// </summary>
        private System.Action<MemoryStream> _recivePacketHandler = (reciveBytes) => { };
        /// <summary>
        /// 受信パケットのハンドラ。
        /// </summary>
        public virtual System.Action<MemoryStream> recivePacketHandler
        {
            get { return _recivePacketHandler; }
            set { _recivePacketHandler = value; }
        }

        /// <summary>
        /// TCPストリーム。
        /// </summary>
        private NetworkStream _netStream;
        /// <summary>
        /// TCPストリーム。
        /// </summary>
        protected virtual NetworkStream netStream
        {
            get { return _netStream; }
            set { _netStream = value; }
        }
        /// <summary>
        /// 送信ストリーム。
        /// </summary>
        private BinaryWriter _streamWriter = null;
        /// <summary>
        /// 送信ストリーム。
        /// </summary>
        protected virtual BinaryWriter streamWriter { get { return _streamWriter; } set { _streamWriter = value; } }
        /// <summary>
        /// 受信ストリーム。
        /// </summary>
        private BinaryReader _streamReader = null;
        /// <summary>
        /// 受信ストリーム。
        /// </summary>
        protected virtual BinaryReader streamReader { get { return _streamReader; } set { _streamReader = value; } }

        /// <summary>
        /// 内部受信データ。
        /// </summary>
        private MemoryStream _reciveStream = new MemoryStream();
        /// <summary>
        /// 内部受信データ。
        /// </summary>
        protected virtual MemoryStream reciveStream { get { return _reciveStream; } set { _reciveStream = value; } }

        protected static int PACKET_LEN_SIZE
        {
            get { return 2; }
        }
        /// <summary>
        /// 65535 is used both as the receive buffer length and as the size of the send
        /// BufferedStream, and it is also the largest length a UInt16 header can state.
        /// </summary>
        protected static ushort READ_BUFFER_SIZE
        {
            get { return ushort.MaxValue; }   //読み込みバッファサイズはu16最大値
        }

        /// <summary>
        /// 受信バッファ。
        /// </summary>
        private byte[] _reciveBuffer = new byte[READ_BUFFER_SIZE];
        /// <summary>
        /// 受信バッファ。
        /// </summary>
        protected virtual byte[] reciveBuffer { get { return _reciveBuffer; } }


        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ServerConnection() { }


        /// <summary>
        /// 受信バッファをクリア。
        /// </summary>
        protected virtual void ClearReciveBuffer()
        {
            // Zeroes all 65535 bytes after each append to reciveStream; only the first read_len
            // bytes of a read are ever copied out.
            System.Array.Clear(_reciveBuffer, 0, _reciveBuffer.Length);
        }


        /// <summary>
        /// 指定したエンドポイントに接続。<br />
        /// <br />
        /// ipAddress: 接続先のIPアドレス<br />
        /// portNumber: 接続先のポート番号<br />
        /// isReconnect: 再接続（TCP接続が切れている時でも接続処理だけ行う）(case:true) または（接続していないときのみ接続処理を行う）(default)
        /// </summary>
        public void Connect(string ipAddress, int portNumber, bool isReconnect)
        {
            // Without isReconnect an open connection is kept as it is. With isReconnect the old
            // connection is always torn down first, so if the synchronous TcpClient constructor
            // below throws, the previous connection is already gone.
            if (this.isConnected && !isReconnect) { return; }

            //一度切断
            this.DisConnect();
            //リモートホストと接続
            this.tcpClient = new System.Net.Sockets.TcpClient(ipAddress, portNumber);
            this.netStream = this.tcpClient.GetStream();
            // Writes pass through the BufferedStream and reach the socket only on Flush or when
            // the buffer fills, while reads go straight to the NetworkStream.
            this.streamWriter = new System.IO.BinaryWriter(new System.IO.BufferedStream(this.netStream, READ_BUFFER_SIZE));
            this.streamReader = new System.IO.BinaryReader(this.netStream);
        }

        /// <summary>
        /// サーバーに再接続。
        /// </summary>
        public void Reconnect()
        {
            // Reuses the endpoint read from the current client, so a client must exist. Because
            // isReconnect is true, it reconnects even while still connected.
            this.Connect(this.remoteAddress, this.remotePort, true);
        }


        /// <summary>
        /// 切断処理。
        /// </summary>
        /// <param name="withFlush">ストリーム中のデータを強制的に送信するかどうか (Default: true)</param>
        public virtual void DisConnect(bool withFlush = true)
        {
            // With no client there is nothing to close, so a second DisConnect call returns here.
            if (this.tcpClient.IsNull()) { return; }

            try
            {
                // Flushing first sends any packets still held in the BufferedStream before the
                // streams are closed.
                if (withFlush) { this.streamWriter.Flush(); }

                if (!this.netStream.IsNull()) { this.netStream.Close(); this.netStream = null; }
                if (!this.streamWriter.IsNull()) { this.streamWriter.Close(); this.streamWriter = null; }
                if (!this.streamReader.IsNull()) { this.streamReader.Close(); this.streamReader = null; }
                if (!this.tcpClient.IsNull()) { this.tcpClient.Close(); this.tcpClient = null; }
            }
            catch (System.Exception)
            {
                // The catch still drops all four references, so after any failure isConnected is
                // false and Connect starts from nothing.
                this.netStream = null;
                this.streamWriter = null;
                this.streamReader = null;
                this.tcpClient = null;
            }
        }


        /// <summary>
        /// パケットを送信。
        /// </summary>
        /// <param name="sendBytes">送信するデータ</param>
        /// <param name="withFlush">ストリーム中のデータを強制的に送信するかどうか (Default: false)</param>
        public bool SendPacket(byte[] sendBytes, bool withFlush = false)
        {
            // With no connection nothing is written and false is returned.
            if (!this.isConnected) { return false; }

            // An exception from the write, including one from a null sendBytes, is reported as
            // false. Without withFlush the bytes may stay in the buffer until FlushStream,
            // DisConnect or a full buffer sends them.
            try
            {
                //BufferedStreamにパケットを書き込む
                this.streamWriter.Write(sendBytes, 0, sendBytes.Length);
                //ストリーム中のデータを強制的に送信
                if (withFlush && !this.FlushStream()) { return false; }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Turns any exception into a false return, whether it comes from reading, from an invalid
        /// packet length or from recivePacketHandler.
        /// </summary>
        public virtual bool UpdateStream()
        {
            try
            {
                UpdateStreamIntenral();
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// TCPストリームを更新。
        /// </summary>
        protected virtual void UpdateStreamIntenral()
        {
            if (!this.isConnected) { return; }

            // Copies all bytes that are pending now onto the end of reciveStream, up to 65535 per
            // read, before any framing is done; both checks must see pending data.
            while (this.netStream.DataAvailable && this.tcpClient.Available > 0)
            {
                int read_len = 0;

                //受信ストリームを取得して読み込む
                //BinaryReaderに受信データである"tcpClient.GetStream()"を渡す。
                //reader.ReadBytes()を使うと受信しきっていない場合があるため、全体バッファに一度格納
                {
                    var reciveBuffer = this.reciveBuffer;
                    read_len = this.streamReader.Read(reciveBuffer, index: 0, count: reciveBuffer.Length);
                    // A read of zero or less ends the call at once and skips the framing loop;
                    // bytes already buffered wait for the next call.
                    if (read_len <= 0) { return; }
                }

                // Seeks to the end so that new bytes land after any partial packet left by an
                // earlier call.
                this.reciveStream.Seek(0, SeekOrigin.End);
                this.reciveStream.Write(this.reciveBuffer, 0, read_len);
                this.ClearReciveBuffer();
            }


            //読み込み中のデータが、パケットの先頭からであることを保証 (先頭から見て、データの状態が以下の2種類になることを保証)
            //=header==content[case1])
            //=header==content==header=including_header=[case2])
            while (true)
            {
                // Each pass reads the length at offset 0 because reciveStream always begins at a
                // packet boundary: it is either the original stream or one rebuilt from the bytes
                // that follow the last handled packet.
                this.reciveStream.Seek(0, SeekOrigin.Begin);

                //ヘッダーが入るだけのサイズになっていなければ抜けて良い
                if (this.reciveStream.Length < HeaderSize) { break; }

                //--ここから[case1 or case2]が読み込み対象

                //サイズ取得
                var packetLength = IO.BinaryStreamReader.ReadUInt16(this.reciveStream);

                //パケットサイズはヘッダーを含むため、ヘッダーサイズ未満は不正なパケット
                if (packetLength < HeaderSize) { throw new InvalidDataException("Invalid packet length."); }

                //完全にパケットを受信しているか確認しておわり
                if (this.reciveStream.Length < packetLength) { break; }

                // ToArray still returns the full contents of a closed MemoryStream, and the closed
                // stream is replaced a few lines below.
                this.reciveStream.Close();
                byte[] resiveAllData = this.reciveStream.ToArray();

                //パケット(disposeしない)
                {
                    // The handler gets a stream of its own holding bytes 0 to packetLength-1,
                    // header included. The stream is not disposed here.
                    var bodyStream = new MemoryStream();
                    bodyStream.Write(resiveAllData, 0, packetLength);

                    //ストリーム先頭に移動
                    bodyStream.Seek(0, SeekOrigin.Begin);

                    //ハンドリング
                    this.recivePacketHandler(bodyStream);
                }

                //次のパケット(次パケットがない場合は空データ)
                {
                    // Example: with 20 bytes buffered and a first length of 12, the handler gets
                    // bytes 0 to 11 and reciveStream becomes the remaining 8 bytes. If their
                    // length says 16, the next pass stops because 8 < 16.
                    int nextPacketLength = resiveAllData.Length - packetLength;
                    var nextBytes = new MemoryStream();
                    nextBytes.Write(resiveAllData, packetLength, nextPacketLength);
                    this.reciveStream = nextBytes;
                }
            }
        }

        /// <summary>
        /// ストリーム中のデータを強制的に送信。
        /// </summary>
        public virtual bool FlushStream()
        {
            // Returns false when there is no connection or when either flush throws.
            if (!this.isConnected) { return false; }

            try
            {
                // Flushes the writer first so that the BufferedStream's bytes reach the
                // NetworkStream, then flushes that stream.
                this.streamWriter.Flush();
                this.netStream.Flush();
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }
    }
}

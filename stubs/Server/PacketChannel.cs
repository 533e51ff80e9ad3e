// Stand-in for the game's servers: one TCP connection, framed and encrypted as ConnectionManager/ExchangePacket expect.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using Packet;

namespace GameServer
{
	/// <summary>A received packet: its id and its body, positioned after crypt_hash_verify and the result field.</summary>
	public sealed class Frame
	{
		public PacketId Id;
		public MemoryStream Body;
	}

	public sealed class PacketChannel
	{
		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly object sendLock = new object();
		// The key is handed out with CRYPT_KEY_NOTIFY; packets go out encrypted once the client has sent one encrypted packet.
		public CryptInfo Crypt { get; private set; } = new CryptInfo();
		bool clientEncrypts;

		public PacketChannel(TcpClient client)
		{
			this.client = client;
			this.stream = client.GetStream();
		}

		public bool Connected { get { return this.client.Connected; } }

		/// <summary>CRYPT_KEY_REQUEST: a new key and pattern for this connection, handed out in CRYPT_KEY_NOTIFY.</summary>
		public void SendNewKey()
		{
			string key = Guid.NewGuid().ToString("N");
			const string pattern = "XOR,SHUFFLE";
			this.Crypt = new CryptInfo(CryptLevel.Default, key, pattern);
			this.clientEncrypts = false;
			this.Send(PacketId.CRYPT_KEY_NOTIFY, s => { LobbyServer.Write(s, key); LobbyServer.Write(s, pattern); });
		}

		/// <summary>Reads one packet; null at the end of the stream. A packet that fails its hash check throws.</summary>
		public async Task<Frame> ReadAsync()
		{
			var sizeBytes = new byte[2];
			if(!await ReadExactly(sizeBytes, 0, 2)) { return null; }
			int size = sizeBytes[0] << 8 | sizeBytes[1];
			if(size < Header.headerSize + CryptedHeader.CryptedHeaderSize + 2) { throw new InvalidDataException("packet size " + size); }
			var packet = new byte[size];
			packet[0] = sizeBytes[0];
			packet[1] = sizeBytes[1];
			if(!await ReadExactly(packet, 2, size - 2)) { return null; }
			int level = (short)(packet[2] << 8 | packet[3]);
			int hash = packet[4] << 8 | packet[5];
			var id = (PacketId)(packet[6] << 8 | packet[7]);
			int bodySize = size - Header.headerSize;
			var body = new byte[bodySize];
			Array.Copy(packet, Header.headerSize, body, 0, bodySize);
			if(level != 0)
			{
				CryptService.Decrypt(ref body, 0, bodySize, this.Crypt.crypt_key, hash, this.Crypt.pattern_array);
				if((body[0] << 8 | body[1]) != hash) { throw new InvalidDataException("hash check failed for " + id); }
				this.clientEncrypts = true;
			}
			var ms = new MemoryStream(body);
			ms.Position = CryptedHeader.CryptedHeaderSize + 2;
			return new Frame { Id = id, Body = ms };
		}

		async Task<bool> ReadExactly(byte[] buffer, int offset, int count)
		{
			while(count > 0)
			{
				int n = await this.stream.ReadAsync(buffer, offset, count);
				if(n <= 0) { return false; }
				offset += n;
				count -= n;
			}
			return true;
		}

		/// <summary>Sends one packet: the header, then what write puts in the body.</summary>
		public void Send(PacketId id, Action<MemoryStream> write)
		{
			byte[] buffer = Framing.Bytes(id, write, this.clientEncrypts ? this.Crypt : new CryptInfo());
			if(buffer.Length > ushort.MaxValue) { throw new InvalidDataException(id + " is too large: " + buffer.Length); }
			lock(this.sendLock)
			{
				try { this.stream.Write(buffer, 0, buffer.Length); }
				catch(Exception) { this.Close(); }
			}
		}

		public void Close()
		{
			try { this.client.Close(); } catch(Exception) { }
		}
	}
	/// <summary>A packet framed and encrypted by the client's own ConnectionManager.CreateSendBytes, so that both ends frame alike.</summary>
	public sealed class Framing : ZENVITEC.ConnectionManager
	{
		Framing() : base(null) { }

		public static byte[] Bytes(PacketId id, Action<MemoryStream> write, CryptInfo crypt) { return CreateSendBytes(new Body(id, write), crypt); }

		sealed class Body : RequestPacket
		{
			readonly PacketId id;
			readonly Action<MemoryStream> write;
			public Body(PacketId id, Action<MemoryStream> write) { this.id = id; this.write = write; }
			public override PacketId packetType { get { return this.id; } }
			public override void WriteRequestBody(MemoryStream stream) { this.write?.Invoke(stream); }
		}
	}
}

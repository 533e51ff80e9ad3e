// Stand-in for the game's lobby server: answers each request of the lobby connection from what the Store holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using IO;

namespace GameServer
{
	public sealed class LobbySession
	{
		public PacketChannel Channel;
		public Account Account;
	}

	public sealed partial class LobbyServer
	{
		/// <summary>Names longer than this are refused (ERROR_TOO_LONG).</summary>
		public const int NameMaxLength = 12;
		/// <summary>Words a name may not hold (ERROR_NG_WORD).</summary>
		public static readonly string[] NgWords = { "admin", "gm" };

		readonly ServerHost host;
		readonly List<LobbySession> sessions = new List<LobbySession>();
		readonly Random random = new Random();

		public LobbyServer(ServerHost host) { this.host = host; }

		Store store { get { return this.host.Store; } }

		public async Task Serve(PacketChannel channel)
		{
			var session = new LobbySession { Channel = channel };
			lock(this.sessions) { this.sessions.Add(session); }
			try
			{
				Frame frame;
				while((frame = await channel.ReadAsync()) != null)
				{
					lock(this.store) { this.Handle(session, frame); }
				}
			}
			finally
			{
				lock(this.sessions) { this.sessions.Remove(session); }
			}
		}

		public void CloseAll()
		{
			lock(this.sessions) { foreach(LobbySession s in this.sessions) { s.Channel.Close(); } }
		}

		void Handle(LobbySession session, Frame frame)
		{
			MemoryStream body = frame.Body;
			PacketChannel channel = session.Channel;
			switch(frame.Id)
			{
				case PacketId.CRYPT_KEY_REQUEST:
					channel.SendNewKey();
					this.host.Log("[Lobby] crypt key sent");
					return;
				case PacketId.AUTH:
				{
					Account account = this.Auth(channel, body, "[Lobby]");
					if(account != null)
					{
						session.Account = account;
						this.SendAccountInfo(session);
					}
					return;
				}
				case PacketId.PING:
					channel.Send(PacketId.PING, null);
					return;
			}
			if(session.Account == null)
			{
				this.host.Log("[Lobby] " + frame.Id + " before auth: ignored");
				return;
			}
			switch(frame.Id)
			{
				case PacketId.XIGN_CODE_SEED:
				{
					string seed = this.random.Next(100000000, 999999999).ToString();
					this.host.Log("[Lobby] XignCode seed");
					channel.Send(PacketId.XIGN_CODE_SEED, s => Write(s, seed));
					return;
				}
				case PacketId.XIGN_CODE_AUTH:
				{
					// There is no anti-cheat service here to check the cookie against.
					string cookie = ReadString(body);
					this.host.Log("[Lobby] XignCode cookie '" + cookie + "'");
					channel.Send(PacketId.XIGN_CODE_AUTH, s => BinaryStreamWriter.Write(s, (int)PacketXignCodeAuthResult.Result.SUCCESS));
					return;
				}
				case PacketId.KPI:
					this.host.Log("[Lobby] KPI " + (PacketKpiRequest.TYPE)BinaryStreamReader.ReadInt32(body));
					return;
				case PacketId.ACCOUNT_NAME_SET:
				{
					string name = ReadString(body);
					var result = CheckName(name);
					if(result == PacketAccountNameSetResponse.ErrorCodeType.SUCCESS) { session.Account.Name = name; }
					this.host.Log("[Lobby] name set '" + name + "': " + result);
					channel.Send(PacketId.ACCOUNT_NAME_SET, s => BinaryStreamWriter.Write(s, (int)result));
					return;
				}
				case PacketId.LOG_OUT:
					this.host.Log("[Lobby] log out " + session.Account.AccountCode);
					channel.Send(PacketId.LOG_OUT, null);
					return;
			}
			if(!this.HandleLobby(session, frame)) { this.host.Log("[Lobby] " + frame.Id + ": not answered"); }
		}

		/// <summary>AUTH, on the lobby or the battle server: the account of the Garnorex id, or null when the sign-in is refused; the answer carries the result and the account's code.</summary>
		public Account Auth(PacketChannel channel, MemoryStream body, string server)
		{
			string id = ReadString(body), token = ReadString(body), version = ReadString(body);
			int kpiType = BinaryStreamReader.ReadInt32(body);
			int error = this.CheckAuth(id, token, version);
			Account account = error == 0 ? this.store.SignIn(id) : null;
			uint code = account != null ? account.AccountCode : 0;
			this.host.Log(server + " auth " + id + " version " + version + " kpi " + kpiType + ": " + (PacketAuthResult.Result)error);
			channel.Send(PacketId.AUTH, s => { BinaryStreamWriter.Write(s, error); BinaryStreamWriter.Write(s, code); });
			return account;
		}

		int CheckAuth(string id, string token, string version)
		{
			if(id.Length == 0 || token.Length == 0) { return (int)PacketAuthResult.Result.ERROR_GARNOREX_TOKEN; }
			if(this.store.Banned.Contains(id)) { return (int)PacketAuthResult.Result.ERROR_BAN; }
			return (int)PacketAuthResult.Result.SUCCESS;
		}

		public static PacketAccountNameSetResponse.ErrorCodeType CheckName(string name)
		{
			if(string.IsNullOrWhiteSpace(name)) { return PacketAccountNameSetResponse.ErrorCodeType.ERROR_EMPTY; }
			if(name.Length > NameMaxLength) { return PacketAccountNameSetResponse.ErrorCodeType.ERROR_TOO_LONG; }
			foreach(string word in NgWords)
			{
				if(name.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) { return PacketAccountNameSetResponse.ErrorCodeType.ERROR_NG_WORD; }
			}
			return PacketAccountNameSetResponse.ErrorCodeType.SUCCESS;
		}

		/// <summary>ACCOUNT_INFO: the name, the decks, units and cards, then the account's numbers, as PacketAccountInfo reads them.</summary>
		void SendAccountInfo(LobbySession session)
		{
			Account a = session.Account;
			session.Channel.Send(PacketId.ACCOUNT_INFO, s =>
			{
				Write(s, a.Name);
				WriteList(s, a.Decks);
				WriteList(s, a.Units);
				WriteList(s, a.Magics);
				BinaryStreamWriter.Write(s, a.ActiveDeckNo);
				BinaryStreamWriter.Write(s, a.Gold);
				BinaryStreamWriter.Write(s, a.Trophy);
				BinaryStreamWriter.Write(s, a.Rank);
				BinaryStreamWriter.Write(s, a.Exp);
				BinaryStreamWriter.Write(s, a.ArenaLevel);
			});
		}

		// The lobby's own exchanges (units, decks, cards, treasure boxes, matching, rooms) live in LobbyServer.Jobs.cs.
		partial void HandleLobbyJobs(LobbySession session, Frame frame, ref bool handled);
		bool HandleLobby(LobbySession session, Frame frame)
		{
			bool handled = false;
			this.HandleLobbyJobs(session, frame, ref handled);
			return handled;
		}

		public static string ReadString(MemoryStream s) { return BinaryStreamReader.ReadString(Encoding.UTF8, s); }
		public static void Write(MemoryStream s, string value) { BinaryStreamWriter.Write(s, value, Encoding.UTF8); }
		public static void WriteList<T>(MemoryStream s, List<T> list) where T : PacketObject
		{
			BinaryStreamWriter.Write(s, list.Count);
			foreach(T item in list) { item.WriteRequestBody(s); }
		}
	}
}

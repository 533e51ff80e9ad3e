// Stand-in for the game's battle server: takes the battle connection and authentication, then runs the matched battle (Battle.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using IO;

namespace GameServer
{
	public sealed partial class BattleServer
	{
		readonly ServerHost host;
		readonly List<BattleSession> sessions = new List<BattleSession>();
		readonly Dictionary<long, Battle> battles = new Dictionary<long, Battle>();

		/// <summary>How much faster than real time the servers' waits run: a battle's (ready, respawn, buffs, reloads, battle time) and a box's unlocking.</summary>
		public double TimeScale;

		public BattleServer(ServerHost host) { this.host = host; this.TimeScale = host.Options.TimeScale; }

		public ServerHost Host { get { return this.host; } }

		Store store { get { return this.host.Store; } }

		public TimeSpan Scaled(double seconds) { return TimeSpan.FromSeconds(seconds / this.TimeScale); }

		/// <summary>The battle of a matching number, once its first player has connected.</summary>
		public Battle Find(long matchingNo)
		{
			lock(this.battles) { return this.battles.TryGetValue(matchingNo, out Battle battle) ? battle : null; }
		}

		public async Task Serve(PacketChannel channel)
		{
			var session = new BattleSession { Channel = channel };
			lock(this.sessions) { this.sessions.Add(session); }
			try
			{
				Frame frame;
				while((frame = await channel.ReadAsync()) != null)
				{
					this.Handle(session, frame);
				}
			}
			finally
			{
				lock(this.sessions) { this.sessions.Remove(session); }
				Battle battle = session.Battle;
				if(battle != null) { lock(battle) { battle.Leave(session); } }
			}
		}

		public void CloseAll()
		{
			lock(this.sessions) { foreach(BattleSession s in this.sessions) { s.Channel.Close(); } }
		}

		void Handle(BattleSession session, Frame frame)
		{
			MemoryStream body = frame.Body;
			PacketChannel channel = session.Channel;
			switch(frame.Id)
			{
				case PacketId.CRYPT_KEY_REQUEST:
					channel.SendNewKey();
					return;
				case PacketId.AUTH:
					session.Account = this.host.Lobby.Auth(channel, body, "[Battle]") ?? session.Account;
					return;
				case PacketId.PING:
					channel.Send(PacketId.PING, null);
					return;
			}
			if(session.Account == null)
			{
				this.host.Log("[Battle] " + frame.Id + " before auth: ignored");
				return;
			}
			if(frame.Id == PacketId.BATTLE_CONNECT)
			{
				this.Connect(session, BinaryStreamReader.ReadInt64(body));
				return;
			}
			Battle battle = session.Battle;
			if(battle == null)
			{
				this.host.Log("[Battle] " + frame.Id + " before BATTLE_CONNECT: ignored");
				return;
			}
			lock(battle) { this.HandleBattle(session, battle, frame); }
		}

		/// <summary>BATTLE_CONNECT: the match of the number, with a seat for the account, gets its battle (made by its first player).</summary>
		void Connect(BattleSession session, long matchingNo)
		{
			Match match = this.store.FindMatch(matchingNo);
			var result = PacketBattleConnectResponse.Result.SUCCESS;
			Battle battle = null;
			if(match == null)
			{
				result = PacketBattleConnectResponse.Result.ERROR_MATCHING_NO;
			}
			else if(!match.Team1.Contains(session.Account) && !match.Team2.Contains(session.Account))
			{
				result = PacketBattleConnectResponse.Result.ERROR_UNKNOWN_CLIENT;
			}
			else
			{
				lock(this.battles)
				{
					if(!this.battles.TryGetValue(matchingNo, out battle))
					{
						battle = new Battle(this, match);
						this.battles[matchingNo] = battle;
					}
				}
				if(battle.State == Battle.Phase.Ended) { result = PacketBattleConnectResponse.Result.ERROR_BATTLE_FINISH; }
			}
			this.host.Log("[Battle] connect " + matchingNo + " account " + session.Account.AccountCode + ": " + result);
			session.Channel.Send(PacketId.BATTLE_CONNECT, s => BinaryStreamWriter.Write(s, (int)result));
			if(result == PacketBattleConnectResponse.Result.SUCCESS)
			{
				lock(battle) { battle.Join(session); }
			}
		}

		void HandleBattle(BattleSession session, Battle battle, Frame frame)
		{
			MemoryStream body = frame.Body;
			byte[] rest = new byte[body.Length - body.Position];
			Array.Copy(body.ToArray(), (int)body.Position, rest, 0, rest.Length);
			switch(frame.Id)
			{
				case PacketId.BATTLE_LOAD_END:
					battle.LoadEnd(session);
					return;
				case PacketId.BATTLE_MOVE:
				{
					UnityEngine.Vector3 position = BinaryStreamReader.ReadVector3(body);
					battle.Move(session, BinaryStreamReader.ReadInt32(body), position);
					return;
				}
				case PacketId.BATTLE_JUMP:
				case PacketId.ROLLING:
				case PacketId.SKILL_ADJUST_MOVE:
				case PacketId.CAST_SPELL:
					battle.Relay(session, frame.Id, rest);
					return;
				case PacketId.STAMP:
					this.host.Log("[Battle] " + battle.Match.MatchingNo + " stamp " + BinaryStreamReader.ReadInt32(body) + " from account " + session.Account.AccountCode);
					battle.Relay(session, frame.Id, rest);
					return;
				case PacketId.INVOKE_SKILL:
				{
					int chainId = BinaryStreamReader.ReadInt32(body);
					BinaryStreamReader.ReadVector3(body);
					BinaryStreamReader.ReadVector3(body);
					BinaryStreamReader.ReadInt32(body);
					battle.InvokeSkill(session, BinaryStreamReader.ReadInt32(body), chainId, rest);
					return;
				}
				case PacketId.DEFENCE_HIT:
				{
					long collisionNo = BinaryStreamReader.ReadInt64(body);
					int targetNo = BinaryStreamReader.ReadInt32(body);
					BinaryStreamReader.ReadSingle(body);
					BinaryStreamReader.ReadInt32(body);
					UnityEngine.Vector3 position = BinaryStreamReader.ReadVector3(body);
					BinaryStreamReader.ReadVector3(body);
					battle.DefenceHit(session, collisionNo, targetNo, BinaryStreamReader.ReadInt32(body), position);
					return;
				}
				case PacketId.BATTLE_CHARACTER_SWITCH:
				{
					int from = BinaryStreamReader.ReadInt32(body), to = BinaryStreamReader.ReadInt32(body);
					battle.Switch(session, from, to, BinaryStreamReader.ReadVector3(body), rest);
					return;
				}
				case PacketId.BATTLE_RESPAWN_COMPLETE:
				{
					BattleUnit unit = battle.Find(BinaryStreamReader.ReadInt32(body));
					if(unit != null) { unit.Position = BinaryStreamReader.ReadVector3(body); }
					return;
				}
				case PacketId.BATTLE_MAGIC_USE:
					battle.UseMagic(session, BinaryStreamReader.ReadInt32(body));
					return;
				case PacketId.LOG_OUT:
					this.host.Log("[Battle] log out " + session.Account.AccountCode);
					battle.Leave(session);
					session.Channel.Send(PacketId.LOG_OUT, null);
					return;
			}
			this.host.Log("[Battle] " + frame.Id + ": not answered");
		}
	}
}

// Stand-in for the game's battle server: one battle's state and plain rules (units, hits, death and respawn, buffs, magic cards, clock, result).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IO;
using UnityEngine;

namespace GameServer
{
	/// <summary>One connection to the battle server: its account once authenticated, and its battle and team once connected.</summary>
	public sealed class BattleSession
	{
		public PacketChannel Channel;
		public Account Account;
		public Battle Battle;
		public int Team;
	}

	/// <summary>A unit of the battle as the server holds it.</summary>
	public sealed class BattleUnit
	{
		public CharacterInfoStruct Info;
		public Account Owner;
		public int Hp;
		public int Sp;
		public Vector3 Position;
		public bool OnField;
		public bool Dead;
		public DateTime RespawnAt;
		/// <summary>Status buffs: value (percent) and the time they end.</summary>
		public readonly Dictionary<BuffDefine.STATUS_TYPE, KeyValuePair<float, DateTime>> Buffs = new Dictionary<BuffDefine.STATUS_TYPE, KeyValuePair<float, DateTime>>();
		public int UnitNo { get { return this.Info.UnitNo; } }
		public int Team { get { return this.Info.TeamType; } }
	}

	/// <summary>A magic card of a team's deck: uses left and when it may be used again.</summary>
	public sealed class BattleCard
	{
		public int Team;
		public int MasterNo;
		public Data.MagicCardLevel Level;
		public int Left;
		public DateTime ReadyAt;
	}

	public sealed class Battle
	{
		public enum Phase { Waiting, Ready, Running, Ended }

		/// <summary>SP an attacker gains for each hit it lands.</summary>
		public const int SpPerHit = 5;
		/// <summary>How long the battle waits for every player to connect and load before it ends as no game.</summary>
		public const double NoGameWaitSecond = 60;

		public readonly Match Match;
		public Phase State { get; private set; }
		public readonly List<BattleUnit> Units = new List<BattleUnit>();
		public readonly List<BattleCard> Cards = new List<BattleCard>();
		public readonly int[] Score = new int[3];
		public readonly List<KillLogStruct> KillLog = new List<KillLogStruct>();
		readonly List<BattleSession> sessions = new List<BattleSession>();
		readonly HashSet<Account> loaded = new HashSet<Account>();
		readonly BattleServer server;
		readonly DateTime created;
		DateTime startAt, endAt;

		Store store { get { return this.server.Host.Store; } }
		Data.Const constData { get { return this.store.Master.constData; } }

		public Battle(BattleServer server, Match match)
		{
			this.server = server;
			this.Match = match;
			this.created = DateTime.UtcNow;
			for(int team = 1; team <= 2; team++)
			{
				bool field = true;
				foreach(Account account in team == 1 ? match.Team1 : match.Team2)
				{
					DeckStruct deck = account.Decks[account.ActiveDeckNo];
					foreach(DeckSingleStruct slot in deck.UnitList.Where(u => u.UnitMasterNo != 0).OrderBy(u => u.DeckIndex))
					{
						CharacterInfoStruct info = this.NewCharacter(account, slot.UnitMasterNo, team);
						this.Units.Add(new BattleUnit { Info = info, Owner = account, Hp = info.Status.MaxHp, Sp = info.Status.MaxSp, OnField = field });
						field = false;
					}
					foreach(DeckMagicSingleStruct slot in deck.MagicList.Where(m => m.OpenedFlg != 0 && m.MagicCardMasterNo != 0))
					{
						Data.MagicCardLevel level = this.store.Master.magicCardLevel.Find(slot.MagicCardMasterNo, this.MagicLevel(account, slot.MagicCardMasterNo));
						if(level != null) { this.Cards.Add(new BattleCard { Team = team, MasterNo = slot.MagicCardMasterNo, Level = level, Left = level.available_num }); }
					}
				}
			}
			Task.Run(this.Clock);
		}

		int MagicLevel(Account account, int masterNo)
		{
			MagicStruct magic = account.Magics.FirstOrDefault(m => m.MagicMasterNo == masterNo);
			return magic != null ? magic.Level : 1;
		}

		/// <summary>A unit of the account as the character list carries it: numbered in list order, its level's status and its skills' levels.</summary>
		CharacterInfoStruct NewCharacter(Account account, int masterNo, int team)
		{
			UnitStruct unit = account.Units.FirstOrDefault(u => u.UnitMasterNo == masterNo) ?? this.store.NewUnit(masterNo, 1);
			Data.UnitLevel level = this.store.Master.unitLevel.Find(masterNo, unit.Level);
			var info = new CharacterInfoStruct { UnitNo = this.Units.Count + 1, MasterNo = masterNo, Exp = unit.Exp, TeamType = team };
			info.Status = new CharacterStatusStruct
			{
				MaxHp = level.MaxHp, MaxSp = level.MaxSp, Level = level.level,
				PhysicalMinAttack = level.PhysicsMinAttack, PhysicalMaxAttack = level.PhysicsMaxAttack, PhyisicalDef = level.PhysicsDef,
				MagicalMinAttack = level.MagicMinAttack, MagicalMaxAttack = level.MagicMaxAttack, MagicalDef = level.MagicDef, Critical = level.Critical,
			};
			foreach(SkillStruct skill in unit._SkillStruct) { info.SkillLevel.Add(new CharacterSkillLevelStruct { SkillNo = skill.SkillMasterNo, Level = skill.Level }); }
			return info;
		}

		public BattleUnit Find(int unitNo) { return this.Units.FirstOrDefault(u => u.UnitNo == unitNo); }

		IEnumerable<Account> Humans { get { return this.Match.Team1.Concat(this.Match.Team2).Where(a => !a.IsBot); } }

		/// <summary>The team of an account of the match; 0 when it has no seat.</summary>
		public int TeamOf(Account account)
		{
			return this.Match.Team1.Contains(account) ? 1 : this.Match.Team2.Contains(account) ? 2 : 0;
		}

		#region Sending

		void Send(BattleSession session, PacketId id, Action<MemoryStream> write)
		{
			session.Channel.Send(id, write);
		}

		/// <summary>To every player of the battle but except.</summary>
		void SendAll(PacketId id, Action<MemoryStream> write, BattleSession except = null)
		{
			foreach(BattleSession s in this.sessions) { if(s != except) { this.Send(s, id, write); } }
		}

		static void WriteList<T>(MemoryStream s, List<T> list) where T : PacketObject
		{
			LobbyServer.WriteList(s, list);
		}

		#endregion

		#region Start

		/// <summary>BATTLE_CONNECT: the player takes its seat and gets the character list (its team, both teams' units, cards and players).</summary>
		public void Join(BattleSession session)
		{
			session.Battle = this;
			session.Team = this.TeamOf(session.Account);
			this.sessions.Add(session);
			var magics = new List<BattleMagicInfoStruct>();
			var accounts = new List<BattleAccountInfoStruct>();
			for(int team = 1; team <= 2; team++)
			{
				foreach(Account account in team == 1 ? this.Match.Team1 : this.Match.Team2)
				{
					accounts.Add(new BattleAccountInfoStruct { Name = account.Name, TeamType = team });
					foreach(DeckMagicSingleStruct slot in account.Decks[account.ActiveDeckNo].MagicList.OrderBy(m => m.DeckIndex))
					{
						magics.Add(new BattleMagicInfoStruct { TeamType = team, MasterNo = slot.MagicCardMasterNo, Level = this.MagicLevel(account, slot.MagicCardMasterNo), OpenedFlg = slot.OpenedFlg });
					}
				}
			}
			List<CharacterInfoStruct> characters = this.Units.Select(u => u.Info).ToList();
			this.Send(session, PacketId.BATTLE_CHARA_LIST, s =>
			{
				BinaryStreamWriter.Write(s, 0);
				BinaryStreamWriter.Write(s, session.Team);
				WriteList(s, characters);
				WriteList(s, magics);
				WriteList(s, accounts);
			});
		}

		/// <summary>BATTLE_LOAD_END: once every player has loaded, all get their units' starting points, and the battle starts after the ready wait.</summary>
		public void LoadEnd(BattleSession session)
		{
			this.loaded.Add(session.Account);
			if(this.State != Phase.Waiting || !this.Humans.All(this.loaded.Contains)) { return; }

			var positions = new List<CharacterPositionStruct>();
			for(int team = 1; team <= 2; team++)
			{
				List<BattleUnit> units = this.Units.Where(u => u.Team == team).ToList();
				for(int i = 0; i < units.Count; i++)
				{
					Vector3[] spawns = this.constData.UnitSpawnPos;
					int index = (team - 1) * spawns.Length / 2 + i;
					units[i].Position = index < spawns.Length ? spawns[index] : this.RespawnPoint(team);
					positions.Add(new CharacterPositionStruct { UnitNo = units[i].UnitNo, Position = units[i].Position });
				}
			}
			this.State = Phase.Ready;
			this.startAt = DateTime.UtcNow + this.server.Scaled(this.constData.BattleReadyWaitTime);
			this.SendAll(PacketId.BATTLE_READY, s => WriteList(s, positions));
			this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " ready");
		}

		/// <summary>Where a team's units come back: the middle of the team's fixed respawn line.</summary>
		Vector3 RespawnPoint(int team)
		{
			Data.Const c = this.constData;
			return team == 1
				? (new Vector3(c.BattleRespawnFixPositionStart1X, c.BattleRespawnFixPositionStart1Y, c.BattleRespawnFixPositionStart1Z) + new Vector3(c.BattleRespawnFixPositionEnd1X, c.BattleRespawnFixPositionEnd1Y, c.BattleRespawnFixPositionEnd1Z)) / 2f
				: (new Vector3(c.BattleRespawnFixPositionStart2X, c.BattleRespawnFixPositionStart2Y, c.BattleRespawnFixPositionStart2Z) + new Vector3(c.BattleRespawnFixPositionEnd2X, c.BattleRespawnFixPositionEnd2Y, c.BattleRespawnFixPositionEnd2Z)) / 2f;
		}

		/// <summary>
		/// A player logs out or its connection ends: before the start the battle ends as no game for the others; during it, a
		/// team left with no player loses.
		/// </summary>
		public void Leave(BattleSession session)
		{
			if(!this.sessions.Remove(session)) { return; }
			switch(this.State)
			{
				case Phase.Waiting:
				case Phase.Ready:
					this.NoGame();
					break;
				case Phase.Running:
					if(!this.sessions.Any(s => s.Team == session.Team))
					{
						this.End(PacketBattleResult.FinishFactor.FINISH_LOGOUT, 3 - session.Team);
					}
					break;
			}
		}

		void NoGame()
		{
			this.State = Phase.Ended;
			this.SendAll(PacketId.BATTLE_NO_GAME_FINISH, null);
			this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " no game");
		}

		#endregion

		#region Clock

		async Task Clock()
		{
			while(this.State != Phase.Ended)
			{
				await Task.Delay(50);
				lock(this) { this.Tick(DateTime.UtcNow); }
			}
		}

		void Tick(DateTime now)
		{
			switch(this.State)
			{
				case Phase.Waiting:
					if(now - this.created >= this.server.Scaled(NoGameWaitSecond)) { this.NoGame(); }
					return;
				case Phase.Ready:
					if(now < this.startAt) { return; }
					this.State = Phase.Running;
					this.endAt = now + this.server.Scaled(this.Match.BattleTimeSecond);
					this.SendAll(PacketId.BATTLE_START, null);
					this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " start");
					return;
				case Phase.Running:
					break;
				default:
					return;
			}
			foreach(BattleUnit unit in this.Units)
			{
				if(unit.Dead && now >= unit.RespawnAt) { this.Respawn(unit); }
				foreach(var buff in unit.Buffs.Where(b => now >= b.Value.Value).ToList()) { this.RemoveBuff(unit, buff.Key); }
			}
			if(now >= this.endAt) { this.End(PacketBattleResult.FinishFactor.FINISH_TIME_OVER, 0); }
		}

		void Respawn(BattleUnit unit)
		{
			unit.Dead = false;
			unit.Hp = unit.Info.Status.MaxHp;
			unit.Position = this.RespawnPoint(unit.Team);
			this.SendAll(PacketId.RESPAWN, s =>
			{
				BinaryStreamWriter.Write(s, unit.UnitNo);
				BinaryStreamWriter.Write(s, unit.Position);
				BinaryStreamWriter.Write(s, unit.Hp);
			});
		}

		#endregion

		#region Units

		/// <summary>BATTLE_MOVE: the unit's new position, relayed to the others.</summary>
		public void Move(BattleSession session, int unitNo, Vector3 position)
		{
			BattleUnit unit = this.Find(unitNo);
			if(unit == null) { return; }
			unit.Position = position;
			this.SendAll(PacketId.BATTLE_MOVE, s => { BinaryStreamWriter.Write(s, unitNo); BinaryStreamWriter.Write(s, position); }, session);
		}

		/// <summary>A unit's action (jump, rolling, adjust move, cast) relayed to the others as it came.</summary>
		public void Relay(BattleSession session, PacketId id, byte[] body)
		{
			this.SendAll(id, s => s.Write(body, 0, body.Length), session);
		}

		/// <summary>INVOKE_SKILL: relayed to the others; the chain's SP cost is taken and its script (a buff or a heal on the user) applied.</summary>
		public void InvokeSkill(BattleSession session, int unitNo, int chainId, byte[] body)
		{
			this.Relay(session, PacketId.INVOKE_SKILL, body);
			BattleUnit unit = this.Find(unitNo);
			Data.SkillChain chain = this.store.Master.skillChain.Find(chainId);
			if(unit == null || chain == null || unit.Dead) { return; }
			if(chain.cost > 0) { this.ChangeSp(unit, unit.Sp - chain.cost); }
			this.ApplyScript(unit, chain.script, new[] { unit });
		}

		/// <summary>BATTLE_CHARACTER_SWITCH: the team's field unit goes to the bench and the other comes in where it stood.</summary>
		public void Switch(BattleSession session, int from, int to, Vector3 position, byte[] body)
		{
			BattleUnit leaving = this.Find(from), coming = this.Find(to);
			if(leaving == null || coming == null || leaving.Team != coming.Team) { return; }
			leaving.OnField = false;
			coming.OnField = true;
			coming.Position = position;
			this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " unit " + from + " switched for unit " + to);
			this.Relay(session, PacketId.BATTLE_CHARACTER_SWITCH, body);
		}

		void ChangeSp(BattleUnit unit, int sp)
		{
			sp = Math.Max(0, Math.Min(unit.Info.Status.MaxSp, sp));
			if(sp == unit.Sp) { return; }
			unit.Sp = sp;
			this.SendAll(PacketId.SP_CHANGE, s => { BinaryStreamWriter.Write(s, unit.UnitNo); BinaryStreamWriter.Write(s, sp); });
		}

		/// <summary>
		/// DEFENCE_HIT: a hit on a unit, taken from the player who owns the unit (or from any player for the server's own units).
		/// A physical or magical hit takes (mean attack × (1 + attack buff %) × damage_rate − defence × (1 + defence buff %) / 2)
		/// HP, at least 1; a heal gives back mean magic attack × damage_rate. The attacker gains SP; a unit at 0 HP dies.
		/// </summary>
		public void DefenceHit(BattleSession session, long collisionNo, int targetNo, int attackerNo, Vector3 targetPosition)
		{
			BattleUnit target = this.Find(targetNo), attacker = this.Find(attackerNo);
			Data.Collision collision = this.store.Master.collision.Find(collisionNo);
			if(this.State != Phase.Running || target == null || attacker == null || collision == null || target.Dead) { return; }
			if(target.Owner != session.Account && !target.Owner.IsBot) { return; }
			target.Position = targetPosition;
			CharacterStatusStruct a = attacker.Info.Status, d = target.Info.Status;
			int damage;
			switch(collision.damage_kind)
			{
				case Definition.DamageKindType.Physical:
					damage = Damage((a.PhysicalMinAttack + a.PhysicalMaxAttack) / 2f * Rate(attacker, BuffDefine.STATUS_TYPE.STATUS_TYPE_ATTACK), d.PhyisicalDef * Rate(target, BuffDefine.STATUS_TYPE.STATUS_TYPE_DEF), collision.damage_rate);
					break;
				case Definition.DamageKindType.Magic:
					damage = Damage((a.MagicalMinAttack + a.MagicalMaxAttack) / 2f * Rate(attacker, BuffDefine.STATUS_TYPE.STATUS_TYPE_MAGATTACK), d.MagicalDef * Rate(target, BuffDefine.STATUS_TYPE.STATUS_TYPE_MAGDEF), collision.damage_rate);
					break;
				case Definition.DamageKindType.HpHeal:
				case Definition.DamageKindType.PhysicalHpHeal:
					damage = -(int)Math.Round((a.MagicalMinAttack + a.MagicalMaxAttack) / 2f * collision.damage_rate);
					break;
				default:
					return;
			}
			this.Hurt(target, attacker.UnitNo, collisionNo, damage);
			if(damage > 0) { this.ChangeSp(attacker, attacker.Sp + SpPerHit); }
		}

		static float Rate(BattleUnit unit, BuffDefine.STATUS_TYPE type)
		{
			return unit.Buffs.TryGetValue(type, out var buff) ? 1f + buff.Key / 100f : 1f;
		}

		static int Damage(float attack, float defence, float rate)
		{
			return Math.Max(1, (int)Math.Round(attack * rate - defence / 2f));
		}

		/// <summary>Takes damage (a negative damage heals) and tells everyone the HP left; at 0 the unit dies.</summary>
		void Hurt(BattleUnit target, int attackerNo, long collisionNo, int damage)
		{
			target.Hp = Math.Max(0, Math.Min(target.Info.Status.MaxHp, target.Hp - damage));
			int hp = target.Hp;
			this.SendAll(PacketId.DAMAGE, s =>
			{
				BinaryStreamWriter.Write(s, target.UnitNo);
				BinaryStreamWriter.Write(s, collisionNo);
				BinaryStreamWriter.Write(s, damage);
				BinaryStreamWriter.Write(s, hp);
				BinaryStreamWriter.Write(s, 0);
				BinaryStreamWriter.Write(s, attackerNo);
			});
			this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " unit " + target.UnitNo + " " + (damage >= 0 ? "hit by unit " + attackerNo + ": " + damage + " damage" : "healed " + -damage) + ", " + hp + " HP left");
			if(hp == 0) { this.Kill(target, this.Find(attackerNo)); }
		}

		/// <summary>The unit waits the respawn time with its buffs gone; the other team scores, and at the called-game score the battle ends.</summary>
		void Kill(BattleUnit unit, BattleUnit attacker)
		{
			unit.Dead = true;
			unit.RespawnAt = DateTime.UtcNow + this.server.Scaled(this.constData.BattleRespawnTime);
			foreach(BuffDefine.STATUS_TYPE type in unit.Buffs.Keys.ToList()) { this.RemoveBuff(unit, type); }
			int team = 3 - unit.Team;
			this.Score[team]++;
			this.KillLog.Add(new KillLogStruct { AttackUnitNo = attacker != null ? attacker.UnitNo : 0, DestroyUnitNo = unit.UnitNo, Point = 1 });
			List<ScoreChangeStruct> scores = this.Scores();
			this.SendAll(PacketId.SCORE_CHANGE, s => WriteList(s, scores));
			if(this.Score[team] >= this.constData.BattleColdScore) { this.End(PacketBattleResult.FinishFactor.FINISH_SCORE, team); }
		}

		List<ScoreChangeStruct> Scores()
		{
			return new List<ScoreChangeStruct> { new ScoreChangeStruct { TeamNo = 1, Score = this.Score[1] }, new ScoreChangeStruct { TeamNo = 2, Score = this.Score[2] } };
		}

		void AddBuff(BattleUnit unit, BuffDefine.STATUS_TYPE type, float value, float seconds)
		{
			unit.Buffs[type] = new KeyValuePair<float, DateTime>(value, DateTime.UtcNow + this.server.Scaled(seconds));
			this.SendAll(PacketId.BUFF_ADD, s =>
			{
				BinaryStreamWriter.Write(s, unit.UnitNo);
				BinaryStreamWriter.Write(s, (int)BuffDefine.BUFF_TYPE.BUFF_TYPE_STATUS);
				BinaryStreamWriter.Write(s, (int)type);
				BinaryStreamWriter.Write(s, (int)(seconds * 1000));
				BinaryStreamWriter.Write(s, value);
				BinaryStreamWriter.Write(s, 1);
			});
		}

		void RemoveBuff(BattleUnit unit, BuffDefine.STATUS_TYPE type)
		{
			unit.Buffs.Remove(type);
			this.SendAll(PacketId.BUFF_REMOVE, s =>
			{
				BinaryStreamWriter.Write(s, unit.UnitNo);
				BinaryStreamWriter.Write(s, (int)BuffDefine.BUFF_TYPE.BUFF_TYPE_STATUS);
				BinaryStreamWriter.Write(s, (int)type);
			});
		}

		/// <summary>The status names the master data's scripts use.</summary>
		static readonly Dictionary<string, BuffDefine.STATUS_TYPE> statusNames = new Dictionary<string, BuffDefine.STATUS_TYPE>
		{
			{ "HP", BuffDefine.STATUS_TYPE.STATUS_TYPE_MHP }, { "SP", BuffDefine.STATUS_TYPE.STATUS_TYPE_MSP },
			{ "ATK", BuffDefine.STATUS_TYPE.STATUS_TYPE_ATTACK }, { "DEF", BuffDefine.STATUS_TYPE.STATUS_TYPE_DEF },
			{ "MATK", BuffDefine.STATUS_TYPE.STATUS_TYPE_MAGATTACK }, { "MDEF", BuffDefine.STATUS_TYPE.STATUS_TYPE_MAGDEF },
			{ "CRI", BuffDefine.STATUS_TYPE.STATUS_TYPE_CRITICAL_RATE }, { "SPD", BuffDefine.STATUS_TYPE.STATUS_TYPE_MOVE_SPEED },
		};

		/// <summary>A unit's status by its script name, for "damage=MATK,n" and "heal=MATK,n".</summary>
		static float Stat(BattleUnit unit, string name)
		{
			CharacterStatusStruct s = unit.Info.Status;
			switch(name)
			{
				case "ATK": return (s.PhysicalMinAttack + s.PhysicalMaxAttack) / 2f;
				case "MATK": return (s.MagicalMinAttack + s.MagicalMaxAttack) / 2f;
				case "DEF": return s.PhyisicalDef;
				case "MDEF": return s.MagicalDef;
				default: return 0f;
			}
		}

		/// <summary>
		/// A chain's or a card's script: "buff=STAT,percent,seconds" on each target; "heal=n" gives back n % of the maximum HP
		/// and "heal=STAT,n" n % of the user's status; "damage=STAT,n" hurts each living enemy on the field by n % of the
		/// user's status, at least 1.
		/// </summary>
		void ApplyScript(BattleUnit user, string script, IEnumerable<BattleUnit> targets)
		{
			if(string.IsNullOrEmpty(script) || script.IndexOf('=') < 0) { return; }
			string command = script.Substring(0, script.IndexOf('='));
			string[] args = script.Substring(script.IndexOf('=') + 1).Split(',');
			switch(command)
			{
				case "buff":
					if(args.Length == 3 && statusNames.TryGetValue(args[0], out BuffDefine.STATUS_TYPE type))
					{
						foreach(BattleUnit target in targets) { this.AddBuff(target, type, float.Parse(args[1]), float.Parse(args[2])); }
					}
					return;
				case "heal":
					foreach(BattleUnit target in targets)
					{
						float heal = args.Length == 1 ? target.Info.Status.MaxHp * float.Parse(args[0]) / 100f : Stat(user, args[0]) * float.Parse(args[1]) / 100f;
						this.Hurt(target, user.UnitNo, 0, -(int)Math.Round(heal));
					}
					return;
				case "damage":
					if(args.Length != 2) { return; }
					foreach(BattleUnit enemy in this.Units.Where(u => u.Team != user.Team && u.OnField && !u.Dead).ToList())
					{
						this.Hurt(enemy, user.UnitNo, 0, Math.Max(1, (int)Math.Round(Stat(user, args[0]) * float.Parse(args[1]) / 100f)));
						if(this.State != Phase.Running) { return; }
					}
					return;
			}
		}

		/// <summary>
		/// BATTLE_MAGIC_USE: a card of the player's team with uses left and its reload done is spent; every player is told, and
		/// the card's script works on the team's living units on the field (or on the enemies for damage).
		/// </summary>
		public void UseMagic(BattleSession session, int masterNo)
		{
			DateTime now = DateTime.UtcNow;
			BattleCard card = this.Cards.FirstOrDefault(c => c.Team == session.Team && c.MasterNo == masterNo);
			if(this.State != Phase.Running || card == null || card.Left <= 0 || now < card.ReadyAt) { return; }
			card.Left--;
			card.ReadyAt = now + this.server.Scaled(card.Level.reload_duration);
			this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " magic card " + masterNo + " used by team " + card.Team + ", " + card.Left + " left");
			this.SendAll(PacketId.BATTLE_MAGIC_USE, s => { BinaryStreamWriter.Write(s, card.Team); BinaryStreamWriter.Write(s, masterNo); });
			List<BattleUnit> team = this.Units.Where(u => u.Team == card.Team && u.OnField && !u.Dead).ToList();
			if(team.Count > 0) { this.ApplyScript(team[0], card.Level.script, team); }
		}

		#endregion

		#region End

		/// <summary>
		/// The battle's end: BATTLE_END, then the result (scores, winner, kill log, why it ended) to everyone, then to each player
		/// its trophies (ranked battles: the master data's base for a win or a loss) and its reward (a ranked win: a treasure box
		/// in a free slot).
		/// </summary>
		void End(PacketBattleResult.FinishFactor factor, int winner)
		{
			if(this.State == Phase.Ended) { return; }
			this.State = Phase.Ended;
			if(factor == PacketBattleResult.FinishFactor.FINISH_TIME_OVER)
			{
				winner = this.Score[1] > this.Score[2] ? 1 : this.Score[2] > this.Score[1] ? 2 : 0;
			}
			List<ScoreChangeStruct> scores = this.Scores();
			this.SendAll(PacketId.BATTLE_END, null);
			this.SendAll(PacketId.BATTLE_RESULT, s =>
			{
				WriteList(s, scores);
				BinaryStreamWriter.Write(s, winner);
				WriteList(s, this.KillLog);
				BinaryStreamWriter.Write(s, (int)factor);
			});

			var deltas = new Dictionary<Account, int>();
			foreach(Account account in this.Humans)
			{
				int team = this.TeamOf(account);
				int delta = this.Match.IsFriendBattle || winner == 0 ? 0 : winner == team ? this.constData.TrophyAddBaseWin : this.constData.TrophyAddBaseLose;
				int trophy = Math.Max(0, Math.Min(this.constData.TrophyMax, account.Trophy + delta));
				deltas[account] = trophy - account.Trophy;
				account.Trophy = trophy;
				foreach(Data.Arena arena in this.store.Master.arena.packMemberNameCache.Select(p => p.Value))
				{
					if(arena.need_trophy <= trophy && arena.id > account.ArenaLevel) { account.ArenaLevel = arena.id; }
				}
			}
			foreach(BattleSession session in this.sessions)
			{
				int delta = deltas[session.Account], trophy = session.Account.Trophy;
				this.Send(session, PacketId.BATTLE_RESULT_TROPHY, s => { BinaryStreamWriter.Write(s, delta); BinaryStreamWriter.Write(s, trophy); });
				var status = PacketBattleRewardResult.Status.NO_REWARD;
				int boxType = 0;
				if(!this.Match.IsFriendBattle && winner == session.Team)
				{
					TreasureBoxStruct box = this.store.NewBox(session.Account);
					status = box != null ? PacketBattleRewardResult.Status.GET_REWARD : PacketBattleRewardResult.Status.TREASURE_BOX_FULL;
					boxType = box != null ? box._BoxType : 0;
				}
				this.Send(session, PacketId.BATTLE_REWARD, s =>
				{
					BinaryStreamWriter.Write(s, boxType);
					BinaryStreamWriter.Write(s, 0);
					BinaryStreamWriter.Write(s, (int)status);
				});
			}
			this.server.Host.Log("[Battle] " + this.Match.MatchingNo + " end " + factor + ", winner " + winner + ", score " + this.Score[1] + "-" + this.Score[2]);
		}

		#endregion
	}
}

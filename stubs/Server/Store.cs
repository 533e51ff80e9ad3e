// Stand-in for the game's servers: what they hold, the master data of data/ and the accounts made at sign-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace GameServer
{
	public sealed class Account
	{
		public uint AccountCode;
		public string GarnorexId;
		public string Name = "";
		public int Gold;
		public int Trophy;
		public int Rank = 1;
		public int Exp;
		public int ArenaLevel = 1;
		/// <summary>The deck the account fights with, by the lobby's deck numbers: its index in Decks (the client's deck tabs send 0 to 2).</summary>
		public int ActiveDeckNo;
		public List<UnitStruct> Units = new List<UnitStruct>();
		public List<DeckStruct> Decks = new List<DeckStruct>();
		public List<MagicStruct> Magics = new List<MagicStruct>();
		public List<TreasureBoxStruct> Boxes = new List<TreasureBoxStruct>();
		/// <summary>An account the server plays itself (an opponent when no second player comes).</summary>
		public bool IsBot;
		/// <summary>When each unlocking box (by its id) is open to take.</summary>
		public Dictionary<long, DateTime> UnlockEnds = new Dictionary<long, DateTime>();
		/// <summary>The row of the master data's treasure box order that the next box is taken from.</summary>
		public int NextBoxOrder = 1;
	}

	/// <summary>A friend battle room: its members (the owner first), who of them is ready, and its password.</summary>
	public sealed class Room
	{
		public int Code;
		public string Password = "";
		public List<Account> Members = new List<Account>();
		public HashSet<Account> Ready = new HashSet<Account>();
		public Account Owner { get { return this.Members[0]; } }
	}

	/// <summary>A battle made by the lobby (ranked matching or a friend room) and fought on the battle server.</summary>
	public sealed class Match
	{
		public long MatchingNo;
		public int ArenaNo;
		public int BattleTimeSecond;
		public bool IsFriendBattle;
		public List<Account> Team1 = new List<Account>();
		public List<Account> Team2 = new List<Account>();
	}

	public sealed class Store
	{
		public Data.Master Master { get; private set; }
		public Data.Environment Environment { get; private set; }
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly Dictionary<long, Match> matches = new Dictionary<long, Match>();
		readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
		readonly Random random = new Random();
		uint nextAccountCode = 100001;
		long nextMatchingNo = 1;
		long nextBoxId = 1;
		/// <summary>The slots that hold an account's treasure boxes.</summary>
		public const int BoxSlots = 4;
		/// <summary>The magic card slots of a deck: the first cards of the master data in the first, the rest empty; the master data says how many start open.</summary>
		public const int DeckMagicSlots = 4;
		/// <summary>Members a friend battle room takes.</summary>
		public const int RoomLimit = 2;
		/// <summary>Garnorex ids that the lobby refuses (ERROR_BAN).</summary>
		public HashSet<string> Banned { get; } = new HashSet<string>();

		public Store(string dataDir)
		{
			using(ZipArchive zip = ZipFile.OpenRead(Path.Combine(dataDir, "master.zip")))
			using(var reader = new StreamReader(zip.GetEntry("master.pack").Open()))
			{
				this.Master = new Data.Master(reader.ReadToEnd());
			}
			this.Environment = new Data.Environment(File.ReadAllText(Path.Combine(dataDir, "environment.pack")), false);
		}

		/// <summary>
		/// The account of a Garnorex id; a new id gets a new account with the master data's first units, decks and cards, each
		/// unit with the cards of it that its next level and its first skill's next level take, each magic card with those of
		/// its next level, so that a new player can level each one up once.
		/// </summary>
		public Account SignIn(string garnorexId)
		{
			lock(this.accounts)
			{
				if(!this.accounts.TryGetValue(garnorexId, out Account account))
				{
					account = this.NewAccount(garnorexId);
					this.accounts[garnorexId] = account;
				}
				return account;
			}
		}

		/// <summary>A new battle between two teams; the battle server finds it by its matching number.</summary>
		public Match NewMatch(int arenaNo, IEnumerable<Account> team1, IEnumerable<Account> team2, bool isFriendBattle)
		{
			lock(this.matches)
			{
				var match = new Match { MatchingNo = this.nextMatchingNo++, ArenaNo = arenaNo, BattleTimeSecond = (int)this.Master.constData.BattleTime, IsFriendBattle = isFriendBattle };
				match.Team1.AddRange(team1);
				match.Team2.AddRange(team2);
				this.matches[match.MatchingNo] = match;
				return match;
			}
		}

		public Match FindMatch(long matchingNo)
		{
			lock(this.matches) { return this.matches.TryGetValue(matchingNo, out Match match) ? match : null; }
		}

		/// <summary>An opponent the server plays: a new account with the master data's first units and deck.</summary>
		public Account NewBot()
		{
			Account bot = this.NewAccount("bot" + this.nextAccountCode);
			bot.IsBot = true;
			bot.Name = "CPU";
			return bot;
		}

		/// <summary>
		/// A locked box in the account's first free slot, of the type its next row of the treasure box order says (the order
		/// starts again after its last row); null when every slot holds a box.
		/// </summary>
		public TreasureBoxStruct NewBox(Account account)
		{
			int slot = Enumerable.Range(0, BoxSlots).FirstOrDefault(i => !account.Boxes.Any(b => b._Index == i), -1);
			if(slot < 0) { return null; }
			Data.TreasureBoxOrder order = this.Master.treasureBoxOrder.Find(account.NextBoxOrder) ?? this.Master.treasureBoxOrder.Find(1);
			account.NextBoxOrder = order.id + 1;
			Data.TreasureBoxType type = this.Master.treasureBoxType.Find(order.type);
			var box = new TreasureBoxStruct
			{
				_BoxId = this.nextBoxId++, _Index = slot, _BoxType = type.id, _Status = (int)TreasureBoxStruct.Status.STATUS_LOCKED,
				_NeedSec = type.unlock_sec, _ArenaLevel = account.ArenaLevel, _GoldMin = type.gold_min, _GoldMax = type.gold_max,
				_UnitCount = type.unit_count, _Rare1Count = type.rare1_count, _Rare2Count = type.rare2_count, _Rare3Count = type.rare3_count,
			};
			account.Boxes.Add(box);
			return box;
		}

		/// <summary>The account's boxes, an unlocking box with the seconds it still needs (0 once it can be opened).</summary>
		public List<TreasureBoxStruct> Boxes(Account account)
		{
			foreach(TreasureBoxStruct box in account.Boxes)
			{
				if(account.UnlockEnds.TryGetValue(box._BoxId, out DateTime end))
				{
					box._NeedSec = Math.Max(0, (int)Math.Ceiling((end - DateTime.UtcNow).TotalSeconds));
				}
			}
			return account.Boxes;
		}

		/// <summary>A new room of the owner, with a six-digit code that no other room has.</summary>
		public Room NewRoom(Account owner, string password)
		{
			lock(this.rooms)
			{
				int code;
				do { code = this.random.Next(100000, 1000000); } while(this.rooms.ContainsKey(code));
				var room = new Room { Code = code, Password = password ?? "" };
				room.Members.Add(owner);
				this.rooms[code] = room;
				return room;
			}
		}

		public Room FindRoom(int code)
		{
			lock(this.rooms) { return this.rooms.TryGetValue(code, out Room room) ? room : null; }
		}

		/// <summary>The room the account is a member of, or null.</summary>
		public Room RoomOf(Account account)
		{
			lock(this.rooms) { return this.rooms.Values.FirstOrDefault(r => r.Members.Contains(account)); }
		}

		public void RemoveRoom(Room room)
		{
			lock(this.rooms) { this.rooms.Remove(room.Code); }
		}

		Account NewAccount(string garnorexId)
		{
			Data.InitializeSetting init = this.Master.initializeSetting;
			Data.Const constData = this.Master.constData;
			var account = new Account { AccountCode = this.nextAccountCode++, GarnorexId = garnorexId, Gold = 1000 };
			foreach(Data.InitUnitItem item in init.unit_list)
			{
				UnitStruct unit = this.NewUnit(item.id, item.lv);
				Data.Skill skill = unit._SkillStruct.Count > 0 ? this.Master.skill.Find(unit._SkillStruct[0].SkillMasterNo, 1) : null;
				unit.Exp = (this.Master.unitLevel.Find(item.id, item.lv)?.NeedExp ?? 0) + (skill?.need_exp ?? 0);
				account.Units.Add(unit);
			}
			foreach(Data.InitMSkillItem item in init.mskill_list)
			{
				int cards = this.Master.magicCardLevel.Find(item.id, item.lv)?.NeedExp ?? 0;
				account.Magics.Add(new MagicStruct { MagicMasterNo = item.id, Level = item.lv, Exp = cards });
			}
			int[][] decks = { init.deck1, init.deck2, init.deck3 };
			for(int d = 0; d < decks.Length; d++)
			{
				var deck = new DeckStruct();
				for(int i = 0; i < decks[d].Length; i++)
				{
					Data.InitUnitItem unit = init.unit_list.FirstOrDefault(u => u.provisional_id == decks[d][i]);
					deck.UnitList.Add(new DeckSingleStruct { DeckNo = d, DeckIndex = i, UnitMasterNo = unit != null ? unit.id : decks[d][i] });
				}
				for(int i = 0; i < Math.Max(DeckMagicSlots, constData.FirstMagic.Length); i++)
				{
					int card = i < constData.FirstMagic.Length ? constData.FirstMagic[i] : 0;
					deck.MagicList.Add(new DeckMagicSingleStruct { DeckNo = d, DeckIndex = i, MagicCardMasterNo = card, OpenedFlg = i < constData.FirstMagicIndexOpenCount ? 1 : 0 });
				}
				account.Decks.Add(deck);
			}
			return account;
		}

		/// <summary>A unit at a level, with its active skills at level 1 in their slots.</summary>
		public UnitStruct NewUnit(int unitMasterNo, int level)
		{
			var unit = new UnitStruct { UnitMasterNo = unitMasterNo, Level = level, IsNew = 1 };
			Data.Unit master = this.Master.unit.Find(unitMasterNo);
			int[] skills = master != null ? master.active_skills : new int[0];
			for(int i = 0; i < skills.Length; i++) { unit._SkillStruct.Add(new SkillStruct { SkillMasterNo = skills[i], Level = 1, Position = i }); }
			return unit;
		}
	}
}

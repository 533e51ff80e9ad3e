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
		public int ActiveDeckNo = 1;
		public List<UnitStruct> Units = new List<UnitStruct>();
		public List<DeckStruct> Decks = new List<DeckStruct>();
		public List<MagicStruct> Magics = new List<MagicStruct>();
		public List<TreasureBoxStruct> Boxes = new List<TreasureBoxStruct>();
	}

	public sealed class Store
	{
		public Data.Master Master { get; private set; }
		public Data.Environment Environment { get; private set; }
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		uint nextAccountCode = 100001;
		/// <summary>Garnorex ids that the lobby refuses (ERROR_BAN).</summary>
		public HashSet<string> Banned { get; } = new HashSet<string>();
		/// <summary>While true, sign-in is refused with ERROR_MENTENANS.</summary>
		public bool InMaintenance { get; set; }

		public Store(string dataDir)
		{
			using(ZipArchive zip = ZipFile.OpenRead(Path.Combine(dataDir, "master.zip")))
			using(var reader = new StreamReader(zip.GetEntry("master.pack").Open()))
			{
				this.Master = new Data.Master(reader.ReadToEnd());
			}
			this.Environment = new Data.Environment(File.ReadAllText(Path.Combine(dataDir, "environment.pack")), false);
		}

		/// <summary>The account of a Garnorex id; a new id gets a new account with the master data's first units, decks and cards.</summary>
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

		Account NewAccount(string garnorexId)
		{
			Data.InitializeSetting init = this.Master.initializeSetting;
			Data.Const constData = this.Master.constData;
			var account = new Account { AccountCode = this.nextAccountCode++, GarnorexId = garnorexId, Gold = 1000 };
			foreach(Data.InitUnitItem item in init.unit_list) { account.Units.Add(this.NewUnit(item.id, item.lv)); }
			foreach(Data.InitMSkillItem item in init.mskill_list)
			{
				account.Magics.Add(new MagicStruct { MagicMasterNo = item.id, Level = item.lv });
			}
			int[][] decks = { init.deck1, init.deck2, init.deck3 };
			for(int d = 0; d < decks.Length; d++)
			{
				var deck = new DeckStruct();
				for(int i = 0; i < decks[d].Length; i++)
				{
					Data.InitUnitItem unit = init.unit_list.FirstOrDefault(u => u.provisional_id == decks[d][i]);
					deck.UnitList.Add(new DeckSingleStruct { DeckNo = d + 1, DeckIndex = i, UnitMasterNo = unit != null ? unit.id : decks[d][i] });
				}
				for(int i = 0; i < constData.FirstMagic.Length; i++)
				{
					deck.MagicList.Add(new DeckMagicSingleStruct { DeckNo = d + 1, DeckIndex = i, MagicCardMasterNo = constData.FirstMagic[i], OpenedFlg = i < constData.FirstMagicIndexOpenCount ? 1 : 0 });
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

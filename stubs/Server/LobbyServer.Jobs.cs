// Stand-in for the game's lobby server, its part for the lobby's jobs: units, decks, magic cards, treasure boxes, unit sale, matching and friend rooms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IO;

namespace GameServer
{
	public sealed partial class LobbyServer
	{
		/// <summary>Gold that opening a magic slot takes (the price DeckEditContext.OpenSlot checks).</summary>
		public const int MagicSlotPrice = 100;
		/// <summary>How long a player waits in the matching queue before the server matches them against its own player.</summary>
		public TimeSpan MatchingBotWait { get; set; } = TimeSpan.FromSeconds(3);

		sealed class Waiting
		{
			public LobbySession Session;
			public DateTime Since;
		}

		readonly List<Waiting> matchingQueue = new List<Waiting>();
		readonly List<double> matchingWaits = new List<double>();
		// Sessions already told of the room their account is in (ROOM_RESUME_NOTIFY).
		readonly HashSet<LobbySession> roomTold = new HashSet<LobbySession>();

		partial void HandleLobbyJobs(LobbySession session, Frame frame, ref bool handled)
		{
			handled = true;
			MemoryStream body = frame.Body;
			PacketChannel channel = session.Channel;
			Account a = session.Account;
			switch(frame.Id)
			{
				case PacketId.UNIT_LIST:
					this.host.Log("[Lobby] unit list: " + a.Units.Count + " units");
					channel.Send(PacketId.UNIT_LIST, s => { BinaryStreamWriter.Write(s, (int)PacketUnitListResult.Result.SUCCESS); WriteList(s, a.Units); });
					return;
				case PacketId.DECK_LIST:
					this.host.Log("[Lobby] deck list: " + a.Decks.Count + " decks");
					channel.Send(PacketId.DECK_LIST, s => { BinaryStreamWriter.Write(s, (int)PacketDeckListResult.Result.SUCCESS); WriteList(s, a.Decks); });
					return;
				case PacketId.MAGIC_LIST:
					this.host.Log("[Lobby] magic list: " + a.Magics.Count + " cards");
					channel.Send(PacketId.MAGIC_LIST, s => { BinaryStreamWriter.Write(s, (int)PacketMagicListResult.Result.SUCCESS); WriteList(s, a.Magics); });
					return;
				case PacketId.DECK_ACTIVE:
				{
					int deckNo = BinaryStreamReader.ReadInt32(body);
					if(this.Deck(a, deckNo) != null) { a.ActiveDeckNo = deckNo; }
					this.host.Log("[Lobby] active deck " + deckNo + ": deck " + a.ActiveDeckNo);
					channel.Send(PacketId.DECK_ACTIVE, s => BinaryStreamWriter.Write(s, a.ActiveDeckNo));
					return;
				}
				case PacketId.DECK_ENTRY_UNIT:
				{
					int deckNo = BinaryStreamReader.ReadInt32(body), index = BinaryStreamReader.ReadInt32(body), unitNo = BinaryStreamReader.ReadInt32(body);
					DeckStruct deck = this.Deck(a, deckNo);
					var result = PacketDeckEntryUnitResult.Result.SUCCESS;
					if(deck == null) { result = PacketDeckEntryUnitResult.Result.INVALID_DECK_NO; }
					else if(index < 0 || index >= deck.UnitList.Count) { result = PacketDeckEntryUnitResult.Result.INVALID_DECK_INDEX; }
					else if(Unit(a, unitNo) == null) { result = PacketDeckEntryUnitResult.Result.NOT_HAVE_UNIT; }
					else
					{
						// A unit already in the deck changes places with the one in the slot it is put in.
						DeckSingleStruct from = deck.UnitList.Find(u => u.UnitMasterNo == unitNo);
						if(from != null) { from.UnitMasterNo = deck.UnitList[index].UnitMasterNo; }
						deck.UnitList[index].UnitMasterNo = unitNo;
					}
					this.host.Log("[Lobby] deck " + deckNo + " slot " + index + " unit " + unitNo + ": " + result);
					channel.Send(PacketId.DECK_ENTRY_UNIT, s => { BinaryStreamWriter.Write(s, (int)result); (deck ?? new DeckStruct()).WriteRequestBody(s); });
					return;
				}
				case PacketId.DECK_ENTRY_MAGIC:
				{
					int deckNo = BinaryStreamReader.ReadInt32(body), index = BinaryStreamReader.ReadInt32(body), magicNo = BinaryStreamReader.ReadInt32(body);
					DeckStruct deck = this.Deck(a, deckNo);
					var result = PacketDeckEntryMagicResult.Result.SUCCESS;
					if(deck == null) { result = PacketDeckEntryMagicResult.Result.INVALID_DECK_NO; }
					else if(index < 0 || index >= deck.MagicList.Count || deck.MagicList[index].OpenedFlg != 1) { result = PacketDeckEntryMagicResult.Result.INVALID_DECK_INDEX; }
					else if(Magic(a, magicNo) == null) { result = PacketDeckEntryMagicResult.Result.NOT_HAVE_UNIT; }
					else
					{
						DeckMagicSingleStruct from = deck.MagicList.Find(m => m.MagicCardMasterNo == magicNo);
						if(from != null) { from.MagicCardMasterNo = deck.MagicList[index].MagicCardMasterNo; }
						deck.MagicList[index].MagicCardMasterNo = magicNo;
					}
					this.host.Log("[Lobby] deck " + deckNo + " magic slot " + index + " card " + magicNo + ": " + result);
					channel.Send(PacketId.DECK_ENTRY_MAGIC, s => { BinaryStreamWriter.Write(s, (int)result); (deck ?? new DeckStruct()).WriteRequestBody(s); });
					return;
				}
				case PacketId.DECK_OPEN_MAGIC_INDEX:
				{
					int deckNo = BinaryStreamReader.ReadInt32(body), index = BinaryStreamReader.ReadInt32(body);
					DeckStruct deck = this.Deck(a, deckNo);
					var result = PacketDeckOpenMagicIndexResult.Result.SUCCESS;
					if(deck == null || index < 0 || index >= deck.MagicList.Count || deck.MagicList[index].OpenedFlg == 1) { result = PacketDeckOpenMagicIndexResult.Result.ALREADY_OPENED_DECK_MAGIC; }
					else if(a.Gold < MagicSlotPrice) { result = PacketDeckOpenMagicIndexResult.Result.NOT_HAVE_ENOUGH_MONEY; }
					else
					{
						a.Gold -= MagicSlotPrice;
						deck.MagicList[index].OpenedFlg = 1;
					}
					this.host.Log("[Lobby] deck " + deckNo + " open magic slot " + index + ": " + result + ", gold " + a.Gold);
					channel.Send(PacketId.DECK_OPEN_MAGIC_INDEX, s => { BinaryStreamWriter.Write(s, (int)result); (deck ?? new DeckStruct()).WriteRequestBody(s); });
					return;
				}
				case PacketId.UNIT_INSPECTED:
				{
					int unitNo = BinaryStreamReader.ReadInt32(body);
					UnitStruct unit = Unit(a, unitNo);
					if(unit != null) { unit.IsNew = 0; }
					var result = unit != null ? PacketUnitInspectedResult.Result.SUCCESS : PacketUnitInspectedResult.Result.NOT_HAVE_UNIT;
					this.host.Log("[Lobby] unit " + unitNo + " inspected: " + result);
					channel.Send(PacketId.UNIT_INSPECTED, s => { BinaryStreamWriter.Write(s, (int)result); (unit ?? new UnitStruct { UnitMasterNo = unitNo }).WriteRequestBody(s); });
					return;
				}
				case PacketId.MAGIC_INSPECTED:
				{
					int magicNo = BinaryStreamReader.ReadInt32(body);
					MagicStruct magic = Magic(a, magicNo);
					if(magic != null) { magic.IsNew = 0; }
					var result = magic != null ? PacketMagicInspectedResult.Result.SUCCESS : PacketMagicInspectedResult.Result.NOT_HAVE_MAGIC;
					this.host.Log("[Lobby] magic " + magicNo + " inspected: " + result);
					channel.Send(PacketId.MAGIC_INSPECTED, s => { BinaryStreamWriter.Write(s, (int)result); (magic ?? new MagicStruct { MagicMasterNo = magicNo }).WriteRequestBody(s); });
					return;
				}
				case PacketId.UNIT_LEVEL_UP:
				{
					int unitNo = BinaryStreamReader.ReadInt32(body);
					UnitStruct unit = Unit(a, unitNo);
					var result = this.LevelUpUnit(a, unit);
					this.host.Log("[Lobby] unit " + unitNo + " level up: " + result + (unit != null ? ", level " + unit.Level : "") + ", gold " + a.Gold);
					SendLevelUp(channel, PacketId.UNIT_LEVEL_UP, (int)result, unit ?? new UnitStruct { UnitMasterNo = unitNo }, a, false);
					return;
				}
				case PacketId.SKILL_LEVEL_UP:
				{
					int unitNo = BinaryStreamReader.ReadInt32(body), skillNo = BinaryStreamReader.ReadInt32(body);
					UnitStruct unit = Unit(a, unitNo);
					int rank = a.Rank;
					var result = this.LevelUpSkill(a, unit, skillNo);
					this.host.Log("[Lobby] unit " + unitNo + " skill " + skillNo + " level up: " + result + ", gold " + a.Gold);
					SendLevelUp(channel, PacketId.SKILL_LEVEL_UP, (int)result, unit ?? new UnitStruct { UnitMasterNo = unitNo }, a, a.Rank > rank);
					return;
				}
				case PacketId.MAGIC_LEVEL_UP:
				{
					int magicNo = BinaryStreamReader.ReadInt32(body);
					MagicStruct magic = Magic(a, magicNo);
					int rank = a.Rank;
					var result = this.LevelUpMagic(a, magic);
					this.host.Log("[Lobby] magic " + magicNo + " level up: " + result + (magic != null ? ", level " + magic.Level : "") + ", gold " + a.Gold);
					SendLevelUp(channel, PacketId.MAGIC_LEVEL_UP, (int)result, magic ?? new MagicStruct { MagicMasterNo = magicNo }, a, a.Rank > rank);
					return;
				}
				case PacketId.UNIT_SELL:
				{
					// A unit's Exp counts the cards of it that the account holds: a sale takes the number asked for and pays each one's sell_price.
					int unitNo = BinaryStreamReader.ReadInt32(body), count = BinaryStreamReader.ReadInt32(body);
					UnitStruct unit = Unit(a, unitNo);
					Data.Unit master = this.store.Master.unit.Find(unitNo);
					var result = PacketUnitSellResult.Result.SUCCESS;
					if(unit == null) { result = PacketUnitSellResult.Result.NOT_HAVE_UNIT; }
					else if(master == null) { result = PacketUnitSellResult.Result.CANNOT_FIND_UNIT_MASTER; }
					else if(count <= 0 || count > unit.Exp) { result = PacketUnitSellResult.Result.NOT_ENOUGH_HAVE_EXP; }
					else
					{
						unit.Exp -= count;
						a.Gold += master.sell_price * count;
					}
					this.host.Log("[Lobby] sell " + count + " of unit " + unitNo + ": " + result + ", gold " + a.Gold);
					channel.Send(PacketId.UNIT_SELL, s =>
					{
						BinaryStreamWriter.Write(s, (int)result);
						(unit ?? new UnitStruct { UnitMasterNo = unitNo }).WriteRequestBody(s);
						BinaryStreamWriter.Write(s, a.Gold);
					});
					if(result == PacketUnitSellResult.Result.SUCCESS)
					{
						channel.Send(PacketId.UNIT_LIST, s => { BinaryStreamWriter.Write(s, (int)PacketUnitListResult.Result.SUCCESS); WriteList(s, a.Units); });
					}
					return;
				}
				case PacketId.TREASURE_BOX_LIST:
				{
					List<TreasureBoxStruct> boxes = this.store.Boxes(a);
					this.host.Log("[Lobby] treasure box list: " + boxes.Count + " boxes");
					channel.Send(PacketId.TREASURE_BOX_LIST, s => WriteList(s, boxes));
					// The lobby asks for its boxes when it is built: a player back from a friend battle is told of the room they are still in.
					Room room = this.store.RoomOf(a);
					this.roomTold.RemoveWhere(s => !s.Channel.Connected);
					if(room != null && this.roomTold.Add(session))
					{
						this.host.Log("[Lobby] room " + room.Code + " resumed for " + a.AccountCode);
						channel.Send(PacketId.ROOM_RESUME_NOTIFY, s => BinaryStreamWriter.Write(s, room.Code));
						this.SendMembers(room);
					}
					return;
				}
				case PacketId.TREASURE_BOX_UNLOCK:
				{
					long boxId = BinaryStreamReader.ReadInt64(body);
					TreasureBoxStruct box = this.store.Boxes(a).Find(b => b._BoxId == boxId);
					var result = PacketTreasureBoxUnlockResult.Result.SUCCESS;
					if(box == null) { result = PacketTreasureBoxUnlockResult.Result.INVALID_BOX_ID; }
					else if(box._Status != (int)TreasureBoxStruct.Status.STATUS_LOCKED) { result = PacketTreasureBoxUnlockResult.Result.PROCESSING_UNLOCK; }
					else if(a.Boxes.Any(b => b._Status == (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING)) { result = PacketTreasureBoxUnlockResult.Result.PARALLEL_UNLOCK_LIMIT; }
					else
					{
						box._Status = (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING;
						a.UnlockEnds[boxId] = DateTime.UtcNow.AddSeconds(box._NeedSec / this.host.Battle.TimeScale);
					}
					this.host.Log("[Lobby] unlock treasure box " + boxId + ": " + result);
					channel.Send(PacketId.TREASURE_BOX_UNLOCK, s => { BinaryStreamWriter.Write(s, (int)result); (box ?? new TreasureBoxStruct { _BoxId = boxId }).WriteRequestBody(s); });
					return;
				}
				case PacketId.TREASURE_BOX_OPEN:
				{
					long boxId = BinaryStreamReader.ReadInt64(body);
					TreasureBoxStruct box = this.store.Boxes(a).Find(b => b._BoxId == boxId);
					var result = PacketTreasureBoxOpenResult.Result.SUCCESS;
					var rewards = new List<TreasureRewardStruct>();
					if(box == null) { result = PacketTreasureBoxOpenResult.Result.INVALID_BOX_ID; }
					else if(box._Status != (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING || box._NeedSec > 0) { result = PacketTreasureBoxOpenResult.Result.CANNOT_OPEN_STATUS; }
					else
					{
						rewards = this.OpenBox(a, box);
						a.Boxes.Remove(box);
						a.UnlockEnds.Remove(boxId);
					}
					this.host.Log("[Lobby] open treasure box " + boxId + ": " + result + ", " + rewards.Count + " rewards, gold " + a.Gold);
					channel.Send(PacketId.TREASURE_BOX_OPEN, s => { BinaryStreamWriter.Write(s, (int)result); BinaryStreamWriter.Write(s, boxId); WriteList(s, rewards); });
					return;
				}
				case PacketId.MATCHING_AVERAGE_TIME:
				{
					float average = (float)(this.matchingWaits.Count > 0 ? this.matchingWaits.Average() : this.MatchingBotWait.TotalSeconds);
					this.host.Log("[Lobby] matching average time " + average.ToString("F1") + " s");
					channel.Send(PacketId.MATCHING_AVERAGE_TIME, s => BinaryStreamWriter.Write(s, average));
					return;
				}
				case PacketId.MATCHING:
					this.QueueForMatching(session);
					return;
				case PacketId.MATCHING_CANCEL:
				{
					int removed = this.matchingQueue.RemoveAll(w => w.Session == session);
					var result = removed > 0 ? PacketMatchingCancelResult.Result.SUCCESS : PacketMatchingCancelResult.Result.FAILED;
					this.host.Log("[Lobby] matching cancel " + a.AccountCode + ": " + result);
					channel.Send(PacketId.MATCHING_CANCEL, s => BinaryStreamWriter.Write(s, (int)result));
					return;
				}
				case PacketId.ROOM_CREATE:
				{
					string password = ReadString(body);
					this.LeaveRoom(a);
					Room room = this.store.NewRoom(a, password);
					this.roomTold.Add(session);
					this.host.Log("[Lobby] room " + room.Code + " created by " + a.AccountCode + (password.Length > 0 ? " with a password" : ""));
					channel.Send(PacketId.ROOM_CREATE, s => BinaryStreamWriter.Write(s, room.Code));
					this.SendMembers(room);
					return;
				}
				case PacketId.ROOM_INFO:
				{
					int code = BinaryStreamReader.ReadInt32(body);
					Room room = this.store.FindRoom(code);
					var result = room != null ? PacketRoomInfoResponse.ErrorCodeType.SUCCESS : PacketRoomInfoResponse.ErrorCodeType.NOT_FOUND;
					var info = new RoomInfoStruct { Host = "", RoomCode = code };
					if(room != null)
					{
						info.NeedPassword = room.Password.Length > 0 ? 1 : 0;
						info.RoomLimit = Store.RoomLimit;
						info.Host = "127.0.0.1";
						info.port = this.host.LobbyPort;
					}
					this.host.Log("[Lobby] room " + code + " info: " + result);
					channel.Send(PacketId.ROOM_INFO, s => { BinaryStreamWriter.Write(s, (int)result); info.WriteRequestBody(s); });
					return;
				}
				case PacketId.ROOM_JOIN:
				{
					int code = BinaryStreamReader.ReadInt32(body);
					string password = ReadString(body);
					Room room = this.store.FindRoom(code);
					var result = PacketRoomJoinResponse.ErrorCodeType.SUCCESS;
					if(room == null) { result = PacketRoomJoinResponse.ErrorCodeType.NOT_FOUND; }
					else if(room.Members.Contains(a)) { }
					else if(room.Password != password) { result = PacketRoomJoinResponse.ErrorCodeType.ERROR_PASSWORD; }
					else if(room.Members.Count >= Store.RoomLimit) { result = PacketRoomJoinResponse.ErrorCodeType.ERROR_CAPACITY; }
					else
					{
						this.LeaveRoom(a);
						room.Members.Add(a);
					}
					if(result == PacketRoomJoinResponse.ErrorCodeType.SUCCESS) { this.roomTold.Add(session); }
					this.host.Log("[Lobby] room " + code + " join by " + a.AccountCode + ": " + result);
					channel.Send(PacketId.ROOM_JOIN, s => BinaryStreamWriter.Write(s, (int)result));
					if(result == PacketRoomJoinResponse.ErrorCodeType.SUCCESS) { this.SendMembers(room); }
					return;
				}
				case PacketId.ROOM_KICK:
				{
					uint code = BinaryStreamReader.ReadUInt32(body);
					Room room = this.store.RoomOf(a);
					Account kicked = room != null && room.Owner == a ? room.Members.Find(m => m.AccountCode == code && m != a) : null;
					this.host.Log("[Lobby] room kick of " + code + " by " + a.AccountCode + (kicked != null ? "" : ": refused"));
					if(kicked != null)
					{
						room.Members.Remove(kicked);
						room.Ready.Clear();
						this.SessionOf(kicked)?.Channel.Send(PacketId.ROOM_KICK_NOTIFY, null);
						this.SendMembers(room);
					}
					return;
				}
				case PacketId.ROOM_EXIT:
				{
					Room room = this.store.RoomOf(a);
					this.host.Log("[Lobby] room exit of " + a.AccountCode + (room != null ? " from " + room.Code : ": in no room"));
					this.LeaveRoom(a);
					return;
				}
				case PacketId.ROOM_FRIEND_BATTLE_READY:
				{
					bool ready = BinaryStreamReader.ReadInt32(body) != 0;
					Room room = this.store.RoomOf(a);
					this.host.Log("[Lobby] " + a.AccountCode + (ready ? " ready" : " not ready") + (room != null ? " in room " + room.Code : ": in no room"));
					if(room == null) { return; }
					if(ready) { room.Ready.Add(a); } else { room.Ready.Remove(a); }
					if(room.Members.Count == Store.RoomLimit && room.Members.All(room.Ready.Contains))
					{
						room.Ready.Clear();
						Match match = this.store.NewMatch(1, new[] { room.Members[0] }, new[] { room.Members[1] }, true);
						this.host.Log("[Lobby] room " + room.Code + " friend battle " + match.MatchingNo);
						foreach(Account member in room.Members)
						{
							this.SessionOf(member)?.Channel.Send(PacketId.ROOM_FRIEND_BATTLE_GO, s =>
							{
								BinaryStreamWriter.Write(s, match.MatchingNo);
								Write(s, "127.0.0.1");
								BinaryStreamWriter.Write(s, this.host.BattlePort);
								BinaryStreamWriter.Write(s, match.BattleTimeSecond);
							});
						}
					}
					return;
				}
			}
			handled = false;
		}

		// The lobby's deck numbers are indexes in the account's deck list.
		DeckStruct Deck(Account a, int deckNo) { return deckNo >= 0 && deckNo < a.Decks.Count ? a.Decks[deckNo] : null; }
		static UnitStruct Unit(Account a, int unitNo) { return a.Units.Find(u => u.UnitMasterNo == unitNo); }
		static MagicStruct Magic(Account a, int magicNo) { return a.Magics.Find(m => m.MagicMasterNo == magicNo); }

		/// <summary>The connected session of an account (its latest), or null.</summary>
		LobbySession SessionOf(Account a)
		{
			lock(this.sessions) { return this.sessions.LastOrDefault(s => s.Account == a && s.Channel.Connected); }
		}

		/// <summary>A level-up's answer: the result, the unit or card as it is now, then the account's gold, rank and experience and whether the rank went up.</summary>
		static void SendLevelUp(PacketChannel channel, PacketId id, int result, PacketObject item, Account a, bool rankUp)
		{
			channel.Send(id, s =>
			{
				BinaryStreamWriter.Write(s, result);
				item.WriteRequestBody(s);
				BinaryStreamWriter.Write(s, a.Gold);
				BinaryStreamWriter.Write(s, a.Rank);
				BinaryStreamWriter.Write(s, a.Exp);
				BinaryStreamWriter.Write(s, (short)(rankUp ? 1 : 0));
			});
		}

		/// <summary>Adds to the player's experience; the rank goes up while the experience reaches its rank's NeedExp and a next rank exists.</summary>
		void AddPlayerExp(Account a, int exp)
		{
			a.Exp += exp;
			Data.PlayerRank rank;
			while((rank = this.store.Master.playerRank.Find(a.Rank)) != null && this.store.Master.playerRank.Find(a.Rank + 1) != null && a.Exp >= rank.NeedExp)
			{
				a.Rank++;
			}
		}

		/// <summary>A unit goes one level up for its level's NeedGold and NeedExp (its cards), within the rank's unit level cap.</summary>
		PacketUnitLevelupResult.Result LevelUpUnit(Account a, UnitStruct unit)
		{
			if(unit == null) { return PacketUnitLevelupResult.Result.NOT_HAVE_UNIT; }
			Data.UnitLevel level = this.store.Master.unitLevel.Find(unit.UnitMasterNo, unit.Level);
			if(level == null) { return PacketUnitLevelupResult.Result.INVALID_LEVELUP_PARAMETER; }
			if(this.store.Master.unitLevel.Find(unit.UnitMasterNo, unit.Level + 1) == null) { return PacketUnitLevelupResult.Result.ALREADY_MAX_UNIT_LEVEL; }
			Data.PlayerRank rank = this.store.Master.playerRank.Find(a.Rank);
			if(rank == null || rank.UnitLevelCap <= unit.Level) { return PacketUnitLevelupResult.Result.CAP_LEVEL_FOR_UNIT; }
			if(a.Gold < level.NeedGold) { return PacketUnitLevelupResult.Result.NOT_ENOUGH_LEVELUP_MONEY; }
			if(unit.Exp < level.NeedExp) { return PacketUnitLevelupResult.Result.NOT_ENOUGH_LEVELUP_EXP; }
			a.Gold -= level.NeedGold;
			unit.Exp -= level.NeedExp;
			unit.Level++;
			return PacketUnitLevelupResult.Result.SUCCESS;
		}

		/// <summary>A skill of a unit goes one level up for its level's need_gold and need_exp (the unit's cards), once the unit's level reaches need_unit_level.</summary>
		PacketSkillLevelupResult.Result LevelUpSkill(Account a, UnitStruct unit, int skillNo)
		{
			if(unit == null) { return PacketSkillLevelupResult.Result.NOT_HAVE_UNIT; }
			SkillStruct skill = unit._SkillStruct.Find(k => k.SkillMasterNo == skillNo);
			Data.Skill level = skill != null ? this.store.Master.skill.Find(skillNo, skill.Level) : null;
			if(level == null) { return PacketSkillLevelupResult.Result.INVALID_LEVELUP_PARAMETER; }
			if(level.need_exp <= 0 || this.store.Master.skill.Find(skillNo, skill.Level + 1) == null) { return PacketSkillLevelupResult.Result.ALREADY_MAX_SKILL_LEVEL; }
			if(level.need_unit_level > unit.Level) { return PacketSkillLevelupResult.Result.CONNOT_OVER_UNIT_LEVEL; }
			if(unit.Exp < level.need_exp) { return PacketSkillLevelupResult.Result.NOT_ENOUGH_SKILL_LEVELUP_EXP; }
			if(a.Gold < level.need_gold) { return PacketSkillLevelupResult.Result.NOT_ENOUGH_SKILL_LEVELUP_MONEY; }
			a.Gold -= level.need_gold;
			unit.Exp -= level.need_exp;
			skill.Level++;
			this.AddPlayerExp(a, level.player_exp);
			return PacketSkillLevelupResult.Result.SUCCESS;
		}

		/// <summary>A magic card goes one level up for its level's NeedGold and NeedExp (its cards), within the rank's magic level cap.</summary>
		PacketMagicLevelupResult.Result LevelUpMagic(Account a, MagicStruct magic)
		{
			if(magic == null) { return PacketMagicLevelupResult.Result.NOT_HAVE_MAGIC; }
			Data.MagicCardLevel level = this.store.Master.magicCardLevel.Find(magic.MagicMasterNo, magic.Level);
			if(level == null) { return PacketMagicLevelupResult.Result.INVALID_LEVELUP_PARAMETER; }
			if(this.store.Master.magicCardLevel.Find(magic.MagicMasterNo, magic.Level + 1) == null) { return PacketMagicLevelupResult.Result.ALREADY_MAX_MAGIC_LEVEL; }
			Data.PlayerRank rank = this.store.Master.playerRank.Find(a.Rank);
			if(rank == null || rank.MagicLevelCap <= magic.Level) { return PacketMagicLevelupResult.Result.CAP_LEVEL_FOR_MAGIC; }
			if(magic.Exp < level.NeedExp) { return PacketMagicLevelupResult.Result.NOT_ENOUGH_LEVELUP_EXP; }
			if(a.Gold < level.NeedGold) { return PacketMagicLevelupResult.Result.NOT_ENOUGH_LEVELUP_MONEY; }
			a.Gold -= level.NeedGold;
			magic.Exp -= level.NeedExp;
			magic.Level++;
			this.AddPlayerExp(a, level.PlayerExp);
			return PacketMagicLevelupResult.Result.SUCCESS;
		}

		/// <summary>
		/// A box's rewards: gold between its type's minimum and maximum, and as many unit cards of each rarity as its type says,
		/// each of a unit of that rarity picked at random; a unit not yet held comes at level 1.
		/// </summary>
		List<TreasureRewardStruct> OpenBox(Account a, TreasureBoxStruct box)
		{
			var rewards = new List<TreasureRewardStruct>();
			int gold = this.random.Next(box._GoldMin, box._GoldMax + 1);
			a.Gold += gold;
			rewards.Add(new TreasureRewardStruct { _Type = (int)PacketTreasureBoxOpenResult.RewardType.GOLD, _AddValue = gold, _ResultValue = a.Gold });
			Data.Master master = this.store.Master;
			var cards = new List<int>();
			int[] counts = { box._Rare1Count, box._Rare2Count, box._Rare3Count };
			for(int rare = 1; rare <= counts.Length; rare++)
			{
				int[] units = master.unit.allUnitIds.Distinct().Where(id => master.unit.Find(id).rare == rare).OrderBy(id => id).ToArray();
				for(int i = 0; i < counts[rare - 1] && units.Length > 0; i++) { cards.Add(units[this.random.Next(units.Length)]); }
			}
			foreach(IGrouping<int, int> group in cards.GroupBy(id => id))
			{
				UnitStruct unit = Unit(a, group.Key);
				bool isNew = unit == null;
				if(isNew)
				{
					unit = this.store.NewUnit(group.Key, 1);
					a.Units.Add(unit);
				}
				unit.Exp += group.Count();
				rewards.Add(new TreasureRewardStruct { _Type = (int)PacketTreasureBoxOpenResult.RewardType.UNIT, _MasterId = group.Key, _AddValue = group.Count(), _ResultValue = unit.Exp, _IsNew = isNew ? 1 : 0 });
			}
			return rewards;
		}

		/// <summary>
		/// Puts the player in the matching queue: with a second player there, the two are matched; otherwise, after
		/// MatchingBotWait, the player is matched against the server's own player.
		/// </summary>
		void QueueForMatching(LobbySession session)
		{
			this.matchingQueue.RemoveAll(w => !w.Session.Channel.Connected);
			if(this.matchingQueue.Any(w => w.Session == session)) { return; }
			var waiting = new Waiting { Session = session, Since = DateTime.UtcNow };
			this.matchingQueue.Add(waiting);
			this.host.Log("[Lobby] matching " + session.Account.AccountCode + ": " + this.matchingQueue.Count + " waiting");
			if(this.matchingQueue.Count >= 2)
			{
				Waiting first = this.matchingQueue[0], second = this.matchingQueue[1];
				this.matchingQueue.RemoveRange(0, 2);
				this.Matched(first, second);
				return;
			}
			Task.Delay(this.MatchingBotWait).ContinueWith(_ =>
			{
				lock(this.store)
				{
					if(this.matchingQueue.Remove(waiting) && waiting.Session.Channel.Connected) { this.Matched(waiting, null); }
				}
			});
		}

		/// <summary>Makes the match of a ranked battle and tells each human player in it where to fight.</summary>
		void Matched(Waiting first, Waiting second)
		{
			Account opponent = second != null ? second.Session.Account : this.store.NewBot();
			Match match = this.store.NewMatch(first.Session.Account.ArenaLevel, new[] { first.Session.Account }, new[] { opponent }, false);
			this.host.Log("[Lobby] matched " + first.Session.Account.AccountCode + " with " + opponent.AccountCode + (opponent.IsBot ? " (bot)" : "") + ": battle " + match.MatchingNo + " in arena " + match.ArenaNo);
			foreach(Waiting w in new[] { first, second })
			{
				if(w == null) { continue; }
				this.matchingWaits.Add((DateTime.UtcNow - w.Since).TotalSeconds);
				w.Session.Channel.Send(PacketId.MATCHING, s =>
				{
					BinaryStreamWriter.Write(s, (int)PacketMatchingResult.Result.SUCCESS);
					Write(s, "127.0.0.1");
					BinaryStreamWriter.Write(s, this.host.BattlePort);
					BinaryStreamWriter.Write(s, match.MatchingNo);
					BinaryStreamWriter.Write(s, match.BattleTimeSecond);
					BinaryStreamWriter.Write(s, match.ArenaNo);
				});
			}
		}

		/// <summary>Sends the room's members (each with the deck they fight with) to every member.</summary>
		void SendMembers(Room room)
		{
			var members = room.Members.Select(m => new AccountInfoStruct
			{
				AccountCode = m.AccountCode, Name = m.Name, Trophy = m.Trophy, DeckList = new List<DeckStruct> { this.Deck(m, m.ActiveDeckNo) ?? new DeckStruct() },
			}).ToList();
			foreach(Account member in room.Members)
			{
				this.SessionOf(member)?.Channel.Send(PacketId.ROOM_MEMBER_LIST, s => WriteList(s, members));
			}
		}

		/// <summary>Takes the account out of its room: when the owner leaves, the room goes and the others are told why.</summary>
		void LeaveRoom(Account a)
		{
			Room room = this.store.RoomOf(a);
			if(room == null) { return; }
			if(room.Owner == a)
			{
				this.store.RemoveRoom(room);
				foreach(Account member in room.Members.Where(m => m != a))
				{
					this.SessionOf(member)?.Channel.Send(PacketId.ROOM_REMOVE_NOTIFY, s => BinaryStreamWriter.Write(s, (int)PacketRoomRemoveNotify.RemoveKind.HOST_EXIT));
				}
				return;
			}
			room.Members.Remove(a);
			room.Ready.Clear();
			this.SendMembers(room);
		}
	}
}

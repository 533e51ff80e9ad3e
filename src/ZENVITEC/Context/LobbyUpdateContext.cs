/*
 * Copies lobby data from server result packets into lobbyDataManager. This covers account fields,
 * deck lists, owned units and magic cards, and the derived lists of unacquired unit and magic IDs.
 * Each packet handler has a public wrapper that starts its IEnumerator through
 * ContextAbstract.StartCoroutine and returns the Coroutine, so callers can yield until it ends.
 * Handlers that check a result code show a popup on failure and leave stored data untouched.
 * Level-up handlers patch the matching owned entry and then raise a lobbyDataManager event, while
 * the Entry and Exchange helpers edit the active deck locally.
 */
using System.Collections;
using ZENVITEC.UI;
using Solnemex.Extension.Standard;
using System.Collections.Generic;

namespace ZENVITEC.Context
{
	/// <summary>
	/// lobby シーンにてサーバーサイドデータを直接書き換えるコンテキスト
	/// それ以外のシーンでは書き換わらない
	/// </summary>
	public class LobbyUpdateContext : LobbyContextAbstract
	{
		public LobbyUpdateContext() { }

		/// <summary>
		/// Every field and list is written before the enumerator's only yield, so that trailing
		/// yield just adds one step after the data is in place.
		/// </summary>
		public static UnityEngine.Coroutine CreateLobbyData(PacketAccountInfo packet)
		{
			return ContextAbstract.StartCoroutine(CreateLobbyDataInternal(packet));
		}

		public static IEnumerator CreateLobbyDataInternal(PacketAccountInfo packet)
		{
            lobbyDataManager.Name = packet.Name;
            lobbyDataManager.Rank = packet.Rank;
            lobbyDataManager.UserExp = packet.Exp;
            lobbyDataManager.ActiveDeckNumber = packet.ActiveDeckNo;
            lobbyDataManager.Gold = packet.Gold;
            lobbyDataManager.Trophy = packet.Trophy;

            // The unacquired lists are built from the same packet lists, by subtracting them from
            // the master data ID lists.
            SetDeckData(packet.DeckList);
            SetUnitAcquired(packet.UnitList);
            SetUnitUnacquired(packet.UnitList);
            SetMagicCardAcquired(packet.MagicList);
            SetMagicCardUnacquired(packet.MagicList);

            yield return null;
		}

		#region 使用デッキの更新


		public static UnityEngine.Coroutine SetActiveDeckNumber(PacketDeckActiveResult packet)
		{
			return ContextAbstract.StartCoroutine(SetActiveDeckNumberInternal(packet));
		}

		/// <summary>
		/// Stores the packet's deck number without checking any result code, then yields once.
		/// </summary>
		public static IEnumerator SetActiveDeckNumberInternal(PacketDeckActiveResult packet)
		{
			lobbyDataManager.ActiveDeckNumber = packet._DeckNo;
			yield return null;
		}

		/// <summary>
		/// Synchronous overload that sets the number directly, with no packet and no coroutine.
		/// </summary>
		public static void SetActiveDeckNumber(int deckNo)
		{
			lobbyDataManager.ActiveDeckNumber = deckNo;
		}

        #endregion

        #region ユニットデータの更新

        public static void SetUnitAcquired(List<UnitStruct> unitStruct)
        {
            lobbyDataManager.UnitList.Clear();
            lobbyDataManager.UnitList = unitStruct;
        }

        /// <summary>
        /// Works out which unit IDs the player lacks. If the stored list is null or empty it starts
        /// from every master unit ID, otherwise from the stored list, and then removes each given
        /// unit's master number. With master IDs 1 to 4 and units 2 and 4 owned, the result is [1,
        /// 3]. Once every unit is owned the stored list is empty, so each later call rebuilds from
        /// the master IDs and subtracts back down to empty.
        /// </summary>
        public static void SetUnitUnacquired(List<UnitStruct> unitStruct)
        {
            List<int> unacquiredUnitList = null;

            if (lobbyDataManager.UnacquiredUnitList.IsNull() || lobbyDataManager.UnacquiredUnitList.Count == 0)
            {
                // A copy of the master ID list, so the removals below leave master data unchanged.
                unacquiredUnitList = new List<int>(masterDataManager.unit.allUnitIds);
            }
            else
            {
                // The stored list is reused, so each removal edits it in place.
                unacquiredUnitList = lobbyDataManager.UnacquiredUnitList;
            }

			for (int i = 0; i < unitStruct.Count; i++)
			{
                // IndexOf gives -1 for an ID that was already removed or was never in master data,
                // so that entry is skipped. Each owned unit removes at most one occurrence.
                int index = unacquiredUnitList.IndexOf(unitStruct[i].UnitMasterNo);
				if (index != -1)
				{
					unacquiredUnitList.RemoveAt(index);
				}
			}
            lobbyDataManager.UnacquiredUnitList = unacquiredUnitList;
        }


		public static UnityEngine.Coroutine UpdateUnitList(PacketUnitListResult unitPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateUnitListInternal(unitPacket));
		}

		/// <summary>
		/// On any result other than SUCCESS it waits for the system-failure popup and stops,
		/// leaving both unit lists unchanged.
		/// </summary>
		protected static IEnumerator UpdateUnitListInternal(PacketUnitListResult unitPacket)
		{
			if (unitPacket._Result != (int)PacketUnitListResult.Result.SUCCESS)
			{
				yield return Popup.ResultSystemFail();
				yield break;
			}


            SetUnitAcquired(unitPacket._UnitList);
            SetUnitUnacquired(unitPacket._UnitList);
		}


		public static UnityEngine.Coroutine UpdateUnitLevel(PacketUnitLevelupResult levelPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateUnitLevelInternal(levelPacket));
		}

		/// <summary>
		/// Patches, in place, the first owned unit whose master number matches: level, exp, and
		/// each skill level by position. The packet's skill list therefore needs at least as many
		/// entries as the stored one. Gold is set and OnLevelUpUnit is raised even when no unit
		/// matches, and no result code is checked.
		/// </summary>
		protected static IEnumerator UpdateUnitLevelInternal(PacketUnitLevelupResult levelPacket)
		{
            for (int i = 0; i < lobbyDataManager.UnitList.Count; i++)
            {
                if (lobbyDataManager.UnitList[i].UnitMasterNo == levelPacket._Unit.UnitMasterNo)
                {
                    lobbyDataManager.UnitList[i].Level = levelPacket._Unit.Level;
                    lobbyDataManager.UnitList[i].Exp = levelPacket._Unit.Exp;
                    for (int j = 0; j < lobbyDataManager.UnitList[i]._SkillStruct.Count; j++)
                    {
                        lobbyDataManager.UnitList[i]._SkillStruct[j].Level = levelPacket._Unit._SkillStruct[j].Level;
                    }
                    break;
                }
            }
			lobbyDataManager.Gold = levelPacket._Gold;

			lobbyDataManager.OnLevelUpUnit.Invoke(levelPacket._Unit);
			yield break;
		}

        public static UnityEngine.Coroutine UpdateSkillLevel(PacketSkillLevelupResult levelPacket)
        {
            return ContextAbstract.StartCoroutine(UpdateSkillLevelInternal(levelPacket));
        }

        /// <summary>
        /// Same update as UpdateUnitLevelInternal, driven by a skill level-up packet, but it raises
        /// OnLevelUpSkill.
        /// </summary>
        protected static IEnumerator UpdateSkillLevelInternal(PacketSkillLevelupResult levelPacket)
        {
            for (int i = 0; i < lobbyDataManager.UnitList.Count; i++)
            {
                if (lobbyDataManager.UnitList[i].UnitMasterNo == levelPacket._Unit.UnitMasterNo)
                {
                    lobbyDataManager.UnitList[i].Level = levelPacket._Unit.Level;
                    lobbyDataManager.UnitList[i].Exp = levelPacket._Unit.Exp;
                    for (int j = 0; j < lobbyDataManager.UnitList[i]._SkillStruct.Count; j++)
                    {
                        lobbyDataManager.UnitList[i]._SkillStruct[j].Level = levelPacket._Unit._SkillStruct[j].Level;
                    }
                    break;
                }
            }
            lobbyDataManager.Gold = levelPacket._Gold;

            lobbyDataManager.OnLevelUpSkill.Invoke(levelPacket._Unit);
            yield break;
        }
        #endregion

        #region デッキデータの更新

        public static void SetDeckData(List<DeckStruct> deckStruct)
        {
            lobbyDataManager.DeckLists.Clear();
            lobbyDataManager.DeckLists = deckStruct;
        }

        public static UnityEngine.Coroutine UpdateDeckList(PacketDeckListResult deckPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateDeckListInternal(deckPacket));
		}

		/// <summary>
		/// On a non-SUCCESS result it waits for the system-failure popup and keeps the current deck
		/// lists.
		/// </summary>
		protected static IEnumerator UpdateDeckListInternal(PacketDeckListResult deckPacket)
		{
			if (deckPacket._Result != (int)PacketDeckListResult.Result.SUCCESS)
			{
				yield return Popup.ResultSystemFail();
				yield break;
			}

			SetDeckData(deckPacket._DeckList);
		}


		public static UnityEngine.Coroutine UpdateActiveDeckData(PacketDeckEntryUnitResult entryPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateActiveDeckDataInternal(entryPacket));
		}

		/// <summary>
		/// On failure the int result is cast to the packet's Result enum to choose a popup, and the
		/// popup is not waited on. On success only the active deck's unit list is replaced.
		/// </summary>
		protected static IEnumerator UpdateActiveDeckDataInternal(PacketDeckEntryUnitResult entryPacket)
		{
			if (entryPacket._Result != (int)PacketDeckEntryUnitResult.Result.SUCCESS)
			{
				Popup.DeckEntryUnitPopup((PacketDeckEntryUnitResult.Result)entryPacket._Result);
				yield break;
			}

            lobbyDataManager.ActiveDeckUnitList = entryPacket._Deck.UnitList;
        }

		/// <summary>
		/// Writes unitNo into slot entryDeckIdx of the active deck found through LobbyDataContext.
		/// Only local data changes, and the index must lie within that deck's UnitList.
		/// </summary>
		public static void EntryDeckUnit(int unitNo, int entryDeckIdx)
		{
			DeckStruct deckStruct = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
			deckStruct.UnitList[entryDeckIdx].UnitMasterNo = unitNo;
		}

		/// <summary>
		/// Swaps two slots by writing each number into the other's slot. With slot 0 holding 5 and
		/// slot 2 holding 9, ExchangeDeckUnit(5, 0, 9, 2) leaves slot 2 = 5 and slot 0 = 9. If both
		/// indices are equal, the second write wins and the slot ends with dstUnitNo.
		/// </summary>
		public static void ExchangeDeckUnit(int unitNo, int entryDeckIdx, int dstUnitNo, int dstEntryDeckIdx)
		{
			DeckStruct deckStruct = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
			deckStruct.UnitList[dstEntryDeckIdx].UnitMasterNo = unitNo;
			deckStruct.UnitList[entryDeckIdx].UnitMasterNo = dstUnitNo;
		}


		public static UnityEngine.Coroutine UpdateDeckMagicCard(PacketDeckEntryMagicResult magicPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateDeckMagicCardInternal(magicPacket));
		}

		/// <summary>
		/// Same failure handling as the unit entry path, using the magic popup. On success the
		/// whole active deck is replaced by the packet's deck.
		/// </summary>
		protected static IEnumerator UpdateDeckMagicCardInternal(PacketDeckEntryMagicResult magicPacket)
		{
			if (magicPacket._Result != (int)PacketDeckEntryMagicResult.Result.SUCCESS)
			{
				Popup.DeckEntryMagicPopup((PacketDeckEntryMagicResult.Result)magicPacket._Result);
				yield break;
			}

            lobbyDataManager.ActiveDeck = magicPacket._Deck;
        }

		/// <summary>
		/// Magic counterpart of EntryDeckUnit, writing into the active deck's MagicList.
		/// </summary>
		public static void EntryDeckMagic(int magicNo, int entryDeckIdx)
		{
			DeckStruct deckStruct = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
			deckStruct.MagicList[entryDeckIdx].MagicCardMasterNo = magicNo;
		}

		/// <summary>
		/// As with units, equal indices leave dstMagicNo in the slot.
		/// </summary>
		public static void ExchangeDeckMagic(int magicNo, int entryDeckMagicIdx, int dstMagicNo, int dstEntryDeckIdx)
		{
			DeckStruct deckStruct = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
			deckStruct.MagicList[dstEntryDeckIdx].MagicCardMasterNo = magicNo;
			deckStruct.MagicList[entryDeckMagicIdx].MagicCardMasterNo = dstMagicNo;
		}
        #endregion

        #region マジックカードデータの更新


        public static void SetMagicCardAcquired(List<MagicStruct> magicStruct)
        {
            lobbyDataManager.MagicList.Clear();
            lobbyDataManager.MagicList = magicStruct;
        }

        /// <summary>
        /// Magic-card version of SetUnitUnacquired. It starts from a copy of every master magic
        /// card ID when nothing is stored, otherwise it trims the stored list in place.
        /// </summary>
        public static void SetMagicCardUnacquired(List<MagicStruct> magicStruct)
        {
            List<int> unacquiredMagicList = null;
            if (lobbyDataManager.UnacquiredMagicList.IsNull() || lobbyDataManager.UnacquiredMagicList.Count == 0)
            {
                unacquiredMagicList = new List<int>(masterDataManager.magicCard.allMagicCardIds);
            }
            else
            {
                unacquiredMagicList = lobbyDataManager.UnacquiredMagicList;
            }

            for (int i = 0; i < magicStruct.Count; i++)
            {
                int index = unacquiredMagicList.IndexOf(magicStruct[i].MagicMasterNo);
                if (index != -1)
                {
                    unacquiredMagicList.RemoveAt(index);
                }
            }
            lobbyDataManager.UnacquiredMagicList = unacquiredMagicList;
        }


        public static UnityEngine.Coroutine UpdateMagicCardList(PacketMagicListResult magicListPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateMagicCardListInternal(magicListPacket));
		}

		/// <summary>
		/// Waits for the system-failure popup on a non-SUCCESS result; otherwise it rebuilds both
		/// magic card lists from the packet.
		/// </summary>
		protected static IEnumerator UpdateMagicCardListInternal(PacketMagicListResult magicListPacket)
		{
			if (magicListPacket._Result != (int)PacketMagicListResult.Result.SUCCESS)
			{
				yield return Popup.ResultSystemFail();
				yield break;
			}

            SetMagicCardAcquired(magicListPacket._MagicList);
            SetMagicCardUnacquired(magicListPacket._MagicList);
		}

		public static UnityEngine.Coroutine UpdateOpenMagicIndex(PacketDeckOpenMagicIndexResult openMagicIndexPacket)
		{
			return ContextAbstract.StartCoroutine(UpdateOpenMagicIndexInternal(openMagicIndexPacket));
		}

		/// <summary>
		/// On failure the result selects a magic-open popup that is not waited on. On success the
		/// active deck is replaced by the packet's deck.
		/// </summary>
		protected static IEnumerator UpdateOpenMagicIndexInternal(PacketDeckOpenMagicIndexResult openMagicIndexPacket)
		{
			if (openMagicIndexPacket._Result != (int)PacketDeckOpenMagicIndexResult.Result.SUCCESS)
			{
				Popup.MagicOpenPopup((PacketDeckOpenMagicIndexResult.Result)openMagicIndexPacket._Result);
				yield break;
			}

            lobbyDataManager.ActiveDeck = openMagicIndexPacket._Deck;
        }

        /// <summary>
        /// Runs synchronously. It sets gold, then replaces the first owned card with a matching
        /// master number by the packet's whole entry, whereas unit level-ups patch individual
        /// fields. OnLevelUpMagic then fires even when no card matched.
        /// </summary>
        public static void UpdateMagicLevelUp(PacketMagicLevelupResult packet)
        {
            lobbyDataManager.Gold = packet._Gold;
			for (int i = 0; i < lobbyDataManager.MagicList.Count; i++)
			{
				if(lobbyDataManager.MagicList[i].MagicMasterNo == packet._Magic.MagicMasterNo)
				{
                    lobbyDataManager.MagicList[i] = packet._Magic;
                    break;
				}
			}
			lobbyDataManager.OnLevelUpMagic.Invoke(packet._Magic);
        }
        #endregion

        #region Markの更新

        /// <summary>
        /// Replaces the first owned unit with the same master number by the packet's whole unit. No
        /// event is raised, and nothing changes when no unit matches.
        /// </summary>
        public static void UpdateUnitNewMark(PacketUnitInspectedResult packet)
        {
            UnitStruct packetUnit = packet._Unit;
            for (int i = 0; i < lobbyDataManager.UnitList.Count; i++)
            {
                if (lobbyDataManager.UnitList[i].UnitMasterNo == packetUnit.UnitMasterNo )
                {
                    lobbyDataManager.UnitList[i] = packetUnit;
                    break;
                }
            }

        }

        /// <summary>
        /// Magic card counterpart of UpdateUnitNewMark, replacing the whole matching entry.
        /// </summary>
        public static void UpdateMagicNewMark(PacketMagicInspectedResult packet)
        {
            MagicStruct packetMagicCard = packet._Magic;
            for (int i = 0; i < lobbyDataManager.MagicList.Count; i++)
            {
                if (lobbyDataManager.MagicList[i].MagicMasterNo == packetMagicCard.MagicMasterNo)
                {
                    lobbyDataManager.MagicList[i] = packetMagicCard;
                    break;
                }
            }
        }
        #endregion
    }
}

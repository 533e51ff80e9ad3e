/*
 * Static read helpers over the lobby data manager's player data, plus filters that list owned
 * units or magic cards absent from the active deck. Two per-frame methods count down treasure-box
 * unlock seconds and the matching wait from unscaled frame time and raise the data manager's
 * events. One coroutine updates a deck slot through LobbyServerAPI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    public abstract class LobbyDataContext : LobbyContextAbstract
    {
        public static string GetName() => lobbyDataManager.Name;
        public static int GetActiveDeckNumber() { return lobbyDataManager.ActiveDeckNumber; }
        public static DeckSingleStruct GetDeckDataOwner() => lobbyDataManager.DeckDataOwner;
        public static List<DeckStruct> GetDeckDatas() => lobbyDataManager.DeckLists;
        public static DeckStruct GetDeckData(int deckNumber) => lobbyDataManager.GetDeckData(deckNumber);
        /// <summary>
        /// Linear search by UnitMasterNo; List.Find returns the first match, or the type's default
        /// when no owned unit has that number.
        /// </summary>
        public static UnitStruct GetUnitData(int unitNumber) {
            List<UnitStruct> unitLists = lobbyDataManager.UnitList;
            return unitLists.Find((data) => { return data.UnitMasterNo == unitNumber; });
        }

        public static List<UnitStruct> GetUnitDatas() => lobbyDataManager.UnitList;
        /// <summary>
        /// Owned units whose UnitMasterNo is in no slot of the active deck, kept in owned-list
        /// order. Example: owned 10, 20, 30 with the deck holding 20 gives 10, 30.
        /// </summary>
        public static List<UnitStruct> GetExcludUnitDatas() {
            List<UnitStruct> items = new List<UnitStruct>();
            DeckStruct deck = GetDeckData(GetActiveDeckNumber());

            for (int i = 0; i < lobbyDataManager.UnitList.Count; i++)
            {
                // Matching is by master number only, so one deck entry excludes every owned entry
                // sharing that number.
                if (deck.UnitList.Contains((item) => { return item.UnitMasterNo == lobbyDataManager.UnitList[i].UnitMasterNo; }))
                {
                    continue;
                }

                items.Add(lobbyDataManager.UnitList[i]);
            }

            return items;
        }

        /// <summary>
        /// Null when no unit matches per IsNull; otherwise the unit's _SkillStruct list itself.
        /// </summary>
        public static List<SkillStruct> GetSkillDatas(int unitNumber) {
            List<UnitStruct> unitLists = lobbyDataManager.UnitList;
            UnitStruct unitStruct = unitLists.Find((data) => { return data.UnitMasterNo == unitNumber; });
            if (unitStruct.IsNull()) {
                return null;
            }
            return unitStruct._SkillStruct;
        }

        /// <summary>
        /// Two-level lookup: unit by UnitMasterNo, then skill by SkillMasterNo inside it. Null for
        /// a missing unit, and Find's default for a missing skill.
        /// </summary>
        public static SkillStruct GetSkillData(int unitNumber, int skillId) {
            List<UnitStruct> unitLists = lobbyDataManager.UnitList;
            UnitStruct unitStruct = unitLists.Find((data) => { return data.UnitMasterNo == unitNumber; });
            if (!unitStruct.IsNull()) {
                return unitStruct._SkillStruct.Find((skill) => { return skill.SkillMasterNo == skillId; });
            }
            return null;
        }

        /// <summary>
        /// Asks the server to put unitMasterNo into slot index of deck deckNo, with no retry and a
        /// 10-second timeout. dst gets the updated deck's unit list only on SUCCESS; for any other
        /// result it is not called.
        /// </summary>
        public static IEnumerator DeckEntryUnitStartInternal(Action<List<DeckSingleStruct>> dst, int deckNo, int index, int unitMasterNo)
        {
            PacketDeckEntryUnitResult.Result result;
            yield return LobbyServerAPI.DeckEntryUnitRequest(
                response =>
                {
                    result = (PacketDeckEntryUnitResult.Result)response._Result;
                    if (result == PacketDeckEntryUnitResult.Result.SUCCESS) {
                        dst(response._Deck.UnitList);
                    }
                },
        deckNo, index, unitMasterNo
        );
        }

        /// <summary>
        /// Only the upper bound is checked: index 3 with 3 boxes returns null.
        /// </summary>
        public static TreasureBoxStruct GetTreasureBox(int index) {
            List<TreasureBoxStruct> lists = lobbyDataManager.TreasureBox;
            if (index < lists.Count) {
                return lists[index];
            }
            return null;
        }
        public static List<TreasureBoxStruct> GetTreasureBoxs() => lobbyDataManager.TreasureBox;

        public static int GetGold() => lobbyDataManager.Gold;

        public static List<MagicStruct> GetMagicDatas() => lobbyDataManager.MagicList;
        public static List<int> GetUnacquiredMagicDatas() => lobbyDataManager.UnacquiredMagicList;
        /// <summary>
        /// Compares each deck slot's MagicCardMasterNo with the owned card's MagicMasterNo; the
        /// field names differ between the two types.
        /// </summary>
        public static List<MagicStruct> GetExcludMagicDatas()
        {
            List<MagicStruct> items = new List<MagicStruct>();
            DeckStruct deck = GetDeckData(GetActiveDeckNumber());

            for (int i = 0; i < lobbyDataManager.MagicList.Count; i++)
            {
                if (deck.MagicList.Contains((item) => { return item.MagicCardMasterNo == lobbyDataManager.MagicList[i].MagicMasterNo; }))
                {
                    continue;
                }

                items.Add(lobbyDataManager.MagicList[i]);
            }

            return items;
        }

        /// <summary>
        /// Meant to run each frame. Runs at most one one-second tick per call: 0.4 s frames give
        /// 0.4, 0.8, 1.2, then a tick leaving 0.2; a 2.5 s frame ticks once and leaves 1.5 for the
        /// next call.
        /// </summary>
        public static void UpdateTreasureBoxTimeCount()
        {
            lobbyDataManager.prevTresureBoxUpdateTime += Time.unscaledDeltaTime;
            if (lobbyDataManager.prevTresureBoxUpdateTime >= 1.0f)
            {
                lobbyDataManager.prevTresureBoxUpdateTime -= 1.0f;
            }
            else
            {
                return;
            }

            bool shouldUpdate = false;
            var treasure = lobbyDataManager.TreasureBox;
            for (int i = 0; i < treasure.Count; i++)
            {
                // Only unlocking boxes with time left count down; the listener gets the box index
                // and its new seconds.
                if (treasure[i]._Status == (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING && treasure[i]._NeedSec > 0) {
                    treasure[i]._NeedSec--;
                    lobbyDataManager.onTreasureBoxRemainTimeSecUpdate.Invoke(treasure[i]._Index, treasure[i]._NeedSec);
                    if (treasure[i]._NeedSec <= 0) {
                        shouldUpdate = true;
                    }
                }
            }
            // Any box hitting zero triggers one send-only reload of the whole box list.
            if (shouldUpdate) {
                LobbyServerAPI.TreasureBoxListRequest();
            }

        }

        /// <summary>
        /// Idle until a matching average time response is stored. The listener never sees a
        /// negative value, since the seconds are clamped at zero.
        /// </summary>
        public static void UpdateMatchingAverageTime()
        {
            if (lobbyDataManager.packetMatchingAverageTimeResponse.IsNull())
            {
                return;
            }

            // 同じ値ならcallbackしなくて良いので
            var before = lobbyDataManager.matchingRemainingTimeSec;
            lobbyDataManager.matchingRemainingTime -= Time.unscaledDeltaTime;
            if (before != lobbyDataManager.matchingRemainingTimeSec)
            {
                lobbyDataManager.onMatchingAvgTimeSecUpdate.Invoke(Mathf.Max(lobbyDataManager.matchingRemainingTimeSec, 0));
            }
        }

        public static MagicStruct GetMagicData(int magicNumbar) {
            List<MagicStruct> lists = lobbyDataManager.MagicList;
            return lists.Find((data) => { return data.MagicMasterNo == magicNumbar; });
        }

        /// <summary>
        /// Same result as GetExcludMagicDatas.
        /// </summary>
        public static List<MagicStruct> GetCollectionMagicDatas()
        {
            List<MagicStruct> items = new List<MagicStruct>();
            DeckStruct deck = GetDeckData(GetActiveDeckNumber());

            for (int i = 0; i < lobbyDataManager.MagicList.Count; i++)
            {
                if (deck.MagicList.Contains((item) => { return item.MagicCardMasterNo == lobbyDataManager.MagicList[i].MagicMasterNo; }))
                {
                    continue;
                }

                items.Add(lobbyDataManager.MagicList[i]);
            }

            return items;
        }
    }
}

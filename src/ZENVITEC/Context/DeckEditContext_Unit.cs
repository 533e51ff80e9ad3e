/*
 * Runs the unit side of the deck-edit lobby screen: selecting and swapping units in the active
 * deck, switching decks, opening and closing the unit, skill and image views, and unit and skill
 * level-ups. It shares lobbyDataManager with the magic handlers of the same partial class,
 * including the IsDeckTask busy flag, and reuses their Refresh when a deck entry fails. Every
 * public handler except UnitMenuToPractice checks and sets that flag. The unit selection lives in
 * SelectUnitNo, and each change goes out through OnSetSelectUnit. Level-ups check master data
 * first, wait for the server, play the animation and only then write the reply into local data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Solnemex.Extension.Standard;

using Data;

namespace ZENVITEC.Context
{
    /// <summary>
    /// 編成シーンコンテキスト。
    /// </summary>
    public abstract partial class DeckEditContext : LobbyContextAbstract
    {
        /// <summary>コンストラクタ。</summary>
        protected DeckEditContext ()
        {
        }

        #region Unit.

        /// <summary>ユニットを選択。</summary>
        public static IEnumerator SelectUnit(int unitNo)
        {
            // The same busy flag guards the magic handlers, so a magic task in progress also
            // blocks unit selection.
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;
            // 未選択の場合は選択にする.
            if (lobbyDataManager.SelectUnitNo <= 0 || unitNo == 0) {
                // Unlike magic selection, any non-positive held value counts as nothing selected,
                // so there is no negative-index case. Passing 0 clears the selection.
                lobbyDataManager.SelectUnitNo = unitNo;	// 選択キャラを保持.
                lobbyDataManager.OnSetSelectUnit.Invoke(unitNo);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // 同時に選択した場合　キャンセルする.
            if (lobbyDataManager.SelectUnitNo == unitNo) {
                // Choosing the held unit again toggles it off, with no server call.
                lobbyDataManager.SelectUnitNo = 0;
                lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // These are the deck indexes of the held and new unit, -1 when not entered. They
            // choose between keeping a selection, a single entry and a swap.
            int prevSelectIdx = CheckUnitDeckEntry(lobbyDataManager.SelectUnitNo);
            int curSelectIdx = CheckUnitDeckEntry(unitNo);
            // 両方未入場の場合.
            if (prevSelectIdx < 0 && curSelectIdx < 0) {
                // Neither unit is in the deck, so the selection just moves. Example: held 3 and
                // new 8, both outside the deck, leave SelectUnitNo 8.
                lobbyDataManager.SelectUnitNo = unitNo;	// 選択キャラを保持.
                lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            int entryDeckIdx = -1;
            int entryUnitNo = 0;
            // 両方入場済み | ユーザー入場で未選択キャラが未入場.
            if (prevSelectIdx >= 0 && curSelectIdx >= 0 || prevSelectIdx >= 0 && curSelectIdx < 0) {
                // 選択キャラを編成キャラに登録.
                entryDeckIdx = prevSelectIdx;
                // The held unit is in the deck, so the new unit is sent for its slot. If both are
                // in the deck, this request accompanies the local swap below.
                entryUnitNo = unitNo;
            }
            // 未入場キャラを入場.
            else {
                // 開いてるキャラを登録.
                entryDeckIdx = curSelectIdx;
                // Only the new unit is in the deck, so the held unit takes that slot. Example:
                // held 3 outside the deck and new 8 at index 1 send index 1 with unit 3.
                entryUnitNo = lobbyDataManager.SelectUnitNo;
            }

            // 選択キャラを編成キャラに保持.
            PacketDeckEntryUnitResult result = null;
            // The request is not awaited: the change is applied locally at once, and a non-success
            // reply later starts Refresh to reload the lists.
            LobbyServerAPI.DeckEntryUnitRequest((dst) => {
                result = dst;
                if (dst._Result != (int)PacketDeckEntryUnitResult.Result.SUCCESS) {
                    StartCoroutine(Refresh());
                }
            }, lobbyDataManager.ActiveDeckNumber, entryDeckIdx, entryUnitNo);

            // 両方入場済みの場合.
            if (prevSelectIdx >= 0 && curSelectIdx >= 0) {
                // When both units are in the deck, both units and their indexes are passed so that
                // the two slots change together.
                LobbyUpdateContext.ExchangeDeckUnit(lobbyDataManager.SelectUnitNo, prevSelectIdx, unitNo, curSelectIdx);
            }
            else {
                // 片方か未選択の場合 未選択キャラを再登録.
                LobbyUpdateContext.EntryDeckUnit(entryUnitNo, entryDeckIdx);
            }

            // 編成データの更新.
            lobbyCanvasManager.deckEditExchangeUnit(unitNo, lobbyDataManager.SelectUnitNo);

            // 選択キャラを解除する.
            lobbyDataManager.SelectUnitNo = 0;
            // The selection is cleared after deckEditExchangeUnit, so that call still receives the
            // held unit number.
            lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);

            lobbyDataManager.IsDeckTask = false;

            yield break;
        }

        /// <summary>ユニットメニュー画面 -> ユニット詳細画面に遷移。</summary>
        public static IEnumerator UnitMenuToUnitDetail(int unitNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // An unknown unit ends the call before any server traffic.
            UnitStruct unitData = LobbyDataContext.GetUnitData(unitNo);
            if (unitData.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            if (unitData.IsNew == 1)
            {
                PacketUnitInspectedResult result = null;
                // Only units flagged new (IsNew 1) send the inspected request before the detail
                // opens.
                yield return LobbyServerAPI.UnitInspectedRequest((res) => { result = res; }, unitData.UnitMasterNo);
                if(result.IsNull()) {
                    lobbyDataManager.IsDeckTask = false;
                    yield break;
                }
                if(result._Result != (int)PacketUnitInspectedResult.Result.SUCCESS) {
                    // On failure the popup is awaited and the detail is not opened; the selection
                    // is left as it was.
                    yield return Popup.DeckInspectedUnitPopup((PacketUnitInspectedResult.Result)result._Result);
                    lobbyDataManager.IsDeckTask = false;
                    yield break;
                }
                LobbyUpdateContext.UpdateUnitNewMark(result);
                lobbyCanvasManager.deckEditUnitInspected(result._Unit);
            }

            // The menu list and scrolling are disabled for the detail; UnitDetailToUnitMenu
            // re-enables them.
            lobbyCanvasManager.menuListControl.gameObject.SetActive(false);
            lobbyCanvasManager.SetLobbyScrollEnable(false);

            // 選択キャラ情報をクリアする.
            lobbyDataManager.SelectUnitNo = 0;
            lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);

            // The flag stays set until the detail-view coroutine finishes, so no other deck task
            // can start meanwhile.
            yield return StartCoroutine(lobbyCanvasManager.CreateUnitDetail(unitNo, unitData));

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニット並び順変更。</summary>
        public static void ChangeUnitSort()
        {
            // Only claims and releases the busy flag; nothing else happens between the two
            // assignments.
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニットメニュー画面 -> 魔法メニュー画面に遷移。</summary>
        public static IEnumerator UnitMenuToMagicMenu()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // The unit menu is deleted and the selection cleared before the magic menu is built.
            // The flag is held until CreateMagicMenu ends.
            lobbyCanvasManager.DeleteUnitMenu();

            // 選択キャラ情報をクリアする.
            lobbyDataManager.SelectUnitNo = 0;
            lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);

            yield return StartCoroutine(lobbyCanvasManager.CreateMagicMenu());

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニット選択解除。</summary>
        public static void SelectCancelUnit()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // ユニット選択解除.
            lobbyDataManager.SelectUnitNo = 0;
            lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニットメニュー画面 -> 編成No変更。</summary>
        public static IEnumerator ChangeUnitMenuDeckNo(int deckNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // A negative deck number, or the deck that is already active, ends the call with no
            // change.
            if (deckNo < 0) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            if (lobbyDataManager.ActiveDeckNumber == deckNo) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // サーバへ編成番号を更新(通信は待たない).
            LobbyServerAPI.DeckActiveNumber((dst) => {
            }, deckNo);

            // The reply is not awaited and its callback does nothing, so the local deck switches
            // to deckNo at once whatever the server answers. Unlike ChangeMagicDeck, the selection
            // is cleared after the switch.
            LobbyUpdateContext.SetActiveDeckNumber(deckNo);

            // 選択キャラ情報をクリアする.
            lobbyDataManager.SelectUnitNo = 0;
            lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニットメニュー画面 -> 練習に戻る.</summary>
        public static void UnitMenuToPractice()
        {
        }

        /// <summary>選択ユニットが編成内に存在するか確認して、存在する場合はそのインデックスを返します。存在しない場合は -1 を返します.</summary>
        private static int CheckUnitDeckEntry(int checkUnit)
        {
            // This is the same first-match scan as CheckDeckEntryMagic, over the active deck's
            // unit list. Example: master numbers [4, 7, 7] with checkUnit 7 give 1.
            List<DeckSingleStruct> deckUnits = lobbyDataManager.GetDeckData(lobbyDataManager.ActiveDeckNumber).UnitList;
            for (int i = 0; i < deckUnits.Count; i++) {
                if (deckUnits[i].UnitMasterNo == checkUnit) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>ユニットメニュー画面 -> ユニットレベルアップ確認。</summary>
        public static IEnumerator LevelUpUnit(int unitNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // ユニット情報取得.
            UnitStruct unitInfo = LobbyDataContext.GetUnitData(unitNo);
            if (unitInfo.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // ユニットレベル情報取得.
            UnitLevel unitLevel = masterDataManager.unitLevel.Find(unitInfo.UnitMasterNo, unitInfo.Level);
            // The level master row for the unit's current level supplies the cap comparison and
            // the gold and exp costs.
            if (unitLevel.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // プレイヤーレベルが足りなくてレベルアップができない.
            PlayerRank playerRank = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
            // A unit whose level already equals or exceeds the rank's UnitLevelCap is refused.
            // Example: cap 20 refuses level 20 and allows 19.
            if (playerRank.UnitLevelCap <= unitLevel.level) {
                yield return Popup.DeckUnitLevelupNotEnoughPlayerLevel();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // ソウルが足りなくてレベルアップができない.
            if (unitLevel.NeedGold > lobbyDataManager.Gold) {
                // Checks here run cap, gold, exp, while LevelUpMagic checks exp before gold; the
                // first failing check decides the popup.
                yield return Popup.DeckUnitLevelupNotEnoughSoul();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // EXPが足りなくてレベルアップができない.
            if (unitLevel.NeedExp > unitInfo.Exp) {
                yield return Popup.DeckUnitLevelupNotEnoughExp();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // 確認.
            // リクエスト.
            PacketUnitLevelupResult result = null;
            // Waits for the server. A null reply ends without a popup, a non-success reply shows
            // its popup, and local data is untouched in both cases.
            yield return LobbyServerAPI.UnitLevelUpRequest((dst) => {
                result = dst;
            }, unitNo);
            if (result.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // エラー.
            if (result._Result != (int)PacketUnitLevelupResult.Result.SUCCESS) {
                yield return Popup.DeckLevelUpUnitPopup((PacketUnitLevelupResult.Result)result._Result);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // レベルアップ演出開始 1.
            UnitStruct prevUnitInfo = new UnitStruct();
            // This snapshot holds the values from before the level-up for the animation. Local
            // data is still unchanged here, because UpdateUnitLevel runs only after the animation.
            prevUnitInfo.UnitMasterNo	= unitInfo.UnitMasterNo;
            prevUnitInfo.Level			= unitInfo.Level;
            prevUnitInfo.IsNew			= unitInfo.IsNew;
            prevUnitInfo.Exp			= unitInfo.Exp;

            yield return StartCoroutine(lobbyCanvasManager.CreateUnitLevelUp(prevUnitInfo, result._Unit));
            // ν - ω - ν //.
            yield return lobbyCanvasManager.UnitLevelUpExec();

            // The rank changes only when the reply flags a player level-up. Exp and gold are
            // always overwritten, and the unit's stored level is updated last.
            if (result._IsLevelUp == 1) {
                lobbyDataManager.Rank = result._PlayerRank;
            }
            lobbyDataManager.UserExp = result._PlayerExp;
            lobbyDataManager.Gold = result._Gold;
            yield return LobbyUpdateContext.UpdateUnitLevel(result);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニットメニュー画面 -> ユニットスキルレベルアップ確認。</summary>
        public static IEnumerator LevelUpSkill(int unitNo, int skillNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // スキル情報取得.
            SkillStruct skillInfo = LobbyDataContext.GetSkillData(unitNo, skillNo);
            UnitStruct unitInfo = LobbyDataContext.GetUnitData(unitNo);
            // Both entries are needed: the skill for its current level, and the unit for the level
            // requirement and its exp.
            if (skillInfo.IsNull() || unitInfo.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // スキルレベル情報取得.
            Skill skillLevel = masterDataManager.skill.Find(skillNo, skillInfo.Level);
            // The skill master row is found by skill number and current skill level.
            if (skillLevel.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // 最大レベルに達してレベルアップが出来ない.
            if (skillLevel.need_exp <= 0) {
                // A row with need_exp of zero or below is treated as max level and refused before
                // the other checks.
                yield return Popup.DeckSkillLevelupMaxLevel();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // ユニットレベルが足りなくてレベルアップが出来ない.
            if (skillLevel.need_unit_level > unitInfo.Level) {
                // need_unit_level is compared with the unit's level. Example: a requirement of 15
                // refuses a level 14 unit and allows level 15.
                yield return Popup.DeckSkillLevelupNotEnoughLevel();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // ソウルが足りなくてレベルアップが出来ない.
            if (skillLevel.need_gold > lobbyDataManager.Gold) {
                yield return Popup.DeckSkillLevelupNotEnoughSoul();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // リクエスト.
            PacketSkillLevelupResult result = null;
            yield return LobbyServerAPI.SkillLevelUpRequest((dst) => {
                result = dst;
            }, unitNo, skillNo);
            // A null reply ends without a popup; a non-success result shows its popup below, and
            // no local data changes in either case.
            if (result.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // エラー.
            if (result._Result != (int)PacketSkillLevelupResult.Result.SUCCESS) {
                yield return Popup.DeckSkillLevelupPopup((PacketSkillLevelupResult.Result)result._Result);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // スキルレベルアップ演出開始.
            int prevExp = unitInfo.Exp;
            SkillStruct prevSkillInfo = new SkillStruct();
            prevSkillInfo.Level			= skillInfo.Level;
            prevSkillInfo.SkillMasterNo	= skillInfo.SkillMasterNo;
            SkillStruct curSkillinfo = null;
            // Finds the levelled skill in the reply's unit by master number. If it is absent,
            // curSkillinfo stays null and is passed on as null.
            for (int i = 0; i < result._Unit._SkillStruct.Count; i++) {
                if (result._Unit._SkillStruct[i].SkillMasterNo == skillInfo.SkillMasterNo) {
                    curSkillinfo = result._Unit._SkillStruct[i];
                    break;
                }
            }

            // ユニットレベルの更新より前に行う.
            yield return StartCoroutine(lobbyCanvasManager.CreateSkillLevelUp(prevSkillInfo, prevExp, curSkillinfo, result._Unit.Exp));
            // ν - ω - ν //.
            yield return lobbyCanvasManager.SkillLevelUpExec();

            // As in LevelUpUnit, the rank changes only on a flagged level-up, exp and gold always
            // take the reply's values, and the stored skill level is written last.
            if (result._IsLevelUp == 1) {
                lobbyDataManager.Rank = result._PlayerRank;
            }
            lobbyDataManager.UserExp = result._PlayerExp;
            lobbyDataManager.Gold = result._Gold;
            yield return LobbyUpdateContext.UpdateSkillLevel(result);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニット詳細画面 -> ユニットメニュー画面 に戻る.</summary>
        public static void UnitDetailToUnitMenu()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // This reverses UnitMenuToUnitDetail: the detail is removed, and the menu list and
            // scrolling come back.
            lobbyCanvasManager.DeleteUnitDetail();
            lobbyCanvasManager.menuListControl.gameObject.SetActive(true);
            lobbyCanvasManager.SetLobbyScrollEnable(true);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニット詳細画面 -> ユニット画像一覧画面に遷移。</summary>
        public static void UnitDetailToUnitImage(int unitNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // Opens the image list over the detail; UnitImageToUnitDetail removes it.
            lobbyCanvasManager.CreateUnitImage(unitNo);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユウット詳細画面 -> ユニットスキルスロット変更.</summary>
        public static void UnitDetailToChangeShortcut(int unitNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyCanvasManager.CreateChangeSkill();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニット詳細画面 -> ユニットスキルプレビュー</summary>
        public static void UnitDetailToSkillPreview(int unitNo, int skillNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyCanvasManager.CreateSkillPreview();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニットレベルアップ演出 -> ユニット詳細画面 に戻る.</summary>
        public static void UnitLevelUpToUnitDetail()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // Removes only the unit level-up view and changes no menu or scroll state.
            lobbyCanvasManager.DeleteUnitLevelUp();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニットスキルレベルアップ演出 -> ユニット詳細画面 に戻る.</summary>
        public static void SkillLevelUpToUnitDetail()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // Removes only the skill level-up view and changes no menu or scroll state.
            lobbyCanvasManager.DeleteSkillLevelUp();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>ユニット画像一覧画面 -> ユニット詳細画面 に遷移。</summary>
        public static void UnitImageToUnitDetail()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyCanvasManager.DeleteUnitImage();

            lobbyDataManager.IsDeckTask = false;
        }
        #endregion
    }
}

/*
 * Runs the magic side of the deck-edit lobby screen as static handlers. They read and write shared
 * state on lobbyDataManager, call LobbyServerAPI, apply local changes through LobbyUpdateContext,
 * and build or remove views through lobbyCanvasManager. Every public handler except Refresh
 * returns at once while lobbyDataManager.IsDeckTask is set, so one deck task runs at a time. The
 * magic selection lives in SelectMagicNo, and each change is announced through OnSetSelectMagic so
 * listeners stay in step. SelectMagic sends its deck entries without waiting for the reply, and a
 * failed reply starts Refresh to reload the deck and unit lists.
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
        #region Magic.
        /// <summary>魔法を選択。</summary>
        public static IEnumerator SelectMagic(int magicNo)
        {
            // This is a busy guard. While another deck task holds IsDeckTask, the call ends with
            // no effect, so a second tap during a swap is dropped rather than queued.
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;
            // 未選択の場合は選択にする.
            if (lobbyDataManager.SelectMagicNo == 0 || magicNo == 0) {
                // A zero on either side is a plain assignment. With nothing held, magicNo is
                // stored; passing 0 clears the selection. Example: SelectMagicNo 0 and magicNo 14
                // give SelectMagicNo 14, with no server call.
                lobbyDataManager.SelectMagicNo = magicNo;	// 選択魔法を保持.
                lobbyDataManager.OnSetSelectMagic.Invoke(magicNo);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // 同時に選択した場合　キャンセルする.
            if (lobbyDataManager.SelectMagicNo == magicNo) {
                // Choosing the held number again toggles it off, with no server call.
                lobbyDataManager.SelectMagicNo = 0;
                lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // Both numbers are looked up in the active deck's magic list, where -1 means not
            // entered. These indexes decide below between keeping a selection, a single entry and
            // a swap.
            int prevSelectIdx = CheckDeckEntryMagic(lobbyDataManager.SelectMagicNo);
            int curSelectIdx = CheckDeckEntryMagic(magicNo);

            int entryMagicNo = 0;
            int entryDeckIdx = -1;
            // -1 と 1 以上の場合選択済み.
            if ((magicNo < 0 && lobbyDataManager.SelectMagicNo > 0) || (magicNo > 0 && lobbyDataManager.SelectMagicNo < 0)) {
                // Opposite signs mean one side is negative, and that side is read as a deck index:
                // -n becomes index n-1, and the positive side is the magic to place there.
                // Example: SelectMagicNo -3 and magicNo 12 give entryDeckIdx 2 and entryMagicNo
                // 12. magicNo -1 with SelectMagicNo 7 gives entryDeckIdx 0 and entryMagicNo 7.
                entryDeckIdx = (magicNo >= 0) ? (-lobbyDataManager.SelectMagicNo - 1) : (-magicNo - 1);
                entryMagicNo = (magicNo >= 0) ? magicNo : lobbyDataManager.SelectMagicNo;
            }
            else {
                // 両方未入場の場合.
                if (prevSelectIdx < 0 && curSelectIdx < 0) {
                    // Neither magic is in the deck, so there is nothing to swap and the new pick
                    // simply replaces the old selection.
                    lobbyDataManager.SelectMagicNo = magicNo;		// 選択魔法を保持.
                    lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);
                    lobbyDataManager.IsDeckTask = false;
                    yield break;
                }

                // 両方入場済み | ユーザー入場で未選択キャラが未入場.
                if (prevSelectIdx >= 0 && curSelectIdx >= 0 || prevSelectIdx >= 0 && curSelectIdx < 0) {
                    // 選択魔法を編成魔法に登録.
                    entryMagicNo = magicNo;
                    // The held magic is in the deck, so the newly chosen magic is sent for its
                    // slot. When the new one is also in the deck, the pair is exchanged locally
                    // below.
                    entryDeckIdx = prevSelectIdx;
                }
                // 未入場キャラを入場.
                else {
                    // 開いてる魔法を登録.
                    entryMagicNo = lobbyDataManager.SelectMagicNo;
                    // Only the new pick is in the deck, so the held magic is written into that
                    // slot.
                    entryDeckIdx = curSelectIdx;
                }
            }

            // 選択魔法を編成魔法に保持.
            PacketDeckEntryMagicResult result = null;
            // The request is not awaited, so local data and the view change right below without
            // waiting for the reply. A non-success reply starts Refresh, which reloads the deck
            // and unit lists from the server.
            LobbyServerAPI.DeckEntryMagicRequest((dst) => {
                result = dst;
                if (result._Result != (int)PacketDeckEntryMagicResult.Result.SUCCESS) {
                    StartCoroutine(Refresh());
                }
            }, lobbyDataManager.ActiveDeckNumber, entryDeckIdx, entryMagicNo);

            // 両方入場済みの場合.
            if (prevSelectIdx >= 0 && curSelectIdx >= 0) {
                // When both are in the deck, the held magic and magicNo are passed with their own
                // indexes so that both slots change. Every other case writes one magic into one
                // slot.
                LobbyUpdateContext.ExchangeDeckMagic(lobbyDataManager.SelectMagicNo, prevSelectIdx, magicNo, curSelectIdx);
            }
            else {
                // 片方か未選択の場合 魔法を魔法を登録.
                LobbyUpdateContext.EntryDeckMagic(entryMagicNo, entryDeckIdx);
            }

            // 編成データの更新.
            lobbyCanvasManager.deckEditExchangeMagic(magicNo, lobbyDataManager.SelectMagicNo);

            // 選択魔法を解除する.
            lobbyDataManager.SelectMagicNo = 0;
            // deckEditExchangeMagic runs before this reset, so it still receives the held number.
            // Clearing afterward ends the gesture with nothing selected.
            lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);

            lobbyDataManager.IsDeckTask = false;

            yield break;
        }

        /// <summary>魔法並び順変更。</summary>
        public static void ChangeMagicSort()
        {
            // Only claims and releases the busy flag; nothing else happens between the two
            // assignments.
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法解放.</summary>
        public static void OpenMagicSlot(int slotIdx)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // The menu list and lobby scrolling are turned off while the slot-open view is up.
            // OpenMagicSlotToMagicMenu and OpenedMagicSlotToMagicMenu turn both back on.
            lobbyCanvasManager.menuListControl.gameObject.SetActive(false);
            lobbyCanvasManager.SetLobbyScrollEnable(false);
            lobbyCanvasManager.CreateOpenMagicSlot(slotIdx);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法メニュー画面 -> ユニットメニュー画面に遷移。</summary>
        public static IEnumerator MagicMenuToUnitMenu()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // The magic menu is removed and the selection is cleared before the unit menu is
            // built, so no magic stays selected under the new menu. The flag stays set until
            // CreateUnitMenu finishes.
            lobbyCanvasManager.DeleteMagicMenu();

            // 選択魔法情報をクリアする.
            lobbyDataManager.SelectMagicNo = 0;
            lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);

            yield return StartCoroutine(lobbyCanvasManager.CreateUnitMenu());

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法メニュー画面 -> 編成No変更。</summary>
        public static IEnumerator ChangeMagicDeck(int deckNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // A negative deck number, or the deck that is already active, ends the call without
            // touching the selection or the server.
            if (deckNo < 0) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            if (lobbyDataManager.ActiveDeckNumber == deckNo) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // 選択魔法情報をクリアする.
            lobbyDataManager.SelectMagicNo = 0;
            lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);

            // サーバーへ編成NO を更新.
            PacketDeckActiveResult result = null;
            // Unlike ChangeUnitMenuDeckNo, this waits for the server. The selection was cleared
            // just before, so it stays cleared even when the request fails.
            yield return LobbyServerAPI.DeckActiveNumber(
                (dst) => {
                    result = dst;
                },
                deckNo
            );
            // エラー.
            if (result.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // The active deck is switched locally only from a non-null reply; a null reply leaves
            // the old deck active.
            LobbyUpdateContext.SetActiveDeckNumber(result);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法メニュー画面 -> 魔法詳細画面へ遷移.</summary>
        public static IEnumerator MagicMenuToMagicDetail(int magicNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // The magic must exist in the player's data; an unknown number ends the call before
            // any server traffic.
            MagicStruct magicInfo = LobbyDataContext.GetMagicData(magicNo);
            if (magicInfo.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // 新規魔法は閲覧したことによる[NEW]の削除を行う.
            if (magicInfo.IsNew == 1)
            {
                // Only a magic flagged new (IsNew 1) costs a server call, which marks it as seen
                // before the detail opens.
                PacketMagicInspectedResult result = null;
                yield return LobbyServerAPI.MagicInspectedRequest((dst) => { result = dst; }, magicInfo.MagicMasterNo);
                if (result.IsNull()) {
                    lobbyDataManager.IsDeckTask = false;
                    yield break;
                }
                if(result._Result != (int)PacketMagicInspectedResult.Result.SUCCESS) {
                    // On a failed reply the popup is awaited, the selection is cleared and the
                    // detail view is not opened.
                    yield return Popup.DeckInspectedMagicPopup((PacketMagicInspectedResult.Result)result._Result);
                    lobbyDataManager.SelectMagicNo = 0;
                    lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);
                    lobbyDataManager.IsDeckTask = false;
                    yield break;
                }

                // The local NEW mark and the menu's card are both updated from the magic returned
                // in the reply.
                LobbyUpdateContext.UpdateMagicNewMark(result);
                lobbyCanvasManager.deckEditMagicInspected(result._Magic);
            }

            lobbyDataManager.SelectMagicNo = 0;
            lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);

            // The menu list and scrolling are turned off before the detail view is created;
            // MagicDetailToMagicMenu restores both.
            lobbyCanvasManager.menuListControl.gameObject.SetActive(false);
            lobbyCanvasManager.SetLobbyScrollEnable(false);

            lobbyCanvasManager.CreateMagicDetail(magicNo);

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法メニュー画面 -> 練習染の戻り.</summary>
        public static void MagicMenuToPractice()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>選択魔法が編成内に存在するか確認して、存在する場合はそのインデックスを返します。存在しない場合は -1 を返します.</summary>
        private static int CheckDeckEntryMagic(int checkMagic)
        {
            // A linear scan of the active deck's magic list that returns the first matching index.
            // Example: master numbers [5, 9, 2] with checkMagic 9 give 1, and checkMagic 4 gives
            // -1.
            List<DeckMagicSingleStruct> deckMagics = lobbyDataManager.GetDeckData(lobbyDataManager.ActiveDeckNumber).MagicList;
            for (int i = 0; i < deckMagics.Count; i++) {
                if (deckMagics[i].MagicCardMasterNo == checkMagic) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>魔法メニュー画面 -> 魔シャードを開けるか確認.</summary>
        public static IEnumerator OpenSlot(int slotIdx)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // Fewer than 100 gold shows the not-enough popup and stops; exactly 100 passes.
            if (lobbyDataManager.Gold < 100) {
                yield return Popup.MagicOpenSoulNotEnough();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // サーバへ開けたことを通知.
            LobbyServerAPI.OpenMagicIndexRequest(lobbyDataManager.ActiveDeckNumber, slotIdx);
            // The open request is neither awaited nor checked, and gold is not changed here. The
            // opened-slot view is shown at once.
            lobbyCanvasManager.CreateOpenedMagicSlot();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法解放キャンセルボタンを押された.</summary>
        public static void OpenMagicSlotToMagicMenu()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // This reverses OpenMagicSlot: the menu list and scrolling come back as the slot-open
            // view is removed.
            lobbyCanvasManager.menuListControl.gameObject.SetActive(true);
            lobbyCanvasManager.SetLobbyScrollEnable(true);
            lobbyCanvasManager.DeleteOpenMagicSlot();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法解放成功しました.</summary>
        public static void OpenedMagicSlotToMagicMenu()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyCanvasManager.menuListControl.gameObject.SetActive(true);
            lobbyCanvasManager.SetLobbyScrollEnable(true);
            lobbyCanvasManager.DeleteOpenedMagicSlot();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法メニュー画面 -> 魔法レベルアップ確認。</summary>
        public static IEnumerator LevelUpMagic(int magicNo)
        {
            if (lobbyDataManager.IsDeckTask == true) {
                yield break;
            }
            lobbyDataManager.IsDeckTask = true;

            // 魔法情報取得.
            MagicStruct magicinfo = LobbyDataContext.GetMagicData(magicNo);
            // The player's magic entry must exist; without it there is no level or exp to check.
            if (magicinfo.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            Data.MagicCard magicData = masterDataManager.magicCard.Find(magicNo);
            MagicCardLevel magicLevel = masterDataManager.magicCardLevel.Find(magicNo, magicinfo.Level);
            PlayerRank playerRank = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
            // Master rows for the magic, its current level and the player's rank must all exist.
            // The level row is keyed by magicNo and the current level.
            if (magicData.IsNull() || magicLevel.IsNull() || playerRank.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // プレイヤーレベルが足りなくてレベルアップができない.
            if (playerRank.MagicLevelCap <= magicLevel.level) {
                // The cap check uses <=, so a magic already at the cap is refused. Example:
                // MagicLevelCap 10 refuses level 10 and allows level 9.
                yield return Popup.DeckUnitLevelupNotEnoughPlayerLevel();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // EXPが足りなくてレベルアップができない
            if (magicLevel.NeedExp > magicinfo.Exp) {
                // Checks run in the order rank cap, experience, gold, and only the first failing
                // one shows a popup.
                yield return Popup.DeckUnitLevelupNotEnoughExp();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // ソウルが足りなくてレベルアップができない.
            if (magicLevel.NeedGold > lobbyDataManager.Gold) {
                yield return Popup.DeckUnitLevelupNotEnoughSoul();
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }
            // リクエスト.
            PacketMagicLevelupResult result = null;
            // The client checks above only choose a popup. The server still decides, and a null or
            // non-success reply ends the call before any local data changes.
            yield return LobbyServerAPI.MagicLevelUpRequest((dst) => {
                result = dst;
            }, magicNo);
            if (result.IsNull()) {
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // エラー.
            if (result._Result != (int)PacketMagicLevelupResult.Result.SUCCESS) {
                yield return Popup.DeckLevelUpMagicPopup((PacketMagicLevelupResult.Result)result._Result);
                lobbyDataManager.IsDeckTask = false;
                yield break;
            }

            // レベルアップ演出開始 .
            MagicStruct prevMagicInfo = new MagicStruct();
            // Only the master number, level, new flag and exp are copied; any other field of the
            // new struct keeps its default.
            prevMagicInfo.MagicMasterNo = magicinfo.MagicMasterNo;
            prevMagicInfo.Level = magicinfo.Level;
            prevMagicInfo.IsNew = magicinfo.IsNew;
            prevMagicInfo.Exp = magicinfo.Exp;

            // Unlike unit and skill levelups, local data is updated before the animation, so the
            // animation gets the copy prevMagicInfo.
            LobbyUpdateContext.UpdateMagicLevelUp(result);
            yield return StartCoroutine(lobbyCanvasManager.CreateMagicLevelUp(prevMagicInfo, result._Magic));
            // ν - ω - ν //.
            yield return lobbyCanvasManager.MagicLevelUpExec();

            // The player's rank is replaced only when the reply flags a player level-up. Exp and
            // gold always take the reply's values, after both animation steps finish.
            if (result._IsLevelUp == 1) {
                lobbyDataManager.Rank = result._PlayerRank;
            }
            lobbyDataManager.UserExp = result._PlayerExp;
            lobbyDataManager.Gold = result._Gold;

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法詳細画面 -> 魔法メニュー画面 に戻る.</summary>
        public static void MagicDetailToMagicMenu()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            lobbyDataManager.IsDeckTask = true;

            // Turns the menu list and scrolling back on, undoing MagicMenuToMagicDetail, then
            // removes the detail view.
            lobbyCanvasManager.menuListControl.gameObject.SetActive(true);
            lobbyCanvasManager.SetLobbyScrollEnable(true);
            lobbyCanvasManager.DeleteMagicDetail();

            lobbyDataManager.IsDeckTask = false;
        }

        /// <summary>魔法レベルアップ方式 -> 魔法詳細画面に戻る.</summary>
        public static void LevelUpMagicToMagicDetail()
        {
            if (lobbyDataManager.IsDeckTask == true) {
                return;
            }
            lobbyDataManager.IsDeckTask = true;

            // Removes only the level-up view and changes no menu or scroll state.
            lobbyCanvasManager.DeleteMagicLevelUp();

            lobbyDataManager.IsDeckTask = false;
        }
        #endregion

        #region Other.
        /// <summary>再取得の場合、ダイアログを表示してから行う.</summary>
        public static IEnumerator Refresh()
        {
            // The busy flag is set without being checked, so Refresh runs even if the flag is
            // already set, as when it is started from a reply callback. Other tasks stay blocked
            // until the reload ends.
            lobbyDataManager.IsDeckTask = true;

            // Both the unit and the magic selections are cleared and announced before the reload.
            lobbyDataManager.SelectUnitNo = 0;
            lobbyDataManager.OnSetSelectUnit.Invoke(lobbyDataManager.SelectUnitNo);
            lobbyDataManager.SelectMagicNo = 0;
            lobbyDataManager.OnSetSelectMagic.Invoke(lobbyDataManager.SelectMagicNo);

            lobbyCanvasManager.SetLobbyScrollEnable(false);

            // The connection-error popup coroutine is awaited before the fade-out, so the reload
            // starts only after it ends.
            yield return Popup.ErrorConnection();
            // ν - ω - ν //.
            yield return systemManager.screenFade.FadeOut(false, Environment.Fade.DefaultFadeTime);

            PacketDeckListResult deckres = null;
            // Each list is applied only when its reply is non-null and SUCCESS. A failure leaves
            // that list's local data as it was, and the next step still runs.
            yield return LobbyServerAPI.DeckListRequest((dst) => {
                deckres = dst;
            });
            // エラー.
            if (!deckres.IsNull()) {
                if (deckres._Result == (int)PacketDeckListResult.Result.SUCCESS) {
                    yield return LobbyUpdateContext.UpdateDeckList(deckres);
                }
            }

            PacketUnitListResult unitRes = null;
            yield return LobbyServerAPI.UnitListRequest((dst) => {
                unitRes = dst;
            });
            // エラー.
            if (!unitRes.IsNull()) {
                if (unitRes._Result == (int)PacketUnitListResult.Result.SUCCESS) {
                    yield return LobbyUpdateContext.UpdateUnitList(unitRes);
                }
            }

            // The deck-edit view is rebuilt from whatever local data now holds, then the screen
            // fades back in and scrolling returns.
            lobbyCanvasManager.deckEditUpdateData();


            // ν - ω - ν //.
            yield return systemManager.screenFade.FadeIn(false, Environment.Fade.DefaultFadeTime);

            lobbyCanvasManager.SetLobbyScrollEnable(true);

            lobbyDataManager.IsDeckTask = false;

            yield break;
        }
        #endregion
    }
}

/*
 * Creates and destroys the deck sub-panels of the lobby: the unit list, the unit detail, and the
 * magic card list. Each Create method is a coroutine that instantiates a prefab under a
 * lobbyCanvasManager area and keeps the reference. Each Delete method destroys its panel only when
 * the reference is set, and AllDelete calls every Delete method in turn. It is a plain class, so
 * its coroutines must be started by a MonoBehaviour or a coroutine manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solnemex;
using DesignScriptEditor;
using UnityEngine;                                  //| SolnemexUnityコンテキスト
using Solnemex.Extension.Standard;                       //| SolnemexUnityRUコンテキスト
using ZENVITEC.Context;                                //| EXAVAゲームロジック固有コンテキスト
using static ZENVITEC.Environment;                          //| EXAVA環境設定クラス
using ZENVITEC.UI.LobbyMenu;                           //  ロビーメニュー作成呼出し
using UnityEngine.UI;

namespace ZENVITEC.UI.LobbyMenu
{
    public class DeckMenuControl
    {

        /// <summary>
        /// Resolved on every access from the LobbySceneManager singleton, never cached.
        /// </summary>
        public LobbyCanvasManager lobbyCanvasManager
        {
            get { return LobbySceneManager.instance.lobbyCanvasManager; }
        }

        private UnitPanelControl unitMenuControl;
        private UnitDetailPanelControl unitStatusControl;
        private MagicCardPanelControl magicMenuControl;
        private MagicCardDetailPanelControl magicStatusControl;
        /// <summary>
        /// 外部ファイルを作成するために必要
        /// </summary>
        public static UtilAbstract Util
        {
            // Prefab instantiation and destruction go through UtilAbstract.instance.
            get { return UtilAbstract.instance; }
        }
        public static DeckMenuControl Create()
        {
            var Ctrl = new DeckMenuControl();
            Ctrl.SetDeckManager(Ctrl);
            return Ctrl;
        }
        public  void SetDeckManager(DeckMenuControl Ctrl)
        {

        }
        /// <summary>
        /// Being an iterator, the body runs only when the coroutine is started. Instantiation
        /// finishes in the first step.
        /// </summary>
        public IEnumerator CreateUnitMenu()
        {
            unitMenuControl = Util.InstantiateUI<UnitPanelControl>(Resource.UnitMenuControl, lobbyCanvasManager.DeckMenuArea);
            yield break;
        }

        public IEnumerator CreateUnitStatusMenu(int unitNo)
        {
            UnitStruct unit = LobbyDataContext.GetUnitData(unitNo);
            // An unknown unit number creates no panel.
            if (unit.IsNull()){ yield break;}
            unitStatusControl = Util.InstantiateUI<UnitDetailPanelControl>(Resource.UnitStatus, lobbyCanvasManager.DeckStatusArea);
            // Instantiation happens before SetUnitStatus, which adjusts the lobby around the new
            // panel.
            DeckMenuControlContext.SetUnitStatus(unitStatusControl, unit);
            yield break;
        }

        public IEnumerator CreateMagicMenu()
        {
            magicMenuControl = Util.InstantiateUI<MagicCardPanelControl>(Resource.LobbyMagicCardPanel, lobbyCanvasManager.DeckMenuArea);
            yield break;
        }
        public IEnumerator CreateMagicStatus()
        {
            yield break;
        }

        public IEnumerator CreateUnitImage(int UnitNo)
        {

            yield break;
        }

        public void DeleteUnitMenu()
        {
            if (unitMenuControl.IsNull()) { return; }
            Util.DestroyUnityObject(unitMenuControl);
        }
        public void DeleteUnitStatus()
        {
            if (unitStatusControl.IsNull()) { return; }
            Util.DestroyUnityObject(unitStatusControl);
        }
        public void DeleteMagicMenu()
        {
            if (magicMenuControl.IsNull()) { return; }
            Util.DestroyUnityObject(magicMenuControl);
        }
        public void DeleteMagicStatusMenu()
        {
            if (magicStatusControl.IsNull()) { return; }
            Util.DestroyUnityObject(magicStatusControl);
        }
        public void DeleteUnitImage()
        {

        }
        /// <summary>
        /// Calls every Delete method; each one skips a panel that was never created.
        /// </summary>
        public void AllDelete()
        {
            DeleteUnitMenu();
            DeleteUnitStatus();
            DeleteUnitImage();
            DeleteMagicMenu();
            DeleteMagicStatusMenu();
        }
        public void UpdateDeckInfo()
        {

        }
        public void SelectRelease()
        {

        }

        protected abstract class DeckMenuControlContext : LobbyContextAbstract
        {
            public static void SetUnitStatus(UnitDetailPanelControl unitStatusControl, UnitStruct unit)
            {
                // Hides the lobby menu list while the unit detail panel is shown.
                lobbyCanvasManager.menuListControl.gameObject.SetActive(false);
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using ZENVITEC.Context;
using ZENVITEC.UI.LobbyMenu;
using Data;

namespace ZENVITEC.UI.LobbyMenu
{
	public class  MagicCardPanelControl: UIVariablePanel
	{
        #region 内部クラス

        public class DeckMenuMagicElement
        {
            /// <summary>
            ///デッキで使用中か
            /// </summary>
            public bool isDeck { get; set; }

            public DeckMagicCardInfoControl magicInfo; // MagicControl
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// The lobby canvas manager is resolved through the scene singleton on every access.
        /// </summary>
        public LobbyCanvasManager lobbyCanvasManager { get { return SolnemexSingletonBehaviour<LobbySceneManager>.instance.lobbyCanvasManager; } }

        /// <summary>
        ///  横画面用メニュー情報
        /// </summary>
        public MagicCardMenu LandScapeMenu { get { return menuLandScape.IsNull() ? menuLandScape = Util.FindReference<MagicCardMenu>(landscapePrefabObject) : menuLandScape; } }
        private MagicCardMenu menuLandScape;

        /// <summary>
        ///  縦画面用メニュー情報
        /// </summary>
        public MagicCardMenu PortraitMenu { get { return menuPortrait.IsNull() ? menuPortrait = Util.FindReference<MagicCardMenu>(portraitPrefabObject) : menuPortrait; } }
        private MagicCardMenu menuPortrait;

        /// <summary>
        /// 現在の画面用のメニュー
        /// </summary>
        public MagicCardMenu curPanel { get { return DeviceRotateProvider.isActivePortrait ? menuPortrait : menuLandScape; } }

        /// <summary>
        /// マジック収集メニュー（横）
        /// <summary>
        private CollectionMagicMenu collectionMagicMenuLandScape;

        /// <summary>
        /// マジック収集メニュー（縦）
        /// <summary>
        private CollectionMagicMenu collectionMagicMenuPortrait;

        /// <summary>
        /// ユニット収集メニュー
        /// </summary>
        private CollectionMagicMenu curCollectionControl { get { return DeviceRotateProvider.isActivePortrait ? collectionMagicMenuPortrait : collectionMagicMenuLandScape; } }

        /// <summary>
        /// 未開放ユニットメニュー（横）
        /// <summary>
        private UnLockMagicCardMenu unLockMagicMenuLandScape;

        /// <summary>
        /// 未開放ユニットメニュー（縦）
        /// <summary>
        private UnLockMagicCardMenu unLockMagicMenuPortrait;

        /// <summary>
        /// This is keyed by the unit icon name and shared by both layouts' deck icon loads.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Sprite> _unitIconSpriteDic = new Dictionary<string, Sprite>();
        public Dictionary<string, Sprite> UnitIconSpriteDic { get { return _unitIconSpriteDic; } }

        /// <summary>
        ///  ユーザー情報メニュー（横）
        /// </summary>
        private UserInfoMenuControl userInfoLandscape;

        /// <summary>
        ///  ユーザー情報メニュー（縦）
        /// </summary>
        private UserInfoMenuControl userInfoPortrait;

        /// <summary>
        /// デッキ
        /// </summary>
        private L10NString deckTitleLocalize;

        /// <summary>
        /// 収集
        /// </summary>
        private L10NString magicCollectionTitleLocalize;

        /// <summary>
        /// 未収集
        /// </summary>
        private L10NString lockMagicTitleLocalize;

        /// <summary>
        /// 解放済み
        /// </summary>
        private L10NString slotOpenLocalize;

        /// <summary>
        /// マジックリスト
        /// </summary>
        private List<DeckMenuMagicElement> magiccardList = new List<DeckMenuMagicElement>();

        #endregion

        public void SetEnable(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        public virtual System.Collections.IEnumerator Initialize()
        {
            // Events and deck buttons are set up for both layouts, so either one works after
            // rotation.
            InternalContext.Initialize(this, LandScapeMenu);
            InternalContext.Initialize(this, PortraitMenu);

            // テキスト設置
            SetTitleText();

            // Locked placeholders are sized by the count of cards not yet obtained.
            unLockMagicMenuLandScape = UnLockMagicCardMenu.Create(LandScapeMenu.magicCollectionMenu.unLockAreaRect);
            unLockMagicMenuPortrait = UnLockMagicCardMenu.Create(PortraitMenu.magicCollectionMenu.unLockAreaRect);

            InternalContext.SetUnLockData(unLockMagicMenuLandScape);
            InternalContext.SetUnLockData(unLockMagicMenuPortrait);

            // Scroll無効化
            InternalContext.SetScrollLockExec(LandScapeMenu);
            InternalContext.SetScrollLockExec(PortraitMenu);

            userInfoLandscape = UserInfoMenuControl.CreateControl(LandScapeMenu.userInfoMenu);
            userInfoPortrait = UserInfoMenuControl.CreateControl(PortraitMenu.userInfoMenu);

            userInfoLandscape.SetUserData();
            userInfoPortrait.SetUserData();

            InternalContext.SetTotalMagicNumberText(LandScapeMenu.magicCollectionMenu);
            InternalContext.SetTotalMagicNumberText(PortraitMenu.magicCollectionMenu);

            InternalContext.SetDeckButtonState(LandScapeMenu.magicCardBattleDeckButton);
            InternalContext.SetDeckButtonState(PortraitMenu.magicCardBattleDeckButton);

            // マジックの一覧を作成する
            InternalContext.CreateMagicList(magiccardList, curPanel.createMagiccardStandbyPos.transform);

            // 現在のデッキの配置処理
            var activeDeck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
            // Only the current orientation's slots receive card objects. The other layout gets
            // them in OnChangeOrientation.
            InternalContext.PlacementDeckMagic(activeDeck, curPanel.magicCardBattleDeckButton.magicCardDeckListMenu, magiccardList);

            // デッキのスロットの状態を変更する処理
            InternalContext.SetDeckSlotState(activeDeck, LandScapeMenu.magicCardBattleDeckButton.magicCardDeckListMenu);
            InternalContext.SetDeckSlotState(activeDeck, PortraitMenu.magicCardBattleDeckButton.magicCardDeckListMenu);

            // マジック収集用ポジションの再配置
            collectionMagicMenuLandScape = new CollectionMagicMenu();
            collectionMagicMenuPortrait = new CollectionMagicMenu();
            // Position counts are sized from the excluded-card count, which matches the number of
            // cards that must sit in the collection.
            collectionMagicMenuLandScape.Initialize(LandScapeMenu.magicCollectionMenu.collectionAreaRect, DeviceRotateType.Landscape, LobbyDataContext.GetExcludMagicDatas().Count);
            collectionMagicMenuPortrait.Initialize(PortraitMenu.magicCollectionMenu.collectionAreaRect, DeviceRotateType.Portrait, LobbyDataContext.GetExcludMagicDatas().Count);

            // 交換用に収集もMagic配置
            InternalContext.PlacementCollectionMagic(curPanel.createMagiccardStandbyPos.transform, curCollectionControl, magiccardList);

            // 収集部分Magicのアイコンロード
            CheckIconLoad();

            InternalContext.SetDeckUnitIcon(UnitIconSpriteDic, LandScapeMenu);
            InternalContext.SetDeckUnitIcon(UnitIconSpriteDic, PortraitMenu);

            yield break;

        }

        protected virtual void AddButtonEvent()
        {
        }

        /// <summary>
        /// Magicの詳細表示時の処理
        /// </summary>
        /// <param name="magicNo">選択するマジック番号</param>
        public void SelectMagic(int magicNo)
        {

            // 選択されているマジックの表示を変更
            InternalContext.SelectMagic(magiccardList, magicNo);

            // 対応するデッキの枠を変更する
            InternalContext.SelectSlot(LandScapeMenu.magicCardBattleDeckButton.magicCardDeckListMenu, magicNo);
            InternalContext.SelectSlot(PortraitMenu.magicCardBattleDeckButton.magicCardDeckListMenu, magicNo);
        }

        /// <summary>
        /// マジックのデータが更新された時の処理
        /// </summary>
        /// マジックが増えた時
        public void UpdateMagicData()
        {
            // ユーザー情報（経験値とか）
            userInfoLandscape.SetUserData();
            userInfoPortrait.SetUserData();

            // デッキ（選択デッキ）情報
            InternalContext.SetDeckButtonState(LandScapeMenu.magicCardBattleDeckButton);
            InternalContext.SetDeckButtonState(PortraitMenu.magicCardBattleDeckButton);

            // 所持している数字を表示
            InternalContext.SetTotalMagicNumberText(LandScapeMenu.magicCollectionMenu);
            InternalContext.SetTotalMagicNumberText(PortraitMenu.magicCollectionMenu);

            // 新しく増えたオブジェクトが入っているか？
            InternalContext.CheckNewMagicObjExist(magiccardList, LandScapeMenu.createMagiccardStandbyPos.transform);
            InternalContext.UpdateMagicListData(magiccardList);

            // Magicがデータを更新する
            InternalContext.UpdateMagicListData(magiccardList);

            // 現在のデッキの配置処理
            var activeDeck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
            InternalContext.PlacementDeckMagic(activeDeck, curPanel.magicCardBattleDeckButton.magicCardDeckListMenu, magiccardList);

            // デッキのスロットの状態を変更する処理
            InternalContext.SetDeckSlotState(activeDeck, LandScapeMenu.magicCardBattleDeckButton.magicCardDeckListMenu);
            InternalContext.SetDeckSlotState(activeDeck, PortraitMenu.magicCardBattleDeckButton.magicCardDeckListMenu);

            // 交換用に収集もMagic配置
            InternalContext.PlacementCollectionMagic(curPanel.createMagiccardStandbyPos.transform, curCollectionControl, magiccardList);
            InternalContext.SetDeckUnitIcon(UnitIconSpriteDic, LandScapeMenu);
            InternalContext.SetDeckUnitIcon(UnitIconSpriteDic, PortraitMenu);
        }

        /// <summary>
        /// マジックスクロールの有効化／無効化
        /// </summary>
        /// <param name="enable"></param>
        public void SetScrollEnable(bool enable)
        {
            InternalContext.SetScrollEnable(LandScapeMenu, enable);
            InternalContext.SetScrollEnable(PortraitMenu, enable);
        }

        /// <summary>
        /// Each title updates both layouts whenever the localized string changes.
        /// </summary>
        private void SetTitleText()
        {
            deckTitleLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_MAGIC_003");
            deckTitleLocalize.onStringChanged += () =>
            {
                LandScapeMenu.magicCardBattleDeckButton.deckText.text = deckTitleLocalize;
                PortraitMenu.magicCardBattleDeckButton.deckText.text = deckTitleLocalize;
            };


            magicCollectionTitleLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_MAGIC_001");
            magicCollectionTitleLocalize.onStringChanged += () =>
            {
                LandScapeMenu.magicCollectionMenu.unitCollectionText.text = magicCollectionTitleLocalize;
                PortraitMenu.magicCollectionMenu.unitCollectionText.text = magicCollectionTitleLocalize;
            };


            lockMagicTitleLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_MAGIC_002");
            lockMagicTitleLocalize.onStringChanged += () =>
            {
                LandScapeMenu.magicCollectionMenu.lockText.text = lockMagicTitleLocalize;
                PortraitMenu.magicCollectionMenu.lockText.text = lockMagicTitleLocalize;
            };


            slotOpenLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_MAGIC_005");
            slotOpenLocalize.onStringChanged += () =>
            {
                for(int i = 0; i < LandScapeMenu.magicCardBattleDeckButton.magicCardDeckListMenu.Length; i++)
                {
                    LandScapeMenu.magicCardBattleDeckButton.magicCardDeckListMenu[i].slotOpentext.text = slotOpenLocalize;
                    PortraitMenu.magicCardBattleDeckButton.magicCardDeckListMenu[i].slotOpentext.text = slotOpenLocalize;
                }
            };


        }

        /// <summary>
        /// ユーザーランクの更新
        /// </summary>
        public void UpdateUserRank(int rank)
        {
            // ユーザランクの変更
            userInfoLandscape.SetUserRank(rank);
            userInfoPortrait.SetUserRank(rank);
        }

        /// <summary>
        /// ユーザー経験値の更新
        /// </summary>
        public void UpdateUserExp(int exp)
        {
            // ユーザの経験値の変更
            userInfoLandscape.SetUserExp(exp);
            userInfoPortrait.SetUserExp(exp);
        }

        /// <summary>
        ///  ソウルの更新
        /// </summary>
        /// <param name="soul"></param>
        public void UpdateSoul(int soul)
        {
            // ソウルの変更
            userInfoLandscape.SetSoul(soul);
            userInfoPortrait.SetSoul(soul);
        }

        /// <summary>
        /// マジックポジションの交換
        /// </summary>
        public void ExchangeMagic(int magicNo, int dstMagicNo)
        {
            // Two non-negative numbers are both card numbers, so their positions are swapped
            // directly.
            if ((magicNo < 0) || (dstMagicNo < 0))
            {
                // 空のスロットが絡んでいる場合
                if (magicNo < 0)
                {
                    // A negative number names an empty deck slot rather than a card, encoded as
                    // -(slotIndex + 1). So -1 is slot 0 and -3 is slot 2, and the other argument
                    // is the card moved into that slot.
                    InternalContext.SetEmptySlotMagic(magiccardList, curPanel.magicCardBattleDeckButton.magicCardDeckListMenu[(-(magicNo + 1))], dstMagicNo);
                }
                else
                {
                    // The same encoding applies when the empty slot is the destination: dstMagicNo
                    // -2 selects slot 1, and magicNo is the card placed there.
                    InternalContext.SetEmptySlotMagic(magiccardList, curPanel.magicCardBattleDeckButton.magicCardDeckListMenu[(-(dstMagicNo + 1))], magicNo);
                }
            }
            else
            {
                InternalContext.ExchangeMagic(magiccardList, magicNo, dstMagicNo);
            }

            // 配置しなおす
            InternalContext.PlacementCollectionMagic(curPanel.createMagiccardStandbyPos.transform, curCollectionControl, magiccardList);
        }

        /// <summary>
        ///  アクティブデッキを変更する
        /// </summary>
        public void ChangeActiveDeck(int deckNo)
        {
            // デッキ（選択デッキ）情報
            InternalContext.SetDeckButtonState(LandScapeMenu.magicCardBattleDeckButton);
            InternalContext.SetDeckButtonState(PortraitMenu.magicCardBattleDeckButton);

            var activeDeck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());

            // 現在のデッキを再作成する
            InternalContext.PlacementDeckMagic(activeDeck, curPanel.magicCardBattleDeckButton.magicCardDeckListMenu, magiccardList);

            // デッキのスロットの状態を変更する処理
            InternalContext.SetDeckSlotState(activeDeck, LandScapeMenu.magicCardBattleDeckButton.magicCardDeckListMenu);
            InternalContext.SetDeckSlotState(activeDeck, PortraitMenu.magicCardBattleDeckButton.magicCardDeckListMenu);

            // 交換用に収集もMagic配置
            InternalContext.PlacementCollectionMagic(curPanel.createMagiccardStandbyPos.transform, curCollectionControl, magiccardList);

            InternalContext.SetDeckUnitIcon(UnitIconSpriteDic, LandScapeMenu);
            InternalContext.SetDeckUnitIcon(UnitIconSpriteDic, PortraitMenu);
        }

        /// <summary>
        ///  マジックの表示を強化する
        /// </summary>
        public void MagicLevelUp(MagicStruct magic)
        {
            // マジック系
            InternalContext.MagicLevelUp(magiccardList, magic);
        }

        /// <summary>
        ///  マジックの調査済みにする
        /// </summary>
        public void MagicInspected(MagicStruct magic)
        {
            // マジック系
            InternalContext.MagicInspected(magiccardList, magic);
        }

        /// <summary>
        /// アイコンをロードするかどうか確認する
        /// </summary>
        public void CheckIconLoad()
        {
            // Icon loads are deferred while the deck panel is not the active lobby panel.
            // ChangeActivePanel triggers the check when it becomes active.
            if (!lobbyCanvasManager.CheckActivePanel(ScrollPanelController.ActivePanelID.Deck))
            {
                return;   // 対象の画面でないなら終了
            }
            InternalContext.CheckIconLoad(magiccardList, curPanel.magicCollectionMenu);
        }

        /// <summary>
        /// アクティブパネル変更
        /// </summary>
        public void ChangeActivePanel(int activePanelID)
        {

			switch (activePanelID)
			{
				// On switching to the deck panel, the check runs directly, without the
				// active-panel test in CheckIconLoad.
				case (int)ScrollPanelController.ActivePanelID.Deck:
					InternalContext.CheckIconLoad(magiccardList, curPanel.magicCollectionMenu);
					break;
			}
		}

        protected override void OnChangeOrientation(DeviceRotateType rotateType)
        {
            base.OnChangeOrientation(rotateType);
            // Rotation can arrive before Initialize has built the collection menus, so nothing is
            // placed until they exist.
            if (magiccardList.IsNull() || curCollectionControl.IsNull())
            {
                return;
            }

            // 現在のデッキの配置処理
            var activeDeck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
            // Deck cards are moved into the new orientation's slots before the collection is laid
            // out, so that deck flags are current.
            InternalContext.PlacementDeckMagic(activeDeck, curPanel.magicCardBattleDeckButton.magicCardDeckListMenu, magiccardList);

            // 交換用に収集もMagic配置
            InternalContext.PlacementCollectionMagic(curPanel.createMagiccardStandbyPos.transform, curCollectionControl, magiccardList);
        }

        #region InternalContext

        protected abstract class InternalContext : LobbyContextAbstract
        {
            /// <summary>
            /// 収集部分のデータセット
            /// </summary>
            public static Coroutine SetCollectionData(CollectionMagicMenu collectionMenu, Dictionary<string, Sprite> iconDic)
            {
                // ユーザが所持しているマジックを表示する
                return collectionMenu.UpdateCollectionData(LobbyDataContext.GetCollectionMagicDatas(), iconDic);
            }

            /// <summary>
            /// 未開放ユニットデータのセット
            /// </summary>
            public static void SetUnLockData(UnLockMagicCardMenu unLockMenu)
            {
                // マジックマスターデータにあるマジックでユーザが未所持のマジックの数を取得して、非アクティブキャラを並べる
                unLockMenu.UpdateUnLockMagicData(LobbyDataContext.GetUnacquiredMagicDatas().Count);
            }

            /// <summary>
            // デッキの初期化処理
            /// </summary>
            public static Coroutine SetDeckData(MagicCardMenu menu, Dictionary<string, Sprite> iconDic)
            {
                return menu.magicCardBattleDeckButton.UpdateDeckData(iconDic);
            }


            /// <summary>
            ///  初期化処理
            /// </summary>
            public static void Initialize(MagicCardPanelControl control, MagicCardMenu menu)
            {
                // Events are registered here and never removed, so this must run only once per
                // menu.
                AddEvent(control, menu);
                AddButtonEvent(menu);
                menu.magicCardBattleDeckButton.Initialize();
            }

            /// <summary>
            ///  イベントの登録
            /// </summary>
            public static void AddEvent(MagicCardPanelControl control, MagicCardMenu menu)
            {
                // Drags on the collection area are also forwarded to the lobby's main scroll rect,
                // which is what lets horizontal swipes change panels.
                menu.magicCollectionMenu.scrollRectRedirector.ScrollRectList.Add(lobbyCanvasManager.scrollRect);

                // 上下スクロール開始時の挙動
                menu.magicCollectionMenu.scrollRect.onValueChanged.AddListener((vec) => { lobbyDataManager.onClickMagicMenu_SelectMagic.Invoke(0); });

                // 収集画面のスクロール時に、表示する必要のあるアイコンをチェックするように呼び出す
                menu.magicCollectionMenu.scrollRect.onValueChanged.AddListener((vec) => { control.CheckIconLoad(); });


            }

            /// <summary>
            ///  ボタンが押されたときの処理
            /// </summary>
            public static void AddButtonEvent(MagicCardMenu menu)
            {
                menu.magicCollectionMenu.cancelButton.onClick.AddListener(
                    () =>
                    {
                        // Cancel clears the selection through the same event that selecting uses,
                        // passing 0.
                        lobbyDataManager.onClickMagicMenu_SelectMagic.Invoke(0);
                    });
            }


            /// <summary>
            /// 指定されたMagicを選択状態にする
            /// </summary>
            /// <param name="magicList">Magicの一覧</param>
            /// <param name="magicNo">選択状態にするMagicのマスターナンバー</param>
            public static void SelectMagic(List<MagicCardPanelControl.DeckMenuMagicElement> magicList, int magicNo)
            {
                // 以前選択しているMagicの選択状態を解除する
                for (int i = 0; i < magicList.Count; i++)
                {
                    // Each card shows the selection only when its number matches, which also
                    // clears any earlier selection in the same pass.
                    magicList[i].magicInfo.SetSelectVisible(magicList[i].magicInfo.magicNo == magicNo);
                }
            }

            /// <summary>
            /// 指定されたMagicを選択状態にする
            /// </summary>
            /// <param name="slot">スロット一覧</param>
            /// <param name="magicNo">選択状態にするMagicのマスターナンバー</param>
            public static void SelectSlot(MagicCardDeckListMenu[] slot, int magicNo)
            {
                // 以前選択しているMagicの選択状態を解除する
                for (int i = 0; i < slot.Length; i++)
                {
                    // Each slot decides for itself whether it holds the selected number.
                    slot[i].SelectSlot(magicNo);
                }
            }

            /// <summary>
            /// Magic一覧のスクロールの有効無効化
            /// </summary>
            public static void SetScrollEnable(MagicCardMenu menu, bool enable)
            {
                menu.magicCollectionMenu.scrollRect.enabled = enable;
            }

            /// <summary>
            /// スクロール停止時の挙動の設定
            /// </summary>
            public static void SetScrollLockExec(MagicCardMenu menu)
            {
                // This runs once per layout, so each menu gets its own drag and end-drag handlers.
                UnityAction<BaseEventData> lockExec = eventData =>
                {
                    // 縦スクロールしたときの挙動
                    PointerEventData pointerEventData = eventData as PointerEventData;
                    Vector2 diff = pointerEventData.position - pointerEventData.pressPosition;

                    // Squared components are compared, so no square root or Abs is needed. The
                    // main lobby scroll is locked only when the drag is more vertical than
                    // horizontal. For example, a diff of (3, 5) gives 25 > 9, which locks; (5, 3)
                    // does not.
                    if (diff.y * diff.y > diff.x * diff.x)
                    {
                        lobbyCanvasManager.MainScrollLock();
                    }
                };
                menu.magicCollectionMenu.scrollRectRedirector.eventTrigger.RegisterDelegate(EventTriggerType.Drag, lockExec);

                // 指を離した時にロック解除する
                UnityAction<BaseEventData> unLockExec = eventData =>
                {
                    // Every drag end releases the lock, whether or not the drag had set one, so
                    // the main scroll never stays locked after the finger lifts.
                    lobbyCanvasManager.UnLockScroll();
                };

                menu.magicCollectionMenu.scrollRectRedirector.eventTrigger.RegisterDelegate(EventTriggerType.EndDrag, unLockExec);
            }

            /// <summary>
            /// デッキ部分の状態を設定する
            /// </summary>
            public static void SetDeckButtonState(MagicCardBattleDeckMenu menu)
            {
                menu.SetActiveDeck(lobbyDataManager.ActiveDeckNumber);
            }

            /// <summary>
            /// 所持している数字を表示
            /// </summary>
            /// <param name="menu"></param>
            public static void SetTotalMagicNumberText(UnitCollectionMenu menu)
            {
                // The text is shown as "owned/ total", for example "12/ 40" with 12 owned cards
                // out of 40 master pack entries.
                menu.totalUnitNumber.text = LobbyDataContext.GetMagicDatas().Count.ToString() + "/ " + ContextAbstract.masterDataManager.magicCard.packValue.Length.ToString();
            }


            /// <summary>
            /// マジックの一覧を作成する
            /// </summary>
            /// <param name="registList">一覧データリスト</param>
            /// <param name="parent">マジックの親のTransform</param>
            public static void CreateMagicList(List<MagicCardPanelControl.DeckMenuMagicElement> registList, Transform parent)
            {
                // データの初期化が必要
                List<MagicStruct> magicList = lobbyDataManager.MagicList;
                for (int i = 0; i < magicList.Count; i++)
                {
                    // Owned cards with no master card entry get no object, which keeps the list to
                    // cards that can be shown.
                    if (ContextAbstract.masterDataManager.magicCard.Find(magicList[i].MagicMasterNo).IsNull())
                    {
                        continue;   // マジックカード[MagicMasterNo]が見つかりませんでした。
                    }
                    MagicCardPanelControl.DeckMenuMagicElement addData = new MagicCardPanelControl.DeckMenuMagicElement();

                    addData.isDeck = false;
                    addData.magicInfo = DeckMagicCardInfoControl.CreateControl(parent);
                    addData.magicInfo.FirstSetMagicData(magicList[i]);

                    registList.Add(addData);
                }

            }


            /// <summary>
            /// 現在のデッキのデータを一覧から取り出して、デッキを表示する
            /// </summary>
            public static void PlacementDeckMagic(DeckStruct activeDeck, MagicCardDeckListMenu[] menu, List<MagicCardPanelControl.DeckMenuMagicElement> magicList)
            {
                // Every deck flag is cleared first, so cards from the previous deck fall back into
                // the collection when placement is rebuilt.
                for (int i = 0; i < magicList.Count; i++)
                {
                    magicList[i].isDeck = false;
                }

                // 現在のデッキの配置処理
                for (int i = 0; i < menu.Length && i < activeDeck.MagicList.Count; i++)
                {
                    // デッキの位置に移動
                    for (int j = 0; j < magicList.Count; j++)
                    {
                        // Already placed elements are skipped, so each element fills at most one
                        // slot even if a card number repeats among deck entries.
                        if ((magicList[j].isDeck == true) || (activeDeck.MagicList[i].MagicCardMasterNo != magicList[j].magicInfo.magicNo))
                        {
                            continue;
                        }

                        // Card objects are a single set shared by both layouts and are reparented
                        // into the current orientation's slot, which is why rotation re-runs
                        // placement.
                        magicList[j].magicInfo.transform.SetParent(menu[i].setMagicCard.magiccardSetPos.transform);
                        magicList[j].magicInfo.transform.localPosition = Vector3.zero;
                        magicList[j].magicInfo.transform.localScale = Vector3.one;
                        magicList[j].isDeck = true;
                        break;
                    }
                }
            }


            /// <summary>
            /// 収集メニュー用に収集もMagicを再配置する
            /// </summary>
            public static void PlacementCollectionMagic(Transform savePos, CollectionMagicMenu collectionMenu, List<MagicCardPanelControl.DeckMenuMagicElement> magicList)
            {
                // When the number of collection positions must change, non-deck cards are first
                // parked under savePos, so none stays attached to a position being adjusted.
                if (collectionMenu.CheckPosNum(LobbyDataContext.GetExcludMagicDatas().Count))
                {
                    // 収集のポジション再設定用に一時的に保管する
                    SaveCollectionMagic(savePos, magicList);

                    collectionMenu.AdjustmentPosNum(LobbyDataContext.GetExcludMagicDatas().Count);
                }

                // 収集用データの配置
                int collectionNum = 0;
                for (int i = 0; i < magicList.Count; i++)
                {
                    if (magicList[i].isDeck == true)
                    {
                        continue;
                    }

                    Transform parent = collectionMenu.GetCollectionPos(collectionNum).transform;
                    // When positions run out, the remaining non-deck cards stay under their
                    // current parent.
                    if (parent.IsNull() == true)
                    {
                        continue;   //    次のユニットがいないなら終了
                    }

                    magicList[i].magicInfo.transform.SetParent(parent);
                    collectionNum++;
                    magicList[i].magicInfo.transform.localPosition = Vector3.zero;
                    magicList[i].magicInfo.transform.localScale = Vector3.one;
                }

            }


            private static void SaveCollectionMagic(Transform savePos, List<MagicCardPanelControl.DeckMenuMagicElement> magicList)
            {
                // 収集のポジション再設定用に一時的に保管する
                foreach (var element in magicList)
                {
                    if (element.isDeck == true)
                    {
                        continue;
                    }

                    element.magicInfo.transform.SetParent(savePos);
                    element.magicInfo.transform.localPosition = Vector3.zero;
                    element.magicInfo.transform.localScale = Vector3.one;
                }
            }


            /// <summary>
            /// デッキスロットの状態を変更する
            /// </summary>
            /// <param name="activeDeck"></param>
            /// <param name="menu"></param>
            public static void SetDeckSlotState(DeckStruct activeDeck, MagicCardDeckListMenu[] menu)
            {
                // This is bounded by both the deck entries and the slot count. An OpenedFlg of 1
                // marks an unlocked slot.
                for (int i = 0; i < activeDeck.MagicList.Count && i < menu.Length; i++)
                {
                    if (activeDeck.MagicList[i].OpenedFlg == 1)
                    {
                        MagicStruct magic = LobbyDataContext.GetMagicData(activeDeck.MagicList[i].MagicCardMasterNo);

                        // An opened slot whose card number has no owned card data is shown open
                        // but empty.
                        if (magic.IsNull())
                        {
                            menu[i].SetSlotState(true, null, i);
                        }
                        else
                        {
                            menu[i].SetSlotState(true, magic, i);
                        }
                    }
                    else
                    {
                        menu[i].SetSlotState(false, null, i);
                    }
                }
            }

            /// <summary>
            /// マジックポジションの交換
            /// </summary>
            /// <param name="magicList">マジックリスト</param>
            /// <param name="magicNo">Touchされたマジック番号</param>
            /// <param name="dstMagicNo">交換先のマジック番号</param>
            public static void ExchangeMagic(List<MagicCardPanelControl.DeckMenuMagicElement> magicList, int magicNo, int dstMagicNo)
            {
                DeckMenuMagicElement srcMagic = null;           // 選択したマジック
                DeckMenuMagicElement dstMagic = null;          // 交換先のマジック

                // 検索して intを取得
                for (int i = 0; i < magicList.Count; i++)
                {
                    // // もし指定したMagicNoが一致した場合
                    if (magicList[i].magicInfo.magicNo == magicNo)
                    {
                        srcMagic = magicList[i];

                        // 最後の情報なら移動する
                        if (dstMagic.IsNull() == false)
                        {
                            // 入れ替えを行う
                            break;
                        }
                    }
                    else if (magicList[i].magicInfo.magicNo == dstMagicNo)
                    {
                        dstMagic = magicList[i];

                        // 両方埋まっているなら、入れ替えを行う
                        if (srcMagic.IsNull() == false)
                        {
                            break;
                        }
                    }
                }

                // 両方が揃っていない場合は終了
                if ((srcMagic.IsNull() == true) || (dstMagic.IsNull() == true))
                {
                    // If either card is missing from the list, nothing is moved and no flag
                    // changes.
                    return;
                }

                // アイテムを入れ替える
                Transform dstParent = dstMagic.magicInfo.transform.parent;

                dstMagic.magicInfo.transform.SetParent(srcMagic.magicInfo.transform.parent);
                dstMagic.magicInfo.transform.localPosition = Vector3.zero;
                dstMagic.magicInfo.transform.localScale = Vector3.one;

                srcMagic.magicInfo.transform.SetParent(dstParent);
                srcMagic.magicInfo.transform.localPosition = Vector3.zero;
                srcMagic.magicInfo.transform.localScale = Vector3.one;

                // 共にデッキにいるなら、フラグは変更しない
                if ((dstMagic.isDeck == true) && (srcMagic.isDeck == true))
                {
                    return;
                }

                // デッキフラグを変化させる
                if (dstMagic.isDeck == true)
                {
                    dstMagic.isDeck = false;
                    srcMagic.isDeck = true;
                }
                else if (srcMagic.isDeck == true)
                {
                    dstMagic.isDeck = true;
                    srcMagic.isDeck = false;
                }

            }

            /// <summary>
            /// 空のスロットを該当のMagicと入れ替える
            /// </summary>
            /// <param name="magicList">マジックリスト</param>
            /// <param name="slot">空のスロット</param>
            /// <param name="magicNo">Touchされたマジック番号</param>
            public static void SetEmptySlotMagic(List<MagicCardPanelControl.DeckMenuMagicElement> magicList, MagicCardDeckListMenu slot, int magicNo)
            {
                // スロットの表示
                slot.UpdateSlotState(true, LobbyDataContext.GetMagicData(magicNo));

                // アイテムを入れ替える
                DeckMenuMagicElement selectMagicElement = null;

                // The first element whose number matches is taken as the card to move into the
                // empty slot.
                for (int i = 0; i < magicList.Count; i++)
                {
                    // もし指定したMagicNoが一致した場合
                    if (magicList[i].magicInfo.magicNo != magicNo)
                    {
                        continue;
                    }
                    selectMagicElement = magicList[i];
                    break;
                }

                // デッキの位置に移動
                selectMagicElement.magicInfo.transform.SetParent(slot.setMagicCard.magiccardSetPos.transform);
                selectMagicElement.magicInfo.transform.localPosition = Vector3.zero;
                selectMagicElement.magicInfo.transform.localScale = Vector3.one;
                // The card is flagged as being in the deck, so the following collection layout
                // skips it and closes the gap it left.
                selectMagicElement.isDeck = true;

            }


            /// <summary>
            /// 新規に追加されたマジックを確認して、マジックのオブジェクトを作成する
            /// </summary>
            /// <param name="registList">登録データリスト</param>
            /// <param name="parent">カードの親</param>
            public static void CheckNewMagicObjExist(List<MagicCardPanelControl.DeckMenuMagicElement> registList, Transform parent)
            {
                List<MagicStruct> magicList = lobbyDataManager.MagicList;
                for (int i = 0; i < magicList.Count; i++)
                {
                    // この一覧にマジックIDがあるか確認する
                    bool isRegist = false;
                    // Existing elements are matched by card number, so a new object is created
                    // only for numbers not yet in the list.
                    for (int j = 0; j < registList.Count; j++)
                    {
                        if (registList[j].magicInfo.magicNo == magicList[i].MagicMasterNo)
                        {
                            isRegist = true;
                            break;
                        }
                    }

                    // ないなら作成する
                    if (isRegist == false)
                    {
                        AddMagicListData(registList, parent, magicList[i]);
                    }
                }
            }

            public static void AddMagicListData(List<MagicCardPanelControl.DeckMenuMagicElement> registList, Transform parent, MagicStruct magic)
            {
                MagicCardPanelControl.DeckMenuMagicElement addData = new MagicCardPanelControl.DeckMenuMagicElement();

                addData.isDeck = false;
                addData.magicInfo = DeckMagicCardInfoControl.CreateControl(parent);
                addData.magicInfo.FirstSetMagicData(magic);

                registList.Add(addData);
            }

            /// <summary>
            /// 現在所持しているMagicから更新対象でレベルの一致するものを探して更新する
            /// </summary>
            public static void MagicLevelUp(List<MagicCardPanelControl.DeckMenuMagicElement> registList, MagicStruct magic)
            {
                for (int i = 0; i < registList.Count; i++)
                {
                    // Only the first element with a matching number is updated.
                    if (registList[i].magicInfo.magicNo != magic.MagicMasterNo)
                    {
                        continue;
                    }

                    // 一致したら更新
                    registList[i].magicInfo.UpdateMagicData(magic);
                    break;
                }
            }

            /// <summary>
            /// Magicのupdateフラグを調査済みのみに設定する
            /// </summary>
            public static void MagicInspected(List<MagicCardPanelControl.DeckMenuMagicElement> registList, MagicStruct magic)
            {
                for (int i = 0; i < registList.Count; i++)
                {
                    if (registList[i].magicInfo.magicNo != magic.MagicMasterNo)
                    {
                        continue;
                    }

                    // 一致したら更新
                    registList[i].magicInfo.SetNewMarkState(magic);
                    break;
                }
            }

            /// <summary>
            /// 有効なMagicを登録処理（アイコンロードインデックス更新のみ）
            /// </summary>
            public static void CheckIconLoad(List<MagicCardPanelControl.DeckMenuMagicElement> registList, UnitCollectionMenu collectionMenu)
            {

                RectTransform rectTransform = collectionMenu.RectTransform();

                // 表示画面の範囲内のものを表示する  メニューの上と下の1行分ずつ、アイコンを表示するためのロードを余分に表示すること
                float height = (rectTransform.rect.height / 2.0f) + (collectionMenu.collectionGridLayoutGroup.cellSize.y);

                for (int i = 0; i < registList.Count; i++)
                {
                    // Cards that are not waiting to load are skipped, whether already loading or
                    // done, so each icon load starts once.
                    if (registList[i].magicInfo.CheckLoadIconStandby() == false)
                    {
                        // ロード待ち状態じゃなければ何もしない
                        continue;
                    }

                    // Deck cards always load, whatever their scroll position, because the deck row
                    // is always visible.
                    if (registList[i].isDeck == true)
                    {
                        // デッキに入っている場合は、ロード開始
                        registList[i].magicInfo.StartLoadIcon();
                    }
                    else if (Mathf.Abs(rectTransform.InverseTransformPoint(registList[i].magicInfo.transform.position).y) < height)
                    {
                        // 出力範囲内にある場合は、ロード開始
                        registList[i].magicInfo.StartLoadIcon();
                    }
                }
            }

            /// <summary>
            /// デッキのユニットアイコンをセットする
            /// </summary>
            /// <returns></returns>
            public static Coroutine SetDeckUnitIcon(Dictionary<string, Sprite> iconDic, MagicCardMenu menu)
            {
                // The icons come from the active deck's unit list, read when the coroutine starts.
                return ContextAbstract.StartCoroutine(SetDeckUnitIconInternal(iconDic, menu, LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber()).UnitList));
            }

            /// <summary>
            /// デッキのユニットアイコンを設置するコルーチン化メソッド
            /// </summary>
            /// <param name="iconDic"></param>
            /// <param name="menu"></param>
            /// <param name="unitList"></param>
            /// <returns></returns>
            private static System.Collections.IEnumerator SetDeckUnitIconInternal(Dictionary<string, Sprite> iconDic, MagicCardMenu menu, List<DeckSingleStruct> unitList)
            {
                int icon_idx = 0;
                Data.Unit unitData;
                // The loop is bounded by both the icon images and the deck entries, so a longer
                // list never indexes past the images.
                while (icon_idx < menu.magicCardBattleDeckButton.deckUnitIcon.Length && icon_idx < unitList.Count)
                {
                    // update イベント中にテーブルデータの ID が NULL になる可能性を考慮
                    unitData = ContextAbstract.masterDataManager.unit.Find(unitList[icon_idx].UnitMasterNo);

                    // A missing unit leaves that icon's sprite unchanged and moves on to the next
                    // one.
                    if (unitData.IsNull())
                    {
                        // ユニット  が見つかりませんでした。
                    }
                    else if (iconDic.ContainsKey(unitData.icon))
                    {
                        // データが登録済みなら、それを登録
                        menu.magicCardBattleDeckButton.deckUnitIcon[icon_idx].sprite = iconDic[unitData.icon];
                    }
                    else
                    {
                        // データが登録されていないなら、ロードして登録する
                        yield return UtilUI.LoadUnitIcon((dst) =>
                        {
                            if (menu.magicCardBattleDeckButton.deckUnitIcon[icon_idx].IsNull() == false)
                            {
                                menu.magicCardBattleDeckButton.deckUnitIcon[icon_idx].sprite = dst;
                                // Both layouts run this coroutine and may load the same icon. The
                                // check stops Add from throwing on a key that is already present.
                                if (iconDic.ContainsKey(unitData.icon) == false)
                                {
                                    iconDic.Add(unitData.icon, dst);
                                }

                                // 未使用のユニットアセットを開放する
                                Resources.UnloadUnusedAssets();

                            }
                        },
                            unitData.icon
                            );
                    }
                    icon_idx++;
                }
                yield break;
            }

            /// <summary>
            /// 現在のMagicからデータを再取得して、レイアウト更新する
            /// </summary>
            public static void UpdateMagicListData(List<DeckMenuMagicElement> registList)
            {
                // 一覧を登録
                List<MagicStruct> magicList = LobbyDataContext.GetMagicDatas();
                for (int i = 0; i < magicList.Count; i++)
                {
                    // There is no break here, so every element with a matching number is
                    // refreshed.
                    for (int j = 0; j < registList.Count; j++)
                    {
                        if (magicList[i].MagicMasterNo != registList[j].magicInfo.magicNo)
                        {
                            continue;
                        }

                        registList[j].magicInfo.UpdateMagicData(magicList[i]);
                    }
                }
            }


        }
        #endregion

    }
}

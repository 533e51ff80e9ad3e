using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;
using Solnemex;

namespace ZENVITEC.UI.LobbyMenu
{
	/// <summary>
	/// ユニットメニュー制御
	/// </summary>
	public class UnitPanelControl : UIVariablePanel
	{
		// MEMO:メニューUIのプレハブを差し替える事で出力を変更する
		#region プロパティ
		// UI自体の取得
		public LobbyCanvasManager lobbyCanvasManager
		{
			get
			{
				return SolnemexSingletonBehaviour<LobbySceneManager>.instance.lobbyCanvasManager;
			}
		}

		// メニュー本体(横)
		UnitPanel menuLandScape;
		public UnitPanel LandScapeMenu
		{
			get
			{
				// The reference is looked up once from the prefab object and reused after that.
				return menuLandScape = menuLandScape.IsNull() ? Util.FindReference<UnitPanel>(landscapePrefabObject) : menuLandScape;
			}
		}

		// メニュー本体(縦)
		UnitPanel menuPortrait;
		public UnitPanel PortraitMenu
		{
			get
			{
				return menuPortrait = menuPortrait.IsNull() ? Util.FindReference<UnitPanel>(portraitPrefabObject) : menuPortrait;
			}
		}

		// 現在有効なパネル切り替え
		public UnitPanel curPanel
		{
			get
			{
				// This returns the cached field, not the property, so it is null until
				// LandScapeMenu or PortraitMenu has been read once. Initialize does this.
				return (!DeviceRotateProvider.isActivePortrait) ? menuLandScape : menuPortrait;
			}
		}


		// 共有アイコンスプライト
		Dictionary<string, Sprite> _magicIconSprite = new Dictionary<string, Sprite>();
		public Dictionary<string, Sprite> MagicIconSprite
		{
			get
			{
				return _magicIconSprite;
			}
		}

		// ユニット情報リスト
		List<DeckMenuUnitElement> unitCardList = new List<DeckMenuUnitElement>();

		// 現在有効なコレクションコントロール
		private CollectionUnitControl curCollectionControl
		{
			get
			{
				return (!DeviceRotateProvider.isActivePortrait) ? collectionUnitControlLandScape : collectionUnitControlPortrait;
			}
		}

		// コレクション制御(横)
		CollectionUnitControl collectionUnitControlLandScape;

		// コレクション制御(縦)
		CollectionUnitControl collectionUnitControlPortrait;

		// 習得済みユニット情報制御(横)
		UnLockUnitControl unLockUnitControlLandScape;

		// 習得済みユニット情報制御(縦)
		UnLockUnitControl unLockUnitControlPortrait;

		#endregion

		/// <summary>
		/// Instantiates the unit menu resource under parent and returns its UnitPanelControl
		/// component.
		/// </summary>
		public static UnitPanelControl Create(Transform parent)
		{
			return Util.InstantiateUI(Environment.Resource.UnitMenuControl, parent).GetComponent<UnitPanelControl>();
		}

		/// <summary>
		/// メニューをActive制御
		/// </summary>
		/// <param name="enable">true:有効</param>
		public void SetEnable(bool enable)
		{
			this.gameObject.SetActive(enable);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <returns></returns>
		public IEnumerator Initialize()
		{
			SetTitleText();

			// Both orientation panels are initialized, even though only one is shown at a time, so
			// switching needs no setup.
			InternalContext.Initialize(this, LandScapeMenu);
			InternalContext.Initialize(this, PortraitMenu);

			InternalContext.SetScrollLockExec(LandScapeMenu);
			InternalContext.SetScrollLockExec(PortraitMenu);
			
			// Deck tab states are set before the deck units are placed.
			InternalContext.SetActiveButton(LandScapeMenu.unitBattleDeckMenu);
			InternalContext.SetActiveButton(PortraitMenu.unitBattleDeckMenu);


			// The lobby scroll rect is added so the collection redirector can pass drags on to the
			// main scroll.
			LandScapeMenu.unitCollectionMenu.scrollRectRedirector.ScrollRectList.Add(lobbyCanvasManager.scrollRect);
			PortraitMenu.unitCollectionMenu.scrollRectRedirector.ScrollRectList.Add(lobbyCanvasManager.scrollRect);

            unLockUnitControlLandScape = UnLockUnitControl.Create(LandScapeMenu.unitCollectionMenu.unLockAreaRect);
			unLockUnitControlPortrait = UnLockUnitControl.Create(PortraitMenu.unitCollectionMenu.unLockAreaRect);
			
			InternalContext.SetUnLockUnitData(unLockUnitControlLandScape);
			InternalContext.SetUnLockUnitData(unLockUnitControlPortrait);

			// Cards are created under the standby position of the panel active now. The placement
			// calls below move them into deck or collection slots.
			InternalContext.CreateUnitList(unitCardList, curPanel.createUnitStandbyPos.transform);
			
			collectionUnitControlLandScape = new CollectionUnitControl();
			collectionUnitControlPortrait = new CollectionUnitControl();
			
			// Each collection is sized by the current count from GetExcludUnitDatas.
			collectionUnitControlLandScape.Initialize(LandScapeMenu.unitCollectionMenu.collectionAreaRect,
				DeviceRotateType.Landscape, LobbyDataContext.GetExcludUnitDatas().Count);
			collectionUnitControlPortrait.Initialize(PortraitMenu.unitCollectionMenu.collectionAreaRect,
				DeviceRotateType.Portrait, LobbyDataContext.GetExcludUnitDatas().Count);
			
			DeckStruct deck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
			
			// The deck is placed before the collection because the collection skips cards flagged
			// as in the deck.
			InternalContext.PlacementDeckUnit(deck, curPanel.unitBattleDeckMenu.unitSetPos, unitCardList);
			InternalContext.PlacementCollectionUnit(curPanel.createUnitStandbyPos.transform, curCollectionControl, unitCardList);

			CheckIconLoad();
			
			// Landscape icons finish loading before portrait ones start, so icons the portrait
			// panel shares are taken from the cache.
			yield return InternalContext.SetDeckMagicIcon(MagicIconSprite, LandScapeMenu);
			yield return InternalContext.SetDeckMagicIcon(MagicIconSprite, PortraitMenu);
        }

        /// <summary>
        /// ユニットを選択する
        /// </summary>
        /// <param name="selectUnitNo">選択ユニットの番号</param>
        public void SelectUnit(int selectUnitNo)
		{
			InternalContext.SelectUnit(selectUnitNo, unitCardList);
		}

		/// <summary>
		/// デッキリストを更新する
		/// </summary>
		/// <returns></returns>
		public IEnumerator UpdateDeckList()
		{
			InternalContext.SetUserInfo(LandScapeMenu);
			InternalContext.SetUserInfo(PortraitMenu);

			InternalContext.SetActiveButton(LandScapeMenu.unitBattleDeckMenu);
			InternalContext.SetActiveButton(PortraitMenu.unitBattleDeckMenu);

			InternalContext.SetText(LandScapeMenu);
			InternalContext.SetText(PortraitMenu);

			InternalContext.SetUnLockUnitData(unLockUnitControlLandScape);
			InternalContext.SetUnLockUnitData(unLockUnitControlPortrait);

			yield return InternalContext.SetDeckMagicIcon(MagicIconSprite, LandScapeMenu);
			yield return InternalContext.SetDeckMagicIcon(MagicIconSprite, PortraitMenu);
			
		}


		/// <summary>
		/// スクロールロック機能の有効化状態変更
		/// </summary>
		/// <param name="enable">true:有効</param>
		public void SetScrollEnable(bool enable)
		{
			InternalContext.SetScrollEnable(LandScapeMenu, enable);
			InternalContext.SetScrollEnable(PortraitMenu, enable);
		}

		/// <summary>
		/// Textに言語リソース適用
		/// </summary>
		public void SetTitleText()
		{
			// デッキの編成
			deckTitleLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_003");
				// Text is set only when the localized string changes, and both orientations are
				// updated together.
				deckTitleLocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitBattleDeckMenu.deckText.text = deckTitleLocalize;
					PortraitMenu.unitBattleDeckMenu.deckText.text = deckTitleLocalize;
				};

			// ユニットコレクション
			unitcollectionLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_001");
				unitcollectionLocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitCollectionMenu.unitCollectionText.text = unitcollectionLocalize;
					PortraitMenu.unitCollectionMenu.unitCollectionText.text = unitcollectionLocalize;
				};

			// 未獲得ユニット
			lockunitTitleLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_002");
				lockunitTitleLocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitCollectionMenu.lockText.text = lockunitTitleLocalize;
					PortraitMenu.unitCollectionMenu.lockText.text = lockunitTitleLocalize;
				};

			// リーダー
			leaderLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_004");
				leaderLocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitBattleDeckMenu.leaderText.text = leaderLocalize;
					PortraitMenu.unitBattleDeckMenu.leaderText.text = leaderLocalize;
				};

			// サブユニット
			SubLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_006");
				SubLocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitBattleDeckMenu.subText.text = SubLocalize;
					PortraitMenu.unitBattleDeckMenu.subText.text = SubLocalize;
				};

			// AIユニット
			AILocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_005");
				AILocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitBattleDeckMenu.aiText.text = AILocalize;
					PortraitMenu.unitBattleDeckMenu.aiText.text = AILocalize;
				};

			// マジック
			magicLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager
				.LocalizeString("UI_unitmenu_008");
				magicLocalize.onStringChanged += () =>
				{
					LandScapeMenu.unitBattleDeckMenu.magicText.text = magicLocalize;
					PortraitMenu.unitBattleDeckMenu.magicText.text = magicLocalize;
				};
		}

		/// <summary>
		/// ユーザのランクを更新する
		/// </summary>
		/// <param name="rank">ユーザのランク</param>
		public void UpdateUserRank(int rank)
		{
			InternalContext.UpdateUserRank(LandScapeMenu, rank);
			InternalContext.UpdateUserRank(PortraitMenu, rank);
		}

		/// <summary>
		/// ユーザの経験値を更新する
		/// </summary>
		/// <param name="exp">ユーザの経験値</param>
		public void UpdateUserExp(int exp)
		{
			InternalContext.UpdateUserExp(LandScapeMenu, exp);
			InternalContext.UpdateUserExp(PortraitMenu, exp);
		}

		public void UpdateSoul(int soul)
		{
			
			InternalContext.UpdateSoul(LandScapeMenu, soul);
			InternalContext.UpdateSoul(PortraitMenu, soul);
		}

		/// <summary>
		/// ユニットを交換する
		/// </summary>
		/// <param name="unitNo">移動元のユニットNO</param>
		/// <param name="dstUnitNo">移動先のユニットNo</param>
		public void ExchangeUnit(int unitNo, int dstUnitNo)
		{
			InternalContext.ExchangeUnit(unitCardList, unitNo, dstUnitNo);

			InternalContext.PlacementCollectionUnit(curPanel.createUnitStandbyPos.transform, curCollectionControl, unitCardList);
		}

		/// <summary>
		/// 有効なデッキを変更する
		/// </summary>
		/// <param name="deckNo">有効なデッキ番号</param>
		public void ChangeActiveDeck(int deckNo)
		{
			InternalContext.SetActiveButton(LandScapeMenu.unitBattleDeckMenu);
			InternalContext.SetActiveButton(PortraitMenu.unitBattleDeckMenu);
			
			DeckStruct deck = LobbyDataContext.GetDeckData(deckNo);
			
			InternalContext.PlacementDeckUnit(deck, curPanel.unitBattleDeckMenu.unitSetPos, unitCardList);
			InternalContext.PlacementCollectionUnit(curPanel.createUnitStandbyPos.transform, curCollectionControl, unitCardList);
			
			// This is not yielded. Both coroutines are started and run alongside each other.
			InternalContext.SetDeckMagicIcon(MagicIconSprite, LandScapeMenu);
			InternalContext.SetDeckMagicIcon(MagicIconSprite, PortraitMenu);
		}

		/// <summary>
		/// ユニットデータを更新する
		/// </summary>
		public void UpdateUnitData()
		{
			InternalContext.SetActiveButton(LandScapeMenu.unitBattleDeckMenu);
			InternalContext.SetActiveButton(PortraitMenu.unitBattleDeckMenu);

			// New cards are created under the landscape standby position. The placement calls
			// below reparent them to the current panel.
			InternalContext.CheckNewUnitObjExist(unitCardList, LandScapeMenu.createUnitStandbyPos.transform);

			// Runs after CheckNewUnitObjExist so newly added units also get their data refreshed.
			InternalContext.UpdateUnitListData(unitCardList);
			
			DeckStruct deck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());
			
			InternalContext.PlacementDeckUnit(deck, curPanel.unitBattleDeckMenu.unitSetPos, unitCardList);
			
			InternalContext.PlacementCollectionUnit(curPanel.createUnitStandbyPos.transform, curCollectionControl, unitCardList);
			
			InternalContext.SetDeckMagicIcon(MagicIconSprite, LandScapeMenu);
			InternalContext.SetDeckMagicIcon(MagicIconSprite, PortraitMenu);
		}

		/// <summary>
		/// レベルアップを通知する
		/// </summary>
		/// <param name="levelupUnit">レベルアップを行ったユニット</param>
		public void UnitLevelUp(UnitStruct levelupUnit)
		{
			InternalContext.UpdateUnitData(unitCardList, levelupUnit);
		}

		/// <summary>
		/// スキルレベルアップを通知する
		/// </summary>
		/// <param name="skilllevelupUnit">スキルレベルアップを行ったユニット</param>
		public void SkillLevelUp(UnitStruct skilllevelupUnit)
		{
			InternalContext.UpdateUnitData(unitCardList, skilllevelupUnit);
		}

		/// <summary>
		/// 既読処理通知
		/// </summary>
		/// <param name="unit"></param>
		public void UnitInspected(UnitStruct unit)
		{
			InternalContext.UnitInspected(unitCardList, unit);
		}

		/// <summary>
		/// 可視カードのアイコン読み込みをチェック
		/// </summary>
		public void CheckIconLoad()
		{
			// While the deck page is not active the check is skipped. The ChangeActivePanel
			// handler runs it when that page is shown.
			if (!lobbyCanvasManager.CheckActivePanel(ScrollPanelController.ActivePanelID.Deck))
			{
				//キャンバスが非表示の場合はチェック抑制
				return;
			}
			InternalContext.CheckIconLoad(unitCardList, curPanel.unitCollectionMenu);
		}

		public void ChangeActivePanel(int activePanelID)
		{
			switch (activePanelID)
			{
				case ((int)ScrollPanelController.ActivePanelID.Deck):

					InternalContext.CheckIconLoad(unitCardList, curPanel.unitCollectionMenu);
					break;
			}
		}

		/// <summary>
		/// ユニットデータを更新する
		/// </summary>
		public void SellUnit(UnitStruct sellUnit)
		{
			InternalContext.UpdateUnitData(unitCardList, sellUnit);
		}

		protected override void OnChangeOrientation(DeviceRotateType rotateType)
		{
			base.OnChangeOrientation(rotateType);

			// An orientation change can arrive before Initialize has made the collection controls.
			if (unitCardList.IsNull() ||
				curCollectionControl.IsNull())
			{
				return;
			}
			
			DeckStruct deck = LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber());

			// Cards exist once and are shared by both panels, so on rotation they are moved to the
			// current panel's slots.
			InternalContext.PlacementDeckUnit(deck, curPanel.unitBattleDeckMenu.unitSetPos, unitCardList);
			InternalContext.PlacementCollectionUnit(curPanel.createUnitStandbyPos.transform, curCollectionControl, unitCardList);
		}

		public class DeckMenuUnitElement
		{
			public bool isDeck { get; set; }
			public DeckMenuUnitInfoControl unitInfo { get; set; }
		}

		#region Localize
		L10NString deckTitleLocalize;
		// デッキの編成
		L10NString unitcollectionLocalize;
		// ユニットコレクション
		L10NString lockunitTitleLocalize;
		// 未獲得ユニット
		L10NString leaderLocalize;
		// リーダー
		L10NString AILocalize;
		// AI
		L10NString SubLocalize;
		// サブ
		L10NString magicLocalize;
		// マジック
		#endregion

		#region Event


		protected abstract class InternalContext : LobbyContextAbstract
		{
			#region ボタンイベントを乗せる

			public static Coroutine SetDeckMagicIcon(Dictionary<string, Sprite> iconDic, UnitPanel panel)
			{
				// The icons always come from the active deck's magic list, not from a deck passed
				// in.
				return StartCoroutine(SetDeckMagicIcon(iconDic, panel, LobbyDataContext.GetDeckData(LobbyDataContext.GetActiveDeckNumber()).MagicList));
			}

			static IEnumerator SetDeckMagicIcon(Dictionary<string, Sprite> iconDic, UnitPanel panel, List<DeckMagicSingleStruct> magicList)
			{
				for (int i = 0; i < panel.unitBattleDeckMenu.magicButtonImage.Length; ++i)
				{
					// magicList is indexed by button count, so it needs at least as many entries
					// as there are magic buttons.
					DeckMagicSingleStruct single = magicList[i];
					// OpenedFlg 1 means the slot is open. An open slot with no magic data shows
					// the empty image, and a closed slot shows the lock image.
					if (single.OpenedFlg == 1)
					{
						MagicStruct magic = LobbyDataContext.GetMagicData(single.MagicCardMasterNo);
						if (!magic.IsNull())
						{
							panel.unitBattleDeckMenu.magicButtonImage[i].lockImage.gameObject.SetActive(false);
							panel.unitBattleDeckMenu.magicButtonImage[i].emptyImage.gameObject.SetActive(false);
							panel.unitBattleDeckMenu.magicButtonImage[i].magicImage.gameObject.SetActive(true);

							Data.MagicCard magicData = masterDataManager.magicCard.Find(single.MagicCardMasterNo);

							// The index is copied because the callback runs after a yield, and it
							// must write to this slot, not to whatever i holds by then.
							int idx = i;
							if (iconDic.ContainsKey(magicData.icon))
							{
								panel.unitBattleDeckMenu.magicButtonImage[idx].magicImage.sprite = iconDic[magicData.icon];
							}
							else
							{
								yield return UtilUI.LoadMagicIcon((dst) =>
								{
									// The panel can be destroyed while the icon is loading, so the
									// sprite is set only if it still exists.
									if (!panel.IsNull())
									{
										panel.unitBattleDeckMenu.magicButtonImage[idx].magicImage.sprite = dst;
										// This is checked again because another running
										// SetDeckMagicIcon, such as the one for the other
										// orientation, may have cached the same icon during the
										// load.
										if (!iconDic.ContainsKey(magicData.icon))
										{
											iconDic.Add(magicData.icon, dst);
										}
									}
									Resources.UnloadUnusedAssets();
								}, magicData.icon);
							}
						}
						else
						{
							panel.unitBattleDeckMenu.magicButtonImage[i].lockImage.gameObject.SetActive(false);
							panel.unitBattleDeckMenu.magicButtonImage[i].emptyImage.gameObject.SetActive(true);
							panel.unitBattleDeckMenu.magicButtonImage[i].magicImage.gameObject.SetActive(false);
						}
					}
					else
					{
						panel.unitBattleDeckMenu.magicButtonImage[i].lockImage.gameObject.SetActive(true);
						panel.unitBattleDeckMenu.magicButtonImage[i].emptyImage.gameObject.SetActive(false);
						panel.unitBattleDeckMenu.magicButtonImage[i].magicImage.gameObject.SetActive(false);
					}
				}
			}
			#endregion
			#region ユニット選択

			public static void DeckSelectUnit(List<DeckMenuUnitInfoControl> unitInfo, int unitNo)
			{
				for (int i = 0; i < unitInfo.Count; i++)
				{
					unitInfo[i].SetSelectUnitVisible(unitInfo[i].unitNo == unitNo);
				}
			}

			// 未獲得ユニット情報を設定する
			public static void SetUnLockUnitData(UnLockUnitControl unLockControl)
			{
				unLockControl.UpdateUnLockUnitData(LobbyContextAbstract.lobbyDataManager.UnacquiredUnitList.Count);
			}
			#endregion
			#region ユニットコレクション

			// 初期化
			public static void Initialize(UnitPanelControl control, UnitPanel unitPanel)
			{
				AddEvent(control, unitPanel);
				AddButtonEvent(unitPanel);
				SetText(unitPanel);

				SetUserInfo(unitPanel);
			}

			// 各イベント登録
			public static void AddEvent(UnitPanelControl control, UnitPanel unitPanel)
			{
				// Any scroll of the collection or of the lobby cancels the current unit selection.
				unitPanel.unitCollectionMenu.scrollRect.onValueChanged.AddListener((vec) =>
				{
					//スクロールされたらスクロールされた時に選択したユニットを消す
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_CancelUnit.Invoke();
				});
				
				LobbyContextAbstract.lobbyCanvasManager.scrollRect.onValueChanged.AddListener((vec) =>
				{
					//スクロールされたらスクロールされた時に選択したユニットを消す
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_CancelUnit.Invoke();
				});

				// Scrolling brings new cards into view, so icon loading is checked again.
				unitPanel.unitCollectionMenu.scrollRect.onValueChanged.AddListener((vec) =>
				{
					//ユニットの一覧が動いたときに新たにボタンを出す
					control.CheckIconLoad();
				});
			}

			public static void AddButtonEvent(UnitPanel unitPanel)
			{

				// ソートボタン
				unitPanel.unitCollectionMenu.sortButton.onClick.AddListener(() =>
				{
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_ChangeUnitSort.Invoke();
				});

				// マジックカードボタン
				unitPanel.unitBattleDeckMenu.magicCardButton.onClick.AddListener(() =>
				{
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_ToMagicMenu.Invoke();
				});

				// 模擬戦ボタン
				unitPanel.unitBattleDeckMenu.practiceButton.onClick.AddListener(() =>
				{
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_ToPractice.Invoke();
				});

				// デッキ1,2,3のボタンのイベント登録
				for (int x = 0; x < 3; x++)
				{
					// A copy is made so that each button's closure keeps its own deck number, from
					// 0 to 2.
					int deckNo = x;

					unitPanel.unitBattleDeckMenu.deckSwitchButton[deckNo].switchButton.onClick.AddListener(() =>
					{
						LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_SelectDeck.Invoke(deckNo);
					});

				}
                // ユニットの選択解除
                unitPanel.unitBattleDeckMenu.cancelButton.onClick.AddListener(() =>
				{
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_CancelUnit.Invoke();
				});

                unitPanel.unitCollectionMenu.cancelButton.onClick.AddListener(() =>
				{
					LobbyContextAbstract.lobbyDataManager.onClickUnitMenu_CancelUnit.Invoke();
				});
			}

			// テキストを設定する
			public static void SetText(UnitPanel unitPanel)
			{
				// Shown as "owned/ total". The total is the number of entries in the unit master.
				unitPanel.unitCollectionMenu.totalUnitNumber.text = LobbyDataContext.GetUnitDatas().Count.ToString() + "/ " + masterDataManager.unit.packValue.Length.ToString();
			}

			#endregion

			// スクロール可能かどうかのトリガー設定
			public static void SetScrollLockExec(UnitPanel unitPanel)
			{
				//タップしてズレた方向で反応(主軸に撫でていれば)
				unitPanel.unitCollectionMenu.scrollRectRedirector.eventTrigger.RegisterDelegate(EventTriggerType.Drag, (eventData) =>
					{
						PointerEventData data = eventData as PointerEventData;

						Vector2 dis = data.position - data.pressPosition;
						// Comparing squared components avoids Abs and sqrt. The main lobby scroll
						// is locked only when the drag is more vertical than horizontal. Example:
						// a drag of (3, 5) gives 25 > 9 and locks; (5, 3) does not, so a sideways
						// swipe still reaches the lobby scroll.
						if (dis.y * dis.y > dis.x * dis.x)
						{
							LobbyContextAbstract.lobbyCanvasManager.MainScrollLock();
						}
					}
				);
				//指を放したら機能解除
				unitPanel.unitCollectionMenu.scrollRectRedirector.eventTrigger.RegisterDelegate(EventTriggerType.EndDrag, (eventData) =>
					{
						// Lifting the finger always releases the lock, whichever direction the
						// drag took.
						LobbyContextAbstract.lobbyCanvasManager.UnLockScroll();
					}
				);
			}
			
			// スクロール可能かどうか
			public static void SetScrollEnable(UnitPanel unitPanel, bool enable)
			{
				unitPanel.unitCollectionMenu.scrollRect.enabled = enable;
			}
			// アクティブなデッキ番号を登録
			public static void SetActiveButton(UnitBattleDeckMenu menu)
			{
				int activeDeckNo = LobbyContextAbstract.lobbyDataManager.ActiveDeckNumber;
				for (int i = 0; i < menu.deckSwitchButton.Length; i++)
				{
					// Only the active deck's tab shows its on state; every other tab shows off.
					bool isOn = i == activeDeckNo;
					menu.deckSwitchButton[i].tabOn.SetActive(isOn);
                    menu.deckSwitchButton[i].tabOff.SetActive(!isOn);
                }
			}

			#region ユーザ情報設定
			// ユーザ情報を設定する
			public static void SetUserInfo(UnitPanel unitPanel)
			{
				unitPanel.userInfoMenu.gold.text = LobbyContextAbstract.lobbyDataManager.Gold.ToString();
				unitPanel.userInfoMenu.level.text = LobbyContextAbstract.lobbyDataManager.Rank.ToString();
				unitPanel.userInfoMenu.gem.text = "0";

				// The rank's NeedExp is the value the exp text and gauge fill are scaled against.
				Data.PlayerRank playerRank = masterDataManager.playerRank.Find(LobbyContextAbstract.lobbyDataManager.Rank);

				unitPanel.userInfoMenu.exp.text = UtilUI.GetExperienceText(LobbyContextAbstract.lobbyDataManager.UserExp, playerRank.NeedExp);
				unitPanel.userInfoMenu.expGauge.fillAmount = UtilUI.GetExperienceScale(LobbyContextAbstract.lobbyDataManager.UserExp, playerRank.NeedExp);
			}
			// ユーザのランクを更新する
			public static void UpdateUserRank(UnitPanel unitPanel, int rank)
			{
				unitPanel.userInfoMenu.level.text = rank.ToString();
			}

			public static void UpdateSoul(UnitPanel unitPanel, int soul)
			{
				unitPanel.userInfoMenu.gold.text = soul.ToString();

			}

			// ユーザの経験値を更新する
			public static void UpdateUserExp(UnitPanel unitPanel, int exp)
			{
				// The exp argument is not used. Rank and exp are read from the data manager.
				Data.PlayerRank playerRank = masterDataManager.playerRank.Find(LobbyContextAbstract.lobbyDataManager.Rank);

				unitPanel.userInfoMenu.exp.text = UtilUI.GetExperienceText(LobbyContextAbstract.lobbyDataManager.UserExp, playerRank.NeedExp);
				unitPanel.userInfoMenu.expGauge.fillAmount = UtilUI.GetExperienceScale(LobbyContextAbstract.lobbyDataManager.UserExp, playerRank.NeedExp);
			}
			#endregion

			#region ユニットコレクション
			// ユニットを生成する
			public static void CreateUnitList(List<DeckMenuUnitElement> registList, Transform parent)
			{
				List<UnitStruct> unitList = LobbyContextAbstract.lobbyDataManager.UnitList;
				for (int x = 0; x < unitList.Count; x++)
				{
					DeckMenuUnitElement element = new DeckMenuUnitElement();

					element.isDeck = false;
					element.unitInfo = DeckMenuUnitInfoControl.CreateControl(parent);
					element.unitInfo.FirstSetUnitData(unitList[x]);

					registList.Add(element);
				}
			}

			// デッキのユニットを設置する
			public static void PlacementDeckUnit(DeckStruct activeDeck, GameObject[] deckPos, List<DeckMenuUnitElement> unitList)
			{
				//一度すべてのユニットをデッキにいない状態にして
				for (int x = 0; x < unitList.Count; x++)
				{
					// Every flag is cleared first, so a unit from the previous deck that is absent
					// from this one falls back to the collection.
					unitList[x].isDeck = false;
				}

				//デッキ位置の少ない方のループで
				for (int y = 0; y < deckPos.Length && y < activeDeck.UnitList.Count; y++)
				{
					//編成ユニットを探し出して位置を変更しながらデッキにいるフラグを付ける
					for (int x = 0; x < unitList.Count; x++)
					{
						// Units already placed are skipped, so each deck slot takes a different
						// card object even if two slots share a master number. A slot whose unit
						// has no card object stays empty.
						if (unitList[x].isDeck ||
							activeDeck.UnitList[y].UnitMasterNo != unitList[x].unitInfo.unitNo)
						{
							continue;
						}

						unitList[x].unitInfo.transform.SetParent(deckPos[y].transform);
						unitList[x].unitInfo.transform.localPosition = Vector3.zero;
						unitList[x].unitInfo.transform.localScale = Vector3.one;

						unitList[x].isDeck = true;

						// Only the first free match is used for each slot.
						break;
					}
				}
			}

			// コレクションユニットを設置する
			public static void PlacementCollectionUnit(Transform savePos, CollectionUnitControl collectionControl, List<DeckMenuUnitElement> unitList)
			{
				//コレクション数に変更があったら
				if (collectionControl.CheckPosNum(LobbyDataContext.GetExcludUnitDatas().Count))
				{
					//現在の配置を片付けて
					SaveCollectionUnit(savePos, unitList);

					//配置数を合わせる
					collectionControl.AdjustmentPosNum(LobbyDataContext.GetExcludUnitDatas().Count);
				}

				//デッキではないユニットを仮置き場から新しくセットする
				int posNo = 0;
				// Deck cards are skipped here. PlacementDeckUnit must run first so the isDeck
				// flags are current.
				for (int x = 0; x < unitList.Count; x++)
				{
					if (unitList[x].isDeck)
					{
						continue;
					}

					// posNo counts filled positions only. A missing position is skipped without
					// using up an index, and that card stays where it was.
					Transform collectionPos = collectionControl.GetCollectionPos(posNo).transform;

					if (collectionPos.IsNull())
					{
						continue;
                    }

                    unitList[x].unitInfo.transform.SetParent(collectionPos);

                    posNo++;

					unitList[x].unitInfo.transform.localPosition = Vector3.zero;
					unitList[x].unitInfo.transform.localScale = Vector3.one;
				}
			}

			// コレクションユニットを片付ける
			static void SaveCollectionUnit(Transform savePos, List<DeckMenuUnitElement> unitList)
			{
				//デッキではないユニットを仮置き場に移動する
				for (int x = 0; x < unitList.Count; x++)
				{
					DeckMenuUnitElement element = unitList[x];

					if (element.isDeck)
					{
						continue;
					}

					element.unitInfo.transform.SetParent(savePos);
					element.unitInfo.transform.localPosition = Vector3.zero;
					element.unitInfo.transform.localScale = Vector3.one;

				}
			}

			// ユニットを選択する
			public static void SelectUnit(int selectUnitNo, List<DeckMenuUnitElement> unitList)
			{
				for (int x = 0; x < unitList.Count; x++)
				{
					unitList[x].unitInfo.SetSelectUnitVisible(unitList[x].unitInfo.unitNo == selectUnitNo);
				}
			}

			// ユニットを交換する
			public static void ExchangeUnit(List<DeckMenuUnitElement> unitList, int unitNo, int dstUnitNo)
			{
				DeckMenuUnitElement selectElement = null;
				DeckMenuUnitElement dstElement = null;
				//移動先のユニットの情報を見つける
				for (int x = 0; x < unitList.Count; x++)
				{
					// The continue stops one element from being taken as both source and
					// destination. When unitNo equals dstUnitNo, dstElement stays null and nothing
					// is swapped.
					if (unitList[x].unitInfo.unitNo == unitNo)
					{
						selectElement = unitList[x];
						if (!dstElement.IsNull())
						{
							break;
						}

						continue;
					}

					if (unitList[x].unitInfo.unitNo == dstUnitNo)
					{
						dstElement = unitList[x];
						if (!selectElement.IsNull())
						{
							break;
						}
					}
				}

				//どちらかが見つかっていない場合は処理を終了する
				if (selectElement.IsNull() ||
					dstElement.IsNull())
				{
					return;
				}

				//場所を交換してやる
				Transform parent = dstElement.unitInfo.transform.parent;

				// The destination's parent was saved beforehand, because it changes here before
				// the source is moved into it.
				dstElement.unitInfo.transform.SetParent(selectElement.unitInfo.transform.parent);
				dstElement.unitInfo.transform.localPosition = Vector3.zero;
				dstElement.unitInfo.transform.localScale = Vector3.one;

				selectElement.unitInfo.transform.SetParent(parent);
				selectElement.unitInfo.transform.localPosition = Vector3.zero;
				selectElement.unitInfo.transform.localScale = Vector3.one;

				//デッキのフラグを交換する
				if (dstElement.isDeck && selectElement.isDeck)
				{
					// When both cards are in the deck, or neither is, only their positions swap
					// and the flags already match. Otherwise the deck flag moves with the card
					// that takes the deck slot.
					return;
				}

				if (dstElement.isDeck)
				{
					dstElement.isDeck = false;
					selectElement.isDeck = true;
				}
				else if (selectElement.isDeck)
				{
					dstElement.isDeck = true;
					selectElement.isDeck = false;
				}
			}

			// ユニットオブジェクトの有無をチェック
			public static void CheckNewUnitObjExist(List<DeckMenuUnitElement> registList, Transform parent)
			{
				List<UnitStruct> unitList = LobbyContextAbstract.lobbyDataManager.UnitList;
				for (int x = 0; x < unitList.Count; x++)
				{
					bool find = false;
					for (int y = 0; y < registList.Count; y++)
					{
						// Matched by master number. A unit with no card yet gets one.
						if (registList[y].unitInfo.unitNo == unitList[x].UnitMasterNo)
						{
							find = true;
							break;
						}
					}

					//新規ユニットオブジェクトの作成
					if (!find)
					{
						AddUnitListData(registList, parent, unitList[x]);
					}
				}
			}
			#endregion

			#region ユニットリストイベント
			// ユニットリストにデータを追加する

			public static void AddUnitListData(List<DeckMenuUnitElement> registList, Transform parent, UnitStruct unit)
			{
				DeckMenuUnitElement element = new DeckMenuUnitElement();

				element.isDeck = false;
				element.unitInfo = DeckMenuUnitInfoControl.CreateControl(parent);
				element.unitInfo.FirstSetUnitData(unit);

				registList.Add(element);
			}

			// ユニットデータを更新する
			public static void UpdateUnitData(List<DeckMenuUnitElement> registList, UnitStruct unit)
			{
				for (int x = 0; x < registList.Count; x++)
				{
					// Only the first card with a matching master number is updated.
					if (registList[x].unitInfo.unitNo != unit.UnitMasterNo)
					{
						continue;
					}

					registList[x].unitInfo.UpdateUnitData(unit);

					break;
				}
			}

			// 既読処理通知
			public static void UnitInspected(List<DeckMenuUnitElement> registList, UnitStruct unit)
			{
				for (int i = 0; i < registList.Count; i++)
				{
					if (registList[i].unitInfo.unitNo != unit.UnitMasterNo)
					{
						continue;
					}

					registList[i].unitInfo.SetNewMarkState(unit);

					break;
				}
			}

			// 可視範囲のアイコンチェック
			public static void CheckIconLoad(List<DeckMenuUnitElement> registList, UnitCollectionMenu collectionMenu)
			{
				//中心からのゲームオブジェクトの高さを計算
				RectTransform baseObject = collectionMenu.RectTransform();

				// Visible band half-height: half the menu's height plus one grid cell, so the row
				// just past each edge also loads before it scrolls in. Example: rect height 800
				// and cell height 200 give 400 + 200 = 600, so a card whose local y is between
				// -600 and 600 starts loading.
				float pos_height = baseObject.rect.height / 2 + collectionMenu.collectionGridLayoutGroup.cellSize.y;

				//アイコンの読み込みを開始する
				for (int i = 0; i < registList.Count; i++)
				{
					//リソース読み込み待ちでない場合は次のコレクションを調べる
					if (!registList[i].unitInfo.CheckLoadIconStandby())
					{
						continue;
					}

					//デッキは常に読み込みを開始する
					if (registList[i].isDeck)
					{
						registList[i].unitInfo.StartLoadIcon();
					}
					else
					{
						//コレクションの場合は中央からスクロールした位置にあるかどうかをチェックする
						if (Mathf.Abs(baseObject.InverseTransformPoint(registList[i].unitInfo.transform.position).y) < pos_height)
						{
							registList[i].unitInfo.StartLoadIcon();
						}
					}
				}
			}

            // ユニットリストデータを更新する
            public static void UpdateUnitListData(List<DeckMenuUnitElement> registList)
			{
				List<UnitStruct> unitList = LobbyDataContext.GetUnitDatas();
				for (int x = 0; x < unitList.Count; x++)
				{
					for (int y = 0; y < registList.Count; y++)
					{
						if (unitList[x].UnitMasterNo != registList[y].unitInfo.unitNo)
						{
							continue;
						}

						registList[y].unitInfo.UpdateUnitData(unitList[x]);
						break;
					}
				}
			}
			#endregion

		}


		#endregion
	}
}

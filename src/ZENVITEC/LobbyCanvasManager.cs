/*
 * Builds the lobby UI from one canvas resource, creates and destroys the panel controls that live
 * inside its named areas, and forwards lobby data changes to whichever of those panels exist. The
 * constructor instantiates the canvas, builds the scroll panel inside ContentArea and subscribes
 * to LobbyDataManager events. CreateAreaPanels must then be run as a coroutine to build the menu,
 * battle, unit and friend battle panels. The panel properties are the shared state: Create methods
 * assign them, and the event handlers check each one with IsNull before forwarding, so a change
 * that arrives before a panel is created or after it is gone is skipped for that panel. Two flags,
 * one for the main lobby scroll and one for the deck-edit list scrolls, decide which lock holds
 * until UnLockScroll releases both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ZENVITEC.UI;
using ZENVITEC.UI.LobbyMenu;
using Load = ZENVITEC.UI.Load;
using Solnemex.Extension.Standard;
using FriendBattle = ZENVITEC.UI.Lobby.FriendBattle;
using Matching = ZENVITEC.UI.Lobby.Matching;
using Sell = ZENVITEC.UI.Lobby.Sell;
using rsc = ZENVITEC.Environment.Resource;

namespace ZENVITEC
{
    /// <summary>
    /// Uses lobbySceneManager, systemManager and StartCoroutine, which this class reaches through
    /// LobbyManagerAbstract rather than declaring itself.
    /// </summary>
    public class LobbyCanvasManager :   LobbyManagerAbstract
    {
        /// <summary>
        /// Assigned once in the constructor; every lazy area lookup below searches under this root,
        /// so none of them can run before it is set.
        /// </summary>
        protected GameObject                    canvasRoot;                     // 生成したカンバスを格納する親ルート
        /// <summary>
        /// Created in the constructor under ContentArea; the Deck, Other, Battle and Friend area
        /// properties and the scroll controller all come from it.
        /// </summary>
        private LobbyScrollPanel                scrollPanel;
        /// <summary>
        /// The two lock flags exclude each other: whichever lock is taken first makes the other
        /// lock call return without effect until UnLockScroll clears both flags.
        /// </summary>
        private bool                            _isMainScrollLock = false;
        private bool                            _isSubScrollLock = false;
        /// <summary>
        /// Copied from scrollPanel.ScrollRect in the constructor and used by the scroll enable,
        /// content size and active panel checks.
        /// </summary>
        private ScrollPanelController           scrollController;
        /// <summary>
        /// This and the other area fields stay null until their property is first read, and then
        /// they hold the looked-up object.
        /// </summary>
        private Transform                       cameraCanvas = null;
        private Camera                          uiCamera = null;
        private Transform                       windowArea = null;
        private Transform                       alertArea = null;
        private Transform                       contentArea = null;
        private Transform                       overlayArea = null;
        
        /// <summary>
        /// ロビーシーンのデータを管理しているコンポーネントへの参照
        /// </summary>
        private LobbyDataManager lobbyDataManager                      { get { return lobbySceneManager.lobbyDataManager; } }
        /// <summary>
        /// メインパネルスクロールロック状態
        /// </summary>
        public bool IsMainScrollLock                                    { get { return _isMainScrollLock; } }
        /// <summary>
        /// サブパネルスクロールロック状態
        /// </summary>
        public bool IsSubScrollLock                                     { get { return _isSubScrollLock; } }

        /// <summary>
        /// Exposes the controller cached in the constructor; the name is kept as it stands.
        /// </summary>
        public ScrollPanelController scrollRect                         { get { return scrollController; } }

        /// <summary>
        /// The lookup is lazy: the first read searches canvasRoot for an object named CameraCanvas
        /// and stores its transform, and later reads return the stored value without searching
        /// again.
        /// </summary>
        public Transform CameraCanvas
        {
            get
            {
                // The assignment sits inside the conditional expression, so one read both fills
                // the cache and returns the new value.
                return cameraCanvas.IsNull() ? cameraCanvas = Util.FindReference( canvasRoot, "CameraCanvas" ).transform : cameraCanvas;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different camera. The base version makes a typed
        /// lookup for a Camera component on LobbyCanvasCamera, passes true as the third argument,
        /// and caches the result the same way as CameraCanvas.
        /// </summary>
        public virtual Camera UiCamera
        {
            get
            {
                return uiCamera.IsNull() ? uiCamera = Util.FindReference<Camera>( canvasRoot, "LobbyCanvasCamera", true ) : uiCamera;
            }
        }

        /// <summary>
        /// These six areas pass straight through to scrollPanel, so they are valid only after the
        /// constructor has created it.
        /// </summary>
        public Transform DeckArea                                       { get { return scrollPanel.DeckArea; } }
        public Transform DeckMenuArea                                   { get { return scrollPanel.DeckMenuArea; } }
        public Transform DeckStatusArea                                 { get { return scrollPanel.DeckStatusArea; } }
        public Transform OtherArea                                      { get { return scrollPanel.OtherArea; } }
        public Transform BattleArea                                     { get { return scrollPanel.BattleArea; } }
        public Transform FriendArea                                     { get { return scrollPanel.FriendArea; } }

        /// <summary>
        /// The sell windows are parented here. WindowArea, AlertArea and ContentArea use the same
        /// lazy lookup pattern, each searching canvasRoot for an object with the same name as the
        /// property.
        /// </summary>
        public Transform WindowArea
        {
            get
            {
                return windowArea.IsNull() ? windowArea = Util.FindReference( canvasRoot, "WindowArea" ).transform : windowArea;
            }
        }

        public Transform AlertArea
        {
            get
            {
                return alertArea.IsNull() ? alertArea = Util.FindReference( canvasRoot, "AlertArea" ).transform : alertArea;
            }
        }

        public Transform ContentArea
        {
            get
            {
                return contentArea.IsNull() ? contentArea = Util.FindReference( canvasRoot, "ContentArea" ).transform : contentArea;
            }
        }

        public Transform OverlayArea
        {
            get
            {
                // The search name is OverlayCanvas, not OverlayArea. The matching and room
                // matching panels are placed under this transform.
                return overlayArea.IsNull() ? overlayArea = Util.FindReference( canvasRoot, "OverlayCanvas" ).transform : overlayArea;
            }
        }

        /// <summary>
        ///  メニューボタンパネルのUIコンポーネント
        /// </summary>
        public MenuListControl menuListControl                          { get; set; }
        /// <summary>
        /// バトルメニューのUIコンポーネント
        /// </summary>
        public BattleMenuControl battleMenuCtrl                         { get; set; }

        /*
         * フレンドバトル関係の生成物
         */
        /// <summary>
        /// フレンドバトルの背景のUIコンポーネント
        /// </summary>
        public FriendBattle.BackControl friendBattleBackground          { get; set; }
        /// <summary>
        /// フレンドバトルのホーム画面のUIコンポーネント
        /// </summary>
        public FriendBattle.HomeControl friendBattleHome                { get; set; }
        /// <summary>
        /// フレンドバトルの合言葉部屋に参加画面のUIコンポーネント
        /// </summary>
        public FriendBattle.JoinRoomIdControl friendBattleJoinId        { get; set; }
        /// <summary>
        /// フレンドバトルのパスワード入力画面のUIコンポーネント
        /// </summary>
        public FriendBattle.JoinPasswordControl friendBattleJoinPass    { get; set; }
        /// <summary>
        /// フレンドバトルの部屋募集画面のUIコンポーネント
        /// </summary>
        public FriendBattle.RecruitControl friendBattleRecruit          { get; set; }
        /// <summary>
        /// フレンドバトルの練習バトル準備画面のUIコンポーネント
        /// </summary>
        public FriendBattle.StandbyControl friendBattleStandby          { get; set; }
        /// <summary>
        /// バトルロード中に表示するパネルのUIコンポーネント
        /// </summary>
        public Matching.MatchingControl matchingPanel                   { get; set; }
        /// <summary>
        /// フレンドバトルのバトルロード中に表示するパネルのUIコンポーネント
        /// </summary>
        public Matching.RoomMatchingControl roomMatchingPanel           { get; set; }
        /// <summary>
        /// バトルロード中にランダムに表示する背景のUIコンポーネント
        /// </summary>
        public Load.MatchingBackControl matchingBack                    { get { return systemManager.matchingBack; } set { systemManager.matchingBack = value; } }
        /// <summary>
        /// ユニット売却選択画面のUIコンポーネント
        /// </summary>
        public Sell.SellSelectControl sellUnitSelect                    { get; set; }
        /// <summary>
        /// ユニット売却確認画面のUIコンポーネント
        /// </summary>
        public Sell.SellConfirmControl sellUnitConfirm                  { get; set; }
        /// <summary>
        /// ユニット売却結果画面のUIコンポーネント
        /// </summary>
        public Sell.SellResultControl sellUnitResult                    { get; set; }
        /// <summary>
        /// 魔法カード売却選択画面のUIコンポーネント
        /// </summary>
        public Sell.SellSelectControl sellMagicSelect                    { get; set; }
        /// <summary>
        /// 魔法カード売却確認画面のUIコンポーネント
        /// </summary>
        public Sell.SellConfirmControl sellMagicConfirm                  { get; set; }
        /// <summary>
        /// 魔法カード売却結果画面のUIコンポーネント
        /// </summary>
        public Sell.SellResultControl sellMagicResult                    { get; set; }

        /*
        * デッキ編成用生成物
        */
        public UnitPanelControl deckEditUnitMenuControl                 { get; set; }           // ユニットメニュー
        /// <summary>
        /// Each deck-edit property is assigned by its Create method. Its Delete method either
        /// disables the object or destroys it, but never sets the property back to null, so later
        /// checks depend on IsNull alone.
        /// </summary>
        public UnitDetailPanelControl deckEditUnitDetaileControl        { get; set; }           // ユニット詳細
        public MagicCardPanelControl deckEditMagicCardControl           { get; set; }           // 魔法カード設定
        public MagicCardDetailPanelControl deckEditMagicCradDetailControl { get; set; }        // 魔法カード詳細
        public UnLockMagicCardPanelControl deckEditUnlockMagicCardControl { get; set; }        // 魔法カード解放枠選択
        public UnitIllustPanelControl deckEditUnitIllustControl         { get; set; }           // ユニットイラスト
        public UnitLevelUpPanelControl deckEditUnitLevelUpControl       { get; set; }           // ユニットレベルアップ確認
        public SkillLevelUpPanelControl deckEditSkillLevelUpControl     { get; set; }           // スキルレベルアップ確認
        public MagicLevelUpPanelControl deckEditMagicLevelUpControl     { get; set; }           // 魔法カードレベルアップ確認

        /// <summary>
        /// Compares the panel the scroll controller reports as current with the one asked about.
        /// </summary>
        public bool CheckActivePanel( ScrollPanelController.ActivePanelID panel )
        {
            return scrollController.CurActivePanel == panel;
        }

        /// <summary>
        /// Subscribes one lambda per LobbyDataManager event. The lambdas are not stored anywhere,
        /// so this class keeps no reference that could remove them later. Every handler they call
        /// checks its panels with IsNull first, so events that fire before CreateAreaPanels runs
        /// only reach the panels that exist.
        /// </summary>
        private void AddUpdateEventDeckEdit()
        {
            // ロビーデータマネージャークラスのイベントに封筒解析時処理を追加
            lobbyDataManager.OnSetSelectUnit.AddListener( (unitNo) => deckEditSelectUnit( unitNo ) );        // ユニット選択処理
            lobbyDataManager.OnSetSelectMagic.AddListener( (magicNo) => deckEditSelectMagic( magicNo ) );   // 魔法カード選択処理
            // The active deck number goes to both the unit menu and the magic card menu through
            // deckEditChangeActiveDeck.
            lobbyDataManager._OnSetActiveDeckNo.AddListener( deckNo => deckEditChangeActiveDeck( deckNo ) ); // アクティヴデッキ変更
            lobbyDataManager.OnLevelUpSkill.AddListener( unit => deckEditSkillLevelUp( unit ) );            // スキルレベルアップ処理
            lobbyDataManager.OnLevelUpUnit.AddListener( unit => deckEditUnitLevelUp( unit ) );              // ユニットレベルアップ処理
            lobbyDataManager.OnLevelUpMagic.AddListener( magic => deckEditMagicLevelUp( magic ) );          // 魔法カードレベルアップ処理
            // The rank, gold and experience events fan out to the battle menu and the deck-edit
            // panels. The gold value is passed on as soul.
            lobbyDataManager.onSetRank.AddListener( rank => UpdateUserRank( rank ) );
            lobbyDataManager.OnSetGold.AddListener( soul => UpdateSoul( soul ) );
            lobbyDataManager.onSetUserExp.AddListener( exp => UpdateUserExp( exp ) );
            // Panel changes also consume the IsUpdateUnitMagic flag; see ChangeActivePanel.
            lobbyDataManager._OnChangedActivePanel.AddListener( activePanelID => ChangeActivePanel( activePanelID ) );
        }

        /// <summary>
        /// The order is required: canvasRoot must exist before ContentArea can be looked up,
        /// scrollPanel must exist before its ScrollRect is read, and the events are subscribed
        /// last, once the objects their handlers touch are in place.
        /// </summary>
        public LobbyCanvasManager(MonoBehaviour ownerBehaviour ) : base( ownerBehaviour )
        {
            // Instantiated with a null parent, so the canvas starts at the scene root rather than
            // under the owner behaviour.
            canvasRoot = Util.InstantiateGameObject( rsc.lobbyCanvas, null, false );     // カンバスの生成
            // Reading ContentArea here runs its lookup and fills its cache.
            scrollPanel = LobbyScrollPanel.Create(ContentArea);
            scrollController = scrollPanel.ScrollRect;

            // デッキ編成更新イベント関連の設定
            AddUpdateEventDeckEdit();
        }
        
        /// <summary>
        /// Run as a coroutine after construction. It builds the menu list under the camera canvas
        /// and the battle menu under BattleArea. It then waits until the unit menu has finished
        /// initializing, builds the friend battle menu, and only then resizes the scroll content so
        /// the size takes in every panel just created. The magic card menu is not created here.
        /// </summary>
        public IEnumerator CreateAreaPanels()
        {
            // Reads the CameraCanvas property, so the lookup runs here if it has not run before.
            menuListControl = ZENVITEC.UI.LobbyMenu.MenuListControl.Create(CameraCanvas);
            // Parented to BattleArea, which comes from the scroll panel built in the constructor.
            battleMenuCtrl = ZENVITEC.UI.LobbyMenu.BattleMenuControl.Create(BattleArea);
            yield return CreateUnitMenu();
            CreateFriendBattleMenu();
            // This runs last because the size depends on the panels created above.
            scrollController.ChangeContentSize();
        }

        /// <summary>
        /// Sets the lobby scroll directly and does not touch either lock flag.
        /// </summary>
        public void SetLobbyScrollEnable( bool enable )
        {
            scrollController.scrollEnable = enable;
        }

        /// <summary>
        /// Returns early when only the sub lock is held. For example, after SubScrollLock, a call
        /// here changes nothing and the lobby keeps scrolling. Calling it again while already
        /// holding the main lock just disables the scroll again.
        /// </summary>
        public void MainScrollLock()
        {
            if( _isSubScrollLock && !_isMainScrollLock ) return;

            _isMainScrollLock = true;
            SetLobbyScrollEnable( false );
        }

        /// <summary>
        /// Disables scrolling only inside the magic card and unit menu panels; the lobby scroll
        /// stays as it is. It returns early when only the main lock is held, and any panel not yet
        /// created is skipped.
        /// </summary>
        public void SubScrollLock()
        {
            if( _isMainScrollLock && !_isSubScrollLock ) return;

            _isSubScrollLock = true;
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.SetScrollEnable( false );
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.SetScrollEnable( false );
        }

        /// <summary>
        /// Re-enables the lobby scroll and both list scrolls, whichever lock was taken, and then
        /// clears both flags so either lock can be taken next.
        /// </summary>
        public void UnLockScroll()
        {
            SetLobbyScrollEnable( true );
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.SetScrollEnable( true );
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.SetScrollEnable( true );

            _isMainScrollLock = false;
            _isSubScrollLock = false;
        }

        /*
        * フレンドバトルメニュー用UI生成処理群
        */
        public virtual void CreateFriendBattleMenu()
        {
            // The background and the home screen are each created once. After that, only the home
            // screen's active state changes, because DestroyFriendBattleMenu hides it instead of
            // destroying it.
            if( friendBattleBackground.IsNull() )
            {
                friendBattleBackground = Util.InstantiateUI<FriendBattle.BackControl>( rsc.FriendBattleBackground, FriendArea, null, false );
                friendBattleBackground.Initialize();
            }
            if( friendBattleHome.IsNull() )
            {
                friendBattleHome = Util.InstantiateUI<FriendBattle.HomeControl>( rsc.FriendBattleHome, FriendArea, null, false );
                friendBattleHome.Initialize();
                // Makes the home screen the second child of FriendArea. It therefore draws above
                // the first child, which is the background when FriendArea starts out empty.
                friendBattleHome.transform.SetSiblingIndex( 1 );
            }
            else
            {
                // This is the path taken after DestroyFriendBattleMenu has hidden the existing
                // home screen.
                friendBattleHome.gameObject.SetActive( true );
            }
        }

        /// <summary>
        /// Each call instantiates a new window and overwrites the field. A second call without
        /// DestroyFriendBattleJoinRoomId first leaves the earlier window in the scene with nothing
        /// here referring to it. The password, recruit and standby creators below follow the same
        /// rule.
        /// </summary>
        public virtual void CreateFriendBattleJoinRoomId()
        {
            friendBattleJoinId = Util.InstantiateUI<FriendBattle.JoinRoomIdControl>( rsc.FriendBattleJoinId, FriendArea, null, false );
            friendBattleJoinId.Initialize();
        }

        public virtual void CreateFriendBattleJoinPassword()
        {
            friendBattleJoinPass = Util.InstantiateUI<FriendBattle.JoinPasswordControl>( rsc.FriendBattleJoinPass, FriendArea, null, false );
            friendBattleJoinPass.Initialize();
        }

        public virtual void CreateFriendBattleRecruit()
        {
            friendBattleRecruit = Util.InstantiateUI<FriendBattle.RecruitControl>( rsc.FriendBattleRecruit, FriendArea, null, false );
            friendBattleRecruit.Initialize();
        }

        public virtual void CreateFriendBattleStandby()
        {
            friendBattleStandby = Util.InstantiateUI<FriendBattle.StandbyControl>( rsc.FriendBattleStandby, FriendArea, null, false );
            friendBattleStandby.Initialize();
        }

        /*
        * フレンドバトルメニュー用UI削除処理群
        */
        public virtual void DestroyFriendBattleMenu()
        {
            // Only hides the home screen, keeping the reference so CreateFriendBattleMenu can show
            // it again. The background stays active. There is no IsNull check here, so
            // CreateFriendBattleMenu must have run first.
            friendBattleHome.gameObject.SetActive( false );
        }

        public virtual void DestroyFriendBattleJoinRoomId()
        {
            // These destroy methods check for null first, so they can be called when their window
            // was never created.
            if( !friendBattleJoinId.IsNull())
                Util.DestroyUnityObject( friendBattleJoinId.gameObject );
        }

        public virtual void DestroyFriendBattleJoinPassword()
        {
            if( !friendBattleJoinPass.IsNull())
                Util.DestroyUnityObject( friendBattleJoinPass.gameObject );
        }

        public virtual void DestroyFriendBattleRecruit()
        {
            if( !friendBattleRecruit.IsNull())
                Util.DestroyUnityObject( friendBattleRecruit.gameObject );
        }

        public virtual void DestroyFriendBattleStandby()
        {
            if( !friendBattleStandby.IsNull())
                Util.DestroyUnityObject( friendBattleStandby.gameObject );
        }

        /// <summary>
        /// Hides the home screen first and then destroys the four sub-windows. It carries the same
        /// requirement as DestroyFriendBattleMenu, that the home screen already exists.
        /// </summary>
        public virtual void DestroyAllFriendBattleWindow()
        {
            DestroyFriendBattleMenu();
            DestroyFriendBattleJoinRoomId();
            DestroyFriendBattleJoinPassword();
            DestroyFriendBattleRecruit();
            DestroyFriendBattleStandby();
        }

        /*
        * バトルロード中用UI生成削除処理群
        */
        public virtual void CreateMatchingPanel()
        {
            // The background goes under systemManager.canvasManager.preOverlayCanvas, outside this
            // lobby canvas, while the matching panel goes under OverlayArea. matchingBack itself
            // is stored on systemManager through its property.
            matchingBack = Util.InstantiateUI<Load.MatchingBackControl>( rsc.MatchingBackPanel, systemManager.canvasManager.preOverlayCanvas, null, false );
            matchingBack.Initialize();
            matchingPanel = Util.InstantiateUI<Matching.MatchingControl>( rsc.MatchingPanel, OverlayArea, null, false );
            matchingPanel.Initialize();
        }

        /// <summary>
        /// With the default false, only the panel is removed and the background stays.
        /// DestroyMatchingPanel(true) removes both.
        /// </summary>
        public virtual void DestroyMatchingPanel( bool withBack = false )
        {
            if( !matchingPanel.IsNull() )
                Util.DestroyUnityObject( matchingPanel.gameObject );

            if( withBack && !matchingBack.IsNull() )
                Util.DestroyUnityObject( matchingBack.gameObject );
        }

        /// <summary>
        /// Shares the matchingBack property with CreateMatchingPanel, so calling both replaces the
        /// stored background with the newer one.
        /// </summary>
        public virtual void CreateFriendBattleMatchingPanel()
        {
            matchingBack = Util.InstantiateUI<Load.MatchingBackControl>( rsc.MatchingBackPanel, systemManager.canvasManager.preOverlayCanvas, null, false );
            matchingBack.Initialize();
            roomMatchingPanel = Util.InstantiateUI<Matching.RoomMatchingControl>( rsc.MatchingRoomPanel, OverlayArea, null, false );
            roomMatchingPanel.Initialize();
        }

        /// <summary>
        /// This is the counterpart of CreateFriendBattleMatchingPanel: it removes
        /// roomMatchingPanel, and removes the background only when withBack is true.
        /// </summary>
        public virtual void DestroyFriendBattleReady( bool withBack = false )
        {
            if( !roomMatchingPanel.IsNull() )
                Util.DestroyUnityObject( roomMatchingPanel.gameObject );

            if( withBack && !matchingBack.IsNull() )
                Util.DestroyUnityObject( matchingBack.gameObject );
        }

        /// <summary>
        /// The unit sell windows are initialized with InitializeUnit. Each creation overwrites its
        /// field in the same way as the friend battle windows.
        /// </summary>
        public virtual void CreateSellUnitSelect()
        {
            sellUnitSelect = Util.InstantiateUI<Sell.SellSelectControl>( rsc.SellSelect, WindowArea, null, false );
            sellUnitSelect.InitializeUnit();
        }
        public virtual void CreateSellUnitConfirm()
        {   
            sellUnitConfirm = Util.InstantiateUI<Sell.SellConfirmControl>( rsc.SellConfirm, WindowArea, null, false );
            sellUnitConfirm.InitializeUnit();
        }
        public virtual void CreateSellUnitResult()
        {
            sellUnitResult = Util.InstantiateUI<Sell.SellResultControl>( rsc.SellResult, WindowArea, null, false );
            sellUnitResult.InitializeUnit();
        }
        /// <summary>
        /// Destroying a window leaves the field pointing at the destroyed object; later creation
        /// simply reassigns it.
        /// </summary>
        public virtual void DestroySellUnitSelect()
        {
            if(!sellUnitSelect.IsNull()) Util.DestroyUnityObject(sellUnitSelect.gameObject);
        }
        public virtual void DestroySellUnitConfirm()
        {
            if (!sellUnitConfirm.IsNull()) Util.DestroyUnityObject(sellUnitConfirm.gameObject);
        }
        public virtual void DestroySellUnitResult()
        {
            if (!sellUnitResult.IsNull()) Util.DestroyUnityObject(sellUnitResult.gameObject);
        }

        /// <summary>
        /// Instantiates the same SellSelect, SellConfirm and SellResult resources as the unit
        /// versions, but keeps them in separate fields so both sets can exist at once.
        /// </summary>
        public virtual void CreateSellMagicSelect()
        {
            sellMagicSelect = Util.InstantiateUI<Sell.SellSelectControl>(rsc.SellSelect, WindowArea, null, false);
        }
        public virtual void CreateSellMagicConfirm()
        {
            sellMagicConfirm = Util.InstantiateUI<Sell.SellConfirmControl>(rsc.SellConfirm, WindowArea, null, false);
        }
        public virtual void CreateSellMagicResult()
        {
            sellMagicResult = Util.InstantiateUI<Sell.SellResultControl>(rsc.SellResult, WindowArea, null, false);
        }
        public virtual void DestroySellMagicSelect()
        {
            if (!sellMagicSelect.IsNull()) Util.DestroyUnityObject(sellMagicSelect.gameObject);
        }
        public virtual void DestroySellMagicConfirm()
        {
            if (!sellMagicConfirm.IsNull()) Util.DestroyUnityObject(sellMagicConfirm.gameObject);
        }
        public virtual void DestroySellMagicResult()
        {
            if (!sellMagicResult.IsNull()) Util.DestroyUnityObject(sellMagicResult.gameObject);
        }

        /*
        * デッキ編成メニュー用UI生成処理群
        */
        public IEnumerator CreateUnitMenu()            // ユニットメニュー表示
        {
            // The first call creates the unit menu and waits for its Initialize coroutine. Later
            // calls only re-enable it, which matches DeleteUnitMenu disabling the menu rather than
            // destroying it.
            if( deckEditUnitMenuControl.IsNull() )
            {
                deckEditUnitMenuControl = UnitPanelControl.Create(DeckMenuArea);
                yield return deckEditUnitMenuControl.Initialize();
            }
            else deckEditUnitMenuControl.SetEnable( true );
        }

        /// <summary>
        /// Disables the menu and keeps it, so its state survives until CreateUnitMenu enables it
        /// again.
        /// </summary>
        public void DeleteUnitMenu()            // ユニットメニュー非表示
        {
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.SetEnable( false );
        }

        /// <summary>
        /// Instantiates a new detail panel under DeckStatusArea on each call and waits until
        /// SetUnitData has finished filling it with unitData.
        /// </summary>
        public IEnumerator CreateUnitDetail( int unitNo, UnitStruct unitData )       // ユニット詳細表示
        {
            deckEditUnitDetaileControl = Util.InstantiateUI<UnitDetailPanelControl>( rsc.UnitStatus, DeckStatusArea, null, false );
            yield return deckEditUnitDetaileControl.SetUnitData( unitData );
        }

        public void DeleteUnitDetail()                   // ユニット詳細非表示
        {
            if( !deckEditUnitDetaileControl.IsNull() )
                Util.DestroyUnityObject( deckEditUnitDetaileControl.gameObject );
        }

        /// <summary>
        /// The unit is set after Initialize, so the illustration panel is prepared before it is
        /// given the unit number.
        /// </summary>
        public void CreateUnitImage(int unitNo)          // ユニットイラスト表示
        {
            deckEditUnitIllustControl = UnitIllustPanelControl.Create(OtherArea);
            deckEditUnitIllustControl.Initialize();
            deckEditUnitIllustControl.SetUnit(unitNo);
        }
        public void DeleteUnitImage()                       // ユニットイラスト非表示
        {
            if( !deckEditUnitIllustControl.IsNull() )
                Util.DestroyUnityObject( deckEditUnitIllustControl.gameObject );
        }

        /// <summary>
        /// Initialize runs first, then the level-up data is run through the inherited
        /// StartCoroutine, and this coroutine waits on the result. UnitLevelUpExec later starts the
        /// animation on this same panel.
        /// </summary>
        public IEnumerator CreateUnitLevelUp( UnitStruct prevUnitInfo, UnitStruct curUnitInfo )       // ユニットレベルアップ確認表示
        {
            deckEditUnitLevelUpControl = Util.InstantiateUI<UnitLevelUpPanelControl>( rsc.LobbyUnitLevelUpPanel, OtherArea, null, false );
            deckEditUnitLevelUpControl.Initialize();                
            yield return StartCoroutine( deckEditUnitLevelUpControl.SetLevelUpUnitData( prevUnitInfo, curUnitInfo ) );
        }

        public void DeleteUnitLevelUp()                  // ユニットレベルアップ確認非表示
        {
            if( !deckEditUnitLevelUpControl.IsNull() )
                Util.DestroyUnityObject( deckEditUnitLevelUpControl.gameObject );
        }

        /// <summary>
        /// Follows the same order as CreateUnitLevelUp: instantiate under OtherArea, initialize,
        /// then wait for SetSkillData with the previous and current skill and experience.
        /// </summary>
        public IEnumerator CreateSkillLevelUp(SkillStruct prevSkillInfo, int prevExp, SkillStruct curSkillInfo, int curExp)      // スキルレベルアップ確認表示
        {
            deckEditSkillLevelUpControl = Util.InstantiateUI<SkillLevelUpPanelControl>( rsc.LobbySkillLevelUpPanel, OtherArea, null, false );
            deckEditSkillLevelUpControl.Initialize();
            yield return StartCoroutine( deckEditSkillLevelUpControl.SetSkillData( prevSkillInfo, prevExp, curSkillInfo, curExp ) );
        }

        public void DeleteSkillLevelUp()                 // スキルレベルアップ確認非表示
        {
            if( !deckEditSkillLevelUpControl.IsNull() )
                Util.DestroyUnityObject( deckEditSkillLevelUpControl.gameObject );
        }

        public void CreateChangeSkill()
        {
        }

        public void DeleteChangeSkill()
        {
        }

        public void CreateSkillPreview()
        {
        }

        public void DeleteSkillPreview()
        {
        }
        
        /// <summary>
        /// Follows the same pattern as CreateUnitMenu: the menu is created and initialized once,
        /// then re-enabled on later calls because DeleteMagicMenu only disables it.
        /// </summary>
        public IEnumerator CreateMagicMenu()            // 魔法カードメニュー表示
        {
            if( deckEditMagicCardControl.IsNull() )
            {
                deckEditMagicCardControl = Util.InstantiateUI<MagicCardPanelControl>( rsc.LobbyMagicCardPanel, DeckMenuArea, null, false );
                yield return StartCoroutine( deckEditMagicCardControl.Initialize() );
            }
            else deckEditMagicCardControl.SetEnable( true );
        }

        public void DeleteMagicMenu()          // 魔法カード関連の表示を削除する
        {
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.SetEnable( false );
        }

        /// <summary>
        /// The magic number is passed straight to Initialize; this method does not start or wait on
        /// any coroutine.
        /// </summary>
        public void CreateMagicDetail( int magicNo )    // 魔法カードの詳細を表示
        {
            deckEditMagicCradDetailControl = Util.InstantiateUI<MagicCardDetailPanelControl>( rsc.MagicStatusControl, DeckStatusArea, null, false );
            deckEditMagicCradDetailControl.Initialize( magicNo );
        }

        public void DeleteMagicDetail()                 // 魔法カードの詳細を非表示
        {
            if( !deckEditMagicCradDetailControl.IsNull() )
                Util.DestroyUnityObject( deckEditMagicCradDetailControl.gameObject );
        }

        /// <summary>
        /// The slot index given here is handed to the unlock panel, which CreateOpenedMagicSlot
        /// later switches to its unlocked state.
        /// </summary>
        public void CreateOpenMagicSlot(int slotIdx)    // 魔法カード解放枠選択を表示
        {
            deckEditUnlockMagicCardControl = Util.InstantiateUI<UnLockMagicCardPanelControl>( rsc.LobbyUnLockMagicPanel, OtherArea, null, false );
            deckEditUnlockMagicCardControl.Initialize( slotIdx );
        }

        public void DeleteOpenMagicSlot()                   // 魔法カード解放枠選択を非表示
        {
            if( !deckEditUnlockMagicCardControl.IsNull() )
                Util.DestroyUnityObject( deckEditUnlockMagicCardControl.gameObject );
        }

        /// <summary>
        /// When the selection panel exists, it is switched to its unlocked state in place instead
        /// of a new object being created.
        /// </summary>
        public void CreateOpenedMagicSlot()                 // 解放された魔法カード解放枠を表示
        {
            if( !deckEditUnlockMagicCardControl.IsNull() )
                deckEditUnlockMagicCardControl.ChangeUnLock();
            else
                DeleteOpenMagicSlot();
        }

        /// <summary>
        /// Destroys the same object as DeleteOpenMagicSlot, because the opened state is shown by
        /// that same panel.
        /// </summary>
        public void DeleteOpenedMagicSlot()                 // 解放された魔法カード解放枠を非表示
        {
            if( !deckEditUnlockMagicCardControl.IsNull() )
                Util.DestroyUnityObject( deckEditUnlockMagicCardControl.gameObject );
        }

        /// <summary>
        /// Follows the same order as the unit level-up: initialize, then wait for
        /// SetLevelUpMagicData. MagicLevelUpExec starts the animation afterwards.
        /// </summary>
        public IEnumerator CreateMagicLevelUp(MagicStruct prevMagicInfo, MagicStruct curMagicInfo)       // 魔法カードレベルアップ確認画面を表示
        {
            deckEditMagicLevelUpControl = Util.InstantiateUI<MagicLevelUpPanelControl>( rsc.LobbyMagicLevelUpPanel, OtherArea, null, false );
            deckEditMagicLevelUpControl.Initialize();
            yield return StartCoroutine( deckEditMagicLevelUpControl.SetLevelUpMagicData( prevMagicInfo, curMagicInfo ) );
        }

        public void DeleteMagicLevelUp()              // 魔法カードレベルアップ確認画面を非表示
        {
            if( !deckEditMagicLevelUpControl.IsNull() )
                Util.DestroyUnityObject( deckEditMagicLevelUpControl.gameObject );
        }


        // ユニット選択処理
        public void deckEditSelectUnit(int unitNo)
        {
            // This handler and the selection and exchange handlers below only forward to the menu
            // that owns the item, and do nothing while that menu does not exist.
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.SelectUnit( unitNo );
        }

        // 魔法カード選択処理
        public void deckEditSelectMagic(int magicNo)
        {
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.SelectMagic( magicNo );
        }

        // ユニット交換
        public void deckEditExchangeUnit( int unitNo, int dstUnitNo )
        {
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.ExchangeUnit( unitNo, dstUnitNo );
        }

        // 選択アクティブデッキ変更処理
        public void deckEditChangeActiveDeck( int deckNo )
        {            
            // Both menus receive the deck number, so the unit list and the magic card list switch
            // to the same deck.
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.ChangeActiveDeck( deckNo );

            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.ChangeActiveDeck( deckNo );
        }

        // 魔法カード交換
        public void deckEditExchangeMagic( int magicNo, int dstMagicNo )
        {
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.ExchangeMagic( magicNo, dstMagicNo );
        }

        /// <summary>
        /// The sold unit is removed from the menu list and passed to the open detail panel as well.
        /// </summary>
        public void deckEditSellUnit(UnitStruct sellUnit)
        {
            if (!deckEditUnitMenuControl.IsNull())
                deckEditUnitMenuControl.SellUnit(sellUnit);
            if (!deckEditUnitDetaileControl.IsNull())
                deckEditUnitDetaileControl.SellUnit(sellUnit);
        }
        /// <summary>
        /// Refreshes the data of both list menus; any menu not yet created is skipped.
        /// </summary>
        public void deckEditUpdateData()
        {
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.UpdateUnitData();

            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.UpdateMagicData();
        }

        /// <summary>
        /// Waits for the unit menu to rebuild its deck list, then asks Unity to unload unused
        /// assets. The unload is requested even when no unit menu exists, and its asynchronous
        /// operation is not waited on.
        /// </summary>
        public IEnumerator deckEditUpdateActiveDeck(int deckNo)
        {
            if( !deckEditUnitMenuControl.IsNull() )
                yield return StartCoroutine( deckEditUnitMenuControl.UpdateDeckList() );

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Updates the list and the detail panel, then requests an asset unload, as
        /// deckEditUpdateActiveDeck does.
        /// </summary>
        public void deckEditUnitLevelUp(UnitStruct levelupUnit)
        {
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.UnitLevelUp( levelupUnit );

            if( !deckEditUnitDetaileControl.IsNull() )
                deckEditUnitDetaileControl.LevelUpUnit( levelupUnit );

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// The detail panel is refreshed through LevelUpUnit with the whole unit, since the skill
        /// change arrives as a unit value.
        /// </summary>
        public void deckEditSkillLevelUp( UnitStruct skillLevleUpUnit )
        {
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.SkillLevelUp( skillLevleUpUnit );

            if( !deckEditUnitDetaileControl.IsNull() )
                deckEditUnitDetaileControl.LevelUpUnit( skillLevleUpUnit );
        }

        public void deckEditMagicLevelUp( MagicStruct magic )
        {
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.MagicLevelUp( magic );
            if( !deckEditMagicCradDetailControl.IsNull() )
                deckEditMagicCradDetailControl.LevelUpMagic( magic );
        }

        /// <summary>
        /// Only the unit menu receives the inspected unit; the detail panel is not updated here.
        /// </summary>
        public void deckEditUnitInspected(UnitStruct unitInfo)
        {
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.UnitInspected( unitInfo );
        }

        public void deckEditMagicInspected(MagicStruct magicInfo)
        {
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.MagicInspected( magicInfo );
        }

        /// <summary>
        /// These three methods use their level-up panel without a null check, so the matching
        /// Create coroutine must have run first. They return the Coroutine so callers can yield on
        /// the animation.
        /// </summary>
        public Coroutine UnitLevelUpExec()
        {
            return StartCoroutine( deckEditUnitLevelUpControl.StartLevelUp() );
        }

        public Coroutine MagicLevelUpExec()
        {
            return StartCoroutine( deckEditMagicLevelUpControl.StartLevelUp() );
        }

        public Coroutine SkillLevelUpExec()
        {
            return StartCoroutine( deckEditSkillLevelUpControl.StartLevelUp() );
        }

        /// <summary>
        /// UpdateUserRank, UpdateUserExp and UpdateSoul send the same value to up to four panels,
        /// and each panel is optional. They are reached through the events subscribed in
        /// AddUpdateEventDeckEdit.
        /// </summary>
        public void UpdateUserRank(int rank)
        {
            if( !battleMenuCtrl.IsNull() )
                battleMenuCtrl.SetUserRank( rank );
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.UpdateUserRank( rank );
            if( !deckEditUnitDetaileControl.IsNull() )
                deckEditUnitDetaileControl.UpdateUserRank( rank );
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.UpdateUserRank( rank );
        }

        public void UpdateUserExp( int exp )
        {
            if( !battleMenuCtrl.IsNull() )
                battleMenuCtrl.SetUserExp( exp );
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.UpdateUserExp( exp );
            if( !deckEditUnitDetaileControl.IsNull() )
                deckEditUnitDetaileControl.UpdateUserExp( exp );
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.UpdateUserExp( exp );
        }

        public void UpdateSoul( int soul )
        {
            if( !battleMenuCtrl.IsNull() )
                battleMenuCtrl.SetSoul( soul );
            if( !deckEditUnitMenuControl.IsNull() )
                deckEditUnitMenuControl.UpdateSoul( soul );
            if( !deckEditUnitDetaileControl.IsNull() )
                deckEditUnitDetaileControl.UpdateSoul( soul );
            if( !deckEditMagicCardControl.IsNull() )
                deckEditMagicCardControl.UpdateSoul( soul );
        }

        /// <summary>
        /// Forwards the new panel ID to each menu that exists, and also refreshes the list data
        /// when LobbyDataManager has IsUpdateUnitMagic set.
        /// </summary>
        public void ChangeActivePanel( int activePanelID )
        {
            if( !deckEditUnitMenuControl.IsNull() )
            {
                deckEditUnitMenuControl.ChangeActivePanel( activePanelID );
                if ( lobbyDataManager.IsUpdateUnitMagic )
                    deckEditUnitMenuControl.UpdateUnitData();
            }

            if( !deckEditMagicCardControl.IsNull() )
            {
                deckEditMagicCardControl.ChangeActivePanel( activePanelID );
                if( lobbyDataManager.IsUpdateUnitMagic )
                    deckEditMagicCardControl.UpdateMagicData();
            }

            if( !battleMenuCtrl.IsNull() )
                battleMenuCtrl.ChangeActivePanel( activePanelID );

            // The flag is cleared unconditionally. For example, if it is true while neither
            // deck-edit menu exists, this change clears it and no refresh happens; the next panel
            // change sees false.
            lobbyDataManager.IsUpdateUnitMagic = false;
        }
    }
}

using ZENVITEC.Context;
using ZENVITEC.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.UI.LobbyMenu;


namespace ZENVITEC.UI
{
    /// <summary>
    /// ロビーシーン　ユニットイラスト
    /// </summary>
    public class UnitIllustPanel : SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private Image _unitIllust;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private Button _cancelButton;

        public virtual Image unitIllust
        {
            get { return _unitIllust; }
            set { _unitIllust = value; }
        }

        /// <summary>
        /// スクロールレクト
        /// </summary>
        public virtual ScrollRect scrollRect
        {
            get { return _scrollRect; }
            set { _scrollRect = value; }
        }

        /// <summary>
        /// 中止ボタン
        /// </summary>
        public virtual Button cancelButton
        {
            get { return _cancelButton; }
            set { _cancelButton = value; }
        }
    }

    /// <summary>
    /// ロビーシーンのユニットイラストパネル
    /// </summary>
    public class UnitIllustPanelControl : UIVariablePanel, DesignScriptEditor.IDesignScript
    {
        #region 変数

        private UnitIllustPanel menuLandScape;
        private UnitIllustPanel menuPortrait;

        #endregion

        #region プロパティ

        public UnitIllustPanel LandScapeMenu => menuLandScape.IsNull() ? menuLandScape = landscapePrefabObject.FindReference<UnitIllustPanel>() : menuLandScape;
        public UnitIllustPanel PortraitMenu => menuPortrait.IsNull() ? menuPortrait = portraitPrefabObject.FindReference<UnitIllustPanel>() : menuPortrait;

        #endregion

        /// <summary>
        /// Instantiates the illustration prefab under parent. Initialize still has to be called
        /// before SetUnit so the listeners and initial hidden state are in place.
        /// </summary>
        public static UnitIllustPanelControl Create(Transform parent)
        {
            return Util.InstantiateUI<UnitIllustPanelControl>(Environment.Resource.LobbyUnitIllustPanel, parent);
        }

        public void Initialize()
        {
            InternalContext.Initialize(LandScapeMenu);
            InternalContext.Initialize(PortraitMenu);
        }

        /// <summary>
        /// ユニット設定
        /// </summary>
        /// <param name="unitNo">ユニットのマスターNo</param>
        public void SetUnit(int unitNo)
        {
            // Loads the artwork once for each layout, so the bundle is requested twice.
            InternalContext.SetUnitData(LandScapeMenu, unitNo);
            InternalContext.SetUnitData(PortraitMenu, unitNo);

        }

        protected new abstract class InternalContext : LobbyContextAbstract
        {
            #region メソッド

            /// <summary>
            /// 初期設定
            /// </summary>
            /// <param name="panel"></param>
            public static void Initialize(UnitIllustPanel panel)
            {
                // Centres the scroll view on the artwork in both directions.
                panel.scrollRect.horizontalNormalizedPosition = 0.5f;
                panel.scrollRect.verticalNormalizedPosition = 0.5f;
                AddEvent(panel);
                // Kept hidden until the sprite has loaded, so an empty Image is never shown.
                panel.unitIllust.gameObject.SetActive(false);
            }

            public static void AddEvent(UnitIllustPanel panel)
            {
                panel.cancelButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickUnitImage_ToUnitDetail.Invoke();
                });
            }

            /// <summary>
            /// ユニット設定
            /// </summary>
            /// <param name="panel"></param>
            /// <param name="unitNo"></param>
            public static void SetUnitData(UnitIllustPanel panel, int unitNo)
            {
                // An unknown unit number leaves the artwork hidden.
                var unitData = masterDataManager.unit.Find(unitNo);
                if (unitData.IsNull()) return;
                // The bundle path doubles as the asset name without its extension; for example
                // "units/a01.png" loads asset "a01".
                string assetName = System.IO.Path.GetFileNameWithoutExtension(unitData.image);
                Sprite charaImage = null;
                // The callback may run after this method returns. The sprite and visibility are
                // set only when the bundle arrives, and a null bundle leaves the image hidden.
                ZENVITEC.Context.Load.LoadManagedAssetBundle((res) =>
                {
                    if (res.IsNull()) return;
                    charaImage = res.LoadAsset<Sprite>(assetName);

                    panel.unitIllust.sprite = charaImage;
                    panel.unitIllust.gameObject.SetActive(true);
                }, unitData.image, true);
                // Runs right after the load is requested, not after the callback, so it cannot
                // release this sprite's bundle.
                Resources.UnloadUnusedAssets();
            }

            #endregion
        }
    }
}

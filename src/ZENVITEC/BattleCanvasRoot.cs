//--------------------------------------
//- ZENVITEC
//- BattleCanvasRoot.cs
//- バトルキャンバスのルートクラス
//- キャンバス上に表示する際は必ずいずれかのRectTransformを親にしてね
//--------------------------------------

using Solnemex;
using ZENVITEC.Unit;
using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// Holds the battle canvas's parent areas and UI camera as inspector-set references and exposes
    /// them read-only; BattleCanvasManager parents every UI it creates under one of these areas.
    /// </summary>
    public class BattleCanvasRoot : SolnemexBehaviour
    {
        #region メンバ変数
        /// <summary>
        /// Parent of UI that tracks world positions: the damage indicator and the overhead
        /// lifebars.
        /// </summary>
        [SerializeField] private RectTransform _worldArea;
        /// <summary>
        /// Parent of the main battle HUD.
        /// </summary>
        [SerializeField] private RectTransform _hudArea;
        /// <summary>
        /// Parent of the count panel, the result screen and the timeline.
        /// </summary>
        [SerializeField] private RectTransform _windowArea;
        /// <summary>
        /// Parent of the battle status panel.
        /// </summary>
        [SerializeField] private RectTransform _emotionArea;
        [SerializeField] private RectTransform _alertArea;
        [SerializeField] private Camera _uiCamera;
        #endregion

        public RectTransform worldArea 
        {
            get
            {
                return (_worldArea);
            }
        }
        
        public RectTransform hudArea
        {
            get
            {
                return (_hudArea);
            }
        }

        public RectTransform windowArea
        {
            get
            {
                return (_windowArea);
            }
        }
        
        public RectTransform emotionArea
        {
            get
            {
                return (_emotionArea);
            }
        }

        public RectTransform alertArea
        {
            get
            {
                return (_alertArea);
            }
        }

        public Camera uiCamera
        {
            get
            {
                return (_uiCamera);
            }
        }
    }
}

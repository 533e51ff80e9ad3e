using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle
{
    /// <summary>
    /// 頭上ライフバーのデザイン
    /// The parts of one overhead bar prefab (ally or enemy); OverheadLifebarCtrl moves and fills
    /// them.
    /// </summary>
    public class OverheadLifebar : Solnemex.SolnemexBehaviour
    {
        [SerializeField]
        CanvasGroup _canvasGroup;
        [SerializeField]
        RectTransform _rectTra;
        [SerializeField]
        Text _level;
        [SerializeField]
        Image _hpGauge;
        [SerializeField]
        Image _spGauge;
        [SerializeField]
        GameObject _spBarObj;
        [SerializeField]
        RectTransform _buffIconParent;

        /// <summary>
        /// Hides the whole bar while its unit is off screen or dead.
        /// </summary>
        public CanvasGroup canvasGroup
        {
            get { return _canvasGroup; }
        }

        /// <summary>
        /// Placed on the overlay canvas at the unit's head.
        /// </summary>
        public RectTransform rectTra
        {
            get { return _rectTra; }
        }

        public Text level
        {
            get { return _level; }
        }

        public Image hpGauge
        {
            get { return _hpGauge; }
        }

        public Image spGauge
        {
            get { return _spGauge; }
        }

        /// <summary>
        /// Shown for player units only.
        /// </summary>
        public GameObject spBarObj
        {
            get { return _spBarObj; }
        }

        /// <summary>
        /// The buff and debuff icons are created under this.
        /// </summary>
        public RectTransform buffIconParent
        {
            get { return _buffIconParent; }
        }
    }
}

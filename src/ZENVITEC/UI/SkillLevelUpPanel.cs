using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ZENVITEC.UI
{
    /// <summary>
    /// View component holding the references for one orientation of the skill level-up panel; the
    /// control drives a landscape and a portrait copy.
    /// </summary>
    public class SkillLevelUpPanel : Solnemex.SolnemexBehaviour, IDesignScript
    {
        /// <summary>スキルアイコン.</summary>
        [SerializeField]
        private Image _icon;
        /// <summary>
        /// Static skill icon, shown once the sprite has loaded.
        /// </summary>
        [DesignScript("スキルアイコン", "スキルアイコン", kind = "Scrollview", index = 0, link = true)]
        public virtual Image icon
        {
            set { _icon = value; }
            get { return _icon; }
        }

        /// <summary>アニメーションアイコン.</summary>
        [SerializeField]
        private Image _animationIcon;
        /// <summary>
        /// Shares the sprite with the static icon but starts hidden.
        /// </summary>
        [DesignScript("アニメーションアイコン", "アニメーションのアイコン", kind = "Scrollview", index = 0, link = true)]
        public virtual Image animationIcon
        {
            set { _animationIcon = value; }
            get { return _animationIcon; }
        }

        /// <summary>アイコンアニメーター.</summary>
        [SerializeField]
        private Animator[] _iconAnimator;
        [DesignScript("アイコンアニメーター", "アイコンアニメーター", kind = "Scrollview", index = 0, link = true)]
        public virtual Animator[] iconAnimator
        {
            set { _iconAnimator = value; }
            get { return _iconAnimator; }
        }

        /// <summary>アニメーションオブジェクト.</summary>
        [SerializeField]
        private GameObject _animationObj;
        [DesignScript("アニメーションオブジェクト", "アニメーションオブジェクト", kind = "Scrollview", index = 0, link = true)]
        public virtual GameObject animationObj
        {
            set { _animationObj = value; }
            get { return _animationObj; }
        }

        /// <summary>アイコンのオブジェクト.</summary>
        [SerializeField]
        private GameObject _iconObj;
        [DesignScript("アイコンのオブジェクト", "アイコンのオブジェクト", kind = "Scrollview", index = 0, link = true)]
        public virtual GameObject iconObj
        {
            set { _iconObj = value; }
            get { return _iconObj; }
        }

        /// <summary>マスクのオブジェクト.</summary>
        [SerializeField]
        private Image _maskGauge;
        /// <summary>
        /// Its fillAmount is the moving part of the gauge in every phase of the animation.
        /// </summary>
        [DesignScript("マスクのオブジェクト", "マスクのオブジェクト", kind = "Scrollview", index = 0, link = true)]
        public virtual Image maskGauge
        {
            set { _maskGauge = value; }
            get { return _maskGauge; }
        }
        
        /// <summary>ビフォアゲージ.</summary>
        [SerializeField]
        private Image _beforeGauge;
        /// <summary>
        /// Shown only during phase 1, while the old experience drains.
        /// </summary>
        [DesignScript("ビフォアゲージ", "ビフォアゲージ", kind = "Scrollview", index = 0, link = true)]
        public virtual Image beforeGauge
        {
            set { _beforeGauge = value; }
            get { return _beforeGauge; }
        }

        /// <summary>アフターゲージ.</summary>
        [SerializeField]
        private Image _afterGauge;
        /// <summary>
        /// Shown from phase 2 on, for the post-upgrade state.
        /// </summary>
        [DesignScript("アフターゲージ", "アフターゲージ", kind = "Scrollview", index = 0, link = true)]
        public virtual Image afterGauge
        {
            set { _afterGauge = value; }
            get { return _afterGauge; }
        }

        /// <summary>経験値.</summary>
        [SerializeField]
        private Text _expText;
        [DesignScript("経験値", "経験値", kind = "Scrollview", index = 0, link = true)]
        public virtual Text expText
        {
            set { _expText = value; }
            get { return _expText; }
        }

        /// <summary>閉じるボタン.</summary>
        [SerializeField]
        private Button _closeButton;
        [DesignScript("閉じるボタン", "閉じるボタン", kind = "Scrollview", index = 0, link = true)]
        public virtual Button closeButton
        {
            set { _closeButton = value; }
            get { return _closeButton; }
        }

        /// <summary>スクロールレクト.</summary>
        [SerializeField]
        private ScrollRect _scrollRect;
        [DesignScript("スクロールレクト", "スクロールレクト", kind = "Scrollview", index = 0, link = true)]
        public virtual ScrollRect scrollRect
        {
            set { _scrollRect = value; }
            get { return _scrollRect; }
        }

        /// <summary>コンテンツのレクト.</summary>
        [SerializeField]
        private RectTransform _contentRect;
        /// <summary>
        /// Parent of the before/after stat rows; phase 3 makes it visible.
        /// </summary>
        [DesignScript("コンテンツのレクト", "コンテンツのレクト", kind = "Scrollview", index = 0, link = true)]
        public virtual RectTransform contentRect
        {
            set { _contentRect = value; }
            get { return _contentRect; }
        }

        /// <summary>"LEVEL_UP".</summary>
        [SerializeField]
        private Image _levelUpImage;
        [DesignScript(@"""LEVEL_UP""", @"""LEVEL_UP""", kind = "Scrollview", index = 0, link = true)]
        public virtual Image levelUpImage
        {
            set { _levelUpImage = value; }
            get { return _levelUpImage; }
        }

        /// <summary>テキストエリア.</summary>
        [SerializeField]
        private GameObject _textArea;
        /// <summary>
        /// Hidden until phase 2 and then kept visible through phase 4.
        /// </summary>
        [DesignScript("テキストエリア", "テキストエリア", kind = "Scrollview", index = 0, link = true)]
        public virtual GameObject textArea
        {
            set { _textArea = value; }
            get { return _textArea; }
        }
    }
}

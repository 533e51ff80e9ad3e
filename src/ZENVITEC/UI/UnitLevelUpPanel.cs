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
    /// ロビーシーン　ユニットレベルアップポップアップ
    /// </summary>
    public class UnitLevelUpPanel : SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private Image _icon;

        /// <summary>
        /// A second icon image kept apart from icon, with its own Animator.
        /// </summary>
        [SerializeField]
        private Image _animationIcon;

        [SerializeField]
        private Animator _iconAnimator;

        /// <summary>
        /// The before, after and mask gauge images sit together in this popup so the experience
        /// gained can be drawn as a gauge change.
        /// </summary>
        [SerializeField]
        private Image _maskGauge;

        [SerializeField]
        private Image _beforeGauge;

        [SerializeField]
        private Image _afterGauge;

        [SerializeField]
        private Text _exp;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private RectTransform _contentRect;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private Image _levelUpImage;

        /// <summary>
        /// A separate object from the level-up image, so the two can be shown or hidden
        /// independently.
        /// </summary>
        [SerializeField]
        private GameObject _textArea;

        public virtual Image icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public virtual Image animationIcon
        {
            get { return _animationIcon; }
            set { _animationIcon = value; }
        }

        public virtual Animator iconAnimator
        {
            get { return _iconAnimator; }
            set { _iconAnimator = value; }
        }

        public virtual Image maskGauge
        {
            get { return _maskGauge; }
            set { _maskGauge = value; }
        }

        public virtual Image beforeGauge
        {
            get { return _beforeGauge; }
            set { _beforeGauge = value; }
        }

        public virtual Image afterGauge
        {
            get { return _afterGauge; }
            set { _afterGauge = value; }
        }

        public virtual Text exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        public virtual Button closeButton
        {
            get { return _closeButton; }
            set { _closeButton = value; }
        }

        public virtual RectTransform contentRect
        {
            get { return _contentRect; }
            set { _contentRect = value; }
        }

        public virtual ScrollRect scrollRect
        {
            get { return _scrollRect; }
            set { _scrollRect = value; }
        }

        public virtual Image levelUpImage
        {
            get { return _levelUpImage; }
            set { _levelUpImage = value; }
        }

        public virtual GameObject textArea
        {
            get { return _textArea; }
            set { _textArea = value; }
        }
    }
}

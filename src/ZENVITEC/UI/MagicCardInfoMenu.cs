using UnityEngine;
using UnityEngine.UI;
using Solnemex;

namespace ZENVITEC.UI
{
    /// <summary>
    /// Holds the references for one card entry in the card list. It only exposes inspector fields
    /// through virtual properties and has no behaviour of its own.
    /// </summary>
    public class MagicCardInfoMenu : SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {        
        [SerializeField]
        private Button _selectButton;
        
        [SerializeField]
        private GameObject _selectMagic;

        [SerializeField]
        private Button _statusButton;

        [SerializeField]
        private Image _statusImage;

        [SerializeField]
		private Image _levelUpImage;

        [SerializeField]
        private Text _name;

        [SerializeField]
        private GameObject _levelUp;

        [SerializeField]
        private GameObject _unlevelUp;

        [SerializeField]
        private Text _levelText;

        [SerializeField]
        private Image _expGauge;

        [SerializeField]
        private Text _exp;

        [SerializeField]
        private Image _magicBaseImage;

        [SerializeField]
        private Image _magicImage;

        [SerializeField]
        private Image _newIcon;

        [SerializeField]
        private Image _levelUpIcon;

        [SerializeField]
        private Animator _effectAnimation;

        [SerializeField]
        private Animator _selectAnimation;

        [SerializeField]
        private Text _statusText;

        [SerializeField]
        private DeckMenuIconLoad _iconLoad;

        #region Properties 
        public virtual Button selectButton { get { return _selectButton; } set { _selectButton = value; } }
        public virtual GameObject selectMagic { get { return _selectMagic; } set { _selectMagic = value; } }
        public virtual Button statusButton { get { return _statusButton; } set { _statusButton = value; } }
        public virtual Image statusImage { get { return _statusImage; } set { _statusImage = value; } }
        public virtual Image levelUpImage { get { return _levelUpImage; } set { _levelUpImage = value; } }
        /// <summary>
        /// This property hides the inherited UnityEngine.Object.name. Accessed through this type,
        /// name returns the Text field, not the object's name string.
        /// </summary>
        public virtual Text name { get { return _name; } set { _name = value; } }
        public virtual GameObject levelUp { get { return _levelUp; } set { _levelUp = value; } }
        public virtual GameObject unlevelUp { get { return _unlevelUp; } set { _unlevelUp = value; } }
        public virtual Text levelText { get { return _levelText; } set { _levelText = value; } }
        public virtual Image expGauge { get { return _expGauge; } set { _expGauge = value; } }
        public virtual Text exp { get { return _exp; } set { _exp = value; } }
        public virtual Image magicBaseImage { get { return _magicBaseImage; } set { _magicBaseImage = value; } }
        public virtual Image magicImage { get { return _magicImage; } set { _magicImage = value; } }
        public virtual Image newIcon { get { return _newIcon; } set { _newIcon = value; } }
        public virtual Image levelUpIcon { get { return _levelUpIcon; } set { _levelUpIcon = value; } }
        public virtual Animator effectAnimation { get { return _effectAnimation; } set { _effectAnimation = value; } }
        public virtual Animator selectAnimation { get { return _selectAnimation; } set { _selectAnimation = value; } }
        public virtual Text statusText { get { return _statusText; } set { _statusText = value; } }
        public virtual DeckMenuIconLoad iconLoad { get { return _iconLoad; } set { _iconLoad = value; } }          
        #endregion
    }
}

/*
 * Holds the widgets of one unit entry as Inspector-serialized fields behind virtual get/set
 * properties. It contains no logic of its own. Other code toggles and fills these widgets through
 * the properties.
 */
using DesignScriptEditor;
using ZENVITEC.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class DeckMenuUnitInfo : Solnemex.SolnemexBehaviour, IDesignScript
    {
        [SerializeField]
        private Button _selectButton;


        public virtual Button selectButton
        {
            get { return _selectButton; }
            set { _selectButton = value; }
        }


        [SerializeField]
        private Button _statusButton;


        public virtual Button statusButton
        {
            get { return _statusButton; }
            set { _statusButton = value; }
        }


        /// <summary>
        /// Object shown when this unit is the selected one.
        /// </summary>
        [SerializeField]
        private GameObject _selectUnit;


        public virtual GameObject selectUnit
        {
            get { return _selectUnit; }
            set { _selectUnit = value; }
        }


        /// <summary>
        /// Paired with the level-up image below; code that shows one of them hides the other.
        /// </summary>
        [SerializeField]
        private Image _statusImage;


        public virtual Image statusImage
        {
            get { return _statusImage; }
            set { _statusImage = value; }
        }


        [SerializeField]
        private Image _levelUpImage;


        public virtual Image levelUpImage
        {
            get { return _levelUpImage; }
            set { _levelUpImage = value; }
        }


        [SerializeField]
        private Text _name;


        /// <summary>
        /// Declaring name hides the inherited UnityEngine.Object.name string. Through a
        /// DeckMenuUnitInfo reference, name returns this Text, and the object's name is read
        /// through gameObject.name instead.
        /// </summary>
        public virtual Text name
        {
            get { return _name; }
            set { _name = value; }
        }


        /// <summary>
        /// Paired with unlevelUp below; level-up code activates exactly one of the two.
        /// </summary>
        [SerializeField]
        private GameObject _levelUp;


        public virtual GameObject levelUp
        {
            get { return _levelUp; }
            set { _levelUp = value; }
        }


        [SerializeField]
        private GameObject _unlevelUp;


        public virtual GameObject unlevelUp
        {
            get { return _unlevelUp; }
            set { _unlevelUp = value; }
        }


        /// <summary>
        /// Image whose fillAmount shows experience progress.
        /// </summary>
        [SerializeField]
        private Image _expGauge;


        public virtual Image expGauge
        {
            get { return _expGauge; }
            set { _expGauge = value; }
        }


        [SerializeField]
        private Text _levelText;


        public virtual Text levelText
        {
            get { return _levelText; }
            set { _levelText = value; }
        }


        [SerializeField]
        private Text _exp;


        public virtual Text exp
        {
            get { return _exp; }
            set { _exp = value; }
        }


        [SerializeField]
        private Image _charaIcon;


        public virtual Image charaIcon
        {
            get { return _charaIcon; }
            set { _charaIcon = value; }
        }


        [SerializeField]
        private Image _newIcon;


        public virtual Image newIcon
        {
            get { return _newIcon; }
            set { _newIcon = value; }
        }


        [SerializeField]
        private Image _levelUpIcon;


        public virtual Image levelUpIcon
        {
            get { return _levelUpIcon; }
            set { _levelUpIcon = value; }
        }


        /// <summary>
        /// Animators for the selection effect and the selected-unit motion, assigned in the
        /// Inspector.
        /// </summary>
        [SerializeField]
        private Animator _selectEffectAnimation;


        public virtual Animator selectEffectAnimation
        {
            get { return _selectEffectAnimation; }
            set { _selectEffectAnimation = value; }
        }


        [SerializeField]
        private Animator _selectUnitAnimation;


        public virtual Animator selectUnitAnimation
        {
            get { return _selectUnitAnimation; }
            set { _selectUnitAnimation = value; }
        }


        [SerializeField]
        private Text _statusText;


        public virtual Text statusText
        {
            get { return _statusText; }
            set { _statusText = value; }
        }


        /// <summary>
        /// Loader used to defer this entry's icon load until it is requested.
        /// </summary>
        [SerializeField]
        private DeckMenuIconLoad _iconLoad;


        public virtual DeckMenuIconLoad iconLoad
        {
            get { return _iconLoad; }
            set { _iconLoad = value; }
        }
    }
}

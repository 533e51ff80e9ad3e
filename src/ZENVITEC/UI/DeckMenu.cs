/*
 * Holds the deck menu's widget references as Inspector-serialized fields, each exposed through a
 * virtual get/set property. It contains no behaviour of its own. Other code reads and replaces
 * these references through the properties.
 */
using DesignScriptEditor;
using ZENVITEC.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class DeckMenu : Solnemex.SolnemexBehaviour, IDesignScript
    {
        [SerializeField]
        private UserInfoMenu _userInfoMenu;


        public virtual UserInfoMenu userInfoMenu
        {
            get { return _userInfoMenu; }
            set { _userInfoMenu = value; }
        }


        [SerializeField]
        private UnitCollectionMenu _unitCollectionMenu;


        public virtual UnitCollectionMenu unitCollectionMenu
        {
            get { return _unitCollectionMenu; }
            set { _unitCollectionMenu = value; }
        }


        /// <summary>
        /// One button per deck slot. The array length is whatever the Inspector assigns.
        /// </summary>
        [SerializeField]
        private Button[] _deckButton;


        public virtual Button[] deckButton
        {
            get { return _deckButton; }
            set { _deckButton = value; }
        }


        [SerializeField]
        private Button _practiceButton;


        public virtual Button practiceButton
        {
            get { return _practiceButton; }
            set { _practiceButton = value; }
        }


        [SerializeField]
        private Button _magicButton;


        public virtual Button magicButton
        {
            get { return _magicButton; }
            set { _magicButton = value; }
        }


        /// <summary>
        /// Image slots for the magic cards shown in the deck menu.
        /// </summary>
        [SerializeField]
        private Image[] _magicCardList;


        public virtual Image[] magicCardList
        {
            get { return _magicCardList; }
            set { _magicCardList = value; }
        }


        /// <summary>
        /// Per-unit entries, each with its own buttons, gauges and icon loader.
        /// </summary>
        [SerializeField]
        private DeckMenuUnitInfo[] _unitList;


        public virtual DeckMenuUnitInfo[] unitList
        {
            get { return _unitList; }
            set { _unitList = value; }
        }


        /// <summary>
        /// An array, so more than one cancel button can be assigned.
        /// </summary>
        [SerializeField]
        private Button[] _cancelButton;


        public virtual Button[] cancelButton
        {
            get { return _cancelButton; }
            set { _cancelButton = value; }
        }
    }
}

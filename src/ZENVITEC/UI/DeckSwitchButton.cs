/*
 * Holds the inspector-assigned parts of one deck tab: the button that selects the deck and two
 * objects for its on and off looks. MagicCardBattleDeckMenu wires the button to a deck change
 * event and shows exactly one of tabOn or tabOff.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class DeckSwitchButton : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private Button _switchButton;
        public virtual Button switchButton
        {
            get
            {
                return _switchButton;
            }
            set
            {
                _switchButton = value;
            }
        }

        [SerializeField]
        private GameObject _tabOn;
        /// <summary>
        /// Shown when this tab's deck is the active one, and hidden otherwise.
        /// </summary>
        public virtual GameObject tabOn
        {
            get
            {
                return _tabOn;
            }
            set
            {
                _tabOn = value;
            }
        }

        [SerializeField]
        private GameObject _tabOff;
        public virtual GameObject tabOff
        {
            get
            {
                return _tabOff;
            }
            set
            {
                _tabOff = value;
            }
        }
    }
}

/*
 * Deck selection page panel that exposes three deck buttons and a cancel button. Each deck button
 * getter uses the serialized field when it is assigned. Otherwise it finds a child named
 * "#DeckButtonN" and caches the result. buttonList gathers the three buttons in order on first
 * access.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.LobbyMenu
{
    public class DeckMenuPanel : UiPagePanel<DeckMenuPanel>
    {
        [SerializeField]
        private Button _deckButton1;
        [SerializeField]
        private Button _deckButton2;
        [SerializeField]
        private Button _deckButton3;
        /// <summary>
        /// Serialized only, with no child lookup, so it must be assigned in the Inspector.
        /// </summary>
        [SerializeField]
        private Button cancelButton;
        private List<Button> _buttonList = null;


        public virtual Button deckButton1
        {
            get {
                // The lookup runs only while the field is null, and later reads return the cached
                // button.
                _deckButton1 = _deckButton1.IsNull() ?
                    _deckButton1 = SolnemexBehaviour.Util.FindReference<Button>(this, "#DeckButton1") : _deckButton1;
                return _deckButton1; }
        }


        public virtual Button deckButton2
        {
            get {
                _deckButton2 = _deckButton2.IsNull() ?
                    _deckButton2 = SolnemexBehaviour.Util.FindReference<Button>(this, "#DeckButton2") : _deckButton2;
                return _deckButton2; }
        }


        public virtual Button deckButton3
        {
            get {
                _deckButton3 = _deckButton3.IsNull() ?
                    _deckButton3 = SolnemexBehaviour.Util.FindReference<Button>(this, "#DeckButton3") : _deckButton3;
                return _deckButton3; }
        }


        public virtual Button CancelButton
        {
            get { return cancelButton; }
        }


        public virtual List<Button> buttonList {
            get
            {
                // Built once, in order 1, 2, 3. Buttons reassigned later do not appear in the
                // list.
                if (_buttonList.IsNull())
                {
                    _buttonList = new List<Button>();
                    _buttonList.Add(deckButton1);
                    _buttonList.Add(deckButton2);
                    _buttonList.Add(deckButton3);
                }
                return _buttonList;
            }
        }
    }
}

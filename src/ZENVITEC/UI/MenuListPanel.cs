using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    /// <summary>
    /// Serialized references for one orientation of the lobby side menu.
    /// </summary>
    public class MenuListPanel : SolnemexBehaviour, IDesignScript
    {
        [SerializeField] private Button _gachaButton;
        [SerializeField] private Button _deckButton;
        [SerializeField] private Button _battleButton;
        [SerializeField] private Button _friendButton;
        [SerializeField] private Button _clanButton;
        [SerializeField] private Button _tvButton;
        /// <summary>
        /// Label order is fixed by MenuListControl: index 0 shop, 1 deck, 2 battle, 3 friend, 4
        /// guild, 5 watch; fewer than six entries makes label updates throw.
        /// </summary>
        [SerializeField] private Text[] _text;
        /// <summary>
        /// Highlight object that is reparented under the active button whenever the active lobby
        /// panel changes.
        /// </summary>
        [SerializeField] private GameObject _selected;

        /// <summary>
        /// Virtual accessors with setters, so references can be overridden or swapped at runtime as
        /// well as set in the inspector.
        /// </summary>
        public virtual Button gachaButton
        {
            get { return this._gachaButton; }
            set { _gachaButton = value; }
        }

        public virtual Button deckButton
        {
            get { return this._deckButton; }
            set { _deckButton = value; }
        }

        public virtual Button battleButton
        {
            get { return this._battleButton; }
            set { _battleButton = value; }
        }

        public virtual Button friendButton
        {
            get { return this._friendButton; }
            set { _friendButton = value; }
        }

        public virtual Button clanButton
        {
            get { return this._clanButton; }
            set { _clanButton = value; }
        }

        public virtual Button tvButton
        {
            get { return this._tvButton; }
            set { _tvButton = value; }
        }

        public virtual Text[] text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        public virtual GameObject selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
    }
}

/*
 * Holds inspector references to one reward result's root object, texts and new mark, each exposed
 * by a public getter and protected setter; the class has no logic, so the variable panel writes
 * these texts and toggles the root directly.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVITEC.UI;
using Solnemex;
using Solnemex.Extension;
namespace ZENVITEC { namespace UI {
    /// <summary>
    /// Result texts for one reward kind. The variable panel writes one instance per orientation and
    /// reward kind, and shows or hides them through uiRootObject.
    /// </summary>
    public class TreasureBoxUIPanel : UIPanel
    {

        /// <summary>
        /// The variable panel's showUI, showUIUnit and showUIGold setters switch this object on and
        /// off.
        /// </summary>
        [SerializeField]
        GameObject _uiRootObject;

        [SerializeField]
        Text _rareText;

        /// <summary>
        /// Written as "+N", for example "+3" for an append count of 3, on both unit and gold
        /// instances.
        /// </summary>
        [SerializeField]
        Text _appendCountText;

        [SerializeField]
        Text _cardNameText;

        /// <summary>
        /// The variable panel writes this and the next count text only on unit instances.
        /// </summary>
        [SerializeField]
        Text _levelText;

        [SerializeField]
        Text _currentCountText;

        [SerializeField]
        Text _nextCountText;

        /// <summary>
        /// Toggled only on unit instances by the isNew setter.
        /// </summary>
        [SerializeField]
        GameObject _isNewMarkObject;

        // Properties
        public virtual GameObject uiRootObject
        {
            get{ return _uiRootObject;}protected set{ _uiRootObject = value;}
        }
        public virtual Text rareText
        {
            get{ return _rareText;}protected set{ _rareText = value;}
        }
        public virtual Text appendCountText
        {
            get{ return _appendCountText;}protected set{ _appendCountText = value;}
        }
        public virtual Text cardNameText
        {
            get{ return _cardNameText;}protected set{ _cardNameText = value;}
        }
        public virtual Text levelText
        {
            get{ return _levelText;}protected set{ _levelText = value;}
        }
        public virtual Text currentCountText
        {
            get{ return _currentCountText;}protected set{ _currentCountText = value;}
        }
        public virtual Text nextCountText
        {
            get{ return _nextCountText;}protected set{ _nextCountText = value;}
        }
        public virtual GameObject isNewMarkObject
        {
            get{ return _isNewMarkObject;}protected set{ _isNewMarkObject = value;}
        }
    }
}}

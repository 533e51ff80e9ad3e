/*
 * Base class of the debug menu items. title reads and writes the serialized title Text, and
 * SceneDebugPageTable copies it into its list panel heading at Start.
 */
using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    /// <summary>
    /// デバッグシーンのメニューアイテム。
    /// </summary>
    public class SceneDebugMenuItem : SolnemexBehaviour
    {
        [SerializeField]
        private Text _titleText;
        protected virtual Text titleText { get { return this._titleText; } }

        public virtual string title
        {
            get { return this.titleText.text; }
            set { this.titleText.text = value; }
        }
    }
}

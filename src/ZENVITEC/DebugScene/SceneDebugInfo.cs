/*
 * A menu item with one extra text field; SceneDebug writes the application version into it at
 * Start.
 */
using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    /// <summary>
    /// デバッグシーンの情報。
    /// </summary>
    public class SceneDebugInfo : SceneDebugMenuItem, IDesignScript
    {
        [SerializeField]
        private Text _infoText;
        public virtual Text infoText
        {
            get { return _infoText; }
            set { _infoText = value; }
        }
    }
}

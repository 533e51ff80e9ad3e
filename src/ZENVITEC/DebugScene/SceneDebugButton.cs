/*
 * Only pairs a label with a button; SceneDebug adds a click listener to the cache clear instance.
 */
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    /// <summary>
    /// デバッグシーンのボタン。
    /// </summary>
    public class SceneDebugButton : SceneDebugMenuItem
    {
        public Text buttonText;
        public Button button;
    }
}

/*
 * A debug menu item whose stateText label mirrors a UI Toggle, showing onText or offText, which
 * start as ON and OFF.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    public class SceneDebugToggle : SceneDebugMenuItem
    {
        public Text stateText;
        public Toggle toggle;

        public virtual bool isOn { get { return toggle.isOn; } set { toggle.isOn = value; } }

        private string _onText = "ON";
        public virtual string onText
        {
            get { return _onText; }
            // Changing a label rewrites stateText only when the toggle is in the matching state.
            set { _onText = value; if (isOn) { stateText.text = _onText; } }
        }

        private string _offText = "OFF";
        public virtual string offText
        {
            get { return _offText; }
            set { _offText = value; if (!isOn) { stateText.text = _offText; } }
        }

        // Use this for initialization
        protected virtual void Awake()
        {
            toggle.onValueChanged.AddListener((bool select) =>
                {
                    // Each change of the toggle reads the current label strings again, so labels
                    // changed later are picked up.
                    stateText.text = select ? onText : offText;
                });
        }
    }
}

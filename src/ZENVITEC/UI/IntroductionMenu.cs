/*
 * Exposes the inspector-assigned Text that shows a unit's introduction. IntroductionMenuControl
 * writes the localized description into it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class IntroductionMenu : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private Text _introductionText;
        public virtual Text introductionText
        {
            get
            {
                return _introductionText;
            }
            set
            {
                _introductionText = value;
            }
        }
    }
}

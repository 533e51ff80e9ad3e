/*
 * Gathers the inspector-assigned pieces of the scrollable introduction area: the ScrollRect, a
 * redirector component from the Solnemex UI library, the content RectTransform and the
 * IntroductionMenu. Each field is serialized privately and exposed through a virtual get/set
 * property with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class IntroductionScrollArea : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private ScrollRect _introductionScrollRect;
        public virtual ScrollRect introductionScrollRect
        {
            get
            {
                return _introductionScrollRect;
            }
            set
            {
                _introductionScrollRect = value;
            }
        }

        [SerializeField]
        private Solnemex.UI.ScrollRectRedirector _introductionScrollRectRedirector;
        public virtual Solnemex.UI.ScrollRectRedirector introductionScrollRectRedirector
        {
            get
            {
                return _introductionScrollRectRedirector;
            }
            set
            {
                _introductionScrollRectRedirector = value;
            }
        }

        [SerializeField]
        private RectTransform _introductionScrollContent;
        public virtual RectTransform introductionScrollContent
        {
            get
            {
                return _introductionScrollContent;
            }
            set
            {
                _introductionScrollContent = value;
            }
        }

        /// <summary>
        /// Reference to the introduction menu, so code holding the scroll area can reach the text
        /// that IntroductionMenuControl fills.
        /// </summary>
        [SerializeField]
        private IntroductionMenu _introductionMenu;
        public virtual IntroductionMenu introductionMenu
        {
            get
            {
                return _introductionMenu;
            }
            set
            {
                _introductionMenu = value;
            }
        }
    }
}

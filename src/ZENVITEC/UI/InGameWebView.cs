/*
 * Shows a web page inside the game with a single close button. The static Create methods
 * instantiate the panel, set the button label, attach an optional close callback and start loading
 * a URL, with or without post data. Awake hooks the button to OnClickClose, which raises
 * onCloseView and then destroys the panel's game object.
 */
using UnityEngine;
using UnityEngine.UI;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
    public class InGameWebView : WebViewPanel
    {
        public static InGameWebView Create()
        {
            return Util.InstantiateUI<InGameWebView>(Environment.Resource.InGameWebView);
        }

        /// <summary>
        /// The label and callback are set before LoadURL, so they are in place while the page
        /// loads. When closeAction.IsNull() is true, nothing is subscribed.
        /// </summary>
        public static InGameWebView Create(string url, string okButtonText, System.Action closeAction)
        {
            InGameWebView inGameWebView = InGameWebView.Create();

            inGameWebView.closeButtonText.text = okButtonText;

            if (!closeAction.IsNull())
            {
                inGameWebView.onCloseView += closeAction;
            }

            inGameWebView.LoadURL(url);

            return inGameWebView;
        }

        /// <summary>
        /// Same steps, but passes postData through to the two-argument LoadURL.
        /// </summary>
        public static InGameWebView Create(string url, string postData, string okButtonText, System.Action closeAction)
        {
            InGameWebView inGameWebView = InGameWebView.Create();

            inGameWebView.closeButtonText.text = okButtonText;

            if (!closeAction.IsNull())
            {
                inGameWebView.onCloseView += closeAction;
            }

            inGameWebView.LoadURL(url, postData);

            return inGameWebView;
        }

        [SerializeField]
        private Button _closeButton;

        protected virtual Button closeButton
        {
            get
            {
                return this._closeButton;
            }
            set
            {
                this._closeButton = value;
            }
        }

        [SerializeField]
        private Text _closeButtonText;

        protected virtual Text closeButtonText
        {
            get
            {
                return this._closeButtonText;
            }
            set
            {
                this._closeButtonText = value;
            }
        }

        public event System.Action onCloseView;

        protected override void Awake()
        {
            base.Awake();

            this.closeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnClickClose));
        }

        /// <summary>
        /// Listeners run first; the panel's game object is destroyed afterwards, even when there
        /// are no listeners.
        /// </summary>
        protected virtual void OnClickClose()
        {
            if (!this.onCloseView.IsNull())
            {
                this.onCloseView();
            }

            Util.DestroyGameObject(this.gameObject);
        }

    }
}

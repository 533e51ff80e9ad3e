/*
 * Keeps a WebView's render area matched to the panel: the rect is set from currentPanel in Start
 * and again after each orientation change. The LoadURL overloads forward to the WebView.
 */
using UnityEngine;

namespace ZENVITEC.UI
{
    public class WebViewPanel : UIVariablePanel<RectTransform>
    {
        [SerializeField]
        private WebView _webView;
        protected WebView webView
        {
            get
            {
                return this._webView;
            }
        }

        /// <summary>
        /// Runs the base handling first, then resizes the web view to currentPanel as that handling
        /// leaves it.
        /// </summary>
        protected override void OnChangeOrientation(DeviceRotateType rotateType)
        {
            base.OnChangeOrientation(rotateType);

            this.webView.UpdateRenderRect(this.currentPanel);
        }

        protected virtual void Start()
        {
            this.webView.UpdateRenderRect(this.currentPanel);
        }

        public virtual void LoadURL(string url, string postData)
        {
            this.webView.LoadURL(url, postData);
        }

        public virtual void LoadURL(string url)
        {
            this.webView.LoadURL(url);
        }

    }
}

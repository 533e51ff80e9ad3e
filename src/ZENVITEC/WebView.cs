/*
 * Wraps a WebViewObject. Awake initializes it with a handler that passes page messages to
 * onWebMessage subscribers, then sets its margins from this RectTransform. UpdateRenderRect walks
 * up the parents to the one just below a Canvas, adding up their anchoredPositions, and turns the
 * offset from the canvas centre into pixel margins. Each LoadURL overload loads a page and makes
 * the view visible.
 */
using System;
using UnityEngine;

using Solnemex;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    [RequireComponent(typeof(WebViewObject))]
    /// <summary>
    /// 基本的にアドレスを変えるだけで簡単に設置できます.
    /// </summary>
    public class WebView : SolnemexBehaviour
    {
        /// <summary>
        /// WebView描画.
        /// </summary>
        [SerializeField] private WebViewObject _webViewObject;
        
        /// <summary>
        /// Subscribers receive every message that reaches OnWebMessageAction.
        /// </summary>
        public event Action<string> onWebMessage
        {
            add { _onWebMessage += value; }
            remove
            {
                if (!this._onWebMessage.IsNull()) { this._onWebMessage -= value; }
            }
        }

        /// <summary>
        /// WebView描画.
        /// </summary>
        protected virtual WebViewObject webViewObject { get { return _webViewObject; } }
        
        protected virtual RectTransform rectTransform
        {
            get
            {
                if (_rectTransform.IsNull())
                {
                    return _rectTransform = Util.GetComponentTry<RectTransform>(this);
                }
                return _rectTransform;
            }
        }
        private Action<string> _onWebMessage;
        private RectTransform _rectTransform;

        /// <summary>
        /// 処理が開始される前に一度だけ実行される.
        /// </summary>
        protected virtual void Awake()
        {
            // If the field is not assigned, all setup is skipped. LoadURL and UpdateRenderRect
            // have no such check.
            if (webViewObject.IsNull()) return;

            webViewObject.Init(OnWebMessageAction);
            
            UpdateRenderRect();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="webMessAction"></param>
        protected virtual void InitializeWebView(string url, Action<string> webMessAction)
        {
            if (webViewObject.IsNull()) return;

            // webMessAction is given directly, not OnWebMessageAction, so messages from this Init
            // call do not go through onWebMessage.
            webViewObject.Init(webMessAction);
            webViewObject.LoadURL(url);
        }

        /// <summary>
        /// URL先のページ読み込み
        /// </summary>
        public virtual void LoadURL(string url)
        {
            webViewObject.LoadURL(url);
            webViewObject.SetVisibility(true);
        }

        public virtual void LoadURL(string url, string postData)
        {
            webViewObject.LoadURL(url, postData);
            webViewObject.SetVisibility(true);
        }
        
        public virtual void UpdateRenderRect()
        {
            UpdateRenderRect(rectTransform);
        }
        
        /// <summary>
        /// WebViewオブジェクトを再計算して矩形調整.
        /// 画面回転、ページ切り替え、アニメーションで使用.
        /// </summary>
        public virtual void UpdateRenderRect(RectTransform drawRect)
        {
            RectTransform currentTransform = drawRect;
            Vector2 viewPos = currentTransform.anchoredPosition;
            bool isEnd = false;
            Vector2 anchorMin = Vector2.one;
            Vector2 anchorMax = Vector2.one;
            // Each pass moves to the next parent, adds its anchoredPosition to viewPos and
            // multiplies the anchors component by component. The loop stops once that parent's own
            // parent holds a Canvas or is missing. drawRect must have a RectTransform parent.
            while(!isEnd)
            {
                currentTransform = Util.GetComponentTry<RectTransform>(currentTransform.parent);
                viewPos += currentTransform.anchoredPosition;

                Vector2 parentAnchorMin = currentTransform.anchorMin;
                anchorMin = new Vector2(parentAnchorMin.x * anchorMin.x, currentTransform.anchorMin.y * anchorMin.y);

                Vector2 parentAnchorMax = currentTransform.anchorMax;
                anchorMax = new Vector2(parentAnchorMax.x * anchorMax.x, currentTransform.anchorMax.y * anchorMax.y);

                RectTransform parentTransform = currentTransform.parent as RectTransform;
                // 親を読んで、親ＣＡＮＶＡＳ以下まで読む処理を行う.
                isEnd = Util.HasComponent<Canvas>(parentTransform) || parentTransform.IsNull();
            }

            var anchorSize = anchorMax - anchorMin;
            // The canvas sizeDelta is used as the full screen size, and scaleFactor converts
            // canvas units to pixels.
            Canvas canvas = Util.FindCanvas();

            var canvasTransform = Util.GetComponentTry<RectTransform>(canvas);
            Vector2 drawSize = drawRect.rect.size;
            float scaleFactor = canvas.scaleFactor;
            // Example: canvas (1080,1920), draw size (1080,1000), viewPos (0,100) and scale 1 give
            // half (0,460). That makes top 360, bottom 560, and left and right 0. top plus bottom
            // is 920, which leaves exactly the 1000 draw height. The int casts truncate toward
            // zero.
            Vector2 canvasHalfSize = (canvasTransform.sizeDelta - drawSize) / 2;
            int top = (int)(((canvasHalfSize.y) - viewPos.y) * scaleFactor);
            int bottom = (int)(((canvasHalfSize.y) + viewPos.y) * scaleFactor);
            int left = (int)(((canvasHalfSize.x) - viewPos.x) * scaleFactor);
            int right = (int)(((canvasHalfSize.x) + viewPos.x) * scaleFactor);

            // 矩形切り取り.
            webViewObject.SetMargins(left, top, right, bottom);
        }

        protected virtual void OnWebMessageAction(string message)
        {
            // With no subscribers, the message is dropped.
            if (this._onWebMessage.IsNull()) { return; }

            this._onWebMessage(message);
        }
    }
}

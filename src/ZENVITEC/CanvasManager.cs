/*
 * Builds the application's canvas hierarchy from a resource, keeps it alive across scene loads,
 * and hands out its child canvases and UI camera by name. Each accessor looks its child up under
 * the root on first use and caches it. It repeats the lookup whenever the cached value tests as
 * null.
 */
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    /// <summary>
    /// アプリケーションの基本Canvasを保持するクラス
    /// </summary>
    public class CanvasManager : AppManagerAbstract
    {
        private Transform _popupCanvas, _overlayCanvas, _preOverlayCanvas;
        private Camera _uiCamera;

        public CanvasManager(MonoBehaviour ownerBehaviour)
            : base(ownerBehaviour)
        {
            canvasRoot = Util.InstantiateGameObject(Environment.Resource.appCanvas);
            // DontDestroyOnLoad keeps the root alive across scene loads, and with it every cached
            // child.
            GameObject.DontDestroyOnLoad(canvasRoot);
        }

        protected virtual GameObject canvasRoot { get; set; }

        /// <summary>
        /// ポップアップCanvas
        /// </summary>
        public virtual Transform popupCanvas
        {
            get
            {
                // The assignment inside the return stores the lookup result, so later calls reuse
                // it without searching again.
                return _popupCanvas = (_popupCanvas.IsNull())
                    ? Util
                        .FindReference(canvasRoot, "PopupCanvas")
                        .transform
                    : _popupCanvas;
            }
        }

        /// <summary>
        /// 通常Overlay Canvas
        /// </summary>
        public virtual Transform overlayCanvas
        {
            get
            {
                return _overlayCanvas = (_overlayCanvas.IsNull())
                    ? Util
                        .FindReference(canvasRoot, "OverlayCanvas")
                        .transform
                    : _overlayCanvas;
            }
        }

        /// <summary>
        /// （通常Overlay Canvas + 1）が設定されたOverlay Canvas
        /// </summary>
        public virtual Transform preOverlayCanvas
        {
            get
            {
                return _preOverlayCanvas = (_preOverlayCanvas.IsNull())
                    ? Util
                        .FindReference(canvasRoot, "PreOverlayCanvas")
                        .transform
                    : _preOverlayCanvas;
            }
        }

        /// <summary>
        /// UIカメラ コンポーネント
        /// </summary>
        public virtual Camera uiCamera
        {
            get
            {
                // The camera is found as a component on the child named UICamera, unlike the
                // canvases, which are returned as the child's Transform.
                return _uiCamera = (_uiCamera.IsNull())
                    ? Util.FindReference<Camera>(canvasRoot, "UICamera")
                    : _uiCamera;
            }
        }

        /// <summary>
        /// UI座標変換
        /// </summary>
        /// <param name="screenPos"></param>
        /// <returns></returns>
        public virtual Vector2 ScreenPointToLocalPoint(Vector3 screenPos)
        {
            // Converts the point into preOverlayCanvas local space. The Vector3 result is narrowed
            // to Vector2, dropping z.
            return preOverlayCanvas.InverseTransformPoint(screenPos);
        }
    }
}

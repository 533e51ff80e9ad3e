/*
 * Base for pages switched by a pager. OnPageChanged runs the ViewEnable or ViewDisable hook and
 * then records whether the page is shown; WaitUntilDisp waits on that record. The generic subclass
 * keeps one static instance per T and loads its prefab asynchronously from Resources only when no
 * instance exists yet.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
    /// <summary>
    /// Pagerで管理されるページパネルのベースパネル
    /// UiTabView<T>を管理する.
    /// </summary>
    public abstract class UiPagePanel : UIPanel
    {
        public static bool IsCreate() { return _isCreate; }

        /// <summary>
        /// This static sits on the non-generic class, so a single flag is shared by all page types.
        /// It is set after any InstantiateUIAsync load finishes and is not reset here.
        /// </summary>
        protected static bool _isCreate = false;
        
        protected virtual bool isViewEnable
        {
            get { return _isViewEnable; }
            private set { _isViewEnable = value; }
        }
        private bool _isViewEnable;

        /// <summary>
        /// The returned coroutine finishes once isViewEnable reads true. It is started on this
        /// behaviour, so callers can yield on it.
        /// </summary>
        protected virtual Coroutine WaitUntilDisp()
        {
            return StartCoroutine(WaitUntilDispTask());
        }

        protected virtual IEnumerator WaitUntilDispTask()
        {
            yield return new WaitUntil(() => { return isViewEnable; });
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// PagePanelがサスペンドステートになった時の処理.
        /// </summary>
        public void OnPageChanged(bool isEnable)
        {
            if (isEnable)
            {
                ViewEnable();
            }
            else
            {
                ViewDisable();
            }

            // The flag is set after the hook, so waiters in WaitUntilDisp resume only after
            // ViewEnable has finished.
            isViewEnable = isEnable;
        }

        protected virtual void ViewEnable()
        {
        }

        protected virtual void ViewDisable()
        {
        }
    }

    /// <summary>
    /// Pagerで管理されるページパネルのベースパネル.
    /// </summary>
    public abstract class UiPagePanel<T> : UiPagePanel where T : UnityEngine.Component
    {
        public static T instance
        {
            get { return _instance; }
            protected set { _instance = value; }
        }
        /// <summary>
        /// A static field in a generic class exists once per closed type, so each T has its own
        /// instance.
        /// </summary>
        private static T _instance;

        public static UiPagePanel GetInstance()
        {
            return instance as UiPagePanel;
        }

        protected static IEnumerator InstantiateUIAsync(string path, Transform parent, Action<T> dst = null)
        {
            // When an instance already exists it is reused: the optional callback receives it and
            // nothing is loaded. In that case _isCreate is left unchanged.
            if (!instance.IsNull())
            {
                if (!dst.IsNull()) dst(instance);
                yield break;
            }

            ResourceRequest request = Resources.LoadAsync<GameObject>(path);
            // Yields until the asset load completes.
            yield return request;

            GameObject obj = Util.InstantiateUI(request.asset as GameObject, parent);
            // instance is assigned before the callback runs, so the callback and later callers see
            // the same object.
            instance = Util.FindReference<T>(obj);
            if (!dst.IsNull()) dst.Invoke(instance);

            _isCreate = true;
        }
    }
}

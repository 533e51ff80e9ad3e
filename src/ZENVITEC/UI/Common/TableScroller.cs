/*
 * Follows which child of a content RectTransform is showing at the current vertical scrollbar
 * position, and can scroll to a chosen child. Initialize must be called first: it hooks the
 * scrollbar, builds childList from the layout at that moment and reports the starting child. After
 * that, every change of the scrollbar value runs CalcChildIndex, which raises onIndexChanged only
 * when the chosen child differs from the last one. SetScroll moves the bar either at once or
 * through a tween whose updates also pass through CalcChildIndex.
 */
namespace ZENVITEC.UI.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Solnemex;
    using Solnemex.Extension.Standard;
    using Solnemex.Task;
    using Solnemex.Tween;
    using Solnemex.Tween.Value;
    using UnityEngine;
    using UnityEngine.UI;

    public class TableScroller : Solnemex.SolnemexBehaviour
    {
        [SerializeField]
        private RectTransform _contentRectTra;

        [SerializeField]
        private Scrollbar _scrollBar;

        [Range(0f, 1f)]
        [SerializeField]
        private float _speed = 0.2f;

        [Range(0f, 1f)]
        [SerializeField]
        private float _dispOffset = 0.3f;

        /// <summary>
        /// Built once from the children's positions at Initialize, so later layout changes or added
        /// children are not reflected.
        /// </summary>
        private List<ChildInfo> _childList = new List<ChildInfo>();

        private ChildInfo _currentInfo;

        private Coroutine _currentAnim;

        private IndexChangedEvent _onIndexChanged = new IndexChangedEvent();

        protected virtual RectTransform contentRectTra { get { return this._contentRectTra; } set { this._contentRectTra = value; } }
        protected virtual Scrollbar scrollBar { get { return this._scrollBar; } set { this._scrollBar = value; } }
        protected virtual float speed { get { return this._speed; } }
        protected virtual float dispOffset { get { return this._dispOffset; } }
        protected virtual ChildInfo currentInfo { get { return this._currentInfo; } set { this._currentInfo = value; } }
        protected virtual Coroutine currentAnim { get { return this._currentAnim; } set { this._currentAnim = value; } }
        protected virtual List<ChildInfo> childList { get { return this._childList; } }

        public virtual void Initialize(RectTransform content, Scrollbar bar)
        {
            this.contentRectTra = content;
            this.scrollBar = bar;
            // From here on, every scrollbar change, including those made by SetScroll and its
            // tween, picks the current child again.
            this.scrollBar.onValueChanged.AddListener(this.CalcChildIndex);
            this.CreateChildList();
            this.CalcChildIndex(bar.value);
        }

        public virtual IndexChangedEvent onIndexChanged { get { return this._onIndexChanged; } }

        protected virtual void CalcChildIndex(float value)
        {
            if (this.childList.IsNull() || this.childList.Count == 0)
                return;

            var current = this.childList[0];
            // Relies on dispValue falling from one child to the next. The loop keeps the last
            // child whose dispValue is still at or above the bar value. With dispValues 1.0, 0.7
            // and 0.35 and a value of 0.5, it picks index 1.
            foreach (var child in this.childList)
            {
                if (child.dispValue >= value)
                {
                    current = child;
                }
                else
                {
                    break;
                }
            }

            // The first call always fires, because currentInfo starts out null.
            if (this.currentInfo.IsNull() || this.currentInfo.index != current.index)
            {
                this.currentInfo = current;
                this.onIndexChanged.Invoke(current.obj, current.index);
            }
        }

        protected virtual void CreateChildList()
        {
            // Scrollable distance is content height minus viewport height; it is zero when the
            // content fits, in which case every child maps to the top of the scrollbar.
            var height = this.contentRectTra.rect.height - this.contentRectTra.parent.GetComponent<RectTransform>().rect.height;

            for (var i = 0; i < this.contentRectTra.childCount; i++)
            {
                var childInfo = new ChildInfo();
                var child = this.contentRectTra.GetChild(i).gameObject;
                var rectTra = child.GetComponent<RectTransform>();

                childInfo.index = i;
                childInfo.obj = child;
                // Turns the child's top edge, offsetMax.y, into a bar value. With 1000 units of
                // scroll and a child top at -400, this gives (1000 - 400) / 1000 = 0.6.
                childInfo.scrollValue = height > 0f ? Mathf.Clamp01((height + rectTra.offsetMax.y) / height) : 1f;

                // Lets a child become current slightly before its top reaches the scroll position.
                // A 200-unit child over 1000 units of scroll with dispOffset 0.3 adds 0.06, so its
                // dispValue is 0.66.
                var offset = height > 0f ? rectTra.rect.height / height * this.dispOffset : 0f;

                childInfo.dispValue = Mathf.Clamp01(childInfo.scrollValue + offset);
                this.childList.Add(childInfo);
            }
        }

        public virtual void SetScroll(int childIndex, bool withAnim = true)
        {
            // Indexes at or past the end of childList are ignored.
            if (childIndex >= this.childList.Count)
                return;

            // Stops a running scroll tween so that two tweens do not write the bar value at once.
            if(!this.currentAnim.IsNull())
                Util.RemoveComponent<Solnemex.Tween.TweenAbstract>(com: this);

            if (withAnim)
            {
                this.currentAnim = this.StartCoroutine(this.ScrollAnimTask(this.childList[childIndex].scrollValue));
            }
            else
            {
                // Setting Scrollbar.value raises onValueChanged, so the index event fires from
                // here as well.
                this.scrollBar.value = this.childList[childIndex].scrollValue;
            }
        }

        protected virtual IEnumerator ScrollAnimTask(float finishValue)
        {
            // Starts from the bar's current value, so an interrupted scroll carries on from where
            // it stopped.
            var task = this.TweenTask(this.scrollBar.value, finishValue, 0.2f);
            while (!task.IsNull() && !task.isFinish)
                yield return null;
        }

        protected virtual TaskAbstract TweenTask(float start, float end, float duration)
        {
            var tween = Util.AddComponent<FloatTweenTask>(com: this);
            tween.startValue = start;
            tween.endValue = end;
            tween.duration = duration;
            tween.onTweenUpdate.AddListener(value => scrollBar.value = value);

            return tween;
        }

        [Serializable]
        public class IndexChangedEvent : UnityEngine.Events.UnityEvent<GameObject, int>
        { }

        /// <summary>
        /// scrollValue is the bar value that brings this child to the top of the view; dispValue is
        /// the bar value at or below which it counts as current.
        /// </summary>
        public class ChildInfo
        {
            public int index;
            public GameObject obj;
            public float scrollValue;
            public float dispValue;
        }
    }
}

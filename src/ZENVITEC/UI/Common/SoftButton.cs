/*
 * Gives press feedback by scaling the target RectTransforms. They shrink on press, overshoot and
 * settle back to full size on release, and return to full size on exit or deselect. One pointer id
 * owns each press, and leaving and re-entering while it is held replays the shrink. Each animation
 * is a tween component added to this object and driven by a coroutine that waits for the tween to
 * finish. Starting a new animation first removes the TweenAbstract components already there, so
 * that they do not write scale at the same time.
 */
namespace ZENVITEC.UI.Common
{
    using System.Collections;
    using Solnemex.Extension.Standard;
    using Solnemex.Task;
    using Solnemex.Tween.Value;
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// ボタンイベントをスムーズに制御するUI用スクリプト
    /// </summary>
    public class SoftButton : Solnemex.SolnemexBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler, IDeselectHandler
    {
        [SerializeField]
        private RectTransform[] _targets;

        /// <summary>
        /// A percentage; downMaxValue divides it by 100, so 90 becomes a scale of 0.9.
        /// </summary>
        [Range(0f, 200f)]
        [SerializeField]
        private int _downMaxValue = 90;

        /// <summary>
        /// A percentage overshoot for the release bounce; 110 becomes 1.1.
        /// </summary>
        [Range(0f, 200f)]
        [SerializeField]
        private int _upMaxValue = 110;

        [Range(0f, 1f)]
        [SerializeField]
        private float _downSpeed = 0.2f;

        [Range(0f, 1f)]
        [SerializeField]
        private float _upSpeed = 0.2f;

        /// <summary>
        /// pointerId of the press that owns the button, or null when no press is active.
        /// </summary>
        private int? _enableId;
        private Coroutine _current;
        /// <summary>
        /// False while the owning pointer is outside the button, so a release there skips the
        /// bounce.
        /// </summary>
        private bool _isOnButton;

        protected virtual RectTransform[] targets { get { return this._targets; } }
        protected virtual float downMaxValue { get { return this._downMaxValue / 100f; } }
        protected virtual float upMaxValue { get { return this._upMaxValue / 100f; } }
        protected virtual float downSpeed { get { return this._downSpeed; } }
        protected virtual float upSpeed { get { return this._upSpeed; } }
        protected virtual int? enableId { get { return this._enableId; } set { this._enableId = value; } }
        protected virtual bool isOnButton { get { return this._isOnButton; } set { this._isOnButton = value; } }
        protected virtual Coroutine current { get { return this._current; } set { this._current = value; } }

        /// <inheritdoc />
        public void OnPointerDown(PointerEventData eventData)
        {
            // Only the first pointer plays the shrink. A second pointer takes over enableId
            // without replaying it, and only that later pointer's release counts.
            if (!this.enableId.HasValue)
            {
                this.OnButtonDown();
            }
                
            this.isOnButton = true;
            this.enableId = eventData.pointerId;
        }

        /// <inheritdoc />
        public void OnPointerUp(PointerEventData eventData)
        {
            // A release from any other pointer is ignored. If the pointer had left, OnExit already
            // restored the scale, so no bounce plays.
            if (this.enableId.HasValue && this.enableId.Value == eventData.pointerId)
            {
                if(this.isOnButton)
                    this.OnButtonUp();

                this.enableId = null;
            }
        }

        /// <inheritdoc />
        public void OnPointerExit(PointerEventData eventData)
        {
            // Keeps enableId so that the press is still owned and re-entering can shrink the
            // button again.
            if (this.enableId.HasValue)
            {
                this.isOnButton = false;
                this.OnExit();
            }
        }

        /// <inheritdoc />
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (this.enableId.HasValue)
            {
                this.isOnButton = true;
                this.OnButtonDown();
            }
        }

        /// <inheritdoc />
        public void OnDeselect(BaseEventData eventData)
        {
            // Deselecting ends the press outright, and a later pointer up no longer matches any
            // owner.
            if (this.enableId.HasValue)
            {
                this.isOnButton = false;
                this.enableId = null;
                this.OnExit();
            }
        }

        protected virtual void OnButtonDown()
        {
            if (!this.current.IsNull())
            {
                Util.RemoveComponent<Solnemex.Tween.TweenAbstract>(this);
            }

            this.current = this.StartCoroutine(this.DownTask());
        }

        protected virtual IEnumerator DownTask()
        {
            // Always starts from scale 1, not from the current scale, so an interrupted animation
            // jumps back to full size first.
            var tween = this.TweenTask(Vector2.one, Vector2.one * this.downMaxValue, this.downSpeed);
            while (!tween.IsNull() && !tween.isFinish)
                yield return null;
        }

        protected virtual void OnButtonUp()
        {
            if (!this.current.IsNull())
            {
                Util.RemoveComponent<Solnemex.Tween.TweenAbstract>(com: this);
            }

            this.current = this.StartCoroutine(UpTask());
        }

        protected virtual IEnumerator UpTask()
        {
            // The release is split into two halves of upSpeed each. With values of 0.9, 1.1 and
            // 0.2, the scale goes from 0.9 to 1.1 in 0.1 s and then from 1.1 to 1.0 in 0.1 s.
            var tween1 = this.TweenTask(Vector2.one* this.downMaxValue, Vector2.one* this.upMaxValue, this.upSpeed / 2f);
            while (!tween1.IsNull() && !tween1.isFinish)
                yield return null;

            // When the overshoot is exactly 1, the first tween already ended at full size, so the
            // settle step is skipped.
            if (upMaxValue == 1f)
                yield break;

            var tween2 = this.TweenTask(Vector2.one * this.upMaxValue, Vector2.one, this.upSpeed / 2f);
            while (!tween2.IsNull() && !tween2.isFinish)
                yield return null;
        }

        protected virtual void OnExit()
        {
            if (!this.current.IsNull())
            {
                Util.RemoveComponent<Solnemex.Tween.TweenAbstract>(com: this);
            }

            this.current = this.StartCoroutine(ExitTask());
        }

        protected virtual IEnumerator ExitTask()
        {
            // Goes straight from the pressed scale back to 1 over the full upSpeed, with no
            // overshoot.
            var tween1 = this.TweenTask(Vector2.one * this.downMaxValue, Vector2.one, this.upSpeed);
            while (!tween1.IsNull() && !tween1.isFinish)
                yield return null;
        }

        protected virtual TaskAbstract TweenTask(Vector2 start, Vector2 end, float duration)
        {
            // The tween lives as a component on this object, which is what RemoveComponent on
            // TweenAbstract clears later. Each value it produces is passed on to UpdateValue.
            var tween = Util.AddComponent<Vector2Tween>(com: this);
            tween.startValue = start;
            tween.endValue = end;
            tween.duration = duration;
            tween.onTweenUpdate.AddListener((value) => {
                this.UpdateValue(value);
            });

            return tween;
        }

        protected virtual void UpdateValue(Vector2 val)
        {
            // With no targets the tweens still run but change nothing on screen.
            if (!this.targets.IsNull() && this.targets.Length > 0)
            {
                foreach (var target in this.targets)
                {
                    target.localScale = val;
                }
            }
        }

        protected virtual void OnEnable()
        {
            // Removes leftover tweens and snaps the targets to full size, so that a button
            // disabled in the middle of an animation comes back unscaled.
            Util.RemoveComponent<Solnemex.Tween.TweenAbstract>(this);

            if (!this.targets.IsNull() && this.targets.Length > 0)
            {
                foreach (var target in this.targets)
                {
                    target.localScale = Vector3.one;
                }
            }
        }
    }
}

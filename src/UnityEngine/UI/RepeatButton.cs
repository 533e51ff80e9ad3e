/*
 * Makes a Selectable that fires its click event once on a short press and repeatedly while it is
 * held, with the repeat pace set by a list of steps. A left-button press arms the hold, and
 * LateUpdate then adds up frame time and fires onClick each time the current step's duration
 * passes. After a step has fired its stepCount clicks, LateUpdate moves on to the next step.
 * Releasing fires one click only if no repeat has fired yet, then clears all counters. Leaving the
 * button stops the hold without a click, and Submit fires once and shows the Pressed state.
 */
namespace UnityEngine.UI
{
    using Solnemex.Extension.Standard;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    /// <summary>
    /// 押し続けることで指定の時間間隔で OnClick を連続で呼ぶボタン
    /// </summary>
    [AddComponentMenu("UI/RepeatButton")]
    public class RepeatButton : Selectable, IEventSystemHandler, ISubmitHandler
    {
        [SerializeField]
        private Solnemex.ConfigAbstract.RepeatButtonStep[] _repeatConfig =
            Solnemex.ConfigInternal.DefaultInternalConfig.repeatButtonSteps;

        [SerializeField]
        private Button.ButtonClickedEvent _onClick = new Button.ButtonClickedEvent();

        /// <summary>
        /// Position in repeatConfig. ChangeNextRepeatConfig can push it to repeatConfig.Length, one
        /// past the last element.
        /// </summary>
        private int _repeatStepIndex;
        /// <summary>
        /// Number of clicks fired under the current step since it became active.
        /// </summary>
        private int _repeatStepCount;
        /// <summary>
        /// Scaled time gathered since the last repeat click or since the press began.
        /// </summary>
        private float _deltaTimeFromLast;
        /// <summary>
        /// Set once the first repeat click fires, so that the release does not add a second, single
        /// click.
        /// </summary>
        private bool _isRepeating;
        private bool _isPointerDown;

        protected RepeatButton()
        { }

        public virtual Solnemex.ConfigAbstract.RepeatButtonStep[] repeatConfig
        {
            get { return this._repeatConfig; }
            set { this._repeatConfig = value; }
        }

        protected virtual int repeatSetpIndex
        {
            get { return this._repeatStepIndex; }
            set { this._repeatStepIndex = value; }
        }

        /// <summary>
        /// 現在適用している連続クリック間隔の設定
        /// </summary>
        protected virtual Solnemex.ConfigAbstract.RepeatButtonStep currentConfig
        {
            get
            {
                // The index can stand at repeatConfig.Length after the last step advances, so it
                // goes through ClampIndex and is written back before it is used to index the
                // array.
                this.repeatSetpIndex = this.repeatConfig.ClampIndex(this.repeatSetpIndex);
                return this.repeatConfig[this.repeatSetpIndex];
            }
        }

        protected virtual int repeatStepCount
        {
            get { return this._repeatStepCount; }
            set { this._repeatStepCount = value; }
        }

        protected virtual float deltaTimeFromLast
        {
            get { return this._deltaTimeFromLast; }
            set { this._deltaTimeFromLast = value; }
        }

        protected virtual bool isRepeating
        {
            get { return this._isRepeating; }
            set { this._isRepeating = value; }
        }

        protected virtual bool isPointerDown
        {
            get { return this._isPointerDown; }
            set { this._isPointerDown = value; }
        }

        public virtual Button.ButtonClickedEvent onClick
        {
            get { return this._onClick; }
            set { this._onClick = value; }
        }

        /// <inheritdoc />
        public override void OnPointerDown(PointerEventData eventData)
        {
            if ((eventData.button != PointerEventData.InputButton.Left))
                return;

            this.isPointerDown = true;

            base.OnPointerDown(eventData);
        }

        /// <inheritdoc />
        public override void OnPointerUp(PointerEventData eventData)
        {
            if ((eventData.button != PointerEventData.InputButton.Left))
                return;

            // A press released before the first duration passes gives exactly one click here. A
            // press held long enough to repeat gives no extra click on release, and neither does a
            // release after the pointer left, since OnPointerExit cleared isPointerDown.
            if (this.isPointerDown && !this.isRepeating)
            {
                this.InvokeOnClickEvent();
            }

            // Clears the step index, count and timer so that the next press starts again from the
            // first step.
            this.ResetRepeatConfig();

            base.OnPointerUp(eventData);
        }

        /// <inheritdoc />
        public override void OnPointerExit(PointerEventData eventData)
        {
            this.isPointerDown = false;
            this.isRepeating = false;
            base.OnPointerExit(eventData);
        }

        /// <inheritdoc />
        public virtual void OnSubmit(BaseEventData eventData)
        {
            // InvokeOnClickEvent does its own active and interactable check, so the check that
            // follows only guards the visual Pressed transition.
            this.InvokeOnClickEvent();

            if(!this.IsActive() || !this.IsInteractable())
                return;

            this.DoStateTransition(SelectionState.Pressed, false);
        }

        private void ChangeNextRepeatConfig()
        {
            // With three steps the index goes 0, 1, 2, 3 and then stops. The currentConfig getter
            // keeps the final value usable.
            if (this.repeatSetpIndex < this.repeatConfig.Length)
            {
                this.repeatSetpIndex++;
            }

            this.repeatStepCount = 0;
        }

        private void ResetRepeatConfig()
        {
            this.isPointerDown = false;
            this.isRepeating = false;
            this.deltaTimeFromLast = 0;
            this.repeatSetpIndex = 0;
            this.repeatStepCount = 0;
        }

        private void InvokeOnClickEvent()
        {
            if(!this.IsActive() || !this.IsInteractable())
                return;

            this.onClick.Invoke();
        }

        protected virtual void LateUpdate()
        {
            if(!this.isPointerDown)
                return;

            // Uses Time.deltaTime, so the repeat pace follows Time.timeScale. For example, a
            // duration of 0.5 at about 0.016 s per frame fires roughly every 31 frames.
            this.deltaTimeFromLast += Time.deltaTime;
            if (this.deltaTimeFromLast >= this.currentConfig.duration)
            {
                this.repeatStepCount++;
                // Sets the timer to zero instead of subtracting the duration, so any overshoot
                // past the duration is dropped rather than carried into the next interval.
                this.deltaTimeFromLast = 0f;

                this.isRepeating = true;
                this.InvokeOnClickEvent();
            }

            // This runs every held frame, not only on frames that clicked. ChangeNextRepeatConfig
            // sets the count back to 0, so the step advances once after its stepCount-th click.
            if (this.repeatStepCount >= this.currentConfig.stepCount)
            {
                this.ChangeNextRepeatConfig();    
            }
        }

        /// <summary>
        /// クリック用イベントクラス
        /// </summary>
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {}
    }
}

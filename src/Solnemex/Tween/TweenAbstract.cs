using Solnemex.Task;
using UnityEngine;

namespace Solnemex.Tween
{
    /// <summary>
    /// Base task of the tweens. While it runs, TweenUpdate receives a factor that goes linearly from
    /// 0 to 1 over duration seconds (from 1 to 0 when playDirection is Reverse); the last frame
    /// passes the end value exactly and then finishes the task.
    /// </summary>
    public abstract class TweenAbstract : TaskAbstract
    {
        [SerializeField]
        private float _duration = 1.0f;

        /// <summary>
        /// Seconds from start to end. Zero or below reaches the end on the first running frame.
        /// </summary>
        public virtual float duration
        {
            get
            {
                return _duration;
            }

            set
            {
                _duration = value;
            }
        }

        [SerializeField]
        private PlayDirectionType _playDirection = PlayDirectionType.Forward;

        public virtual PlayDirectionType playDirection
        {
            get
            {
                return _playDirection;
            }

            set
            {
                _playDirection = value;
            }
        }

        private float _progressTime;

        public virtual float progressTime
        {
            get
            {
                return _progressTime;
            }

            protected set
            {
                _progressTime = value;
            }
        }

        //=================================================
        protected virtual void Awake()
        {
        }

        protected virtual void OnValidate()
        {
        }

        //=================================================
        protected override void ResetTaskInternal()
        {
            // The tween plays again from its start point.
            progressTime = 0.0f;

            base.ResetTaskInternal();
        }

        protected override void UpdateTaskInternal()
        {
            if (!isRun)
            {
                return;
            }

            // Unscaled time, as the timer task uses, so UI tweens still run while Time.timeScale
            // is zero.
            progressTime += Time.unscaledDeltaTime;

            // Example: duration 0.2, 0.05 s in gives 0.25 forward and 0.75 in reverse.
            var factor = duration > 0.0f ? Mathf.Clamp01(progressTime / duration) : 1.0f;
            TweenUpdate(playDirection == PlayDirectionType.Forward ? factor : 1.0f - factor);

            if (factor >= 1.0f)
            {
                FinishTask();
            }
        }

        /// <summary>
        /// factor is 0 at the start point and 1 at the end point.
        /// </summary>
        protected abstract void TweenUpdate(float factor);
    }
}

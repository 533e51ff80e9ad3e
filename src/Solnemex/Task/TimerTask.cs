/*
 * Counts unscaled time while running and raises onFireTimer each time timerSecond elapses. When
 * not looping it finishes after one fire, and when looping with a positive limit it finishes after
 * fireLimit fires. Otherwise it keeps firing until it is stopped or cancelled.
 */
using Solnemex.Task;
using System;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Solnemex.Task
{
    [AddComponentMenu("Solnemex/Task/Timer")]
    public class TimerTask : TaskAbstract
    {
        [Serializable]
        public class FireTimerEvent : UnityEvent<TimerTask>
        {
        }

        //=================================================
        [SerializeField]
        private bool _isLoop = true;

        public virtual bool isLoop
        {
            get
            {
                return _isLoop;
            }

            set
            {
                _isLoop = value;
            }
        }

        [SerializeField]
        private int _fireLimit;

        /// <summary>
        /// A value of zero or less means no limit; only positive values are counted against
        /// loopCount.
        /// </summary>
        public virtual int fireLimit
        {
            get
            {
                return _fireLimit;
            }

            set
            {
                _fireLimit = value;
            }
        }

        [SerializeField]
        private float _timerSecond = 1.0f;

        public virtual float timerSecond
        {
            get
            {
                return _timerSecond;
            }

            set
            {
                _timerSecond = value;
            }
        }

        [SerializeField]
        private bool _isCarryForward;

        /// <summary>
        /// When set, leftover time past timerSecond is kept, so a long frame can fire several
        /// times; otherwise the count restarts from zero after each fire.
        /// </summary>
        public virtual bool isCarryForward
        {
            get
            {
                return _isCarryForward;
            }

            set
            {
                _isCarryForward = value;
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

        private int _loopCount;

        public virtual int loopCount
        {
            get
            {
                return _loopCount;
            }

            protected set
            {
                _loopCount = value;
            }
        }

        //=================================================
        [SerializeField]
        private FireTimerEvent _onFireTimer = new FireTimerEvent();

        public FireTimerEvent onFireTimer
        {
            get
            {
                return _onFireTimer;
            }
        }

        //=================================================
        public virtual void ResetCountDowm()
        {
            // Restarts only the current interval, leaving loopCount and the state untouched,
            // unlike ResetTaskInternal.
            progressTime = 0.0f;
        }

        protected override void ResetTaskInternal()
        {
            progressTime = 0.0f;
            loopCount = 0;

            base.ResetTaskInternal();
        }

        protected override void UpdateTaskInternal()
        {
            if (!isRun)
            {
                return;
            }

            // Unscaled time keeps the timer at real-time pace even when Time.timeScale is changed
            // or set to zero.
            progressTime += Time.unscaledDeltaTime;

            // Example with timerSecond 1 and progressTime 2.5: carrying forward fires twice and
            // leaves 0.5, while without it the timer fires once and resets to 0.
            while (progressTime >= timerSecond)
            {
                onFireTimer.Invoke(this);

                if (isLoop)
                {
                    if (fireLimit > 0)
                    {
                        loopCount++;

                        // With fireLimit 3 the task finishes on the third fire, and progressTime
                        // is left as it is.
                        if (loopCount >= fireLimit)
                        {
                            FinishTask();

                            break;
                        }
                    }

                    progressTime = isCarryForward ? progressTime - timerSecond : 0.0f;

                    if (!isCarryForward)
                    {
                        break;
                    }
                }
                else
                {
                    FinishTask();

                    break;
                }
            }
        }
    }
}

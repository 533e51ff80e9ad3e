/*
 * Base state machine for a task component. The public Start, Stop, Reset, Cancel and Abort calls
 * check the current TaskState, change it, run the matching protected hook that subclasses
 * override, and then raise the matching UnityEvent with the task itself. Unity's Start auto-starts
 * the task when isPlayOnStart is set, and Update drives UpdateTaskInternal only while the task is
 * running. LateUpdate hands the component to Util.DestroyUnityObject once it counts as finished.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Solnemex.Task
{
    public abstract class TaskAbstract : SolnemexBehaviour
    {
        [Serializable]
        public class TaskEvent : UnityEvent<TaskAbstract>
        {
        }

        //=================================================
        // 自動実行フラグ
        [SerializeField]
        private bool _isPlayOnStart = true;

        public bool isPlayOnStart
        {
            get
            {
                return _isPlayOnStart;
            }

            set
            {
                _isPlayOnStart = value;
            }
        }

        //=================================================
        // 状態プロパティ
        private TaskState _state = TaskState.Wait;

        public virtual TaskState state
        {
            get
            {
                return _state;
            }

            private set
            {
                _state = value;
            }
        }

        public virtual bool isError
        {
            get
            {
                // Relies on the ordering of TaskState: every state at or below Unknown counts as
                // an error.
                return state <= TaskState.Unknown;
            }
        }

        public virtual bool isWait
        {
            get
            {
                return state == TaskState.Wait;
            }
        }

        public virtual bool isRun
        {
            get
            {
                return state == TaskState.Run;
            }
        }

        public virtual bool isStop
        {
            get
            {
                return state == TaskState.Stop;
            }
        }

        public virtual bool isCancel
        {
            get
            {
                return state == TaskState.Cancel;
            }
        }

        public virtual bool isFinish
        {
            get
            {
                // Finished means ended in any way: a normal finish, a cancel or an error. Group
                // tasks and LateUpdate both rely on this wider meaning.
                return state == TaskState.Finish || isCancel || isError;
            }
        }

        //=================================================
        // 状態に応じて呼ばれるイベント
        [SerializeField]
        private TaskEvent _onStart = new TaskEvent();

        public virtual TaskEvent onStart
        {
            get
            {
                return _onStart;
            }
        }

        [SerializeField]
        private TaskEvent _onStop = new TaskEvent();

        public virtual TaskEvent onStop
        {
            get
            {
                return _onStop;
            }
        }

        [SerializeField]
        private TaskEvent _onReset = new TaskEvent();

        /// <summary>
        /// Exposes the reset event; the property name differs from its field _onReset.
        /// </summary>
        public virtual TaskEvent onRest
        {
            get
            {
                return _onReset;
            }
        }

        [SerializeField]
        private TaskEvent _onCancel = new TaskEvent();

        public virtual TaskEvent onCancel
        {
            get
            {
                return _onCancel;
            }
        }

        [SerializeField]
        private TaskEvent _onFinish = new TaskEvent();

        public virtual TaskEvent onFinish
        {
            get
            {
                return _onFinish;
            }
        }

        [SerializeField]
        private TaskEvent _onAbort = new TaskEvent();

        public virtual TaskEvent onAbort
        {
            get
            {
                return _onAbort;
            }
        }

        //=================================================
        // タスクの処理

        // スタート
        [ContextMenu("スタート")]
        public virtual void StartTask()
        {
            // Only a waiting or stopped task can start, so a repeated call while running, or any
            // call after finishing, does nothing. The state is set before the hook runs, so the
            // hook and the listeners already see isRun.
            if (!isWait && !isStop)
            {
                return;
            }

            state = TaskState.Run;
            StartTaskInternal();
            onStart.Invoke(this);
        }

        protected virtual void StartTaskInternal()
        {
        }

        // ストップ
        [ContextMenu("ストップ")]
        public virtual void StopTask()
        {
            // Stopping pauses the task: Update stops calling UpdateTaskInternal, and StartTask can
            // later resume it from Stop.
            if (!isRun)
            {
                return;
            }

            state = TaskState.Stop;
            StopTaskInternal();
            onStop.Invoke(this);
        }

        protected virtual void StopTaskInternal()
        {
        }

        // リセット
        [ContextMenu("リセット")]
        public virtual void ResetTask()
        {
            // The hook and the event run in every state, but only a finished task returns to Wait;
            // a running or stopped task keeps its state and is not restarted. For example, a
            // cancelled task with isPlayOnStart true goes from Cancel to Wait to Run within this
            // call.
            ResetTaskInternal();
            onRest.Invoke(this);

            if (isFinish)
            {
                state = TaskState.Wait;
            }

            if (state == TaskState.Wait && isPlayOnStart)
            {
                StartTask();
            }
        }

        protected virtual void ResetTaskInternal()
        {
        }

        // キャンセル
        [ContextMenu("キャンセル'")]
        public virtual void CancelTask()
        {
            // Cancel is allowed from Wait, Run or Stop; a task that has already finished stays as
            // it is.
            if (!isWait && !isRun && !isStop)
            {
                return;
            }

            state = TaskState.Cancel;
            CancelTaskInternal();
            onCancel.Invoke(this);
        }

        protected virtual void CancelTaskInternal()
        {
        }

        /// <summary>
        /// Has no state guard; subclasses call it from UpdateTaskInternal when their work is done.
        /// </summary>
        protected virtual void FinishTask()
        {
            state = TaskState.Finish;
            FinishTaskInternal();
            onFinish.Invoke(this);
        }

        protected virtual void FinishTaskInternal()
        {
        }

        // アボート
        public virtual void AbortTask(TaskState abortState = TaskState.Error)
        {
            if (!isWait && !isRun && !isStop)
            {
                return;
            }

            // Any abortState ordered after Error is ignored. The hook receives abortState while
            // the task still has its earlier state, but the task is then set to Error whatever
            // abortState was.
            if (abortState > TaskState.Error)
            {
                return;
            }

            AbortTaskInternal(abortState);
            state = TaskState.Error;
            onAbort.Invoke(this);
        }

        protected virtual void AbortTaskInternal(TaskState abortState)
        {
        }

        //=================================================
        // 処理の呼び出し
        protected virtual void Start()
        {
            if (isPlayOnStart)
            {
                StartTask();
            }
        }

        protected virtual void Update()
        {
            if (isRun)
            {
                UpdateTaskInternal();
            }
        }

        protected virtual void UpdateTaskInternal()
        {
        }

        /// <summary>
        /// A finished task is removed at the end of the frame in which it finishes, so resetting it
        /// for reuse must happen before LateUpdate of that frame.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (isFinish)
            {
                Util.DestroyUnityObject(this);
            }
        }
    }
}

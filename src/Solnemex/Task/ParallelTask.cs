/*
 * Runs every sub-task of the group at once. Start, stop, reset and cancel are forwarded to each
 * entry of subTaskList, and an abort cancels them. On each running frame the group finishes itself
 * once no live sub-task is left unfinished.
 */
using Solnemex.Extension.Standard;
using Solnemex.Task;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Solnemex.Task
{
    [AddComponentMenu("Solnemex/Task/ParallelTask")]
    public class ParallelTask : TaskGroupAbstract
    {
        protected override void StartTaskInternal()
        {
            subTaskList.ForEach(item =>
            {
                item.StartTask();
            });
        }

        protected override void StopTaskInternal()
        {
            subTaskList.ForEach(item =>
            {
                item.StopTask();
            });
        }

        protected override void ResetTaskInternal()
        {
            subTaskList.ForEach(item =>
            {
                item.ResetTask();
            });
        }

        protected override void CancelTaskInternal()
        {
            subTaskList.ForEach(item =>
            {
                item.CancelTask();
            });
        }

        protected override void FinishTaskInternal()
        {
        }

        /// <summary>
        /// Abort is passed down as a cancel, so the sub-tasks end in Cancel while AbortTask sets
        /// this group to Error.
        /// </summary>
        protected override void AbortTaskInternal(TaskState abortState)
        {
            subTaskList.ForEach(item =>
            {
                item.CancelTask();
            });
        }

        protected override void UpdateTaskInternal()
        {
            if (!isRun)
            {
                return;
            }

            // Null entries are excluded by the IsNull test, so a list that is empty or all null
            // lets the group finish on its first running frame.
            if (!subTaskList.Contains(task => !task.IsNull() && !task.isFinish))
            {
                FinishTask();
            }
        }
    }
}

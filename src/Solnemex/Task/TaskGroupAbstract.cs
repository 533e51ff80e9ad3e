/*
 * Base for tasks that own a list of sub-tasks. AddTask and RemoveTask ignore null tasks and keep
 * duplicates out of the list. When the group is destroyed, it hands every sub-task to
 * Util.DestroyUnityObject. In the editor it turns off each sub-task's isPlayOnStart, so that only
 * the group starts them.
 */
using Solnemex.Extension.Standard;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Solnemex.Task
{
    public abstract class TaskGroupAbstract : TaskAbstract
    {
        [SerializeField]
        private List<TaskAbstract> _subTaskList = new List<TaskAbstract>();

        protected virtual List<TaskAbstract> subTaskList
        {
            get
            {
                return _subTaskList;
            }

            set
            {
                _subTaskList = value;
            }
        }

        public virtual TaskAbstract[] subTaskArray
        {
            get
            {
                // ToArray returns a copy, so callers can iterate or change the array without
                // altering the group's list.
                return subTaskList.ToArray();
            }
        }

        [SerializeField]
        private bool _isNeedAllSuccess;

        public bool isNeedAllSuccess
        {
            get
            {
                return _isNeedAllSuccess;
            }

            set
            {
                _isNeedAllSuccess = value;
            }
        }

        public virtual void AddTask(TaskAbstract task)
        {
            if (task.IsNull())
            {
                return;
            }

            if (subTaskList.Contains(task))
            {
                return;
            }

            subTaskList.Add(task);
        }

        public virtual void RemoveTask(TaskAbstract task)
        {
            if (task.IsNull())
            {
                return;
            }

            if (!subTaskList.Contains(task))
            {
                return;
            }

            subTaskList.Remove(task);
        }

        protected virtual void OnDestroy()
        {
            subTaskList.ForEach(task =>
            {
                Util.DestroyUnityObject(task);
            });

            subTaskList.Clear();
        }

        /// <summary>
        /// Runs on inspector changes. Without it, a sub-task would also auto-start in its own Start
        /// before the group starts it.
        /// </summary>
        protected virtual void OnValidate()
        {
            Array.ForEach(subTaskArray, item =>
            {
                item.isPlayOnStart = false;
            });
        }
    }
}

/*
 * Wraps a value type so that each assignment through value notifies listeners twice: once with the
 * new value, and once with the previous and new values.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC
{
    /// <summary>
    /// イベントプロパティ : 変更が行われた時にイベント発火する仕組みのプロパティ
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EventVar<T> where T : struct
    {
        [Serializable]
        public class ValueOneEvent : UnityEvent<T>
        {
            public ValueOneEvent() { }
        }

        [Serializable]
        public class ValueTwoEvent : UnityEvent<T, T>
        {
            public ValueTwoEvent() { }
        }                   

        private ValueOneEvent _onValueChanged = new ValueOneEvent();
        private ValueTwoEvent _onValueChangedPrevAndNew = new ValueTwoEvent();

        public EventVar() { }

        /// <summary>
        /// Stores the initial value directly, so no event fires on construction.
        /// </summary>
        public EventVar(T defaultVal)
        {
            _value = defaultVal;
        }

        public virtual ValueOneEvent onValueChanged { get { return _onValueChanged; } }
        public virtual ValueTwoEvent onValueChangedPrevAndNew { get { return _onValueChangedPrevAndNew; } }        

        protected T _value;
        public virtual T value
        {
            get
            {
                return _value;
            }
            set
            {
                // Both events fire on every set, even when the value is unchanged, with the
                // new-value event first. Example: changing 3 to 5 raises onValueChanged(5), then
                // onValueChangedPrevAndNew(3, 5).
                var preVal = _value;
                _value = value;
                onValueChanged.Invoke(value);               
                onValueChangedPrevAndNew.Invoke(preVal, value);
            }
        }
    }
}

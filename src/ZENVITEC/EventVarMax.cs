/*
 * Extends the event-raising value with a maximum that raises its own change events. When isOverMax
 * is false, assigned values are clamped to that maximum. Each value assignment also reports the
 * stored value together with the current maximum.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC
{
    /// <summary>
    /// イベントプロパティの最大値情報を保持したバージョン
    /// </summary>
    public class EventVarMax<T> : EventVar<T> where T : struct, IComparable
    {
        /// <summary>
        /// The default value goes to the base constructor unclamped, even when isOverMax is false.
        /// The maximum is then set through its property, so its change events fire before any
        /// listener could have subscribed.
        /// </summary>
        public EventVarMax(T defaultVal, T maxVal, bool isOverMax = true) : base(defaultVal)
        {
            this.isOverMax = isOverMax;
            maxValue = maxVal;
        }

        private ValueOneEvent _onMaxValueChanged = new ValueOneEvent();
        public virtual ValueOneEvent onMaxValueChanged { get { return _onMaxValueChanged; } }

        private ValueTwoEvent _onMaxValueChangedPrevAndNew = new ValueTwoEvent();        
        public virtual ValueTwoEvent onMaxValueChangedPrevAndNew { get { return _onMaxValueChangedPrevAndNew; } }

        private ValueTwoEvent _onValueChangedWithMax = new ValueTwoEvent();
        public virtual ValueTwoEvent onValueChangedWithMax { get { return _onValueChangedWithMax; } }

        //最大値を超えて値を格納できるか
        protected bool isOverMax { get; set; }

        private T _maxValue;
        public T maxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                var preVal = _maxValue;
                // Changing the maximum does not re-clamp the current value; the new maximum
                // applies only to later assignments.
                _maxValue = value;
                onMaxValueChanged.Invoke(value);
                onMaxValueChangedPrevAndNew.Invoke(preVal, value);
            }
        }

        public override T value
        {
            get
            {
                return base.value;
            }
            set
            {
                if (isOverMax)
                {
                    base.value = value;
                }
                else
                {
                    // CompareTo above zero means the new value is larger than the maximum; a value
                    // equal to the maximum is stored as it is.
                    if (value.CompareTo(maxValue) > 0)
                    {
                        base.value = maxValue;
                    }
                    else
                    {
                        base.value = value;
                    }
                }
                // Passes the stored value, which may be clamped. Example: with max 10, setting
                // 15 stores 10 and reports 10.
                onValueChangedWithMax.Invoke(base.value, maxValue);
            }
        }
    }
}

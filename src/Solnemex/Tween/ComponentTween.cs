/*
 * Generic tween that moves a value of type ValueT between startValue and endValue and writes it to
 * a component. TweenUpdate turns a factor into currentValue through the subclass's
 * CalculateCurrentValue and applies it with UpdateValue. Awake and OnValidate apply the starting
 * end of the tween, chosen by playDirection, before any update runs.
 */
using UnityEngine;

namespace Solnemex.Tween
{
    public abstract class ComponentTween<ComT, ValueT> : TweenAbstract
        where ComT : Component
    {
        [SerializeField]
        private ComT _targetComponent;

        public virtual ComT targetComponent
        {
            get
            {
                return _targetComponent;
            }

            set
            {
                _targetComponent = value;
            }
        }

        [SerializeField]
        private ValueT _startValue;

        public virtual ValueT startValue
        {
            get
            {
                return _startValue;
            }

            set
            {
                _startValue = value;
            }
        }

        [ContextMenu("Set current value to 'Start'")]
        protected virtual void SetCurrentValueToStart()
        {
        }

        [SerializeField]
        private ValueT _endValue;

        public virtual ValueT endValue
        {
            get
            {
                return _endValue;
            }

            set
            {
                _endValue = value;
            }
        }

        [ContextMenu("Set current value to 'End'")]
        protected virtual void SetCurrentValueToEnd()
        {
        }

        [SerializeField]
        private bool _isRecursive;

        public virtual bool isRecursive
        {
            get
            {
                return _isRecursive;
            }

            set
            {
                _isRecursive = value;
            }
        }

        private ValueT _currentValue;

        public virtual ValueT currentValue
        {
            get
            {
                return _currentValue;
            }

            protected set
            {
                _currentValue = value;
            }
        }

        //=================================================
        protected override void Awake()
        {
            base.Awake();

            // Forward play begins at startValue and any other direction at endValue, so the target
            // shows the right first frame before the tween updates.
            currentValue = playDirection == PlayDirectionType.Forward ? startValue : endValue;
            UpdateValue(currentValue);
        }

        protected override void OnValidate()
        {
            base.OnValidate();

            // Repeats the Awake setup so that inspector edits to the values or the direction show
            // on the target straight away in the editor.
            currentValue = playDirection == PlayDirectionType.Forward ? startValue : endValue;
            UpdateValue(currentValue);
        }

        //=================================================
        protected override void TweenUpdate(float factor)
        {
            // The factor is passed unchanged to the subclass. OffsetVector2, for example, uses
            // Vector2.Lerp, so a factor of 0.5 between (0, 0) and (10, 20) gives (5, 10).
            currentValue = CalculateCurrentValue(startValue, endValue, factor);
            UpdateValue(currentValue);
        }

        /// <summary>
        /// Takes the current value as the new start and writes it to the target.
        /// </summary>
        protected virtual void SetStartValueToCurrent()
        {
            startValue = currentValue;
            UpdateValue(startValue);
        }

        //=================================================
        protected abstract ValueT CalculateCurrentValue(ValueT start, ValueT end, float factor);
        /// <summary>
        /// Subclasses decide how the value reaches targetComponent; this is also called from Awake
        /// and OnValidate.
        /// </summary>
        protected abstract void UpdateValue(ValueT value);
    }
}

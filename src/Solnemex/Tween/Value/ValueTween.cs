/*
 * Base for tweens that interpolate a serialized start and end value; subclasses supply the
 * interpolation formula and the concrete UnityEvent. Awake and OnValidate seed currentValue from
 * startValue or endValue according to play direction and broadcast it, so listeners show the
 * resting state both at runtime and when fields change in the editor. Each TweenUpdate call from
 * the base class computes a new currentValue from the factor and broadcasts it.
 */
using UnityEngine;
using UnityEngine.Events;
using Solnemex.Extension.Standard;

namespace Solnemex.Tween.Value
{
	public abstract class ValueTween<ValueT> 
		: TweenAbstract
	{
		[SerializeField]
		ValueT _startValue;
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
		
		[SerializeField]
		ValueT _endValue;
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
		
		ValueT _currentValue;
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

		[SerializeField]
		bool _isRecursive = false;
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
		[SerializeField]
		public abstract UnityEvent<ValueT> onTweenUpdate{get;}

		protected override void Awake ()
		{
			base.Awake ();

			currentValue = playDirection == PlayDirectionType.Forward
				? startValue
				: endValue;

			onTweenUpdate.Invoke (currentValue);
		}
		protected override void OnValidate ()
		{
			base.OnValidate ();
			
			currentValue = playDirection == PlayDirectionType.Forward
				? startValue
				: endValue;
			
			onTweenUpdate.Invoke (currentValue);
		}
		
		protected override void StartTaskInternal ()
		{
			base.StartTaskInternal ();
			ResetTask ();
		}
		
		protected override void ResetTaskInternal ()
		{
			base.ResetTaskInternal ();
			// Broadcasts startValue but leaves currentValue as it was.
			onTweenUpdate.Invoke (startValue);
		}
		protected override void TweenUpdate (float factor)
		{
			currentValue = CalculateCurrentValue (
				startValue,
				endValue,
				factor);

			onTweenUpdate.Invoke (currentValue);
		}

		protected abstract ValueT CalculateCurrentValue(ValueT start, ValueT end, float factor);

		/// <summary>
		/// Lets the next run continue from the last computed value by copying currentValue into
		/// startValue before broadcasting it.
		/// </summary>
		protected virtual void SetStartValueToCurrent()
		{
			startValue = currentValue;

			if(ObjectExtension_Standard.IsNull (onTweenUpdate))
				return;

			onTweenUpdate.Invoke (startValue);
		}
	}
}

/*
 * Tweens a double linearly from start to end and raises each result through a serialized double
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Double")]
	public class DoubleTween 
		: ValueTween<double>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<double>{}
		public override UnityEvent<double> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override double CalculateCurrentValue(double start, double end, float factor)
		{
			// The float factor widens to double; factor 0.5 from 2 to 6 gives 4.
			return start + (end-start) * factor;
		}
	}
}

/*
 * Tweens an int linearly from start to end and raises each result through a serialized int event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Int")]
	public class IntTween 
		: ValueTween<int>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<int>{}
		public override UnityEvent<int> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override int CalculateCurrentValue(int start, int end, float factor)
		{
			// Computed in float, then truncated toward zero: 0 to 3 at factor 0.5 gives 1.5,
			// returned as 1.
			return (int)((start + (end-start) * factor));
		}
	}
}

/*
 * Tweens a float linearly from start to end and raises each result through a serialized float
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Float")]
	public class FloatTweenTask 
		: ValueTween<float>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent ();
		[Serializable]public class TweenUpdateEvent : UnityEvent<float>{}
		public override UnityEvent<float> onTweenUpdate{get{return _onTweenUpdate;}}
		
		protected override float CalculateCurrentValue(float start, float end, float factor)
		{
			// Unclamped: factor 1.2 from 0 to 10 gives 12.
			return start + (end-start) * factor;
		}
	}
}

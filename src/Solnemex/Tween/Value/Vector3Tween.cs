/*
 * Tweens a Vector3 between start and end and raises each result through a serialized Vector3
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Vector3")]
	public class Vector3Tween 
		: ValueTween<Vector3>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<Vector3>{}
		public override UnityEvent<Vector3> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override Vector3 CalculateCurrentValue(Vector3 start, Vector3 end, float factor)
		{
			// Vector3.Lerp clamps factor to 0..1, so results stay between start and end.
			return Vector3.Lerp (start, end, factor);
		}
	}
}

/*
 * Tweens a Vector2 between start and end and raises each result through a serialized Vector2
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Vector2")]
	public class Vector2Tween 
		: ValueTween<Vector2>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<Vector2>{}
		public override UnityEvent<Vector2> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override Vector2 CalculateCurrentValue(Vector2 start, Vector2 end, float factor)
		{
			// Vector2.Lerp clamps factor to 0..1, so results stay between start and end.
			return Vector2.Lerp (start, end, factor);
		}
	}
}

/*
 * Tweens a Color between start and end, raising each blended color through a serialized Color
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Color")]
	public class ColorTween 
		: ValueTween<Color>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<Color>{}
		public override UnityEvent<Color> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override Color CalculateCurrentValue(Color start, Color end, float factor)
		{
			// Color.Lerp clamps factor to 0..1, so a factor above 1 still yields end.
			return Color.Lerp(start, end, factor);
		}
	}
}

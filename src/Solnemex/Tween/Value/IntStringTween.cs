/*
 * Parses start and end strings as integers, interpolates linearly, and raises each truncated
 * result as a string.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Text(Int)")]
	public class IntStringTween 
		: ValueTween<string>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<string>{}
		public override UnityEvent<string> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override string CalculateCurrentValue(string start, string end, float factor)
		{
			// Non-integer text such as "1.5" throws FormatException.
			var start_i = Convert.ToInt32(start);
			var end_i = Convert.ToInt32(end);
			// The cast truncates toward zero: "0" to "10" at factor 0.55 gives 5.5, shown as "5".
			return ((int)(start_i
			        + (end_i - start_i) * factor)).ToString();
		}
	}
}

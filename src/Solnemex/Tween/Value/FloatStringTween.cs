/*
 * Parses start and end strings as floats, interpolates linearly, and raises each result as a
 * string through a serialized event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Text(Float)")]
	public class FloatStringTween 
		: ValueTween<string>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<string>{}
		public override UnityEvent<string> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override string CalculateCurrentValue(string start, string end, float factor)
		{
			// Parsed with the current culture; non-numeric text throws FormatException.
			var start_f = Convert.ToSingle(start);
			var end_f = Convert.ToSingle(end);
			// From "0" to "10" at factor 0.25 this yields "2.5".
			return (start_f + (end_f - start_f) * factor).ToString();
		}
	}
}

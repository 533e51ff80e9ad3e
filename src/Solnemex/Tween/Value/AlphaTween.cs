/*
 * Tweens a float linearly from start to end, raising each result through a serialized float event;
 * the GameObject must also have a CanvasGroup.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;

namespace Solnemex.Tween.Value
{
	[AddComponentMenu("Solnemex/Tween/Value/Alpha")]
	[RequireComponent(typeof(CanvasGroup))]
	public class AlphaTween 
		: ValueTween<float>
	{
		[SerializeField]
		TweenUpdateEvent _onTweenUpdate = new TweenUpdateEvent();
		[Serializable]public class TweenUpdateEvent : UnityEvent<float>{}
		public override UnityEvent<float> onTweenUpdate{get{return _onTweenUpdate;}}

		protected override float CalculateCurrentValue(float start, float end, float factor)
		{
			// Unclamped: factor 0.25 from 0 to 1 gives 0.25, factor 1.5 gives 1.5.
			return start + (end-start) * factor;
		}
	}
}

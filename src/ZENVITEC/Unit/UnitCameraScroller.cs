/*
 * Turns pointer events over a UI area into camera gestures and broadcasts them every frame: a
 * one-finger drag offset as a screen fraction, a two-finger pinch delta and a double-tap flag. The
 * pointer callbacks keep a list of active touches keyed by pointerId. Update reads that list in a
 * fixed order and clears it when it is empty or holds more than two touches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ZENVITEC.Unit
{
	public class UnitCameraScroller : Solnemex.SolnemexBehaviour,
		IDragHandler, IPointerUpHandler, IPointerDownHandler, ICancelHandler
	{
		[Serializable]
		public class DragingEvent : UnityEvent<Vector2>
		{
		}

		[Serializable]
		public class PinchEvent : UnityEvent<float>
		{
		}

		[Serializable]
		public class DoubleTapEvent : UnityEvent<bool>
		{
		}

		List<PointerEventData> _touchStack = new List<PointerEventData>();

		DragingEvent _onDranging = new DragingEvent();
		PinchEvent _onPinch = new PinchEvent();
		DoubleTapEvent _onDoubleTap = new DoubleTapEvent();

		protected int screenWidth
		{
			get { return Screen.width; }
		}

		protected int screenHeight
		{
			get { return Screen.height; }
		}

		protected Vector2 screenSize
		{
			get { return new Vector2(screenWidth, screenHeight); }
		}

		protected virtual List<PointerEventData> touchStack
		{
			get { return _touchStack; }
		}

		protected float prevPinchDistance
		{
			get;
			set;
		}

		protected float? doubleTapTimer
		{
			get;
			set;
		}

		protected bool isNowDoubleTap
		{
			get;
			set;
		}

		public virtual DragingEvent onDranging
		{
			get { return _onDranging; }
		}

		public virtual PinchEvent onPinch
		{
			get { return _onPinch; }
		}

		public virtual DoubleTapEvent onDoubleTap
		{
			get { return _onDoubleTap; }
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			// Replacing the stored event keeps the touch's latest position; pointers not added on
			// down are ignored.
			var index = touchStack.FindIndex(data => data.pointerId == eventData.pointerId);
			if (index >= 0)
			{
				touchStack[index] = eventData;
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			// A third touch is still added and then cleared by Update; a down event with three
			// touches already held clears the list at once.
			if (touchStack.Count > 2)
			{
				ResetStack();
			}
			else
			{
				touchStack.Add(eventData);
				// Resetting the pinch baseline whenever the set of fingers changes keeps the next
				// pinch frame from reporting a jump.
				ResetDistance();
			}
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			var index = touchStack.FindIndex(data => data.pointerId == eventData.pointerId);
			if (index >= 0)
			{
				touchStack.RemoveAt(index);
				ResetDistance();
				CheckDoubleTap();
			}
		}

		public void OnCancel(BaseEventData eventData)
		{
			ResetStack();
		}

		protected virtual void Awake()
		{
			prevPinchDistance = 0;
			doubleTapTimer = null;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			DragUpdate();
			PinchUpdate();
			DoubleTapUpdate();

			if (touchStack.Count == 0 || touchStack.Count > 2)
			{
				ResetStack();
			}
		}

		protected virtual void OnDisable()
		{
			ResetStack();
		}

		protected virtual void DragUpdate()
		{
			var dragVec = Vector2.zero;
			if (touchStack.Count == 1)
			{
				// The drag is the offset from where the finger went down, not a per-frame delta,
				// scaled per axis by screen size; 108 px right on a 1080-wide screen reports x =
				// 0.1.
				dragVec = touchStack[0].position - touchStack[0].pressPosition;
			}
			onDranging.Invoke(new Vector2(dragVec.x / screenWidth, dragVec.y / screenHeight));
		}

		protected virtual void DoubleTapUpdate()
		{
			// The flag is reported every frame and cleared after reporting, so listeners see true
			// for a single frame.
			onDoubleTap.Invoke(isNowDoubleTap);
			if (isNowDoubleTap)
			{
				isNowDoubleTap = false;
				doubleTapTimer = null;
			}
			if (!doubleTapTimer.HasValue)
			{
				return;
			}

			doubleTapTimer = doubleTapTimer + Time.unscaledDeltaTime;
			if (doubleTapTimer > Environment.Input.DoubleTapInterval)
			{
				doubleTapTimer = null;
			}
		}

		protected virtual void CheckDoubleTap()
		{
			// Only the release of the last finger counts as a tap. The first release starts the
			// timer at 0, and a second release while the timer is still running and within
			// DoubleTapInterval sets the flag.
			if (touchStack.Count != 0)
				return;
			if (doubleTapTimer.HasValue)
			{
				if (doubleTapTimer <= Environment.Input.DoubleTapInterval)
				{
					isNowDoubleTap = true;
				}
				doubleTapTimer = null;
			}
			else
			{
				doubleTapTimer = 0;
			}
		}

		protected virtual void PinchUpdate()
		{
			//ズームスコア。反転は、OnPinch実装側で行う必要があります。
			float moveVal = 0;
			if (touchStack.Count == 2)
			{
				// The first frame with two touches only records the baseline distance; later
				// frames report the change, which is positive when the fingers move apart.
				float distance = (touchStack[0].position - touchStack[1].position).magnitude * Environment.Input.PinchAdjustValue;

				if (prevPinchDistance > 0)
				{
					moveVal = distance - prevPinchDistance;
				}
				prevPinchDistance = distance;
			}
			onPinch.Invoke(moveVal);
		}

		protected virtual void ResetStack()
		{
			touchStack.Clear();
			ResetDistance();
		}

		protected virtual void ResetDistance()
		{
			prevPinchDistance = 0;
		}
	}
}

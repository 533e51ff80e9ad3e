/*
 * Turns drag gestures on a UI object into swipe events exposed through serialized UnityEvents.
 * Start hooks BeginDrag, EndDrag and Cancel on an EventTrigger component. A drag moves the state
 * from Wait to Execute, and Update adds unscaled time while it is in Execute. EndDrag records the
 * end point, compares elapsed time and distance against the limits, and on success fires the
 * general swipe event and then one directional event. Successful and failed end checks and Cancel
 * all reset the state to Wait through ClearState.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Solnemex.Extension.Standard;

namespace Solnemex.EventTrigger {
	using EventTrigger = UnityEngine.EventSystems.EventTrigger;

	[RequireComponent( typeof( EventTrigger ) )]
	[AddComponentMenu( "Solnemex/Event/SwipeTrigger" )]
	public class SwipeTrigger : SolnemexBehaviour {
		[System.Serializable]
		public class EventListener {
			[System.Serializable]
			public class OnSwipeEvent : UnityEvent<SwipeTrigger, Vector2> {}

			[SerializeField]
			OnSwipeEvent _onSwipe     = new OnSwipeEvent();
			[SerializeField]
			OnSwipeEvent _onSwipeUp   = new OnSwipeEvent();
			[SerializeField]
			OnSwipeEvent _onSwipeDown = new OnSwipeEvent();
			[SerializeField]
			OnSwipeEvent _onSwipeRight = new OnSwipeEvent();
			[SerializeField]
			OnSwipeEvent _onSwipeLeft = new OnSwipeEvent();

			public virtual OnSwipeEvent onSwipe { get { return _onSwipe; } }
			public virtual OnSwipeEvent onSwipeUp { get { return _onSwipeUp; } }
			public virtual OnSwipeEvent onSwipeDowm { get { return _onSwipeDown; } }
			public virtual OnSwipeEvent onSwipeRight { get { return _onSwipeRight; } }
			public virtual OnSwipeEvent onSwipeLeft { get { return _onSwipeLeft; } }
		}

		protected enum State {
			Wait,
			Execute,
			Finish,
		}

	#pragma warning disable

		[SerializeField]
		protected float					_timeDuration	= 0.3f;
		[SerializeField]
		protected bool					_isMoveActual   = true;
		[SerializeField]
		protected float					_moveDuration	= 30.0f;

		[SerializeField]
		EventTrigger					_eventTrigger   = null;

		[SerializeField]
		EventListener                   _listener       = new EventListener();

		float							_dragDeltaTime	= 0.0f;
		Vector2							_beginVector	= Vector2.zero;
		Vector2							_endVector		= Vector2.zero;
		/// <summary>
		/// Wait accepts a new drag, Execute means a drag is being timed, and Finish is held only
		/// briefly inside OnEndDrag.
		/// </summary>
		SwipeTrigger.State				_triggerState	= State.Wait;

	#pragma warning restore

		/// @cond Solnemex_Document
		/********************************
		 *	Property
		 ********************************/
		protected float timeDuration { get { return _timeDuration; } set { _timeDuration = value; } }
		protected bool isMoveActual { get { return _isMoveActual; } set { _isMoveActual = value; } }
		protected float moveDuration { get { return _moveDuration; } set { _moveDuration = value; } }
		public virtual EventTrigger eventTrigger { get { return _eventTrigger; } set { _eventTrigger = value; } }

		protected Vector2 beginVector { get { return _beginVector; } set { _beginVector = value; } }
		protected Vector2 endVector { get { return _endVector; } set { _endVector = value; } }
		protected float dragDeltaTime { get { return _dragDeltaTime; } set { _dragDeltaTime = value; } }

		protected SwipeTrigger.State triggerState { get { return _triggerState; } set { _triggerState = value; } }

		public virtual EventListener listener { get { return _listener; } }


		/********************************
		 *	Private Functions
		 ********************************/
		void ClearState() {
			triggerState  = State.Wait;
			dragDeltaTime = 0.0f;
			beginVector   = Vector2.zero;
			endVector     = Vector2.zero;
		}
		void SetBeginState( PointerEventData eventData ) {
			triggerState  = State.Execute;
			beginVector   = eventData.position;
		}
		void SetEndState( PointerEventData eventData ) {
			triggerState  = State.Finish;
			endVector     = eventData.position;
		}

		/// ドラッグ判定
		bool CheckTrriger() {
			// With the defaults (30, true, 0.3), a 0.2 s drag over 40 units passes, but a 0.4 s
			// drag or a 20 unit drag fails. In width mode, 0.5 on a 200 wide rect requires 100
			// units.
			var minDistance = moveDuration;
			if( !_isMoveActual ) {		// サイズで判定する場合
				var rect = gameObject.GetComponent<RectTransform>();
				minDistance *= rect.rect.size.x;
			}

			// 指定時間内であり、指定距離以上移動している
			return	dragDeltaTime <= timeDuration &&
					Vector2.Distance( endVector, beginVector ) >= minDistance;
		}


		/********************************
		 *	Protected Functions
		 ********************************/
		protected virtual void Awake() {
			// Start uses eventTrigger without a check, so a missing inspector reference is looked
			// up here first.
			if( eventTrigger.IsNull() ) {
				eventTrigger = Util.FindReference<EventTrigger>( this );
			}
		}
		protected virtual void Start() {
			// ドラッグ開始
			eventTrigger.RegisterDelegate( EventTriggerType.BeginDrag, OnBeginDrag );
			// ドラッグ終了
			eventTrigger.RegisterDelegate( EventTriggerType.EndDrag, OnEndDrag );
			// キャンセル
			eventTrigger.RegisterDelegate( EventTriggerType.Cancel, OnCancel );
		}
		protected virtual void Update() {
			// ドラッグ中
			if( triggerState == State.Execute ) {
				// Unscaled time keeps the swipe time limit independent of Time.timeScale, so
				// swipes still work while the game is paused.
				dragDeltaTime += Time.unscaledDeltaTime;
			}
		}

		protected virtual void OnValidate() {
			// サイズ判定なのにRectTransformが無い
			if( false == isMoveActual && gameObject.GetComponent<RectTransform>() == null ) {
				// 距離を設定する
				isMoveActual = true;
			}
			// サイズ判定の場合は0.0～1.0とする
			if( false == isMoveActual ) {
				// Runs only in width mode, after the RectTransform check above may have switched
				// the mode back to distance.
				moveDuration = Mathf.Clamp( moveDuration, 0.0f, 1.0f );
			}
		}

		/********************************
		 *	Private Events
		 ********************************/
		void OnBeginDrag( BaseEventData eventData ) {
			// A second BeginDrag, for example from another finger, is ignored while one drag is
			// being timed.
			if( triggerState != State.Wait ) {			// ドラッグ中か
				return;
			}
			var pointerEventData = eventData as PointerEventData;
			if( pointerEventData == null ) {
				return;
			}
			// Resets the accumulated time and the old end point before the new begin position is
			// stored.
			ClearState();
			SetBeginState( pointerEventData );	// 開始状態にする
		}
		void OnEndDrag( BaseEventData eventData ) {
			if( triggerState != State.Execute ) {		// ドラッグ中でなければ処理しない
				return;
			}
			var pointerEventData = eventData as PointerEventData;
			if( pointerEventData == null ) {
				return;
			}
			SetEndState( pointerEventData );			// 終了状態にする

			// 指定時間内か
			if( CheckTrriger() ) {
				var swipeVector = endVector - beginVector;	// スワイプした方向
				listener.onSwipe.Invoke( this, swipeVector );

				// Vector2.Angle is unsigned (0 to 180), so a leftward vector is mirrored to give a
				// clockwise angle from up. For example, (-1,0) gives 90, which becomes 270.
				var angle = Vector2.Angle( new Vector2( 0.0f, 1.0f ), swipeVector );
				if( swipeVector.x < 0.0f ) { angle = 360.0f - angle; }
				// The shift centres each 90 degree sector on one direction. For example, right
				// (1,0) gives 90+45=135, and down (0,-1) gives 225.
				angle += 45.0f;		// 45度足して扇でコールバックを分ける
				// Wraps near-up leftward swipes. For example, (-0.2,1) gives 348.7, which becomes
				// 393.7 and then 33.7, so it counts as Up.
				if( angle > 360.0f ) { angle -= 360.0f; }
				// Sector bounds are inclusive, so an exact diagonal fires only the earlier branch.
				// For example, (1,1) gives 90 and fires Up only.
				if( 0.0f <= angle && angle <= 90.0f ) {
					listener.onSwipeUp.Invoke( this, swipeVector );
				}
				else if( 90.0f <= angle && angle <= 180.0f ) {
					listener.onSwipeRight.Invoke( this, swipeVector );
				}
				else if( 180.0f <= angle && angle <= 270.0f ) {
					listener.onSwipeDowm.Invoke( this, swipeVector );
				}
				else if( 270.0f <= angle && angle <= 360.0f ) {
					listener.onSwipeLeft.Invoke( this, swipeVector );
				}
			}
			ClearState();	// 終了状態から初期化する
		}

		void OnCancel( BaseEventData eventData ) {
			// A cancelled drag fires nothing and makes the trigger ready for the next BeginDrag.
			ClearState();   // キャンセル
		}

		/// @endcond
	}
}

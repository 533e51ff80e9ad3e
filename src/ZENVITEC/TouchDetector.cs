/*
 * Follows a single finger and turns its frame-by-frame state into touch start and end, drag begin,
 * drag and drag end, and flick events. CheckInput reduces Unity touches to one InputInfo per call
 * with the phase Down, Drag or Up. Update compares that InputInfo with the stored snapshots (touch
 * start, previous frame, drag start, flick start) to decide which events to raise. Update must be
 * called once per frame, because prevInput is replaced at the end of each call and is read as
 * "last frame". A frame with no usable input clears every snapshot and the tracked finger.
 */
namespace ZENVITEC
{
    using System;
    using Solnemex.Extension.Standard;
    using UnityEngine;
    using UnityEngine.Events;

    public class TouchDetector
    {
        private TouchStartEvent _onTouchStart = new TouchStartEvent();
        private TouchEndEvent _onTouchEnd = new TouchEndEvent();
        private DragBeginEvent _onDragBegin = new DragBeginEvent();
        private DragEvent _onDrag = new DragEvent();
        private DragEndEvent _onDragEnd = new DragEndEvent();
        private FlickEvent _onFlick = new FlickEvent();

        /// <summary>
        /// Starts with every snapshot and the tracked finger id set to null.
        /// </summary>
        public TouchDetector() { this.Reset(); }
        public virtual TouchStartEvent onTouchStart { get { return this._onTouchStart; } }
        public virtual TouchEndEvent onTouchEnd { get { return this._onTouchEnd; } }
        public virtual DragBeginEvent onDragBegin { get { return this._onDragBegin; } }
        public virtual DragEvent onDrag { get { return this._onDrag; } }
        public virtual DragEndEvent onDragEnd { get { return this._onDragEnd; } }
        public virtual FlickEvent onFlick { get { return this._onFlick; } }

        /// <summary>
        /// The InputInfo from the previous Update call, used to measure how far the finger moved in
        /// one frame.
        /// </summary>
        protected TouchDetector.InputInfo prevInput { get; set; }

        /// <summary>
        /// Snapshot taken at Down; its passedTime gives the touch duration given to each later
        /// event.
        /// </summary>
        protected TouchDetector.InputInfo touchStartInput { get; set; }

        /// <summary>
        /// Set when movement first passes the drag threshold; until then Drag frames raise no drag
        /// events.
        /// </summary>
        protected TouchDetector.InputInfo dragStartInput { get; set; }

        /// <summary>
        /// Set while the finger moves fast enough to count as a possible flick, and checked against
        /// the release position on Up.
        /// </summary>
        protected TouchDetector.InputInfo flickStartInput { get; set; }

        /// <summary>
        /// fingerId of the touch being followed, or null when none is followed.
        /// </summary>
        protected int? enableTouchId { get; set; }

        public virtual void Reset()
        {
            this.prevInput = null;
            this.touchStartInput = null;
            this.dragStartInput = null;
            this.flickStartInput = null;
            this.enableTouchId = null;
        }

        public virtual void Update()
        {
            TouchDetector.InputInfo input = this.CheckInput();
            if (input.IsNull())
            {
                // A frame with no tracked finger, or with any phase CheckTouchInput does not map,
                // clears all state. A touch that vanishes without an Up therefore raises no end
                // events.
                this.Reset();
                return;
            }

            switch (input.phase)
            {
                case TouchDetector.InputInfo.Phase.Down:
                    // On the first frame there is no earlier position yet, so the previous
                    // position is given as Vector3.zero and the elapsed time as 0.
                    this.onTouchStart.Invoke(new TouchInfo(input.position, Vector3.zero, input.position, 0f, input.touchId));
                    this.touchStartInput = input;
                    break;

                case TouchDetector.InputInfo.Phase.Drag:
             
                    if (this.dragStartInput.IsNull())
                    {
                        // Squared lengths are compared so that no square root is needed. With a
                        // threshold of 10 the limit is 100, so a move of (6, 8), which is exactly
                        // 100, does not start a drag yet.
                        if ((input.position - this.touchStartInput.position).sqrMagnitude > Mathf.Pow((float)Environment.Input.DragThreshold, 2f))
                        {
                            this.dragStartInput = input;
                            this.onDragBegin.Invoke(new DragInfo(this.touchStartInput.position, this.prevInput.position, input.position, this.touchStartInput.passedTime, this.touchStartInput.touchId, input.position, 0f));
                        }
                    }
                    else
                    {
                        this.onDrag.Invoke(new DragInfo(this.touchStartInput.position, this.prevInput.position, input.position, this.touchStartInput.passedTime, this.touchStartInput.touchId, this.dragStartInput.position, this.dragStartInput.passedTime));
                    }

                    if (flickStartInput.IsNull())
                    {
                        // The speed threshold is turned into a per-frame distance. At 1000 units
                        // per second and 0.016 s per frame, a move of 16 or more units marks this
                        // frame as the possible start of a flick.
                        if ((input.position - this.prevInput.position).sqrMagnitude >= Mathf.Pow(Environment.Input.FlickEnableSpeed * Time.unscaledDeltaTime, 2f))
                        {
                            this.flickStartInput = input;
                        }
                    }
                    else if ((input.position - this.prevInput.position).sqrMagnitude < Mathf.Pow(Environment.Input.FlickEnableSpeed * Time.unscaledDeltaTime, 2f))
                    {
                        // A frame slower than the threshold drops the candidate. A flick therefore
                        // needs fast movement to last until the release.
                        this.flickStartInput = null;
                    }
                    break;
                case TouchDetector.InputInfo.Phase.Up:
                    if (!this.touchStartInput.IsNull())
                    {
                        // The touch end is raised only if a Down was seen, so an Up that arrives
                        // with no tracked start is not reported as a tap.
                        this.onTouchEnd.Invoke(new TouchInfo(this.touchStartInput.position, this.prevInput.position, input.position, this.touchStartInput.passedTime, input.touchId));
                    }

                    if (!this.dragStartInput.IsNull())
                    {
                        this.onDragEnd.Invoke(new DragInfo(this.touchStartInput.position, this.prevInput.position, input.position, this.touchStartInput.passedTime, input.touchId, this.dragStartInput.position, this.dragStartInput.passedTime));
                        this.dragStartInput = null;
                    }

                    if (!this.flickStartInput.IsNull())
                    {
                        // The flick fires only if the finger travelled farther than
                        // FlickEnableDistance from the point where fast movement began. The speed
                        // passed along is the last frame's movement divided by the unscaled frame
                        // time.
                        if ((input.position - this.flickStartInput.position).sqrMagnitude > Mathf.Pow(Environment.Input.FlickEnableDistance, 2f))
                        {
                            this.onFlick.Invoke(new FlickInfo(this.touchStartInput.position, this.prevInput.position, input.position, this.touchStartInput.passedTime, input.touchId, this.flickStartInput.position, (input.position - this.prevInput.position).magnitude / Time.unscaledDeltaTime, this.flickStartInput.passedTime));
                        }
                        this.flickStartInput = null;
                    }

                    // prevInput is still overwritten below, but with touchStartInput cleared a
                    // stray Up raises no touch end.
                    this.touchStartInput = null;
                    break;
            }

            this.prevInput = input;
        }

        protected virtual TouchDetector.InputInfo CheckInput()
        {
            return this.CheckTouchInput();
        }

        protected virtual TouchDetector.InputInfo CheckTouchInput()
        {
            Touch? enableTouch = this.GetEnableTouch();
            if (!enableTouch.HasValue)
                return null;

            // Stationary is mapped to Drag as well, so drag events keep firing while a dragged
            // finger rests.
            switch (enableTouch.Value.phase)
            {
                case TouchPhase.Began:
                    return new TouchDetector.InputInfo(TouchDetector.InputInfo.Phase.Down, enableTouch.Value.position, enableTouch.Value.fingerId);
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    return new TouchDetector.InputInfo(TouchDetector.InputInfo.Phase.Up, enableTouch.Value.position, enableTouch.Value.fingerId);
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    return new TouchDetector.InputInfo(TouchDetector.InputInfo.Phase.Drag, enableTouch.Value.position, enableTouch.Value.fingerId);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Locks onto one finger. With none tracked, the first touch in the Began phase is adopted,
        /// and touches already down before that are ignored.
        /// </summary>
        protected virtual Touch? GetEnableTouch()
        {
            if (Input.touchCount <= 0)
                return null;

            if (this.enableTouchId.HasValue)
            {
                foreach (var touch in Input.touches)
                {
                    if (touch.fingerId == this.enableTouchId.Value)
                    {
                        // The id is released on Ended or Canceled, but the touch is still returned
                        // this frame so that CheckTouchInput turns it into an Up.
                        if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                        {
                            this.enableTouchId = null;
                        }

                        return touch;
                    }
                }
            }
            else
            {
                foreach (var touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        this.enableTouchId = touch.fingerId;
                        return touch;
                    }
                }
            }

            // Reached when the tracked finger is missing from Input.touches, or when no touch
            // began this frame. Either way the next touch to begin can be adopted.
            this.enableTouchId = null;
            return null;
        }

        /// <summary>
        /// Maps the left mouse button to the same three phases with touchId 0. Down is checked
        /// first, then Up, then held, so the frame a button goes down never also reads as Drag.
        /// </summary>
        protected virtual TouchDetector.InputInfo CheckMouseInput()
        {
            if (Input.GetMouseButtonDown(0))
            {
                return new TouchDetector.InputInfo(TouchDetector.InputInfo.Phase.Down, Input.mousePosition, 0);
            }
            if (Input.GetMouseButtonUp(0))
            {
                return new TouchDetector.InputInfo(TouchDetector.InputInfo.Phase.Up, Input.mousePosition, 0);
            }
            if (Input.GetMouseButton(0))
            {
                return new TouchDetector.InputInfo(TouchDetector.InputInfo.Phase.Drag, Input.mousePosition, 0);
            }
            return null;
        }

        public class InputInfo
        {
            public InputInfo(TouchDetector.InputInfo.Phase phase, Vector3 position, int touchId)
            {
                this.phase = phase;
                this.position = position;
                this.touchId = touchId;
                // Records scaled Time.time when the input is captured, and passedTime measures
                // from this point.
                this.inputedTime = Time.time;
            }

            public TouchDetector.InputInfo.Phase phase { get; protected set; }

            public Vector3 position { get; protected set; }

            public float inputedTime { get; protected set; }

            public int touchId { get; protected set; }

            /// <summary>
            /// Worked out each time it is read, so it grows as time passes. A touch captured at 2.0
            /// and read at 2.5 reports 0.5.
            /// </summary>
            public float passedTime { get { return Time.time - this.inputedTime; } }

            public enum Phase
            {
                Down,
                Drag,
                Up
            }
        }

        [Serializable]
        public class TouchStartEvent : UnityEvent<TouchInfo>
        { }

        [Serializable]
        public class TouchEndEvent : UnityEvent<TouchInfo>
        { }

        [Serializable]
        public class DragBeginEvent : UnityEvent<DragInfo>
        { }

        [Serializable]
        public class DragEvent : UnityEvent<DragInfo>
        { }

        [Serializable]
        public class DragEndEvent : UnityEvent<DragInfo>
        { }

        [Serializable]
        public class FlickEvent : UnityEvent<FlickInfo>
        { }

    }
}

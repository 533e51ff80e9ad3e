/*
 * Turns pointer input on a frame into a stick offset and a movement axis no longer than 1. Pointer
 * down and drag store the touch point in the frame's local space, and pointer up, cancel and
 * disable clear it. Each Update derives the axis from that point, moves the stick image to match
 * and raises updateJoystick, with a zero axis while no touch is held.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
namespace ZENVITEC.UI.Battle
{
    public class JoystickController : UIPanel, 
        IDragHandler, IPointerDownHandler, IPointerUpHandler, ICancelHandler
    {
        [Serializable]
        public class UpdateStickEvent: UnityEvent<Vector2>{}         
        [SerializeField] private RectTransform _stickRectTransform;//スティックUI
        [SerializeField] private RectTransform _frameRectTransform;//スティックUI
        [SerializeField] private Vector2?      _dragPos = null;
        [SerializeField] private Vector2       _defaultPos = new Vector2();
        [SerializeField] private UpdateStickEvent _updateJoystick = new UpdateStickEvent();

        protected virtual RectTransform sticKRectTransform => _stickRectTransform;
        protected virtual RectTransform frameRectTransform => _frameRectTransform;
        public    virtual UpdateStickEvent updateJoystick => _updateJoystick;
        protected virtual Vector2?  dragPos
        {
            get
            {
                return _dragPos;
            }
            set
            {
                _dragPos = value;
            }
        }
        protected virtual Vector2   defaultPos
        {
            get
            {
                return _defaultPos;
            }
            set
            {
                _defaultPos = value;
            }
        }
        /// <summary>
        /// Stick radius in local units: half the stick rect's width, set in Awake.
        /// </summary>
        protected virtual float sticKRectSize { get; set;}
        #region IPointer
        public void OnPointerUp(PointerEventData eventData)
        {
            dragPos = null;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            var localPos = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(frameRectTransform, eventData.position, eventData.enterEventCamera, out localPos);
            dragPos = localPos;
        }
        #endregion
        #region IDrag
        //指で移動中に動ける
        public void OnDrag(PointerEventData eventData)
        {
            var localPos = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(frameRectTransform, eventData.position, eventData.enterEventCamera, out localPos);
            dragPos = localPos;
        }
        
        #endregion
        #region ICancelHandler
        /// <summary>                     
        /// Called by a BaseInputModule.                                                                              
        /// </summary>
        /// <param name="eventData">Current event data.</param>
        public void OnCancel(BaseEventData eventData)
        {
            dragPos = null;
        }
        #endregion
        #region MonoBehaviour
        protected override void Awake()
        {
            // The stick's resting localPosition is the centre that touch points are measured from.
            defaultPos = sticKRectTransform.localPosition;
            sticKRectSize = sticKRectTransform.rect.size.x / 2;
        }
        protected override void Update()
        {
            base.Update();
        
            Vector2 axis = Vector2.zero;
            if (dragPos != null)
            {
                // For example, with radius 50, a touch at default plus (30, 40) gives axis (0.6,
                // 0.8). At default plus (60, 80), the axis (1.2, 1.6) has squared length 4, so it
                // is normalized back to (0.6, 0.8).
                Vector2 dragVecter = (Vector2)dragPos - defaultPos;
                axis = dragVecter / sticKRectSize;
            }
            
            if (axis.sqrMagnitude > 1)
            {
                axis.Normalize();
            }
        
            // The stick follows the clamped axis, so in the second example it stops at offset (30,
            // 40), on the rim.
            sticKRectTransform.localPosition = defaultPos + (axis * sticKRectSize);
            // Raised every frame, not only on change, so listeners get a zero axis once the touch
            // ends.
            updateJoystick?.Invoke(axis);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            // Clears the touch and recentres the stick so a re-enabled panel starts at rest rather
            // than resuming an old touch point.
            dragPos = null;
            sticKRectTransform.localPosition = defaultPos;
        }

        #endregion
    }
}

#region

using System.Collections.Generic;
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

namespace Solnemex.UI
{
    using EventTrigger = UnityEngine.EventSystems.EventTrigger;

    /// <summary>
    /// Forwards drag and scroll events from this object's EventTrigger to every ScrollRect in the
    /// list, so one gesture moves several views together.
    /// </summary>
    [AddComponentMenu("Solnemex/Event/ScrollRectRedirector")]
    [RequireComponent(typeof (EventTrigger))]
    public class ScrollRectRedirector : MonoBehaviour
    {
        [SerializeField] private EventTrigger _eventTrigger;
        [SerializeField] private List<ScrollRect> scrollRectList;

        public virtual EventTrigger eventTrigger
        {
            get { return this._eventTrigger; }
            set { _eventTrigger = value; }
        }

        public virtual List<ScrollRect> ScrollRectList
        {
            get { return this.scrollRectList; }
        }

        protected virtual void Start()
        {
            // Handlers are registered in Start, so events before the first frame are not
            // forwarded; eventTrigger must be assigned in the inspector.
            eventTrigger.RegisterDelegate(EventTriggerType.BeginDrag, eventData => OnBeginDrag(eventData as PointerEventData));
            eventTrigger.RegisterDelegate(EventTriggerType.Drag, eventData => OnDrag(eventData as PointerEventData));
            eventTrigger.RegisterDelegate(EventTriggerType.EndDrag, eventData => OnEndDrag(eventData as PointerEventData));
            eventTrigger.RegisterDelegate(EventTriggerType.InitializePotentialDrag, eventData => OnInitializePotentialDrag(eventData as PointerEventData));
            eventTrigger.RegisterDelegate(EventTriggerType.Scroll, eventData => OnScroll(eventData as PointerEventData));
        }

        /// <summary>
        /// Every ScrollRect gets the event in list order; an empty list makes these calls do
        /// nothing, and a null entry throws and stops the rest.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (var scrollRect in scrollRectList)
                scrollRect.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            foreach (var scrollRect in scrollRectList)
                scrollRect.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            foreach (var scrollRect in scrollRectList)
                scrollRect.OnEndDrag(eventData);
        }

        /// <summary>
        /// Forwarding the potential-drag event as well lets each ScrollRect reset its velocity
        /// before the drag starts, just as with direct input.
        /// </summary>
        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            foreach (var scrollRect in scrollRectList)
                scrollRect.OnInitializePotentialDrag(eventData);
        }

        public void OnScroll(PointerEventData eventData)
        {
            foreach (var scrollRect in scrollRectList)
                scrollRect.OnScroll(eventData);
        }
    }
}

using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Solnemex.Extension.Standard {
	// Inside namespace Solnemex the bare name would bind to the namespace Solnemex.EventTrigger.
	using EventTrigger = UnityEngine.EventSystems.EventTrigger;

	public static class EventTriggerExtension_Standard {
		/// <summary>
		/// Adds an entry for eventID to the trigger's list, so callback runs each time the trigger
		/// receives that event. Each call adds one more entry.
		/// </summary>
		public static void RegisterDelegate(this EventTrigger instance, EventTriggerType eventID, UnityAction<BaseEventData> callback) {
			var entry = new EventTrigger.Entry();
			entry.eventID = eventID;
			entry.callback.AddListener(callback);
			instance.triggers.Add(entry);
		}
	}
}

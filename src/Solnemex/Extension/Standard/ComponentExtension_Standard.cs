/*
 * Lets a component reach the GameObject helpers directly: each method forwards to
 * GameObjectExtension with the component's own gameObject, so results and effects concern that
 * object, not the component alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solnemex.Extension.Standard {
	public static class ComponentExtension_Standard {
		/// <summary>
		/// Util and Config take the component only to find its gameObject.
		/// </summary>
		public static UtilAbstract Util(this Component instance) { return GameObjectExtension.Util(instance.gameObject); }
		public static ConfigAbstract Config(this Component instance) { return GameObjectExtension.Config(instance.gameObject); }
		public static CanvasGroup CanvasGroup(this Component instance) { return GameObjectExtension.CanvasGroup(instance.gameObject); }
		public static LayoutElement LauyoutElement(this Component instance) { return GameObjectExtension.LauyoutElement(instance.gameObject); }
		public static RectTransform RectTransform(this Component instance) { return GameObjectExtension.RectTransform(instance.gameObject); }
		public static void DestroyGameObject(this Component instance) { GameObjectExtension.DestroyGameObject(instance.gameObject); }
	}
}

using UnityEngine;
using UnityEngine.UI;

namespace Solnemex.Extension.Standard {
	public static class GameObjectExtension {
		public static UtilAbstract Util(this GameObject instance) { return UtilAbstract.instance; }
		public static ConfigAbstract Config(this GameObject instance) { return ConfigAbstract.instance; }

		/// <summary>
		/// CanvasGroup, LauyoutElement and RectTransform return the component on the object itself,
		/// adding it when it is missing (UtilAbstract.FindReference with isAutoAdd). Adding a
		/// RectTransform turns the object's Transform into one, as the engine does.
		/// </summary>
		public static CanvasGroup CanvasGroup(this GameObject instance) { return Util(instance).FindReference<CanvasGroup>(instance); }
		public static LayoutElement LauyoutElement(this GameObject instance) { return Util(instance).FindReference<LayoutElement>(instance); }
		public static RectTransform RectTransform(this GameObject instance) { return Util(instance).FindReference<RectTransform>(instance); }

		public static T FindReference<T>(this GameObject instance, string name = null, bool isAutoAdd = true) where T : Component { return Util(instance).FindReference<T>(instance, name, isAutoAdd); }
		public static T GetComponentTry<T>(this GameObject instance, string name = null) where T : Component { return Util(instance).GetComponentTry<T>(instance, name); }
		public static T GetComponentInChildrenTry<T>(this GameObject instance, string name = null) where T : Component { return Util(instance).GetComponentInChildrenTry<T>(instance, name); }

		/// <summary>
		/// Instantiates a copy of instance at the root of the scene, named like the original.
		/// </summary>
		public static GameObject InstantiateGameObject(this GameObject instance) { return Util(instance).InstantiateGameObject(instance); }

		/// <summary>
		/// Destroy is deferred to the end of the frame, like Util.DestroyGameObject.
		/// </summary>
		public static void DestroyGameObject(this GameObject instance) { Util(instance).DestroyGameObject(instance); }

		/// <summary>
		/// Unlike Util.DestroyAllChildren, the children are destroyed at once (DestroyImmediate), so
		/// a child scan right after this call no longer sees them.
		/// </summary>
		public static void DestroyAllChildrenWithImmediate(this GameObject instance) {
			var children = Util(instance).GetChildrenTry(instance);
			if(children.IsNull()) {
				return;
			}

			foreach(var child in children) {
				if(child.IsNull()) {
					continue;
				}

				Object.DestroyImmediate(child);
			}
		}

		public static bool IsNotNull(this GameObject instance) { return !UnityObjectExtension_Standard.IsNull(instance); }

		/// <summary>
		/// Any engine object (AudioSource, AudioClip, AssetBundle...); false when null or destroyed.
		/// </summary>
		public static bool NotNull(this Object instance) { return !UnityObjectExtension_Standard.IsNull(instance); }
	}
}

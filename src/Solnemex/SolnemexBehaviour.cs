/*
 * Gives behaviours static access to the shared Util and Config, and provides a lazily created
 * per-type singleton: the first Awake or instance access claims the slot, and Release destroys its
 * GameObject so the next access builds a new one.
 */
using UnityEngine;

namespace Solnemex {
	public class SolnemexBehaviour : MonoBehaviour {
        public static UtilAbstract Util { get { return UtilAbstract.instance; } }
        public static ConfigAbstract Config { get { return ConfigAbstract.instance; } }
    }

	public class SolnemexSingletonBehaviour<T> : SolnemexBehaviour where T : Component {
		private static string gameObjectName { get; set; }
		private static T _instance;
		public static T instance {
			get {
				return Extension.Standard.UnityObjectExtension_Standard.IsNull(_instance) ? _instance = Util.CreateGameObject<T>(gameObjectName, false) : _instance;
			}

			protected set { _instance = value; }
		}
		
		protected virtual void Awake() {
			// A later copy's Awake leaves the held instance in place.
			if(Extension.Standard.UnityObjectExtension_Standard.IsNull(_instance)) {
				_instance = this as T;
			}

			//在屬性修改後將名字改為當前的class名稱，方便識別gameObject
			gameObject.name = typeof(T).Name;
		}

		public static void Release() {
			if(!isInstanceNull) {
				DestroyImmediate(_instance.gameObject);
				// Cleared so that isInstanceNull reads true.
				_instance = null;
			}
		}

		/// <summary>
		/// are instance null.
		/// </summary>
		public static bool isInstanceNull { get { return Extension.Standard.UnityObjectExtension_Standard.IsNull(_instance); } }
	}
}

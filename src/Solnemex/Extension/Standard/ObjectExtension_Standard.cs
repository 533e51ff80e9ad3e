namespace Solnemex.Extension.Standard {
	public static class ObjectExtension_Standard {
		/// <summary>
		/// Null-safe null test for any value. An engine object that has been destroyed also counts
		/// as null, so callers can test a GameObject or Component held as object.
		/// </summary>
		public static bool IsNull(this object instance) {
			var unityObject = instance as UnityEngine.Object;
			if(!ReferenceEquals(unityObject, null)) {
				return UnityObjectExtension_Standard.IsNull(unityObject);
			}

			return ReferenceEquals(instance, null);
		}
	}
}

using UnityEngine;

namespace Solnemex.Extension.Standard {
	public static class UnityObjectExtension_Standard {
		/// <summary>
		/// The engine's == treats a destroyed object as null, so this is true both for a null
		/// reference and for an object that Destroy has already removed.
		/// Not an extension method, so that `using static` brings it in for bare IsNull(x) calls.
		/// </summary>
		public static bool IsNull(Object instance) { return instance == null; }
	}
}

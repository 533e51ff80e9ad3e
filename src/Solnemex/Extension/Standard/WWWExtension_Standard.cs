using UnityEngine;

namespace Solnemex.Extension.Standard {
	public static class WWWExtension_Standard {
		/// <summary>
		/// WWW.error is null or empty while a request runs and after it succeeds.
		/// </summary>
		public static bool IsError(this WWW instance) { return !instance.error.IsNullOrEmpty(); }
	}
}

namespace Solnemex.Extension.Standard {
	public static class PathExtension {
		/// <summary>
		/// Joins local file path parts with the platform separator (System.IO.Path.Combine).
		/// Null or empty parts are skipped.
		/// </summary>
		public static string Combine(params string[] paths) {
			var result = string.Empty;
			foreach(var path in paths) {
				if(path.IsNullOrEmpty()) {
					continue;
				}

				result = System.IO.Path.Combine(result, path);
			}

			return result;
		}

		/// <summary>
		/// Joins URI parts with exactly one '/' between them. Nothing is resolved, so "../" is kept:
		/// ("http://host/Android", "../master.zip") gives "http://host/Android/../master.zip", which the
		/// server resolves to "http://host/master.zip". The first part's leading '/' and the last
		/// part's trailing '/' are kept. Null or empty parts are skipped.
		/// </summary>
		public static string CombineUri(params string[] paths) {
			string result = null;
			foreach(var path in paths) {
				if(path.IsNullOrEmpty()) {
					continue;
				}

				result = result.IsNull() ? path : result.TrimEnd('/') + "/" + path.TrimStart('/');
			}

			return result ?? string.Empty;
		}
	}
}

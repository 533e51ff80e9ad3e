namespace Solnemex.Extension.Standard {
	public static class StringExtension_Standard {
		public static bool IsNullOrEmpty(this string instance) { return string.IsNullOrEmpty(instance); }

		/// <summary>
		/// Joins instance and paths with '/', as PathExtension.CombineUri does.
		/// </summary>
		public static string CombineUri(this string instance, params string[] paths) {
			var parts = new string[paths.Length + 1];
			parts[0] = instance;
			paths.CopyTo(parts, 1);
			return PathExtension.CombineUri(parts);
		}

		/// <summary>
		/// Text that is not a whole number (empty, letters, out of int range) gives 0.
		/// </summary>
		public static int ToInt32(this string instance) {
			int result;
			return int.TryParse(instance, out result) ? result : 0;
		}

		/// <summary>
		/// "True"/"False" in any case; any other text, empty or null gives false.
		/// </summary>
		public static bool ToBoolean(this string instance) {
			bool result;
			return bool.TryParse(instance, out result) && result;
		}

		/// <summary>
		/// Turns Windows separators into '/', so "map\\stage1.unity3d" becomes "map/stage1.unity3d".
		/// </summary>
		public static string ToUnixPathStyle(this string instance) { return instance.Replace('\\', '/'); }
	}
}

/*
 * Tests enum flag bits through their int values and lists an enum's values as a typed array.
 */
using System;

namespace Solnemex.Extension.Standard {
	public static class EnumExtension {
		public static bool CheckFlag(this Enum instance, Enum flag) { return CheckFlag(instance.ToInt32(), flag.ToInt32()); }
		public static bool CheckFlags(this Enum instance, Enum flag) { return CheckFlags(instance.ToInt32(), flag.ToInt32()); }
		/// <summary>
		/// CheckFlag needs every bit of flag set, CheckFlags any one: for src 6 and flag 3, 6 &amp;
		/// 3 is 2, so the first gives false and the second true.
		/// </summary>
		private static bool CheckFlag(int src, int flag) { return(src & flag).Equals(flag); }
		private static bool CheckFlags(int src, int flag) { return(src & flag) > 0; }

		/// <summary>
		/// The enum's underlying value as an int (Convert.ToInt32 of the boxed value).
		/// </summary>
		public static int ToInt32(this Enum instance) { return Convert.ToInt32(instance); }
		
		public static T[] GetValues<T>() {
			// 渡されたenum型
			var values = Enum.GetValues(typeof(T));
			var ary = new T[values.Length];
			var count = 0;

			foreach(var v in values) {
				ary[count] = (T)v;
				count++;
			}

			return ary;
		}
	}
}

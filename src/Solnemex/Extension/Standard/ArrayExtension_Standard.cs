/*
 * Gives arrays null-or-empty, search, last-element and index-clamping helpers; the _Standard class
 * exposes them, mostly as extension methods, and forwards each call to ArrayExtension, which holds
 * the logic.
 */
using System;

namespace Solnemex.Extension.Standard {
	public static class ArrayExtension_Standard {
		public static bool IsNullOrEmpty<T>(this T[] instance) { return ObjectExtension_Standard.IsNull(instance) || !(instance.Length > 0); }
		public static bool Contains<T>(this T[] instance, Predicate<T> match) { return ArrayExtension.Contains(instance, match); }
		public static bool Contains<T>(this T[] instance, T target) { return ArrayExtension.Contains(instance, target); }
		public static T LastObject<T>(this T[] instance) { return ArrayExtension.LastObject(instance); }
		/// <summary>
		/// Unlike its neighbours this IndexOf has no this parameter, so it is called as a plain
		/// static method.
		/// </summary>
		public static int IndexOf<T>(T[] instance, Predicate<T> match) { return ArrayExtension.IndexOf(instance, match); }
		public static int ClampIndex<T>(this T[] instance, int index, bool isLoop = false) { return ArrayExtension.ClampIndex(instance, index, isLoop); }
	}

	public static class ArrayExtension {
		public static bool Contains<T>(T[] instance, Predicate<T> match) { return IndexOf(instance, match) >= 0; }
		public static bool Contains<T>(T[] instance, T target) { return Array.IndexOf(instance, target) >= 0; }
		/// <summary>
		/// An empty array gives default(T), which is null for reference types.
		/// </summary>
		public static T LastObject<T>(T[] instance) { return instance.Length <= 0 ? default(T) : instance[instance.Length - 1]; }

		public static int IndexOf<T>(T[] instance, Predicate<T> match) {
			var result = -1;

			// Returns the first index whose element matches, or -1 when none does.
			for(int i = 0; i < instance.Length; ++i) {
				var target = instance[i];
				if(!match(target)) {
					continue;
				}

				result = i;
				break;
			}

			return result;
		}

		public static int ClampIndex<T>(T[] instance, int index, bool isLoop = false) {
			// An empty array has no valid index, so -1 is returned.
			if(instance.Length <= 0) {
				return -1;
			}

			var result = index;
			// With looping the index wraps: for length 3, -1 gives 2 and 7 gives 1; without it, -1
			// gives 0 and 7 gives 2.
			if(isLoop) {
				while(result < 0) {
					result += instance.Length;
				}
				while(result >= instance.Length) {
					result -= instance.Length;
				}
			} else {
				if(result < 0) {
					result = 0;
				}
				if(result >= instance.Length) {
					result = instance.Length - 1;
				}
			}
			return result;
		}
	}
}

using System;
using System.Collections.Generic;

namespace Solnemex.Extension.Standard {
	public static class ListExtension_Standard {
		/// <summary>
		/// Null and empty lists both count as empty.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this List<T> instance) { return instance.IsNull() || !(instance.Count > 0); }
		public static bool Contains<T>(this List<T> instance, Predicate<T> match) { return instance.FindIndex(match) >= 0; }

		/// <summary>
		/// True when index is a valid index of the list; a null list has none.
		/// </summary>
		public static bool IsInRangeIndex<T>(this List<T> instance, int index) { return !instance.IsNull() && index >= 0 && index < instance.Count; }

		/// <summary>
		/// Adds item only when the list does not hold it yet.
		/// </summary>
		public static void AddUnique<T>(this List<T> instance, T item) {
			if(instance.Contains(item)) {
				return;
			}

			instance.Add(item);
		}

		/// <summary>
		/// Reduces the list to one element: selector(item, current) runs for each element after the
		/// first, with current the result so far, and its result becomes the new current. An empty
		/// list gives default(T). Example: (item, current) => item > current ? item : current picks
		/// the largest, keeping the earliest on ties.
		/// </summary>
		public static T FindSelect<T>(this List<T> instance, Func<T, T, T> selector) {
			if(!(instance.Count > 0)) {
				return default(T);
			}

			var current = instance[0];
			for(int i = 1; i < instance.Count; ++i) {
				current = selector(instance[i], current);
			}

			return current;
		}
	}
}

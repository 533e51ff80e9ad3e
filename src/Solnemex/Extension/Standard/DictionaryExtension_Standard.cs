using System.Collections.Generic;

namespace Solnemex.Extension.Standard {
	public static class DictionaryExtension_Standard {
		/// <summary>
		/// Adds the pair only when key is not there yet; an existing value is never overwritten.
		/// Returns whether the pair was added.
		/// </summary>
		public static bool TryAddValue<TKey, TValue>(this Dictionary<TKey, TValue> instance, TKey key, TValue value) {
			if(instance.ContainsKey(key)) {
				return false;
			}

			instance.Add(key, value);
			return true;
		}

		/// <summary>
		/// Returns the value under key, first storing a new TValue there when the key is missing,
		/// so that elements can be collected per key: dict.TryCreateKey(id).Add(item).
		/// </summary>
		public static TValue TryCreateKey<TKey, TValue>(this Dictionary<TKey, TValue> instance, TKey key) where TValue : new() {
			TValue value;
			if(!instance.TryGetValue(key, out value)) {
				value = new TValue();
				instance.Add(key, value);
			}

			return value;
		}

		/// <summary>
		/// The value under key, or default(TValue) (null for classes) when the key is missing.
		/// </summary>
		public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> instance, TKey key) {
			TValue value;
			return instance.TryGetValue(key, out value) ? value : default(TValue);
		}
	}
}

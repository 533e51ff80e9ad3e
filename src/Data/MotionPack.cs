/*
 * Keeps motion records keyed by int and parses each one only when it is first asked for. Parse
 * stores array entries as a key plus raw JSON text. Find returns a cached Motion when one exists;
 * otherwise it builds one from the first pending entry with that key and adds it to the cache
 * list.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using System.Collections.Generic;

namespace Data {
	public class MotionPack {
		public MotionPack() {
			packMemberNameCache = new List<KeyValuePair<int, Motion>>();
		}

		public MotionPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public MotionPack(JsonData json) : this() {
			Parse(json);
		}



		#region Serialize field
		[SerializeField] private KeyValuePair<int, string>[] _packValue;
		public KeyValuePair<int, string>[] packValue {
			get {
				return _packValue;
			}

			protected set {
				_packValue = value;
			}
		}

		[SerializeField] private List<KeyValuePair<int, Motion>> _packMemberNameCache;
		public List<KeyValuePair<int, Motion>> packMemberNameCache {
			get {
				return _packMemberNameCache;
			}

			protected set {
				_packMemberNameCache = value;
			}
		}

		#endregion Serialize field

		/// <summary>
		/// Parse the specified json and isFile.
		/// </summary>
		/// <param name="json">JSONファイルのパスまたはJSON文字列</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public void Parse(string json, bool isFile = false){
			if (isFile) {
				var jsonFileReader = new StreamReader(json);
				json = jsonFileReader.ReadToEnd ();
			}
			Parse (JsonMapper.ToObject (json));
		}

		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">JSONクラス</param>
		public void Parse(JsonData json){
			packValue = new KeyValuePair<int, string>[json.Count];
			for (var i = 0; i < json.Count; i++) {
				var item = json [i];
				int key = (int)item["Key"];
				string value = (string)item["Value"];
				packValue [i] = new KeyValuePair<int, string> (key, value);
			}
		}

		public Motion Find(int key) {
			// List.Find returns a default pair when nothing matches, and that pair's Value is
			// null, so a null Value means the key is not cached yet.
			var cache = packMemberNameCache.Find (item => item.Key == key);
			if (cache.Value != null) {
				return cache.Value;
			}
			// Only the first entry with the key is used. The entry stays in packValue, and the
			// cache check above keeps it from being parsed a second time.
			foreach (var item in packValue) {
				if (item.Key == key) {
					var ret = new Motion (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, Motion>(key, ret));
					return ret;
				}
			}
			_packValue = System.Array.FindAll (packValue, item => item.Key != key);
			return null;
		}
	}
}

/*
 * Looks up MoveMotion records by integer key, parsing each record's JSON text the first time it is
 * requested. Parse fills packValue with key and text pairs. Find checks packMemberNameCache, then
 * scans packValue, and caches any record it builds.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using System.Collections.Generic;

namespace Data {
	public class MoveMotionPack {
		public MoveMotionPack() {
			// Creates the empty cache that Find relies on; every other constructor chains through
			// here first.
			packMemberNameCache = new List<KeyValuePair<int, MoveMotion>>();
		}

		public MoveMotionPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public MoveMotionPack(JsonData json) : this() {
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

		[SerializeField] private List<KeyValuePair<int, MoveMotion>> _packMemberNameCache;
		public List<KeyValuePair<int, MoveMotion>> packMemberNameCache {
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
			// Input is a JSON array whose items each carry an int Key and a string Value holding
			// one MoveMotion as JSON text. For example, an item with Key 4 becomes the packValue
			// entry (4, that text), still unparsed.
			packValue = new KeyValuePair<int, string>[json.Count];
			for (var i = 0; i < json.Count; i++) {
				var item = json [i];
				int key = (int)item["Key"];
				string value = (string)item["Value"];
				packValue [i] = new KeyValuePair<int, string> (key, value);
			}
		}

		public MoveMotion Find(int key) {
			var cache = packMemberNameCache.Find (item => item.Key == key);
			// A miss yields the default pair with a null Value, which sends the search on to
			// packValue.
			if (cache.Value != null) {
				return cache.Value;
			}
			foreach (var item in packValue) {
				if (item.Key == key) {
					var ret = new MoveMotion (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, MoveMotion>(key, ret));
					return ret;
				}
			}
			_packValue = System.Array.FindAll (packValue, item => item.Key != key);
			return null;
		}
	}
}

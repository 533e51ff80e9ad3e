/*
 * Stores player rank rows keyed by int and parses a row only when Find first asks for it.
 * packValue keeps each row as raw JSON text, and packMemberNameCache keeps the PlayerRank objects
 * already built. Repeated calls for one key therefore return the same object.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using System.Collections.Generic;

namespace Data {
	public class PlayerRankPack {
		public PlayerRankPack() {
			// Find's first step is a lookup in this list, so the parsing constructors chain
			// through here to create it.
			packMemberNameCache = new List<KeyValuePair<int, PlayerRank>>();
		}

		public PlayerRankPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public PlayerRankPack(JsonData json) : this() {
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

		[SerializeField] private List<KeyValuePair<int, PlayerRank>> _packMemberNameCache;
		public List<KeyValuePair<int, PlayerRank>> packMemberNameCache {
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
			// Each JSON array item must be an object with an int Key and a string Value. The array
			// is rebuilt from scratch on each call.
			packValue = new KeyValuePair<int, string>[json.Count];
			for (var i = 0; i < json.Count; i++) {
				var item = json [i];
				int key = (int)item["Key"];
				string value = (string)item["Value"];
				packValue [i] = new KeyValuePair<int, string> (key, value);
			}
		}

		public PlayerRank Find(int key) {
			var cache = packMemberNameCache.Find (item => item.Key == key);
			if (cache.Value != null) {
				return cache.Value;
			}
			foreach (var item in packValue) {
				if (item.Key == key) {
					var ret = new PlayerRank (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, PlayerRank>(key, ret));
					// Returning here means the first matching entry wins if a key repeats; an
					// absent key falls through to the null return.
					return ret;
				}
			}
			_packValue = System.Array.FindAll (packValue, item => item.Key != key);
			return null;
		}
	}
}

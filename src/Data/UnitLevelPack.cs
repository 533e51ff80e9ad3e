/*
 * Groups UnitLevel records under an int key, several per key, and builds them lazily. Finds parses
 * every pending entry for a key, caches them and removes those entries from packValue. Find
 * narrows that group to the record with a given level.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Collections.Generic;
using System;

namespace Data {
	public class UnitLevelPack {
		public UnitLevelPack() {
			packMemberNameCache = new List<KeyValuePair<int, UnitLevel>>();
		}

		public UnitLevelPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public UnitLevelPack(JsonData json) : this() {
			Parse(json);
		}

		/// <summary>
		/// Returns the first record in Finds(id) whose level equals the argument, or null if none
		/// does. For example, id 7 with levels 1, 2 and 3, asked for level 2, returns the second
		/// record.
		/// </summary>
		public virtual UnitLevel Find(int id, int level){
			foreach(var item in Finds(id)){
				if(item.level == level){
					return item;
				}
			}
			return null;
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

		[SerializeField] private List<KeyValuePair<int, UnitLevel>> _packMemberNameCache;
		public List<KeyValuePair<int, UnitLevel>> packMemberNameCache {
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

		public UnitLevel[] Finds(int key) {
			// Any cached record for the key counts as a full hit, since all entries for that key
			// were cached together.
			var cache = packMemberNameCache.FindAll (item => item.Key == key);
			if (cache.Count > 0) {
				return cache.ConvertAll(item=>item.Value).ToArray();
			}
			var ret = new List<UnitLevel>();
			foreach (var item in packValue) {
				if (item.Key == key) {
					var val = new UnitLevel (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, UnitLevel>(key, val));
					ret.Add(val);
				}
			}
			// Drops the parsed entries so the array shrinks as keys are requested. A key with no
			// entries returns an empty array.
			packValue = Array.FindAll (packValue, item => item.Key != key);
			return ret.ToArray();
		}
	}
}

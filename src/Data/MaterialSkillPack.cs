/*
 * Indexes skill records by an integer key and builds them only on demand; several entries may
 * share a key. Parse stores each array entry as a key plus unparsed JSON text. Finds turns the
 * matching texts into MaterialSkill objects, records them in the cache list and drops them from
 * the pending array, so later calls for that key are served from the cache.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using System.Collections.Generic;

namespace Data {
	public class MaterialSkillPack {
		public MaterialSkillPack() {
			// The cache must exist before Parse or Finds run, and the other constructors chain
			// here first.
			packMemberNameCache = new List<KeyValuePair<int, MaterialSkill>>();
		}

		public MaterialSkillPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public MaterialSkillPack(JsonData json) : this() {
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

		[SerializeField] private List<KeyValuePair<int, MaterialSkill>> _packMemberNameCache;
		public List<KeyValuePair<int, MaterialSkill>> packMemberNameCache {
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
			// Expects a JSON array of objects with an int Key and a string Value; each Value is
			// itself JSON text that Finds parses later. Parsing again replaces the pending array
			// but leaves the cache as it is.
			packValue = new KeyValuePair<int, string>[json.Count];
			for (var i = 0; i < json.Count; i++) {
				var item = json [i];
				int key = (int)item["Key"];
				string value = (string)item["Value"];
				packValue [i] = new KeyValuePair<int, string> (key, value);
			}
		}

		public MaterialSkill[] Finds(int key) {
			var cache = packMemberNameCache.FindAll (item => item.Key == key);
			if (cache.Count > 0) {
				return cache.ConvertAll(item=>item.Value).ToArray();
			}
			var ret = new List<MaterialSkill>();
			foreach (var item in packValue) {
				if (item.Key == key) {
					var val = new MaterialSkill (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, MaterialSkill>(key, val));
					ret.Add(val);
				}
			}
			packValue = Array.FindAll (packValue, item => item.Key != key);
			return ret.ToArray();
		}
	}
}

/*
 * Indexes Unit records by int key with lazy parsing. Parse keeps each entry as raw JSON text, Find
 * builds and caches a Unit on its first request, and allUnitIds lists every key known through
 * either store.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace Data {

	public class UnitPack {
		public UnitPack() {
			packMemberNameCache = new List<KeyValuePair<int, Unit>>();
		}

		public UnitPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public UnitPack(JsonData json) : this() {
			Parse(json);
		}

		/// <summary>
		/// Cached keys come first, then keys from packValue not already among them. For example,
		/// cache {3} and packValue keys 1, 3, 5 give 3, 1, 5.
		/// </summary>
		public int[] allUnitIds {
			get {
				var ret = packMemberNameCache.ConvertAll(item => item.Key);
				// The Contains check is needed because Find leaves parsed entries in packValue, so
				// a key can sit in both places.
				var packIds = Array.ConvertAll(Array.FindAll(packValue, item => !ret.Contains(item.Key)), item => item.Key);
				ret.AddRange(packIds);

				return ret.ToArray();
			}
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

		[SerializeField] private List<KeyValuePair<int, Unit>> _packMemberNameCache;
		public List<KeyValuePair<int, Unit>> packMemberNameCache {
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
			// Expects an array of objects, each with an int Key and a string Value holding one
			// Unit as JSON text.
			packValue = new KeyValuePair<int, string>[json.Count];
			for (var i = 0; i < json.Count; i++) {
				var item = json [i];
				int key = (int)item["Key"];
				string value = (string)item["Value"];
				packValue [i] = new KeyValuePair<int, string> (key, value);
			}
		}

		public Unit Find(int key) {
			// A key with no cached Unit yields a default pair whose Value is null.
			var cache = packMemberNameCache.Find (item => item.Key == key);
			if (cache.Value != null) {
				return cache.Value;
			}
			foreach (var item in packValue) {
				if (item.Key == key) {
					var ret = new Unit (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, Unit>(key, ret));
					return ret;
				}
			}
			_packValue = System.Array.FindAll (packValue, item => item.Key != key);
			return null;
		}
	}
}

/*
 * Keeps StatusDefine records as JSON strings keyed by string and parses each one on its first
 * Find. Parse fills packValue from an array of "Key"/"Value" objects. Find checks
 * packMemberNameCache, then scans packValue, builds a StatusDefine from the match and caches it.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace Data
{
	public class StatusDefinePack
	{
		[SerializeField]
		KeyValuePair<string, string>[]			_packValue;

		[SerializeField]
		List<KeyValuePair<string, StatusDefine>>		_packMemberNameCache;


		/// <summary>
		/// The other constructors chain here, so the cache list is created before Parse or Find
		/// runs.
		/// </summary>
		public StatusDefinePack(){
			packMemberNameCache = new List<KeyValuePair<string, StatusDefine>>();}
		public StatusDefinePack(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public StatusDefinePack(JsonData json):this()
		{
			Parse(json);
		}

		public KeyValuePair<string, string>[]		packValue{
			get{ return _packValue; }
			protected set{ _packValue = value; }
		}
		public List<KeyValuePair<string, StatusDefine>>		packMemberNameCache{
			get{ return _packMemberNameCache; }
			protected set{ _packMemberNameCache = value; }
		}
			

		public void Parse(string json, bool isFile = false)
		{
			if (isFile){
				StreamReader	f = new StreamReader(json);
				json = f.ReadToEnd();
			}
			JsonData		jsonData = JsonMapper.ToObject(json);
			Parse(jsonData);
		}

		public void Parse(JsonData	json)
		{
			// Both "Key" and "Value" must be JSON strings; a numeric "Key" fails the string cast.
			packValue = new KeyValuePair<string, string>[json.Count];
			for (int i = 0; i < json.Count; i++) {
				JsonData dic = json[i];
				string key = (string)dic["Key"];
				string val = (string)dic["Value"];
				packValue[i]= new KeyValuePair<string, string>(key, val);
			}
		}

		public StatusDefine Find(string key) {
			// Keys are compared with string ==, which is ordinal and case-sensitive, so "Poison"
			// and "poison" are different entries.
			KeyValuePair<string, StatusDefine>		cache = packMemberNameCache.Find (
				item => item.Key == key);
			// A miss returns a default pair whose Value is null, which this test treats as "not
			// cached".
			if (cache.Value != null)
				return cache.Value;
			foreach (KeyValuePair<string, string> item  in packValue) {
				if (item.Key == key) {
					// isFile defaults to false, so Value is parsed as JSON text for one
					// StatusDefine.
					StatusDefine parsedItem= new StatusDefine (item.Value);
					packMemberNameCache.Add (new KeyValuePair<string, StatusDefine> (key, parsedItem));
					return parsedItem;
				}
			}
			packValue= System.Array.FindAll(packValue, item => item.Key != key);
			// An unknown key returns null.
			return null;
		}
	}




}

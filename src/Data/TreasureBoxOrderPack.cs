/*
 * Keeps TreasureBoxOrder records as JSON strings keyed by int and builds each one on its first
 * Find. Parse fills packValue from an array of "Key"/"Value" objects. Find checks
 * packMemberNameCache, then scans packValue, parses the match and caches it.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace Data
{
	public class TreasureBoxOrderPack
	{
		[SerializeField]
		KeyValuePair<int, string>[]			_packValue;

		[SerializeField]
		List<KeyValuePair<int, TreasureBoxOrder>>		_packMemberNameCache;


		/// <summary>
		/// The parameterised constructors chain here, so the cache list is never missing when Find
		/// runs.
		/// </summary>
		public TreasureBoxOrderPack(){
			packMemberNameCache = new List<KeyValuePair<int, TreasureBoxOrder>>();}
		public TreasureBoxOrderPack(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public TreasureBoxOrderPack(JsonData json):this()
		{
			Parse(json);
		}

		public KeyValuePair<int, string>[]		packValue{
			get{ return _packValue; }
			protected set{ _packValue = value; }
		}
		public List<KeyValuePair<int, TreasureBoxOrder>>		packMemberNameCache{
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
			// For example, {"Key":2,"Value":"{\"id\":2,\"type\":1}"} stores key 2 with its text;
			// nothing is parsed into a TreasureBoxOrder until Find(2).
			packValue = new KeyValuePair<int, string>[json.Count];
			for (int i = 0; i < json.Count; i++) {
				JsonData dic = json[i];
				int key = (int)dic["Key"];
				string val = (string)dic["Value"];
				packValue[i]= new KeyValuePair<int, string>(key, val);
			}
		}

		public TreasureBoxOrder Find(int key) {
			// A miss yields a default pair whose Value is null, so the null test means "not cached
			// yet".
			KeyValuePair<int, TreasureBoxOrder>		cache = packMemberNameCache.Find (
				item => item.Key == key);
			if (cache.Value != null)
				return cache.Value;
			foreach (KeyValuePair<int, string> item  in packValue) {
				if (item.Key == key) {
					// The first pair with the key wins; its Value string is parsed as JSON text,
					// since isFile defaults to false.
					TreasureBoxOrder parsedItem= new TreasureBoxOrder (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, TreasureBoxOrder> (key, parsedItem));
					return parsedItem;
				}
			}
			packValue= System.Array.FindAll(packValue, item => item.Key != key);
			// An unknown key returns null.
			return null;
		}
	}




}

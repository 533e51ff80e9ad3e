/*
 * Keeps SkillChain entries as raw strings keyed by int and builds a SkillChain only when Find
 * first asks for it. Parse fills packValue from a JSON array of objects with "Key" and "Value".
 * Find looks in the packMemberNameCache list, then scans packValue, builds the item from its
 * string and caches it.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace Data
{
	public class SkillChainPack
	{
		[SerializeField]
		KeyValuePair<int, string>[]			_packValue;

		[SerializeField]
		List<KeyValuePair<int, SkillChain>>		_packMemberNameCache;


		/// <summary>
		/// Both parameterised constructors chain here, so the cache list exists before Parse or
		/// Find runs.
		/// </summary>
		public SkillChainPack(){
			packMemberNameCache = new List<KeyValuePair<int, SkillChain>>();}
		public SkillChainPack(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillChainPack(JsonData json):this()
		{
			Parse(json);
		}

		public KeyValuePair<int, string>[]		packValue{
			get{ return _packValue; }
			protected set{ _packValue = value; }
		}
		public List<KeyValuePair<int, SkillChain>>		packMemberNameCache{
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
			// Parse replaces packValue but leaves packMemberNameCache as it is, and Find consults
			// the cache first.
			packValue = new KeyValuePair<int, string>[json.Count];
			for (int i = 0; i < json.Count; i++) {
				JsonData dic = json[i];
				int key = (int)dic["Key"];
				string val = (string)dic["Value"];
				packValue[i]= new KeyValuePair<int, string>(key, val);
			}
		}

		public SkillChain Find(int key) {
			// List.Find returns a default pair with a null Value on a miss, which the null test
			// detects.
			KeyValuePair<int, SkillChain>		cache = packMemberNameCache.Find (
				item => item.Key == key);
			if (cache.Value != null)
				return cache.Value;
			foreach (KeyValuePair<int, string> item  in packValue) {
				if (item.Key == key) {
					// If keys repeat, the first matching pair wins; Find(5) builds its SkillChain
					// once, and a second Find(5) returns that same instance from the cache.
					SkillChain parsedItem= new SkillChain (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, SkillChain> (key, parsedItem));
					return parsedItem;
				}
			}
			packValue= System.Array.FindAll(packValue, item => item.Key != key);
			// An unknown key gives null, so callers must check the result.
			return null;
		}
	}




}

/*
 * Keeps SkillLevelCap records as JSON strings keyed by int and parses each one only on its first
 * Find. Parse fills packValue from an array of "Key"/"Value" objects. Find checks
 * packMemberNameCache, then scans packValue, builds a SkillLevelCap from the matching string and
 * stores it in the cache.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace Data
{
	public class SkillLevelCapPack
	{
		[SerializeField]
		KeyValuePair<int, string>[]			_packValue;

		[SerializeField]
		List<KeyValuePair<int, SkillLevelCap>>		_packMemberNameCache;


		/// <summary>
		/// The other constructors chain here, so the cache list is ready before any Parse or Find.
		/// </summary>
		public SkillLevelCapPack(){
			packMemberNameCache = new List<KeyValuePair<int, SkillLevelCap>>();}
		public SkillLevelCapPack(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillLevelCapPack(JsonData json):this()
		{
			Parse(json);
		}

		public KeyValuePair<int, string>[]		packValue{
			get{ return _packValue; }
			protected set{ _packValue = value; }
		}
		public List<KeyValuePair<int, SkillLevelCap>>		packMemberNameCache{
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
			// For example, {"Key":10,"Value":"{\"unit_level\":10,\"skill_cap_level\":3}"} stores
			// key 10 with the inner text, which stays unparsed until Find(10).
			packValue = new KeyValuePair<int, string>[json.Count];
			for (int i = 0; i < json.Count; i++) {
				JsonData dic = json[i];
				int key = (int)dic["Key"];
				string val = (string)dic["Value"];
				packValue[i]= new KeyValuePair<int, string>(key, val);
			}
		}

		public SkillLevelCap Find(int key) {
			// A miss yields a default pair whose Value is null, so a null Value means "not cached
			// yet".
			KeyValuePair<int, SkillLevelCap>		cache = packMemberNameCache.Find (
				item => item.Key == key);
			if (cache.Value != null)
				return cache.Value;
			foreach (KeyValuePair<int, string> item  in packValue) {
				if (item.Key == key) {
					// The string constructor runs with isFile false, so Value is parsed as JSON
					// text, not as a path.
					SkillLevelCap parsedItem= new SkillLevelCap (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, SkillLevelCap> (key, parsedItem));
					return parsedItem;
				}
			}
			packValue= System.Array.FindAll(packValue, item => item.Key != key);
			// An unknown key returns null.
			return null;
		}
	}




}

/*
 * Keeps SkillMotion records as JSON strings keyed by int and turns each into a SkillMotion on its
 * first Find. Parse fills packValue from an array of "Key"/"Value" objects. Find checks
 * packMemberNameCache, then scans packValue, parses the match and caches it.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace Data
{
	public class SkillMotionPack
	{
		[SerializeField]
		KeyValuePair<int, string>[]			_packValue;

		[SerializeField]
		List<KeyValuePair<int, SkillMotion>>		_packMemberNameCache;


		/// <summary>
		/// Chained from the other constructors, so the cache list exists before Parse or Find.
		/// </summary>
		public SkillMotionPack(){
			packMemberNameCache = new List<KeyValuePair<int, SkillMotion>>();}
		public SkillMotionPack(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillMotionPack(JsonData json):this()
		{
			Parse(json);
		}

		public KeyValuePair<int, string>[]		packValue{
			get{ return _packValue; }
			protected set{ _packValue = value; }
		}
		public List<KeyValuePair<int, SkillMotion>>		packMemberNameCache{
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
			// Each array element must be an object with an integer "Key" and a string "Value";
			// Parse leaves the cache untouched.
			packValue = new KeyValuePair<int, string>[json.Count];
			for (int i = 0; i < json.Count; i++) {
				JsonData dic = json[i];
				int key = (int)dic["Key"];
				string val = (string)dic["Value"];
				packValue[i]= new KeyValuePair<int, string>(key, val);
			}
		}

		public SkillMotion Find(int key) {
			// A miss gives a default pair with a null Value, which the test below treats as "not
			// cached".
			KeyValuePair<int, SkillMotion>		cache = packMemberNameCache.Find (
				item => item.Key == key);
			if (cache.Value != null)
				return cache.Value;
			foreach (KeyValuePair<int, string> item  in packValue) {
				if (item.Key == key) {
					// Value is handed to the string constructor with isFile false and so must be
					// JSON text for one SkillMotion with its three nested motion objects.
					SkillMotion parsedItem= new SkillMotion (item.Value);
					packMemberNameCache.Add (new KeyValuePair<int, SkillMotion> (key, parsedItem));
					return parsedItem;
				}
			}
			packValue= System.Array.FindAll(packValue, item => item.Key != key);
			// No matching key returns null.
			return null;
		}
	}




}

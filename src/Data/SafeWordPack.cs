/*
 * Holds a flat list of strings read from a JSON array, given as JSON text, as a file path when
 * isFile is set, or as JsonData; every route ends in Parse(JsonData).
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class SafeWordPack
	{
		[SerializeField]
		string[]				_packValue;

		public SafeWordPack(){}
		public SafeWordPack(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SafeWordPack(JsonData json):this()
		{
			Parse(json);
		}

		public string[]		packValue{
			get{ return _packValue; }
			protected set{ _packValue = value; }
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
			// Each element must be a JSON string for the cast to succeed; an empty array gives a
			// zero-length packValue, not null.
			packValue = new string[json.Count];
			for (int i = 0; i < json.Count; i++) {
				packValue[i]= (string)json[i];
			}
		}
	}




}

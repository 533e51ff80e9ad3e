/*
 * Reads one status definition (string id, name and icon) from a JSON object given as text, as a
 * file path when isFile is set, or as JsonData.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class StatusDefine
	{
		[SerializeField]
		string					_id;

		[SerializeField]
		string					_name;

		[SerializeField]
		string					_icon;

		public StatusDefine(){}
		public StatusDefine(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public StatusDefine(JsonData json):this()
		{
			Parse(json);
		}

		public string		id{
			get{ return _id; }
			protected set{ _id = value; }
		}

		public string		name{
			get{ return _name; }
			protected set{ _name = value; }
		}

		public string		icon{
			get{ return _icon; }
			protected set{ _icon = value; }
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
			// All three keys are required and each must be a JSON string; id is a string here, so
			// a numeric id such as 4 fails the cast.
			id = (string)json["id"];
			name = (string)json["name"];
			icon = (string)json["icon"];
		}
	}




}

/*
 * Reads an integer id and an integer type from one JSON object given as text, as a file path when
 * isFile is set, or as JsonData.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class TreasureBoxOrder
	{
		[SerializeField]
		int					_id;

		[SerializeField]
		int					_type;

		public TreasureBoxOrder(){}
		public TreasureBoxOrder(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public TreasureBoxOrder(JsonData json):this()
		{
			Parse(json);
		}

		public int		id{
			get{ return _id; }
			protected set{ _id = value; }
		}

		public int		type{
			get{ return _type; }
			protected set{ _type = value; }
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
			// Both keys must exist and hold JSON integers; type stays a plain int, so no value is
			// rejected.
			id = (int)json["id"];
			type = (int)json["type"];
		}
	}




}

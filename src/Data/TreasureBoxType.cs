/*
 * Maps one treasure box type record from a JSON object onto properties with protected setters. The
 * string entry points read text, or a file's contents when isFile is set, into JsonData and
 * delegate to Parse(JsonData). That method copies thirteen keys one by one, each straight into its
 * property.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class TreasureBoxType
	{
		[SerializeField]
		int					_id;

		[SerializeField]
		string					_name;

		[SerializeField]
		int					_unlock_sec;

		[SerializeField]
		int					_gold_min;

		[SerializeField]
		int					_gold_max;

		[SerializeField]
		int					_unit_count;

		[SerializeField]
		int					_rare1_count;

		[SerializeField]
		int					_rare2_count;

		[SerializeField]
		int					_rare3_count;

		[SerializeField]
		string					_image;

		[SerializeField]
		string					_icon_shake;

		[SerializeField]
		string					_icon_wait;

		[SerializeField]
		string					_icon_open;

		public TreasureBoxType(){}
		/// <summary>
		/// Chains to the empty constructor and parses at once, so any parse failure propagates out
		/// of the constructor.
		/// </summary>
		public TreasureBoxType(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public TreasureBoxType(JsonData json):this()
		{
			Parse(json);
		}

		public int		id{
			get{ return _id; }
			protected set{ _id = value; }
		}

		public string		name{
			get{ return _name; }
			protected set{ _name = value; }
		}

		public int		unlock_sec{
			get{ return _unlock_sec; }
			protected set{ _unlock_sec = value; }
		}

		public int		gold_min{
			get{ return _gold_min; }
			protected set{ _gold_min = value; }
		}

		public int		gold_max{
			get{ return _gold_max; }
			protected set{ _gold_max = value; }
		}

		public int		unit_count{
			get{ return _unit_count; }
			protected set{ _unit_count = value; }
		}

		public int		rare1_count{
			get{ return _rare1_count; }
			protected set{ _rare1_count = value; }
		}

		public int		rare2_count{
			get{ return _rare2_count; }
			protected set{ _rare2_count = value; }
		}

		public int		rare3_count{
			get{ return _rare3_count; }
			protected set{ _rare3_count = value; }
		}

		public string		image{
			get{ return _image; }
			protected set{ _image = value; }
		}

		public string		icon_shake{
			get{ return _icon_shake; }
			protected set{ _icon_shake = value; }
		}

		public string		icon_wait{
			get{ return _icon_wait; }
			protected set{ _icon_wait = value; }
		}

		public string		icon_open{
			get{ return _icon_open; }
			protected set{ _icon_open = value; }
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
			// All thirteen keys are required; the number fields need JSON integers and the name
			// and image fields need JSON strings.
			id = (int)json["id"];
			name = (string)json["name"];
			// unlock_sec is an int, so a fractional value in the JSON fails the cast instead of
			// being rounded.
			unlock_sec = (int)json["unlock_sec"];
			// gold_min and gold_max are stored as read; no relation between them is checked here.
			gold_min = (int)json["gold_min"];
			gold_max = (int)json["gold_max"];
			unit_count = (int)json["unit_count"];
			// The three rare counts are read independently of unit_count; their sum is not
			// compared with it.
			rare1_count = (int)json["rare1_count"];
			rare2_count = (int)json["rare2_count"];
			rare3_count = (int)json["rare3_count"];
			// The image and icon fields are stored as given strings; nothing here loads or checks
			// the assets they name.
			image = (string)json["image"];
			icon_shake = (string)json["icon_shake"];
			icon_wait = (string)json["icon_wait"];
			icon_open = (string)json["icon_open"];
		}
	}




}

/*
 * Holds timing and asset data for one motion step: two integer ids, three float timings and a
 * sound file name. Input goes from text, or a file's contents when isFile is set, through
 * JsonMapper into Parse(JsonData). SkillMotion reaches that same method through the JsonData
 * constructor for each nested motion object.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class SkillMotionItem
	{
		[SerializeField]
		int					_motion_id;

		[SerializeField]
		int					_effect_id;

		[SerializeField]
		float					_effect_start;

		[SerializeField]
		float					_effect_duration;

		[SerializeField]
		string					_sound_file;

		[SerializeField]
		float					_sound_start;

		public SkillMotionItem(){}
		/// <summary>
		/// With isFile true, json is treated as a path and its contents are parsed; otherwise json
		/// itself must be JSON text.
		/// </summary>
		public SkillMotionItem(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillMotionItem(JsonData json):this()
		{
			Parse(json);
		}

		public int		motion_id{
			get{ return _motion_id; }
			protected set{ _motion_id = value; }
		}

		public int		effect_id{
			get{ return _effect_id; }
			protected set{ _effect_id = value; }
		}

		public float		effect_start{
			get{ return _effect_start; }
			protected set{ _effect_start = value; }
		}

		public float		effect_duration{
			get{ return _effect_duration; }
			protected set{ _effect_duration = value; }
		}

		public string		sound_file{
			get{ return _sound_file; }
			protected set{ _sound_file = value; }
		}

		public float		sound_start{
			get{ return _sound_start; }
			protected set{ _sound_start = value; }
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

		/// <summary>
		/// All six keys are required. The id fields must be JSON integers, and the timing fields may
		/// be whole or fractional numbers.
		/// </summary>
		public void Parse(JsonData	json)
		{
			// The ids are cast straight from JsonData, so a fractional value such as 3.0 written
			// with a decimal point fails where 3 succeeds.
			motion_id = (int)json["motion_id"];
			effect_id = (int)json["effect_id"];
			effect_start = (float)JsonNumber.ToDouble(json["effect_start"]);
			effect_duration = (float)JsonNumber.ToDouble(json["effect_duration"]);
			// sound_file is stored as given; nothing here checks that such a file exists.
			sound_file = (string)json["sound_file"];
			sound_start = (float)JsonNumber.ToDouble(json["sound_start"]);
		}
	}




}

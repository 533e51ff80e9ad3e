using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	/// <summary>
	/// One step in a skill chain: the skill used, how long it charges and the skill id it jumps to.
	/// </summary>
	public class SkillItem
	{
		[SerializeField]
		float					_charge_time;

		[SerializeField]
		int					_skill_id;

		[SerializeField]
		int					_jump_skill_id;

		public SkillItem(){}
		public SkillItem(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillItem(JsonData json):this()
		{
			Parse(json);
		}

		public float		charge_time{
			get{ return _charge_time; }
			protected set{ _charge_time = value; }
		}

		public int		skill_id{
			get{ return _skill_id; }
			protected set{ _skill_id = value; }
		}

		public int		jump_skill_id{
			get{ return _jump_skill_id; }
			protected set{ _jump_skill_id = value; }
		}

		public void Parse(string json, bool isFile = false)
		{
			// When isFile is set, json names a file, and that file's text is parsed.
			if (isFile){
				StreamReader	f = new StreamReader(json);
				json = f.ReadToEnd();
			}
			JsonData		jsonData = JsonMapper.ToObject(json);
			Parse(jsonData);
		}

		/// <summary>
		/// All three keys must be present. charge_time may be a whole or a fractional number, and
		/// both ids must be JSON integers.
		/// </summary>
		public void Parse(JsonData	json)
		{
			charge_time = (float)JsonNumber.ToDouble(json["charge_time"]);
			skill_id = (int)json["skill_id"];
			jump_skill_id = (int)json["jump_skill_id"];
		}
	}




}

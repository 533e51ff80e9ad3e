/*
 * Reads one pair of integers, unit_level and skill_cap_level, from a JSON object given as text, as
 * a file path when isFile is set, or as JsonData.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class SkillLevelCap
	{
		[SerializeField]
		int					_unit_level;

		[SerializeField]
		int					_skill_cap_level;

		public SkillLevelCap(){}
		public SkillLevelCap(string json, bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillLevelCap(JsonData json):this()
		{
			Parse(json);
		}

		public int		unit_level{
			get{ return _unit_level; }
			protected set{ _unit_level = value; }
		}

		public int		skill_cap_level{
			get{ return _skill_cap_level; }
			protected set{ _skill_cap_level = value; }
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
			// Both keys are required and must hold JSON integers; the values are stored as read,
			// with no range checks.
			unit_level = (int)json["unit_level"];
			skill_cap_level = (int)json["skill_cap_level"];
		}
	}




}

/*
 * Maps one skill record from a JSON object onto properties that only this class or a subclass can
 * set. The string entry points turn text, or a file's contents when isFile is set, into JsonData
 * and pass it to Parse(JsonData). That method reads thirteen scalar keys and then builds the
 * skill_chains array, handing each element to SkillItem's JsonData constructor.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class Skill
	{
		[SerializeField]
		int					_id;

		[SerializeField]
		string					_skill_name;

		[SerializeField]
		string					_icon;

		[SerializeField]
		int					_level;

		[SerializeField]
		int					_player_exp;

		[SerializeField]
		string					_skill_detail;

		[SerializeField]
		string					_param_desc_script;

		[SerializeField]
		SkillUseType					_use_type;

		[SerializeField]
		int					_need_exp;

		[SerializeField]
		int					_need_gold;

		[SerializeField]
		int					_need_unit_level;

		[SerializeField]
		string					_script;

		[SerializeField]
		string					_mod_script;

		[SerializeField]
		SkillItem[]					_skill_chains;

		public Skill(){}
		/// <summary>
		/// Chains to the empty constructor and parses at once, so any parse failure propagates out
		/// of the constructor and no half-built object is returned to the caller.
		/// </summary>
		public Skill(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public Skill(JsonData json):this()
		{
			Parse(json);
		}

		public int		id{
			get{ return _id; }
			protected set{ _id = value; }
		}

		public string		skill_name{
			get{ return _skill_name; }
			protected set{ _skill_name = value; }
		}

		public string		icon{
			get{ return _icon; }
			protected set{ _icon = value; }
		}

		public int		level{
			get{ return _level; }
			protected set{ _level = value; }
		}

		public int		player_exp{
			get{ return _player_exp; }
			protected set{ _player_exp = value; }
		}

		public string		skill_detail{
			get{ return _skill_detail; }
			protected set{ _skill_detail = value; }
		}

		public string		param_desc_script{
			get{ return _param_desc_script; }
			protected set{ _param_desc_script = value; }
		}

		public SkillUseType		use_type{
			get{ return _use_type; }
			protected set{ _use_type = value; }
		}

		public int		need_exp{
			get{ return _need_exp; }
			protected set{ _need_exp = value; }
		}

		public int		need_gold{
			get{ return _need_gold; }
			protected set{ _need_gold = value; }
		}

		public int		need_unit_level{
			get{ return _need_unit_level; }
			protected set{ _need_unit_level = value; }
		}

		public string		script{
			get{ return _script; }
			protected set{ _script = value; }
		}

		public string		mod_script{
			get{ return _mod_script; }
			protected set{ _mod_script = value; }
		}

		public SkillItem[]		skill_chains{
			get{ return _skill_chains; }
			protected set{ _skill_chains = value; }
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
			// Every key must exist; integer fields need JSON integers and string fields need JSON
			// strings for the casts to succeed.
			id = (int)json["id"];
			skill_name = (string)json["skill_name"];
			icon = (string)json["icon"];
			level = (int)json["level"];
			player_exp = (int)json["player_exp"];
			skill_detail = (string)json["skill_detail"];
			param_desc_script = (string)json["param_desc_script"];
			// use_type arrives as a number and is cast to SkillUseType; a C# enum cast does not
			// check the value, so a number with no matching member is still stored.
			use_type = (SkillUseType)((int)json["use_type"]);
			need_exp = (int)json["need_exp"];
			need_gold = (int)json["need_gold"];
			need_unit_level = (int)json["need_unit_level"];
			script = (string)json["script"];
			mod_script = (string)json["mod_script"];
			// skill_chains must be an array of objects, each read by SkillItem; for example
			// [{"charge_time":1.5,"skill_id":10,"jump_skill_id":0}] yields one SkillItem with
			// skill_id 10, and an empty array gives a zero-length array.
			JsonData		skill_chains_jsonData = json["skill_chains"];
			skill_chains = new SkillItem[skill_chains_jsonData.Count];
			for (int i = 0; i < skill_chains_jsonData.Count; i++) {
				skill_chains[i] = new SkillItem(skill_chains_jsonData[i]);
			}
		}
	}




}

/*
 * Builds a skill motion record: an integer id plus three nested motion entries. Each entry is read
 * from its own sub-object by SkillMotionItem's JsonData constructor. Text or file input is first
 * turned into JsonData and sent through Parse(JsonData).
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class SkillMotion
	{
		[SerializeField]
		int					_id;

		[SerializeField]
		SkillMotionItem					_correct_motion;

		[SerializeField]
		SkillMotionItem					_pray_motion;

		[SerializeField]
		SkillMotionItem					_spown_motion;

		public SkillMotion(){}
		public SkillMotion(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public SkillMotion(JsonData json):this()
		{
			Parse(json);
		}

		public int		id{
			get{ return _id; }
			protected set{ _id = value; }
		}

		public SkillMotionItem		correct_motion{
			get{ return _correct_motion; }
			protected set{ _correct_motion = value; }
		}

		public SkillMotionItem		pray_motion{
			get{ return _pray_motion; }
			protected set{ _pray_motion = value; }
		}

		public SkillMotionItem		spown_motion{
			get{ return _spown_motion; }
			protected set{ _spown_motion = value; }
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
			id = (int)json["id"];
			// Each of correct_motion, pray_motion and spown_motion must be an object with all six
			// SkillMotionItem keys; a failure partway leaves the properties assigned before it
			// already set.
			correct_motion = new SkillMotionItem(json["correct_motion"]);
			pray_motion = new SkillMotionItem(json["pray_motion"]);
			spown_motion = new SkillMotionItem(json["spown_motion"]);
		}
	}




}

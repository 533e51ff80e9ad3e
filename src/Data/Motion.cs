/*
 * Holds one motion record read from JSON: an id, a file name, a list of int ids under move_motion,
 * a start time, a gravity flag and two fall values. Constructors with input call Parse. The string
 * overload loads the text, optionally from a file, and hands the parsed tree to the JsonData
 * overload, which sets every field.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data{
	public class Motion {

		public Motion() {

		}

		/// <summary>
		/// Pass isFile true to treat the string as a file path; the whole file is read before
		/// parsing.
		/// </summary>
		public Motion(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public Motion(JsonData json) : this() {
			Parse(json);
		}



		#region Serialize field
		[SerializeField] private int _id;
		public int id {
			get {
				return _id;
			}

			protected set {
				_id = value;
			}
		}

		[SerializeField] private string _motion_file;
		public string motion_file {
			get {
				return _motion_file;
			}

			protected set {
				_motion_file = value;
			}
		}

		[SerializeField] private int[] _move_motion;
		public int[] move_motion {
			get {
				return _move_motion;
			}

			protected set {
				_move_motion = value;
			}
		}

		[SerializeField] private double _start_time;
		public double start_time {
			get {
				return _start_time;
			}

			protected set {
				_start_time = value;
			}
		}

		[SerializeField] private bool _is_ignore_gravity;
		public bool is_ignore_gravity {
			get {
				return _is_ignore_gravity;
			}

			protected set {
				_is_ignore_gravity = value;
			}
		}

		[SerializeField] private float _fall_speed;
		public float fall_speed {
			get {
				return _fall_speed;
			}

			protected set {
				_fall_speed = value;
			}
		}

		[SerializeField] private float _fall_duration;
		public float fall_duration {
			get {
				return _fall_duration;
			}

			protected set {
				_fall_duration = value;
			}
		}

		#endregion Serialize field

		/// <summary>
		/// Parse the specified json and isFile.
		/// </summary>
		/// <param name="json">JSONファイルのパスまたはJSON文字列</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public void Parse(string json, bool isFile = false){
			if (isFile) {
				var jsonFileReader = new StreamReader(json);
				json = jsonFileReader.ReadToEnd ();
			}
			Parse (JsonMapper.ToObject (json));
		}

		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">JSONクラス</param>
		public void Parse(JsonData json){
			id = (int)json["id"];
			motion_file = (string)json["motion_file"];
			{
				// move_motion must be a JSON array. Its length sets the array size, so an empty
				// JSON array gives a zero-length int array, and every element must be a whole
				// number.
				var move_motion_ = json["move_motion"];
				move_motion = new int[move_motion_.Count];
				for (var i = 0; i < move_motion_.Count; i++) {
					move_motion[i] = (int)move_motion_[i];
				}
			}
			// start_time is read as double, and fall_speed and fall_duration as float; each may be
			// a whole or a fractional JSON number.
			start_time = JsonNumber.ToDouble(json["start_time"]);
			// is_ignore_gravity must be a JSON true or false, not 0 or 1, for the bool conversion.
			is_ignore_gravity = (bool)json["is_ignore_gravity"];
			fall_speed = (float)JsonNumber.ToDouble(json["fall_speed"]);
			fall_duration = (float)JsonNumber.ToDouble(json["fall_duration"]);
		}
	}
}

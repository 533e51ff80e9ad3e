using UnityEngine;
using System.IO;
using LitJson;

namespace Data{
	/// <summary>
	/// One MoveMotion row: a timed segment with start, duration, vertical and horizontal rotation,
	/// and speed.
	/// </summary>
	public class MoveMotion {

		public MoveMotion() {

		}

		public MoveMotion(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public MoveMotion(JsonData json) : this() {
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

		[SerializeField] private double _start;
		public double start {
			get {
				return _start;
			}

			protected set {
				_start = value;
			}
		}

		[SerializeField] private double _duration;
		public double duration {
			get {
				return _duration;
			}

			protected set {
				_duration = value;
			}
		}

		[SerializeField] private double _rotate_v;
		public double rotate_v {
			get {
				return _rotate_v;
			}

			protected set {
				_rotate_v = value;
			}
		}

		[SerializeField] private double _rotate_h;
		public double rotate_h {
			get {
				return _rotate_h;
			}

			protected set {
				_rotate_h = value;
			}
		}

		[SerializeField] private double _speed;
		public double speed {
			get {
				return _speed;
			}

			protected set {
				_speed = value;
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
			// All five numbers are read as double; each may be a whole or a fractional JSON number.
			start = JsonNumber.ToDouble(json["start"]);
			duration = JsonNumber.ToDouble(json["duration"]);
			rotate_v = JsonNumber.ToDouble(json["rotate_v"]);
			rotate_h = JsonNumber.ToDouble(json["rotate_h"]);
			speed = JsonNumber.ToDouble(json["speed"]);
		}
	}
}

/*
 * Holds one skill record (id, level, name, detail text and script string) filled from JSON. Each
 * constructor that takes input runs Parse, which reads the five fields by their exact keys. The
 * setters are protected, so outside code can change the values only by calling Parse again.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data{
	public class MaterialSkill {

		public MaterialSkill() {

		}

		/// <summary>
		/// With isFile false the string is JSON text; with true it is a path to a file holding that
		/// text.
		/// </summary>
		public MaterialSkill(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public MaterialSkill(JsonData json) : this() {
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

		[SerializeField] private int _lv;
		public int lv {
			get {
				return _lv;
			}

			protected set {
				_lv = value;
			}
		}

		[SerializeField] private string _name;
		public string name {
			get {
				return _name;
			}

			protected set {
				_name = value;
			}
		}

		[SerializeField] private string _detail;
		public string detail {
			get {
				return _detail;
			}

			protected set {
				_detail = value;
			}
		}

		[SerializeField] private string _script;
		public string script {
			get {
				return _script;
			}

			protected set {
				_script = value;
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
			// id and lv go through LitJson's int conversion, so they must be stored as whole JSON
			// numbers, and the other three must be JSON strings.
			id = (int)json["id"];
			lv = (int)json["lv"];
			name = (string)json["name"];
			detail = (string)json["detail"];
			script = (string)json["script"];
		}
	}
}

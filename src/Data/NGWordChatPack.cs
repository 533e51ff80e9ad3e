using UnityEngine;
using System.IO;
using LitJson;

namespace Data {
	/// <summary>
	/// Flat list of strings for the chat word check, taken from a JSON array in order.
	/// </summary>
	public class NGWordChatPack {
		public NGWordChatPack() {

		}

		public NGWordChatPack(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public NGWordChatPack(JsonData json) : this() {
			Parse(json);
		}



		#region Serialize field
		[SerializeField] private string[] _packValue;
		public string[] packValue {
			get {
				return _packValue;
			}

			protected set {
				_packValue = value;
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
			packValue = new string[json.Count];
			for (var i = 0; i < json.Count; i++) {
				// Every element must be a JSON string; an empty array gives an empty list.
				packValue [i] = (string)json [i];
			}
		}
	}
}

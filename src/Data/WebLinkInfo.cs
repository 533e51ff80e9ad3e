/*
 * Holds one link entry read from JSON: a language string, an address, a banner URL and an int flag
 * for opening inside the app. Parse reads all four by exact key, and isOpenInApp turns the flag
 * into a bool.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data{
	public class WebLinkInfo {

		public WebLinkInfo() {

		}

		/// <summary>
		/// isFile true makes the string a file path instead of JSON text.
		/// </summary>
		public WebLinkInfo(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public WebLinkInfo(JsonData json) : this() {
			Parse(json);
		}

		public virtual bool isOpenInApp {
			get {
				// Any nonzero value counts as true: 0 gives false, while 1 or 2 give true.
				return (in_app == 0 ? false : true);
			}
		}

		#region Serialize field
		[SerializeField] private string _lang;
		public string lang {
			get {
				return _lang;
			}

			protected set {
				_lang = value;
			}
		}

		[SerializeField] private string _address;
		public string address {
			get {
				return _address;
			}

			protected set {
				_address = value;
			}
		}

		[SerializeField] private string _banner_url;
		public string banner_url {
			get {
				return _banner_url;
			}

			protected set {
				_banner_url = value;
			}
		}

		[SerializeField] private int _in_app;
		public int in_app {
			get {
				return _in_app;
			}

			protected set {
				_in_app = value;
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
			lang = (string)json["lang"];
			address = (string)json["address"];
			banner_url = (string)json["banner_url"];
			// in_app must be a whole JSON number, not a JSON boolean, for the int conversion.
			in_app = (int)json["in_app"];
		}
	}
}

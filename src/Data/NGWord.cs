/*
 * Gathers three word lists from one JSON object: chat words, name words and safe words, each held
 * by its own pack class. Parse hands each sub-tree to that pack's JsonData constructor.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data{
	public class NGWord {

		public NGWord() {

		}

		public NGWord(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public NGWord(JsonData json) : this() {
			Parse(json);
		}



		#region Serialize field
		[SerializeField] private NGWordChatPack _ngWordChat;
		public NGWordChatPack ngWordChat {
			get {
				return _ngWordChat;
			}

			protected set {
				_ngWordChat = value;
			}
		}

		[SerializeField] private NGWordNamePack _ngWordName;
		public NGWordNamePack ngWordName {
			get {
				return _ngWordName;
			}

			protected set {
				_ngWordName = value;
			}
		}

		[SerializeField] private SafeWordPack _safeWord;
		public SafeWordPack safeWord {
			get {
				return _safeWord;
			}

			protected set {
				_safeWord = value;
			}
		}

		#endregion Serialize field

		/// <summary>
		/// Parse the specified json and isFile.
		/// </summary>
		/// <param name="json">JSONファイルのパスまたはJSON文字列</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public void Parse(string json, bool isFile = false){
			// With isFile true the string is a path, and the file's full text becomes the JSON.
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
			// The keys are matched exactly as written: ngWordChat begins in lower case while
			// NgWordName and SafeWord begin in upper case, so the JSON must use the same spelling.
			ngWordChat = new NGWordChatPack (json["ngWordChat"]);
			ngWordName = new NGWordNamePack (json["NgWordName"]);
			safeWord = new SafeWordPack (json["SafeWord"]);
		}
	}
}

/*
 * Holds one player rank row: the rank number, the experience it needs and the level caps for units
 * and magic. Constructors that take input call Parse, which reads all four values as ints.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data{
	public class PlayerRank {

		public PlayerRank() {

		}

		/// <summary>
		/// isFile chooses whether the string is JSON text or a path to a file containing it.
		/// </summary>
		public PlayerRank(string json, bool isFile = false) : this() {
			Parse(json, isFile);
		}

		public PlayerRank(JsonData json) : this() {
			Parse(json);
		}



		#region Serialize field
		[SerializeField] private int _Rank;
		public int Rank {
			get {
				return _Rank;
			}

			protected set {
				_Rank = value;
			}
		}

		[SerializeField] private int _NeedExp;
		public int NeedExp {
			get {
				return _NeedExp;
			}

			protected set {
				_NeedExp = value;
			}
		}

		[SerializeField] private int _UnitLevelCap;
		public int UnitLevelCap {
			get {
				return _UnitLevelCap;
			}

			protected set {
				_UnitLevelCap = value;
			}
		}

		[SerializeField] private int _MagicLevelCap;
		public int MagicLevelCap {
			get {
				return _MagicLevelCap;
			}

			protected set {
				_MagicLevelCap = value;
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
			// The keys start with capitals and must match exactly, and every value must be a whole
			// JSON number for the int conversion.
			Rank = (int)json["Rank"];
			NeedExp = (int)json["NeedExp"];
			UnitLevelCap = (int)json["UnitLevelCap"];
			MagicLevelCap = (int)json["MagicLevelCap"];
		}
	}
}

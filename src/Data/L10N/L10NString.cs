using UnityEngine;

namespace Data.L10N
{
	/// L10N用のマスターデータクラス
	/// <summary>
	/// L 1 0 N string.
	/// json配列の階層は全てListにする
	/// </summary>
	
	/// json配列の階層は全てListにする
	/// <summary>
	/// L 1 0 N string.
	/// </summary>
	public class L10NString
	{
	//Public
		/// L10N用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NString"/> class.
		/// </summary>
		public L10NString()
		{
		}
		
		/// L10N用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NString"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NString"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public L10NString(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// L10N用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NString"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NString"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public L10NString(LitJson.JsonData json) : this()
		{
			// Fills the key and text from one element of the string pack array.
			Parse(json);
		}
	
		/// キー
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SerializeField]
		private string _id;
		/// <summary>
		/// The key is a string, matched exactly and case-sensitively by L10NStringPack.Find.
		/// </summary>
		public string id
		{
			get { return _id; }
			protected set { _id = value; }
		}
	
		/// テキスト
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		[SerializeField]
		private string _text;
		public string text
		{
			get { return _text; }
			protected set { _text = value; }
		}
	
		
		/// ファイルを読み込むかjsonを読み込みます.
		/// <summary>
		/// Parse the specified json and isFile.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public void Parse(string json , bool isFile = false)
		{
			if(isFile)
			{
				// The reader is never disposed, so the file handle stays open until the reader is
				// collected.
				System.IO.StreamReader reader = new System.IO.StreamReader( json );
				json = reader.ReadToEnd();
			}
			
			LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(json);
			this.Parse(jsonData);
		}
		
		/// Jsonを読み込みます
		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void Parse(LitJson.JsonData json)
		{
			// Both keys are required strings, and a missing one throws after id is already set.
			this.id = (string)json["id"];
			this.text = (string)json["text"];
		}
	}
}

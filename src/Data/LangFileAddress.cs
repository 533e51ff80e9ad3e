using UnityEngine;

namespace Data
{
	/// 言語情報ファイルのURL
	/// <summary>
	/// 言語情報ファイルのURL.
	/// </summary>
	
	/// 言語情報ファイルのURL.
	/// </summary>
	public class LangFileAddress
	{
	//Public
		/// 言語情報ファイルのURL
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.LangFileAddress"/> class.
		/// </summary>
		public LangFileAddress()
		{
		}
		
		/// 言語情報ファイルのURL
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.LangFileAddress"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.LangFileAddress"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public LangFileAddress(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// 言語情報ファイルのURL
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.LangFileAddress"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.LangFileAddress"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public LangFileAddress(LitJson.JsonData json) : this()
		{
			// Builds one entry of Environment.lang_file_address.
			Parse(json);
		}
	
		/// 言語
		/// <summary>
		/// Gets or sets the lang.
		/// </summary>
		/// <value>The lang.</value>
		[SerializeField]
		private string _lang;
		/// <summary>
		/// Compared with == to the code from SystemLanguageToCode, and "en" serves as the fallback.
		/// </summary>
		public string lang
		{
			get { return _lang; }
			protected set { _lang = value; }
		}
	
		/// 言語情報ファイルのURL
		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>The address.</value>
		[SerializeField]
		private string _address;
		public string address
		{
			get { return _address; }
			protected set { _address = value; }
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
				// The reader is not disposed, so the file handle stays open until the reader is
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
			// Both keys are required strings, and a missing one throws partway through.
			this.lang = (string)json["lang"];
			this.address = (string)json["address"];
		}
	}
}

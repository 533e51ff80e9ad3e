using UnityEngine;

namespace Data
{
	/// Effect用のマスターデータクラス
	/// <summary>
	/// Effect.
	/// </summary>
	
	/// Effect.
	/// </summary>
	public class Effect
	{
	//Public
		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Effect"/> class.
		/// </summary>
		
		/// Effectのid
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SerializeField]
		private int _id;
		/// <summary>
		/// The id is read from the "id" key and is set only through Parse or a subclass, since the
		/// setter is protected.
		/// </summary>
		public int id
		{
			get { return _id; }
			protected set { _id = value; }
		}
		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Effect"/> class.
		/// </summary>
		public Effect()
		{
		}
		
		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Effect"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Effect"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public Effect(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// Effect用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Effect"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Effect"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public Effect(LitJson.JsonData json) : this()
		{
			// The fields are filled straight from an already parsed node, so no text is parsed
			// here.
			Parse(json);
		}
	
		/// Effectのfile_path
		/// <summary>
		/// Gets or sets the file_path.
		/// </summary>
		/// <value>The file_path.</value>
		[SerializeField]
		private string _file_path;
		/// <summary>
		/// This path is taken as is from "file_path" and is not checked for existence.
		/// </summary>
		public string file_path
		{
			get { return _file_path; }
			protected set { _file_path = value; }
		}
	
		/// 分解能が低い場合に参照するフォルダ内のファイルパス
		/// <summary>
		/// Gets or sets the low_file_path.
		/// </summary>
		/// <value>The low_file_path.</value>
		[SerializeField]
		private string _low_file_path;
		/// <summary>
		/// This is the path under the low-resolution folder, read from "low_file_path".
		/// </summary>
		public string low_file_path
		{
			get { return _low_file_path; }
			protected set { _low_file_path = value; }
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
			
			// A malformed string makes ToObject throw before any field of this object is changed.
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
			// All three keys are required, and a missing key or a value of the wrong type throws
			// partway through, which leaves earlier fields already assigned.
			this.id = (int)json["id"];
			this.file_path = (string)json["file_path"];
			this.low_file_path = (string)json["low_file_path"];
		}
	}
}

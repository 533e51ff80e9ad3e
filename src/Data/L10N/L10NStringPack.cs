using UnityEngine;

namespace Data.L10N
{
	/// L10N用のマスターデータクラス
	/// <summary>
	/// L 1 0 N string pack.
	/// json配列の階層は全てListにする
	/// </summary>
	
	/// json配列の階層は全てListにする
	/// <summary>
	/// L 1 0 N string pack.
	/// </summary>
	public class L10NStringPack
	{
	//Public
		/// L10N用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NStringPack"/> class.
		/// </summary>
		public L10NStringPack()
		{
		}
		
		/// L10N用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NStringPack"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NStringPack"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public L10NStringPack(string json, bool isFile = false) : this()
		{
			// The JSON must be an array of {"id","text"} objects.
			Parse(json,isFile);
		}

		/// L10N用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NStringPack"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.L10N.L10NStringPack"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public L10NStringPack(LitJson.JsonData json) : this()
		{
			// A non-array node makes the Count and index access in Parse fail.
			Parse(json);
		}
	
		/// データ郡
		/// <summary>
		/// Gets or sets the pack value.
		/// </summary>
		/// <value>The pack value.</value>
		[SerializeField]
		private L10NString[] _packValue;
		public L10NString[] packValue
		{
			get { return _packValue; }
			protected set { _packValue = value; }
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
			// Each parse replaces the whole set, and no lookup cache is kept.
			packValue = new Data.L10N.L10NString[json.Count];
			for(int i = 0 ; i < json.Count; i++)
			{
				packValue[i] = new Data.L10N.L10NString(json[i]);
			}
		}
		
		/// キーに対応した単体のマスタークラスを返す。
		/// <summary>
		/// Find the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public L10NString Find(string key)
		{
			// A linear scan where the first duplicate id wins, and it throws if Parse has never
			// run, because packValue is null.
			foreach(var item in packValue)
			{
				if(item.id == key) return item;
			}
			// An unknown key returns null instead of throwing.
			return null;
		}
	}
}

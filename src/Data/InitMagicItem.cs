using UnityEngine;

namespace Data
{
	/// マスター専用クラス
	/// <summary>
	/// 初期デッキ設定用のマスターデータクラス[MagicItem]
	/// </summary>
	/// <remarks>
	/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
	/// API[setting][デッキ設定取得と保存]にて
	/// SERVER -> CLIENT返却値により作成されます。
	/// [GameData]の中[繰り返し][magicの配列]　[設定名item[1]]との対応
	/// </remarks>
	public class InitMagicItem
	{
	//Public
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMagicItem"/> class.
		/// </summary>
		/// <remarks>
		/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
		/// API[setting][デッキ設定取得と保存]にて
		/// SERVER -> CLIENT返却値により作成されます。
		/// [GameData]の中[繰り返し][magicの配列]　[設定名item[1]]との対応
		/// </remarks>
		public InitMagicItem()
		{
		}
		
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMagicItem"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMagicItem"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public InitMagicItem(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMagicItem"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMagicItem"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public InitMagicItem(LitJson.JsonData json) : this()
		{
			// Builds one magic entry of the initial deck from an already parsed node.
			Parse(json);
		}
	
		/// 魔法ID id
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SerializeField]
		private int _id;
		/// <summary>
		/// The magic master id, read from "id".
		/// </summary>
		public int id
		{
			get { return _id; }
			protected set { _id = value; }
		}
	
		/// 魔法IDのレベル　lv
		/// <summary>
		/// Gets or sets the lv.
		/// </summary>
		/// <value>The lv.</value>
		[SerializeField]
		private int _lv;
		public int lv
		{
			get { return _lv; }
			protected set { _lv = value; }
		}
	
		/// 魔法効果の仮ID　magic
		/// <summary>
		/// Gets or sets the provisional_id.
		/// </summary>
		/// <value>The provisional_id.</value>
		[SerializeField]
		private int _provisional_id;
		/// <summary>
		/// This id is separate from the master id and is read from "provisional_id".
		/// </summary>
		public int provisional_id
		{
			get { return _provisional_id; }
			protected set { _provisional_id = value; }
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
				// The reader is never disposed, so the file handle remains open until the reader
				// is collected.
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
			// The keys id, lv and provisional_id are required as integers, and a missing one
			// throws partway through the assignments.
			this.id = (int)json["id"];
			this.lv = (int)json["lv"];
			this.provisional_id = (int)json["provisional_id"];
		}
	}
}

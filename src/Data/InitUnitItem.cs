using UnityEngine;

namespace Data
{
	/// マスター専用クラス
	/// <summary>
	/// 初期デッキ設定用のマスターデータクラス[UnitItem] .
	/// </summary>
	/// <remarks>
	/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
	/// API[setting][デッキ設定取得と保存]にて
	/// SERVER -> CLIENT返却値により作成されます。
	/// [GameData]の中[繰り返し][Deck1, 2, 3の配列]　[設定名item[1]]との対応
	/// </remarks>
	public class InitUnitItem
	{
	//Public
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitUnitItem"/> class.
		/// </summary>
		/// <remarks>
		/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
		/// API[setting][デッキ設定取得と保存]にて
		/// SERVER -> CLIENT返却値により作成されます。
		/// [GameData]の中[繰り返し][Deck1, 2, 3の配列]　[設定名item[1]]との対応
		/// </remarks>
		public InitUnitItem()
		{
		}
		
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitUnitItem"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitUnitItem"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public InitUnitItem(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitUnitItem"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitUnitItem"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public InitUnitItem(LitJson.JsonData json) : this()
		{
			// Builds one unit entry of the initial deck from an already parsed node.
			Parse(json);
		}
	
		/// ユニットマスタのユニットID id
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SerializeField]
		private int _id;
		/// <summary>
		/// The unit master id, read from "id".
		/// </summary>
		public int id
		{
			get { return _id; }
			protected set { _id = value; }
		}
	
		/// レベル lv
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
	
		/// 仮ID provUnit
		/// <summary>
		/// Gets or sets the provisional_id.
		/// </summary>
		/// <value>The provisional_id.</value>
		[SerializeField]
		private int _provisional_id;
		/// <summary>
		/// Deck arrays hold this id and not the master id.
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
				// The reader is not disposed, so the file stays open until the reader is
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
			// The keys id, lv and provisional_id are required integers, and a failure leaves
			// earlier fields already assigned.
			this.id = (int)json["id"];
			this.lv = (int)json["lv"];
			this.provisional_id = (int)json["provisional_id"];
		}
	}
}

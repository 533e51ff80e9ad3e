using UnityEngine;

namespace Data
{
	/// ガチャ景品用マスターデータクラス
	/// <summary>
	/// ガチャ景品.
	/// </summary>
	
	/// ガチャ景品.
	/// </summary>
	public class GachaProduct
	{
	//Public
		/// ガチャ景品用マスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProduct"/> class.
		/// </summary>
		public GachaProduct()
		{
		}
		
		/// ガチャ景品用マスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProduct"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProduct"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public GachaProduct(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// ガチャ景品用マスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProduct"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.GachaProduct"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public GachaProduct(LitJson.JsonData json) : this()
		{
			// Fields are filled straight from a parsed node that holds id, reward_type and
			// category_master_id.
			Parse(json);
		}
	
		/// 景品マスタID
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SerializeField]
		private int _id;
		public int id
		{
			get { return _id; }
			protected set { _id = value; }
		}
	
		/// 報酬種別： 0:ユニット/1:魔法効果
		/// <summary>
		/// Gets or sets the type of the reward.
		/// </summary>
		/// <value>The type of the reward.</value>
		[SerializeField]
		private int _reward_type;
		/// <summary>
		/// By its existing comment, 0 means unit and 1 means magic effect, and no range check is
		/// made here.
		/// </summary>
		public int reward_type
		{
			get { return _reward_type; }
			protected set { _reward_type = value; }
		}
	
		/// 報酬種別によりDBのテーブル名が違う マスタDB用(マジックマスター、ユニットマスター)
		/// <summary>
		/// Gets or sets the category_master_id.
		/// </summary>
		/// <value>The category_master_id.</value>
		[SerializeField]
		private int _category_master_id;
		/// <summary>
		/// Which master table this id belongs to depends on reward_type.
		/// </summary>
		public int category_master_id
		{
			get { return _category_master_id; }
			protected set { _category_master_id = value; }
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
				// The reader is never disposed, so the file stays open until the reader is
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
			// Every key is required, and a missing or non-integer value throws after the earlier
			// fields are already set.
			this.id = (int)json["id"];
			this.reward_type = (int)json["reward_type"];
			this.category_master_id = (int)json["category_master_id"];
		}
	}
}

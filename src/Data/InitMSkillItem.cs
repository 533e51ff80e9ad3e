using UnityEngine;

namespace Data
{
	/// マスター専用クラス
	/// <summary>
	/// 初期デッキ設定用のマスターデータクラス[MSkill item] .
	/// </summary>
	/// <remarks>
	/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
	/// API[setting][デッキ設定取得と保存]にて
	/// SERVER -> CLIENT返却値により作成されます。
	/// [GameData]の中[繰り返し][masKillの配列]　[設定名item[1]]との対応
	/// </remarks>
	public class InitMSkillItem
	{
	//Public
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMSkillItem"/> class.
		/// </summary>
		/// <remarks>
		/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
		/// API[setting][デッキ設定取得と保存]にて
		/// SERVER -> CLIENT返却値により作成されます。
		/// [GameData]の中[繰り返し][masKillの配列]　[設定名item[1]]との対応
		/// </remarks>
		public InitMSkillItem()
		{
		}
		
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMSkillItem"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMSkillItem"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public InitMSkillItem(string json, bool isFile = false) : this()
		{
			// The string is treated as a file path when isFile is true and as raw JSON text
			// otherwise.
			Parse(json,isFile);
		}

		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMSkillItem"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitMSkillItem"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public InitMSkillItem(LitJson.JsonData json) : this()
		{
			// Reads the skill entries of the initial deck setting from an already parsed node.
			Parse(json);
		}
	
		/// 魔法スキルID id
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SerializeField]
		private int _id;
		/// <summary>
		/// The skill master id, read from "id".
		/// </summary>
		public int id
		{
			get { return _id; }
			protected set { _id = value; }
		}
	
		/// 魔法スキルIDのレベル lv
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
	
		/// 魔法スキルの仮ID　mSkill
		/// <summary>
		/// Gets or sets the provisional_id.
		/// </summary>
		/// <value>The provisional_id.</value>
		[SerializeField]
		private int _provisional_id;
		/// <summary>
		/// This id is separate from id and is read from "provisional_id".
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
				// The reader is not disposed, so the handle lives until the reader is collected.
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
			// The keys id, lv and provisional_id are all required as integers, and a failure
			// leaves the earlier fields already set.
			this.id = (int)json["id"];
			this.lv = (int)json["lv"];
			this.provisional_id = (int)json["provisional_id"];
		}
	}
}

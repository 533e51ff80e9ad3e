using UnityEngine;

namespace Data
{
	/// マスター専用クラス
	/// <summary>
	/// 初期デッキ設定用のマスターデータクラス.
	/// </summary>
	/// <remarks>
	/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
	/// API[setting][デッキ設定取得と保存]にて
	/// SERVER -> CLIENT返却値により作成されます。
	/// [GameData]にアクセスできます。
	/// </remarks>
	public class InitializeSetting
	{
	//Public
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitializeSetting"/> class.
		/// </summary>
		/// <remarks>
		/// 初期デッキ設定から初期のチーム編成用データセットとして解釈されます
		/// API[setting][デッキ設定取得と保存]にて
		/// SERVER -> CLIENT返却値により作成されます。
		/// [GameData]にアクセスできます。
		/// </remarks>
		public InitializeSetting()
		{
		}
		
		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitializeSetting"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitializeSetting"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public InitializeSetting(string json, bool isFile = false) : this()
		{
			// The JSON must hold the arrays unit_list, deck1, deck2, deck3 and mskill_list.
			Parse(json,isFile);
		}

		/// マスター専用クラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitializeSetting"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.InitializeSetting"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public InitializeSetting(LitJson.JsonData json) : this()
		{
			// Fails unless every list key is present and is an array.
			Parse(json);
		}
	
		/// ユニット一覧の配列[Data.InitUnitItemクラス　（GameDataの"unit_list"名）]
		/// <summary>
		/// Gets or sets the unit_list.
		/// </summary>
		/// <value>The unit_list.</value>
		[SerializeField]
		private InitUnitItem[] _unit_list;
		public InitUnitItem[] unit_list
		{
			get { return _unit_list; }
			protected set { _unit_list = value; }
		}
	
		/// デッキ1の配置ユニット仮IDの配列 - 空白箱(箱に何も配置されていない)は0をキーに持つ、足りないなら補填する。
		/// <summary>
		/// Gets or sets the deck1.
		/// </summary>
		/// <value>The deck1.</value>
		[SerializeField]
		private int[] _deck1;
		/// <summary>
		/// Each value is a unit provisional id, and 0 marks an empty slot.
		/// </summary>
		public int[] deck1
		{
			get { return _deck1; }
			protected set { _deck1 = value; }
		}
	
		/// デッキ2の配置ユニット仮IDの配列 - 空白箱(箱に何も配置されていない)は0をキーに持つ、足りないなら補填する。
		/// <summary>
		/// Gets or sets the deck2.
		/// </summary>
		/// <value>The deck2.</value>
		[SerializeField]
		private int[] _deck2;
		public int[] deck2
		{
			get { return _deck2; }
			protected set { _deck2 = value; }
		}
	
		/// デッキ3の配置ユニット仮IDの配列 - 空白箱(箱に何も配置されていない)は0をキーに持つ、足りないなら補填する。
		/// <summary>
		/// Gets or sets the deck3.
		/// </summary>
		/// <value>The deck3.</value>
		[SerializeField]
		private int[] _deck3;
		public int[] deck3
		{
			get { return _deck3; }
			protected set { _deck3 = value; }
		}
	
		/// 魔法スキル一覧の配列[Data.InitMSkillItemクラス（GameDataの"mSkill"名）]
		/// <summary>
		/// Gets or sets the mskill_list.
		/// </summary>
		/// <value>The mskill_list.</value>
		[SerializeField]
		private InitMSkillItem[] _mskill_list;
		public InitMSkillItem[] mskill_list
		{
			get { return _mskill_list; }
			protected set { _mskill_list = value; }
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
			{
				// Each element is parsed as InitUnitItem, so any bad element aborts the whole
				// parse.
				var decodeJson = json["unit_list"];
				unit_list = new Data.InitUnitItem[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					unit_list[i] = new Data.InitUnitItem(decodeJson[i]);
				}
			}
			{
				var decodeJson = json["deck1"];
				// Deck length comes from the JSON, and no padding is done here despite the field
				// comment.
				deck1 = new int[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					// Each element must be a JSON integer, or the cast throws.
					deck1[i] = (int)decodeJson[i];
				}
			}
			{
				var decodeJson = json["deck2"];
				deck2 = new int[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					deck2[i] = (int)decodeJson[i];
				}
			}
			{
				var decodeJson = json["deck3"];
				deck3 = new int[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					deck3[i] = (int)decodeJson[i];
				}
			}
			{
				// Lists parsed before a failure stay replaced, while the later ones keep their old
				// values.
				var decodeJson = json["mskill_list"];
				mskill_list = new Data.InitMSkillItem[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					mskill_list[i] = new Data.InitMSkillItem(decodeJson[i]);
				}
			}
		}
	}
}

/*
 * Collects the master data tables into one object, each held by its own type. A JSON string or
 * file is parsed into a LitJson tree whose top-level object holds one property per table. Parse
 * hands each property's subtree to that table's constructor, which parses it in turn.
 * MagicCardPack, MagicCardLevelPack and SkillPack keep their records as raw JSON strings and build
 * objects only on lookup, so loading the master does not parse those records. Master derives from
 * AppManagerAbstract and can also be built for a MonoBehaviour owner, in which case the tables
 * stay null until Parse runs.
 */
namespace Data
{
    using System.IO;
	using ZENVITEC;

	/// <summary>
	/// Every field is filled only by Parse. The setters are protected, so outside code can read the
	/// tables but cannot swap them.
	/// </summary>
	[System.Serializable]
	public class Master : AppManagerAbstract
	{
		// Fieldの宣言
		[UnityEngine.SerializeField]
		EffectPack                      _effect;
        [UnityEngine.SerializeField]
        MotionPack                      _motion;
		[UnityEngine.SerializeField]
		MoveMotionPack                  _moveMotion;
		[UnityEngine.SerializeField]
		CollisionGroupPack              _collisionGroup;
		[UnityEngine.SerializeField]
		CollisionPack                   _collision;
		[UnityEngine.SerializeField]
		SkillPack                       _skill;
		[UnityEngine.SerializeField]
		SkillChainPack                  _skillChain;
		[UnityEngine.SerializeField]
		SkillMotionPack                 _skillMotion;
		[UnityEngine.SerializeField]
		UnitRarePack                    _unitRare;
		[UnityEngine.SerializeField]
		AbilityTypePack                 _abilityType;
		[UnityEngine.SerializeField]
		UnitPack                        _unit;
		[UnityEngine.SerializeField]
		UnitLevelPack                   _unitLevel;
		[UnityEngine.SerializeField]
		SkillLevelCapPack               _skillLevelCap;
        [UnityEngine.SerializeField]
        MagicCardPack                   _magicCard;
        [UnityEngine.SerializeField]
        MagicCardLevelPack              _magicCardLevel;
        [UnityEngine.SerializeField]
        TreasureBoxTypePack             _treasureBoxType;
        [UnityEngine.SerializeField]
        TreasureBoxOrderPack            _treasureBoxOrder;
        [UnityEngine.SerializeField]
        ChatStanpPack                   _chatStanp;
        [UnityEngine.SerializeField]
        BuffIconPack                    _buffIcon;
        [UnityEngine.SerializeField]
        Const                           _constData;
        [UnityEngine.SerializeField]
        MaterialSkillPack               _materialSkill;
        [UnityEngine.SerializeField]
        ArenaPack                       _arena;
        [UnityEngine.SerializeField]
        InitializeSetting               _initializeSetting;
        [UnityEngine.SerializeField]
        GachaProductPack                _gachaProduct;
        [UnityEngine.SerializeField]
        PlayerRankPack                  _playerRank;
        [UnityEngine.SerializeField]
        StatusDefinePack                _statusDefine;

		// プロパティの定義
		public               EffectPack                         effect {
			get { return        _effect;        }
			protected set { this._effect = value; }
		}
        public               MotionPack                         motion {
			get { return        _motion;        }
			protected set { this._motion = value; }
		}
		public               MoveMotionPack                     moveMotion {
			get { return        _moveMotion;        }
			protected set { this._moveMotion = value; }
		}
		public               CollisionGroupPack                 collisionGroup {
			get { return        _collisionGroup;        }
			protected set { this._collisionGroup = value; }
		}
		public               CollisionPack                      collision {
			get { return        _collision;        }
			protected set { this._collision = value; }
		}
		public               SkillPack                          skill {
			get { return        _skill;        }
			protected set { this._skill = value; }
		}
		public               SkillChainPack                     skillChain {
			get { return        _skillChain;        }
			protected set { this._skillChain = value; }
		}
		public               SkillMotionPack                    skillMotion {
			get { return        _skillMotion;        }
			protected set { this._skillMotion = value; }
		}
		public               UnitRarePack                       unitRare {
			get { return        _unitRare;        }
			protected set { this._unitRare = value; }
		}
		public               AbilityTypePack                    abilityType {
			get { return        _abilityType;        }
			protected set { this._abilityType = value; }
		}
		public               UnitPack                           unit {
			get { return        _unit;        }
			protected set { this._unit = value; }
		}
		public               UnitLevelPack                      unitLevel {
			get { return        _unitLevel;        }
			protected set { this._unitLevel = value; }
		}
		public               SkillLevelCapPack                  skillLevelCap {
			get { return        _skillLevelCap;        }
			protected set { this._skillLevelCap = value; }
		}
        public               MagicCardPack                      magicCard {
			get { return        _magicCard;        }
			protected set { this._magicCard = value; }
		}
        public               MagicCardLevelPack                 magicCardLevel {
			get { return        _magicCardLevel;        }
			protected set { this._magicCardLevel = value; }
		}
        public               TreasureBoxTypePack                treasureBoxType {
			get { return        _treasureBoxType;        }
			protected set { this._treasureBoxType = value; }
		}
        public               TreasureBoxOrderPack               treasureBoxOrder {
			get { return        _treasureBoxOrder;        }
			protected set { this._treasureBoxOrder = value; }
		}
        public               ChatStanpPack                      chatStanp {
			get { return        _chatStanp;        }
			protected set { this._chatStanp = value; }
		}
        public               BuffIconPack                       buffIcon {
			get { return        _buffIcon;        }
			protected set { this._buffIcon = value; }
		}
        public               Const                              constData {
			get { return        _constData;        }
			protected set { this._constData = value; }
		}
        public               MaterialSkillPack                  materialSkill {
			get { return        _materialSkill;        }
			protected set { this._materialSkill = value; }
		}
        public               ArenaPack                          arena {
			get { return        _arena;        }
			protected set { this._arena = value; }
		}
        public               InitializeSetting                  initializeSetting {
			get { return        _initializeSetting;        }
			protected set { this._initializeSetting = value; }
		}
        public               GachaProductPack                   gachaProduct {
			get { return        _gachaProduct;        }
			protected set { this._gachaProduct = value; }
		}
        public               PlayerRankPack                     playerRank {
			get { return        _playerRank;        }
			protected set { this._playerRank = value; }
		}
        public               StatusDefinePack                   statusDefine {
			get { return        _statusDefine;        }
			protected set { this._statusDefine = value; }
		}

		// コンストラクタの定義
		public Master()
		{
		}
		/// <summary>
		/// These constructors use the parameterless base constructor and parse immediately, so the
		/// object is complete on return; malformed input throws from here.
		/// </summary>
		public Master(string json, bool isFile = false) : this()
		{
			this.Parse(json, isFile);
		}
		public Master(LitJson.JsonData json) : this()
		{
			this.Parse(json);
		}
        /// <summary>
        /// Only this constructor passes an owner to AppManagerAbstract. It parses nothing, so every
        /// table property returns null until one of the Parse overloads is called.
        /// </summary>
        public Master(UnityEngine.MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
        }

		// メソッドの定義
        public void Parse(string json, bool isFile = false)
        {
            // ファイルだったら中身を読み込む
            if (isFile)
            {
                // With isFile true, json is a path, and the text read from it replaces the
                // parameter before parsing.
                StreamReader reader = new StreamReader(json);
                json = reader.ReadToEnd();
            }

            //JSON文字列をLitJson.JsonDataクラスのインスタンスに変換する
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(json);
            // Both overloads end at the JsonData version, so the string path adds only file
            // reading and LitJson parsing.
            this.Parse(obj);
        }
        /// <summary>
        /// Each call builds brand-new table objects, so calling Parse again drops the lookup caches
        /// of the previous packs. Callers that kept a reference to an old pack keep the old data.
        /// </summary>
        public void Parse(LitJson.JsonData json)
        {
            // Each key is the property name with its first letter upper-cased; for example,
            // magicCardLevel reads MagicCardLevel. A missing or wrongly shaped table throws from
            // the indexer or its constructor. Tables assigned before it keep their new values, and
            // the rest keep their old ones.
            this.effect                   = new EffectPack(json["Effect"]);
            this.motion                   = new MotionPack(json["Motion"]);
            this.moveMotion               = new MoveMotionPack(json["MoveMotion"]);
            this.collisionGroup           = new CollisionGroupPack(json["CollisionGroup"]);
            this.collision                = new CollisionPack(json["Collision"]);
            // SkillPack expects its subtree to be an array of Key and Value objects, and it builds
            // Skill objects only when Finds asks for them.
            this.skill                    = new SkillPack(json["Skill"]);
            this.skillChain               = new SkillChainPack(json["SkillChain"]);
            this.skillMotion              = new SkillMotionPack(json["SkillMotion"]);
            this.unitRare                 = new UnitRarePack(json["UnitRare"]);
            this.abilityType              = new AbilityTypePack(json["AbilityType"]);
            this.unit                     = new UnitPack(json["Unit"]);
            this.unitLevel                = new UnitLevelPack(json["UnitLevel"]);
            this.skillLevelCap            = new SkillLevelCapPack(json["SkillLevelCap"]);
            // Both magic card packs expect their subtree to be a JSON array of objects with Key
            // and Value, since their own Parse reads it that way.
            this.magicCard                = new MagicCardPack(json["MagicCard"]);
            this.magicCardLevel           = new MagicCardLevelPack(json["MagicCardLevel"]);
            this.treasureBoxType          = new TreasureBoxTypePack(json["TreasureBoxType"]);
            this.treasureBoxOrder         = new TreasureBoxOrderPack(json["TreasureBoxOrder"]);
            this.chatStanp                = new ChatStanpPack(json["ChatStanp"]);
            this.buffIcon                 = new BuffIconPack(json["BuffIcon"]);
            this.constData                = new Const(json["ConstData"]);
            this.materialSkill            = new MaterialSkillPack(json["MaterialSkill"]);
            this.arena                    = new ArenaPack(json["Arena"]);
            this.initializeSetting        = new InitializeSetting(json["InitializeSetting"]);
            this.gachaProduct             = new GachaProductPack(json["GachaProduct"]);
            this.playerRank               = new PlayerRankPack(json["PlayerRank"]);
            this.statusDefine             = new StatusDefinePack(json["StatusDefine"]);
        }
	}
}

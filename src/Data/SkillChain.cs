namespace Data
{
    using System.IO;

	[System.Serializable]
	public class SkillChain
	{
        // Fieldの宣言
        [UnityEngine.SerializeField]
        int                          _id;
		[UnityEngine.SerializeField]
		SkillKindType                _skill_kind_type;
		[UnityEngine.SerializeField]
		SkillDeriveType              _skill_derive_type;
		[UnityEngine.SerializeField]
		int                          _derive_skill_id;
		[UnityEngine.SerializeField]
		int                          _cost;
		[UnityEngine.SerializeField]
		SkillMoveCorretType          _move_correct_type;
		[UnityEngine.SerializeField]
		SkillCameraCorrectType       _camera_correct_type;
		[UnityEngine.SerializeField]
		float                        _range;
		[UnityEngine.SerializeField]
		float                        _pray_duration;
		[UnityEngine.SerializeField]
		float                        _spown_duration;
		[UnityEngine.SerializeField]
		float                        _recoil_duration;
		[UnityEngine.SerializeField]
		double                       _reload_duration;
		/// <summary>
		/// hit_groups and skill_motions hold the values of their JSON arrays in the original order,
		/// and each Parse gives them new arrays.
		/// </summary>
		[UnityEngine.SerializeField]
		int[]                        _hit_groups;
		[UnityEngine.SerializeField]
		int[]                        _skill_motions;
		[UnityEngine.SerializeField]
		bool                         _is_ignore_collision;
		[UnityEngine.SerializeField]
		bool                         _is_fall_wait;
        [UnityEngine.SerializeField]
        string                       _script;
        [UnityEngine.SerializeField]
        float                        _ideal_range_min;
        [UnityEngine.SerializeField]
        float                        _ideal_range_max;
        [UnityEngine.SerializeField]
        SkillFeatureType             _skill_feature_type;

        // プロパティの定義
        public virtual float ideal_range_ave {get{return (ideal_range_min + this._ideal_range_max)/2f;    }}

        public               int          id {
            get { return        _id;        }
            protected set { this._id = value; }
        }
        public               SkillKindType skill_kind_type {
            get { return        _skill_kind_type;        }
            protected set { this._skill_kind_type = value; }
        }
        public               SkillDeriveType skill_derive_type {
            get { return        _skill_derive_type;        }
            protected set { this._skill_derive_type = value; }
        }
        public               int          derive_skill_id {
            get { return        _derive_skill_id;        }
            protected set { this._derive_skill_id = value; }
        }
        public               int          cost {
            get { return        _cost;        }
            protected set { this._cost = value; }
        }
        public               SkillMoveCorretType move_correct_type {
            get { return        _move_correct_type;        }
            protected set { this._move_correct_type = value; }
        }
        public               SkillCameraCorrectType camera_correct_type {
            get { return        _camera_correct_type;        }
            protected set { this._camera_correct_type = value; }
        }
        public               float        range {
            get { return        _range;        }
            protected set { this._range = value; }
        }
        public               float        pray_duration {
            get { return        _pray_duration;        }
            protected set { this._pray_duration = value; }
        }
        public               float        spown_duration {
            get { return        _spown_duration;        }
            protected set { this._spown_duration = value; }
        }
        public               float        recoil_duration {
            get { return        _recoil_duration;        }
            protected set { this._recoil_duration = value; }
        }
        public               double       reload_duration {
            get { return        _reload_duration;        }
            protected set { this._reload_duration = value; }
        }
        /// <summary>
        /// The getter returns the stored array itself, so a caller that writes into it changes this
        /// record.
        /// </summary>
        public               int[]        hit_groups {
            get { return        _hit_groups;        }
            protected set { this._hit_groups = value; }
        }
        public               int[]        skill_motions {
            get { return        _skill_motions;        }
            protected set { this._skill_motions = value; }
        }
        public               bool         is_ignore_collision {
            get { return        _is_ignore_collision;        }
            protected set { this._is_ignore_collision = value; }
        }
        public               bool         is_fall_wait {
            get { return        _is_fall_wait;        }
            protected set { this._is_fall_wait = value; }
        }
        public               string       script {
            get { return        _script;        }
            protected set { this._script = value; }
        }
        public               float        ideal_range_min {
            get { return        _ideal_range_min;        }
            protected set { this._ideal_range_min = value; }
        }
        public               float        ideal_range_max {
            get { return        _ideal_range_max;        }
            protected set { this._ideal_range_max = value; }
        }
        public               SkillFeatureType skill_feature_type {
            get { return        _skill_feature_type;        }
            protected set { this._skill_feature_type = value; }
        }

        // コンストラクタの定義
        public SkillChain()
        {
        }
        /// <summary>
        /// With isFile true, json names a file whose text is parsed instead.
        /// </summary>
        public SkillChain(string json, bool isFile = false) : this()
        {
            this.Parse(json, isFile);
        }
        public SkillChain(LitJson.JsonData json) : this()
        {
            this.Parse(json);
        }
        
        // メソッドの定義
        public void Parse(string json, bool isFile = false)
        {
            // ファイルだったら中身を読み込む
            if (isFile)
            {
                // The file's whole text replaces the path before it is handed to LitJson.
                StreamReader reader = new StreamReader(json);
                json = reader.ReadToEnd();
            }

            //JSON文字列をLitJson.JsonDataクラスのインスタンスに変換する
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(json);
            this.Parse(obj);
        }
        public void Parse(LitJson.JsonData json)
        {

            // Fields are set in this order. A key that is missing or holds another JSON type
            // throws, leaving the fields above it updated and the ones below it unchanged.
            this.id                   = (int           )json["id"];
            // JsonData converts explicitly to int but not to the enum, so each enum value is cast
            // through int. C# does not check that the number names a defined member, so an unknown
            // value such as 99 is stored as is.
            this.skill_kind_type      = (SkillKindType)(int           )json["skill_kind_type"];
            this.skill_derive_type    = (SkillDeriveType)(int           )json["skill_derive_type"];
            this.derive_skill_id      = (int           )json["derive_skill_id"];
            this.cost                 = (int           )json["cost"];
            this.move_correct_type    = (SkillMoveCorretType)(int           )json["move_correct_type"];
            this.camera_correct_type  = (SkillCameraCorrectType)(int           )json["camera_correct_type"];
            // Float fields pass through a double and are then narrowed, so precision beyond what a
            // float holds is lost; for example, 0.1 becomes the float nearest 0.1.
            this.range                = (float         )JsonNumber.ToDouble(json["range"]);
            this.pray_duration        = (float         )JsonNumber.ToDouble(json["pray_duration"]);
            this.spown_duration       = (float         )JsonNumber.ToDouble(json["spown_duration"]);
            this.recoil_duration      = (float         )JsonNumber.ToDouble(json["recoil_duration"]);
            // reload_duration is the one double here, unlike the other durations.
            this.reload_duration      = (double        )JsonNumber.ToDouble(json["reload_duration"]);
            // Each array's length comes from the JSON array's Count, so an empty JSON array yields
            // a zero-length array rather than null. Every element needs the same int conversion as
            // a single value.
            LitJson.JsonData hit_groups       = json["hit_groups"];
            this.hit_groups           = new int[hit_groups.Count];
            for(int i = 0; i < hit_groups.Count; i++)
            {
                this.hit_groups[i] = (int           )hit_groups[i];
            }
            LitJson.JsonData skill_motions    = json["skill_motions"];
            this.skill_motions        = new int[skill_motions.Count];
            for(int i = 0; i < skill_motions.Count; i++)
            {
                this.skill_motions[i] = (int           )skill_motions[i];
            }
            // The two flags need JSON true or false; a number such as 0 or 1 does not convert to
            // bool.
            this.is_ignore_collision  = (bool          )json["is_ignore_collision"];
            this.is_fall_wait         = (bool          )json["is_fall_wait"];
            this.script               = (string        )json["script"];
            this.ideal_range_min      = (float         )JsonNumber.ToDouble(json["ideal_range_min"]);
            this.ideal_range_max      = (float         )JsonNumber.ToDouble(json["ideal_range_max"]);
            this.skill_feature_type   = (SkillFeatureType)(int           )json["skill_feature_type"];

        }
	}
}

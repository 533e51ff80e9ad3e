/*
 * Holds one level row of a magic card: reload duration, available count, level number, exp and
 * gold costs, player exp and two script strings, keyed by id. It is filled the same way as the
 * other data classes. The string Parse optionally reads a file, builds a LitJson tree and hands it
 * to the JsonData Parse, which copies every key into the matching field. MagicCardLevelPack
 * creates these on demand from the raw JSON strings it stores, one object per entry.
 */
namespace Data
{
	using System.IO;

	[System.Serializable]
	public class MagicCardLevel
	{
        // Fieldの宣言
        [UnityEngine.SerializeField]
        int                               _id;
		[UnityEngine.SerializeField]
		float                             _reload_duration;
		[UnityEngine.SerializeField]
		int                               _available_num;
		[UnityEngine.SerializeField]
		int                               _level;
		[UnityEngine.SerializeField]
		int                               _NeedExp;
		[UnityEngine.SerializeField]
		int                               _NeedGold;
        [UnityEngine.SerializeField]
        int                               _PlayerExp;
        [UnityEngine.SerializeField]
        string                            _script;
        [UnityEngine.SerializeField]
        string                            _param_desc_script;

        // プロパティの定義
        
        public               int          id {
            get { return        _id;        }
            protected set { this._id = value; }
        }
        public               float        reload_duration {
            get { return        _reload_duration;        }
            protected set { this._reload_duration = value; }
        }
        public               int          available_num {
            get { return        _available_num;        }
            protected set { this._available_num = value; }
        }
        public               int          level {
            get { return        _level;        }
            protected set { this._level = value; }
        }
        public               int          NeedExp {
            get { return        _NeedExp;        }
            protected set { this._NeedExp = value; }
        }
        public               int          NeedGold {
            get { return        _NeedGold;        }
            protected set { this._NeedGold = value; }
        }
        public               int          PlayerExp {
            get { return        _PlayerExp;        }
            protected set { this._PlayerExp = value; }
        }
        public               string       script {
            get { return        _script;        }
            protected set { this._script = value; }
        }
        public               string       param_desc_script {
            get { return        _param_desc_script;        }
            protected set { this._param_desc_script = value; }
        }

        // コンストラクタの定義
        public MagicCardLevel()
        {
        }
        /// <summary>
        /// MagicCardLevelPack calls this with isFile left false, passing one stored JSON string per
        /// level.
        /// </summary>
        public MagicCardLevel(string json, bool isFile = false) : this()
        {
            this.Parse(json, isFile);
        }
        public MagicCardLevel(LitJson.JsonData json) : this()
        {
            this.Parse(json);
        }
        
		// メソッドの定義
        public void Parse(string json, bool isFile = false)
        {
            // ファイルだったら中身を読み込む
            if (isFile)
            {
                // isFile switches json from text to a path, and the file's full contents replace
                // it before parsing.
                StreamReader reader = new StreamReader(json);
                json = reader.ReadToEnd();
            }

            //JSON文字列をLitJson.JsonDataクラスのインスタンスに変換する
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(json);
            this.Parse(obj);
        }
        public void Parse(LitJson.JsonData json)
        {

            // Casts throw when a key holds another JSON type. Because the fields are set one by
            // one, an exception midway leaves this object partly updated.
            this.id                   = (int           )json["id"];
            // The value may be a whole or a fractional JSON number; a missing key throws.
            this.reload_duration      = (float         )JsonNumber.ToDouble(json["reload_duration"]);
            // Unlike reload_duration, the remaining numbers go through a direct LitJson int cast.
            // A fractional value such as 2.5 in the JSON is therefore not accepted for these keys.
            this.available_num        = (int           )json["available_num"];
            this.level                = (int           )json["level"];
            this.NeedExp              = (int           )json["NeedExp"];
            this.NeedGold             = (int           )json["NeedGold"];
            this.PlayerExp            = (int           )json["PlayerExp"];
            this.script               = (string        )json["script"];
            this.param_desc_script    = (string        )json["param_desc_script"];

        }
    }
}

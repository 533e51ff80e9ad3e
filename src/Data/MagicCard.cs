/*
 * Holds one magic card's master record: id, name, detail, rarity, sell price, two icon strings and
 * a script string. Each constructor that takes input hands it to Parse. The string overload
 * optionally reads a file, turns the text into a LitJson tree and passes it to the JsonData
 * overload, which copies each key into its field. The fields are serialized by Unity, and the
 * property setters are protected, so code outside this class and its subclasses cannot assign
 * them.
 */
namespace Data
{
    using System.IO;

    /// <summary>
    /// The System.Serializable attribute and the SerializeField attributes on the private fields
    /// let Unity serialize these values even though the fields are not public.
    /// </summary>
    [System.Serializable]
    public class MagicCard
    {
        // Fieldの宣言
        [UnityEngine.SerializeField]
        int                               _id;
        [UnityEngine.SerializeField]
        string                            _name;
        [UnityEngine.SerializeField]
        string                            _detail;
        [UnityEngine.SerializeField]
        int                               _rare;
        [UnityEngine.SerializeField]
        int                               _sell_price;
        [UnityEngine.SerializeField]
        string                            _icon;
        [UnityEngine.SerializeField]
        string                            _card_icon;
        [UnityEngine.SerializeField]
        string                            _script;

        // プロパティの定義
        public               int          id {
            get { return        _id;        }
            protected set { this._id = value; }
        }
        public               string       name {
            get { return        _name;        }
            protected set { this._name = value; }
        }
        public               string       detail {
            get { return        _detail;        }
            protected set { this._detail = value; }
        }
        public               int          rare {
            get { return        _rare;        }
            protected set { this._rare = value; }
        }
        public               int          sell_price {
            get { return        _sell_price;        }
            protected set { this._sell_price = value; }
        }
        public               string       icon {
            get { return        _icon;        }
            protected set { this._icon = value; }
        }
        public               string       card_icon {
            get { return        _card_icon;        }
            protected set { this._card_icon = value; }
        }
        public               string       script {
            get { return        _script;        }
            protected set { this._script = value; }
        }
        
        // コンストラクタの定義
        public MagicCard()
        {
        }
        /// <summary>
        /// With isFile true, json is a file path rather than JSON text, and Parse reads the file
        /// first.
        /// </summary>
        public MagicCard(string json, bool isFile = false) : this()
        {
            this.Parse(json, isFile);
        }
        public MagicCard(LitJson.JsonData json) : this()
        {
            this.Parse(json);
        }
        
        // メソッドの定義
        public void Parse(string json, bool isFile = false)
        {
            // ファイルだったら中身を読み込む
            if (isFile)
            {
                // The whole file is read as text. A relative path resolves against the process's
                // current directory, and a missing file throws before any field changes.
                StreamReader reader = new StreamReader(json);
                json = reader.ReadToEnd();
            }

            //JSON文字列をLitJson.JsonDataクラスのインスタンスに変換する
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(json);
            this.Parse(obj);
        }
        public void Parse(LitJson.JsonData json)
        {

            // Fields are assigned in this order with explicit LitJson casts. A key that is missing
            // or holds another JSON type throws partway, leaving the fields above it already
            // overwritten and the ones below it with their previous values.
            this.id                   = (int           )json["id"];
            this.name                 = (string        )json["name"];
            this.detail               = (string        )json["detail"];
            this.rare                 = (int           )json["rare"];
            this.sell_price           = (int           )json["sell_price"];
            this.icon                 = (string        )json["icon"];
            this.card_icon            = (string        )json["card_icon"];
            this.script               = (string        )json["script"];

        }
    }
}

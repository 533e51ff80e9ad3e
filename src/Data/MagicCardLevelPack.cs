/*
 * Stores every magic card level as a key and a raw JSON string, and turns the strings for a given
 * id into MagicCardLevel objects only when they are asked for. Parse fills packValue from a JSON
 * array of objects with Key and Value. Finds moves all entries for an id from packValue into
 * packMemberNameCache, building each object once, and Find picks the entry with a given level out
 * of that result.
 */
namespace Data
{
	using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.IO;

	[System.Serializable]
	public class MagicCardLevelPack
	{
		// Fieldの宣言
		[UnityEngine.SerializeField]
		KeyValuePair<int, string>[]                                          _packValue;
		/// <summary>
		/// Holds the parsed levels. Several entries can share one key, one per level, and they keep
		/// the order they had in packValue.
		/// </summary>
		[UnityEngine.SerializeField]
		List<KeyValuePair<int, MagicCardLevel                           >>   _packMemberNameCache;

		// プロパティの定義
		public               KeyValuePair<int, string>[]                     packValue {
			get { return        _packValue;        }
			protected set { this._packValue = value; }
		}

		public               List<KeyValuePair<int, MagicCardLevel>>         packMemberNameCache {
			get { return        _packMemberNameCache;        }
			protected set { this._packMemberNameCache = value; }
		}

		// コンストラクタの定義
		public MagicCardLevelPack()
		{
			this.packMemberNameCache = new List<KeyValuePair<int, MagicCardLevel>>();
		}
		public MagicCardLevelPack(string json, bool isFile = false) : this()
		{
			this.Parse(json, isFile);
		}
		public MagicCardLevelPack(LitJson.JsonData json) : this()
		{
			this.Parse(json);
		}

		// メソッドの定義
        public void Parse(string json, bool isFile = false)
        {
            // ファイルだったら中身を読み込む
            if (isFile)
            {
                StreamReader reader = new StreamReader(json);
                json = reader.ReadToEnd();
            }

            //JSON文字列をLitJson.JsonDataクラスのインスタンスに変換する
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(json);
            this.Parse(obj);
        }
        public void Parse(LitJson.JsonData json)
        {

            // The array is sized from the JSON array length, and each element must carry an int
            // Key and a string Value; the Value text is kept unparsed. Parse does not clear
            // packMemberNameCache, so ids already cached keep answering from it.
            this.packValue                  = new KeyValuePair<int, string>[json.Count];
            for(int i = 0; i < json.Count; i++)
            {
                LitJson.JsonData item = json[i];

                int     key     = (int   )item["Key"  ];
                string  value   = (string)item["Value"];
                this.packValue[i] = new KeyValuePair<int, string>(key, value);
            }

        }

        // IDに紐づく全レベルを返す
        public MagicCardLevel[] Finds(int key)
        {
            // Example: with packValue [(10,a),(10,b),(11,c)], the first Finds(10) builds two
            // levels, caches both and leaves [(11,c)]. A second call returns the same two objects
            // from the cache. An id with no entries returns an empty array and is scanned again on
            // every call.
            var cached = packMemberNameCache.FindAll(entry => entry.Key == key);
            if (cached.Count > 0) return cached.ConvertAll(entry => entry.Value).ToArray();

            List<MagicCardLevel> hits = new List<MagicCardLevel>();
            foreach (var pair in packValue)
            {
                if (pair.Key == key)
                {
                    var level = new MagicCardLevel(pair.Value);
                    packMemberNameCache.Add(new KeyValuePair<int, MagicCardLevel>(key, level));
                    hits.Add(level);
                }
            }

            packValue = System.Array.FindAll(packValue, entry => entry.Key != key);

            return hits.ToArray();
        }

        // IDとレベルに一致するものを返す
        public virtual MagicCardLevel Find(int id, int level)
        {
            // Returns the first level whose level value matches, or null when the id has no
            // entries or none of them has that level.
            foreach (MagicCardLevel entry in this.Finds(id))
            {
                if (entry.level == level)
                {
                    return entry;
                }
            }

            return null;
        }
	}
}

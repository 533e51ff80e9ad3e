/*
 * Stores every magic card as a key and a raw JSON string, and builds MagicCard objects only when
 * an id is looked up. Parse fills packValue from a JSON array of objects with Key and Value. Find
 * first checks packMemberNameCache and otherwise parses the first matching string and caches the
 * result. allMagicCardIds gathers keys from both collections.
 */
namespace Data
{
	using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.IO;

	[System.Serializable]
	public class MagicCardPack
	{
		// Fieldの宣言
		[UnityEngine.SerializeField]
		KeyValuePair<int, string>[]                                   _packValue;
		[UnityEngine.SerializeField]
		List<KeyValuePair<int, MagicCard                         >>   _packMemberNameCache;

		// プロパティの定義
		public               KeyValuePair<int, string>[]              packValue {
			get { return        _packValue;        }
			protected set { this._packValue = value; }
		}

		public               List<KeyValuePair<int, MagicCard>>       packMemberNameCache {
			get { return        _packMemberNameCache;        }
			protected set { this._packMemberNameCache = value; }
		}

		// コンストラクタの定義
		public MagicCardPack()
		{
			this.packMemberNameCache = new List<KeyValuePair<int, MagicCard>>();
		}
		public MagicCardPack(string json, bool isFile = false) : this()
		{
			this.Parse(json, isFile);
		}
		public MagicCardPack(LitJson.JsonData json) : this()
		{
			this.Parse(json);
		}

        // cachingしてない配列関数
        public MagicCard Find(int key)
		{
            // A miss yields a default pair whose Value is null, which is how a cached card is told
            // apart from no entry. A cached entry is never null, since it comes from a
            // constructor.
            var result = packMemberNameCache.Find(item => item.Key == key);
            if (result.Value != null)
            {
                return result.Value;    // 見つかったら返す
            }

            for (int i = 0; i < packValue.Length; i++)
			{
				// Only the first entry with the key is parsed. It stays in packValue after being
				// cached, and later calls return it from the cache.
				if (packValue[i].Key == key)
				{
					var query = new MagicCard(packValue[i].Value);
					packMemberNameCache.Add(new KeyValuePair<int, MagicCard>(key, query));

					return query;
				}
			}

            packValue = System.Array.FindAll(packValue, item => item.Key != key);

            return null;
		}

        // 全MagicCardId取得用
        public int[] allMagicCardIds
        {
            get
            {
                // Keys from the cache come first, followed by every key still held in packValue,
                // in array order.
                var packList = packMemberNameCache.ConvertAll(item => item.Key);
                int[] keyArray = System.Array.ConvertAll(packValue, item => item.Key);
                packList.AddRange(keyArray);
                return packList.ToArray();
            }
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

            // Each array element must hold an int Key and a string Value; the Value text is kept
            // as is until Find parses it.
            this.packValue                  = new KeyValuePair<int, string>[json.Count];
            for(int i = 0; i < json.Count; i++)
            {
                LitJson.JsonData item = json[i];

                int     key     = (int   )item["Key"  ];
                string  value   = (string)item["Value"];
                this.packValue[i] = new KeyValuePair<int, string>(key, value);
            }

        }
	}
}

/*
 * Stores every skill level as a key and a raw JSON string, and builds Skill objects only when an
 * id is looked up. Parse fills packValue from a JSON array of objects with Key and Value. Finds
 * moves all entries for an id into packMemberNameCache, and Find and GetMaxLevel both answer from
 * Finds.
 */
namespace Data
{
	using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.IO;

	[System.Serializable]
	public class SkillPack
	{
		// Fieldの宣言
		[UnityEngine.SerializeField]
		KeyValuePair<int, string>[]                                   _packValue;
		[UnityEngine.SerializeField]
		List<KeyValuePair<int, Skill                             >>   _packMemberNameCache;

		// プロパティの定義
		public               KeyValuePair<int, string>[]              packValue {
			get { return        _packValue;        }
			protected set { this._packValue = value; }
		}

		public               List<KeyValuePair<int, Skill>>           packMemberNameCache {
			get { return        _packMemberNameCache;        }
			protected set { this._packMemberNameCache = value; }
		}

		// コンストラクタの定義
		public SkillPack()
		{
			this.packMemberNameCache = new List<KeyValuePair<int, Skill>>();
		}
		public SkillPack(string json, bool isFile = false) : this()
		{
			this.Parse(json, isFile);
		}
		public SkillPack(LitJson.JsonData json) : this()
		{
			this.Parse(json);
		}

		// 取り出して、それ以外の物は削除する
        public virtual Skill Find(int id, int level)
        {
    		// Returns the first Skill for the id whose level matches, or null. On a first lookup,
    		// every entry for the id is parsed and cached on the way even though only one is
    		// returned.
    		foreach (Skill item in this.Finds(id))
    		{
    			if (item.level == level)
    			{
    				return item;
    			}
    		}

    		return null;
        }

        // IDに紐ずく最大レベルを返す
        public virtual int GetMaxLevel(int id)
        {
            // The result is the count of entries for the id, not the highest level value among
            // them: three stored entries give 3, and an unknown id gives 0.
            Skill[] skills = this.Finds(id);
            return skills.Length;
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

            // Each element needs an int Key and a string Value. The cache is left as it is, so ids
            // already fetched keep their earlier Skill objects.
            this.packValue                  = new KeyValuePair<int, string>[json.Count];
            for(int i = 0; i < json.Count; i++)
            {
                LitJson.JsonData item = json[i];

                int     key     = (int   )item["Key"  ];
                string  value   = (string)item["Value"];
                this.packValue[i] = new KeyValuePair<int, string>(key, value);
            }

        }
        public Skill[] Finds(int key)
        {
            var result = packMemberNameCache.FindAll(item => item.Key == key);
            if (result.Count > 0) return result.ConvertAll(item => item.Value).ToArray();

			List<Skill> queryHit = new List<Skill>();
			for (int i = 0; i < packValue.Length; i++)
			{
				if (packValue[i].Key == key)
				{
					var query = new Skill(packValue[i].Value);
					packMemberNameCache.Add(new KeyValuePair<int, Skill>(key, query));
					queryHit.Add(query);
				}
			}

            // Removing the id's entries means each string is parsed only once; from then on, the
            // cache branch above answers. An id with no entries leaves packValue's contents as
            // they were and returns an empty array.
            packValue = System.Array.FindAll(packValue, item => item.Key != key);

            return queryHit.ToArray();
        }
	}
}

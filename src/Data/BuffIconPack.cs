/*
 * Holds the buff-icon table as int keys paired with unparsed row JSON, and turns a row into a
 * BuffIcon the first time Find reaches it. Parse fills packValue from a JSON array. Find reads
 * packMemberNameCache before scanning packValue and adds what it parses, so later calls for the
 * same key skip parsing. The enum overload of Find reuses the int path.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;
using System.Collections.Generic;

// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/buff_icon.csv'

namespace Data
{
    [Serializable]
    public class BuffIconPack
    {
        [SerializeField]
        private KeyValuePair<int, string>[] _packValue;
        public KeyValuePair<int, string>[] packValue
        {
            get
            {
                return this._packValue;
            }
            protected set
            {
                this._packValue = value;
            }
        }

        [SerializeField]
        private List<KeyValuePair<int, BuffIcon>> _packMemberNameCache;
        public List<KeyValuePair<int, BuffIcon>> packMemberNameCache
        {
            get
            {
                return this._packMemberNameCache;
            }
            protected set
            {
                this._packMemberNameCache = value;
            }
        }

        public BuffIconPack()
        {
            packMemberNameCache = new List<KeyValuePair<int, BuffIcon>>();
        }

        public BuffIconPack(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public BuffIconPack(JsonData json) : this()
        {
            Parse(json);
        }

        public void Parse(string json, bool isFile = false)
        {
            if (isFile)
            {
                StreamReader streamReader = new StreamReader(json);
                json = streamReader.ReadToEnd();
            }

            JsonData jsonData = JsonMapper.ToObject(json);

            Parse(jsonData);
        }

        /// <summary>
        /// Element i of the JSON array becomes packValue[i]; "Key" must be an int and "Value" a
        /// string holding one row's JSON. The cache is not reset here.
        /// </summary>
        public void Parse(JsonData json)
        {
            this.packValue = new KeyValuePair<int, string>[json.Count];

            for (int i = 0; i < json.Count; i++)
            {
                JsonData item = json[i];

                int itemKey = (int)item["Key"];
                string itemValue = (string)item["Value"];

                this.packValue[i] = new KeyValuePair<int, string>(itemKey, itemValue);
            }
        }

        /// <summary>
        /// A default pair from List.Find has a null Value, which marks a cache miss. Parse must
        /// have run, so that packValue is not null. Returns null when no key matches.
        /// </summary>
        public BuffIcon Find(int key)
        {
            KeyValuePair<int, BuffIcon> findData = packMemberNameCache.Find((item) => item.Key == key);

            if (findData.Value != null)
            {
                return findData.Value;
            }

            foreach (KeyValuePair<int, string> item in packValue)
            {
                if (item.Key == key)
                {
                    BuffIcon paresedItem = new BuffIcon(item.Value);

                    packMemberNameCache.Add(new KeyValuePair<int, BuffIcon>(key, paresedItem));

                    return paresedItem;
                }
            }

            packValue = Array.FindAll(packValue, (item) =>
            {
                return item.Key != key;
            });

            return null;
        }

        /// <summary>
        /// Uses the enum's numeric value as the key, so a STATUS_TYPE member whose value is 2 finds
        /// the row keyed 2.
        /// </summary>
        public virtual BuffIcon Find(BuffDefine.STATUS_TYPE id)
        {
            return Find((int)id);
        }
    }
}

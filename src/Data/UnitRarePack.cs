using UnityEngine;
using LitJson;
using System.IO;
using System;
using System.Collections.Generic;

//ユニットのレアリティ

namespace Data
{
    /// <summary>
    /// Holds each unit rarity row as unparsed JSON text keyed by id, and builds UnitRare objects
    /// only on first lookup.
    /// </summary>
    [Serializable]
    public class UnitRarePack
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
        private List<KeyValuePair<int, UnitRare>> _packMemberNameCache;
        public List<KeyValuePair<int, UnitRare>> packMemberNameCache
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

        public UnitRarePack()
        {
            packMemberNameCache = new List<KeyValuePair<int, UnitRare>>();
        }

        public UnitRarePack(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public UnitRarePack(JsonData json) : this()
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
        /// Expects a JSON array of objects with "Key" and "Value". Each Value is a JSON string of
        /// one row. A second call replaces all rows but keeps the cache.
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
        /// Checks the cache first, because List.Find returns a default pair whose Value is null
        /// when nothing matches. On a hit in the raw rows it parses once and caches the result.
        /// With duplicate keys only the first row is used.
        /// </summary>
        public UnitRare Find(int key)
        {
            KeyValuePair<int, UnitRare> findData = packMemberNameCache.Find((item) => item.Key == key);

            if (findData.Value != null)
            {
                return findData.Value;
            }

            foreach (KeyValuePair<int, string> item in packValue)
            {
                if (item.Key == key)
                {
                    UnitRare paresedItem = new UnitRare(item.Value);

                    packMemberNameCache.Add(new KeyValuePair<int, UnitRare>(key, paresedItem));

                    return paresedItem;
                }
            }

            // Reached only on a miss; it rebuilds packValue without that key, so a missing key
            // costs a full array copy and still returns null.
            packValue = Array.FindAll(packValue, (item) =>
            {
                return item.Key != key;
            });

            return null;
        }
    }
}

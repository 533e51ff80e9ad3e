/*
 * Keeps the arena table as key and row-JSON pairs, and parses an Arena only on its first request.
 * Parse loads packValue from a JSON array. Find tries packMemberNameCache, falls back to a linear
 * scan of packValue, and caches what it parses. packValue is null until Parse runs, so a Find
 * before Parse throws on the scan once the cache misses.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;
using System.Collections.Generic;

//Arena.csv
// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/arena.csv'

namespace Data
{
    [Serializable]
    public class ArenaPack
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
        private List<KeyValuePair<int, Arena>> _packMemberNameCache;
        public List<KeyValuePair<int, Arena>> packMemberNameCache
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

        public ArenaPack()
        {
            packMemberNameCache = new List<KeyValuePair<int, Arena>>();
        }

        public ArenaPack(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public ArenaPack(JsonData json) : this()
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
        /// Each array element needs an int "Key" and a string "Value". The array length fixes
        /// packValue's size: for example, three elements give three pairs at indexes 0 to 2.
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
        /// Returns the cached Arena when the found pair's Value is non-null. Otherwise it parses
        /// the first packValue entry whose key matches, appends it to the cache and returns it, or
        /// returns null if no entry matches.
        /// </summary>
        public Arena Find(int key)
        {
            KeyValuePair<int, Arena> findData = packMemberNameCache.Find((item) => item.Key == key);

            if (findData.Value != null)
            {
                return findData.Value;
            }

            foreach (KeyValuePair<int, string> item in packValue)
            {
                if (item.Key == key)
                {
                    Arena paresedItem = new Arena(item.Value);

                    packMemberNameCache.Add(new KeyValuePair<int, Arena>(key, paresedItem));

                    return paresedItem;
                }
            }

            packValue = Array.FindAll(packValue, (item) =>
            {
                return item.Key != key;
            });

            return null;
        }
    }
}

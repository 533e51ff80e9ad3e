/*
 * Stores chat stamp rows as key and JSON-text pairs and parses each into a ChatStanp only when it
 * is first asked for. Parse builds packValue from a JSON array. Find consults packMemberNameCache
 * first; otherwise it scans packValue, parses the first matching text, caches it and returns it.
 * The cache is a list searched front to back, so lookups grow linearly with the number of keys
 * already found.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;
using System.Collections.Generic;

//chat_stanp.csv
// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/chat_stanp.csv'

namespace Data
{
    [Serializable]
    public class ChatStanpPack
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
        private List<KeyValuePair<int, ChatStanp>> _packMemberNameCache;
        public List<KeyValuePair<int, ChatStanp>> packMemberNameCache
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

        public ChatStanpPack()
        {
            packMemberNameCache = new List<KeyValuePair<int, ChatStanp>>();
        }

        public ChatStanpPack(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public ChatStanpPack(JsonData json) : this()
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
        /// Takes a JSON array of objects with an int "Key" and a string "Value", keeping their
        /// order. An element that lacks either key or has the wrong type throws mid-loop, and
        /// packValue is already replaced by the new, partly filled array.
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
        /// Example: packValue holds keys 1 and 2. Find(2) misses the cache, parses entry 2 and
        /// caches it, and a second Find(2) returns that object directly. Find(5) returns null.
        /// </summary>
        public ChatStanp Find(int key)
        {
            KeyValuePair<int, ChatStanp> findData = packMemberNameCache.Find((item) => item.Key == key);

            if (findData.Value != null)
            {
                return findData.Value;
            }

            foreach (KeyValuePair<int, string> item in packValue)
            {
                if (item.Key == key)
                {
                    ChatStanp paresedItem = new ChatStanp(item.Value);

                    packMemberNameCache.Add(new KeyValuePair<int, ChatStanp>(key, paresedItem));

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

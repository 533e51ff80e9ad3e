/*
 * Stores (int key, JSON text) pairs and turns them into CollisionGroup objects on demand; several
 * pairs may share one key. Parse fills the pair array from a JSON array of objects with Key and
 * Value fields. Finds answers from a cache of built groups when the key is already there.
 * Otherwise it parses every matching pair, caches the results and removes those pairs from the
 * array, so later calls for that key use the cache.
 */
namespace Data{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class CollisionGroupPack{
        [UnityEngine.SerializeField]
        private System.Collections.Generic.KeyValuePair<int, string>[] _packValue;
        
        [UnityEngine.SerializeField]
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, CollisionGroup>> _packMemberNameCache;

        /// <summary>
        /// Only the cache list is created here. packValue stays null until Parse runs, and Finds
        /// iterates it, so Parse must come first.
        /// </summary>
        public CollisionGroupPack(){
            this.packMemberNameCache = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, CollisionGroup>>();
        }

        public CollisionGroupPack(string json, bool isFile = false)
        : this()
        {
            this.Parse(json, isFile);
        }

        public CollisionGroupPack(LitJson.JsonData json)
        : this()
        {
            this.Parse(json);
        }
        
        public System.Collections.Generic.KeyValuePair<int, string>[] packValue{
            get{
                return this._packValue;
            }

            protected set
            {
                this._packValue = value;
            }
        }
        
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, CollisionGroup>> packMemberNameCache{
            get{
                return this._packMemberNameCache;
            }

            protected set
            {
                this._packMemberNameCache = value;
            }
        }

        public void Parse(string json, bool isFile = false){
            if(isFile){
                System.IO.StreamReader sr = new System.IO.StreamReader(json);
                json = sr.ReadToEnd();
            }
            
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
            this.Parse(data);
        }
        
        public void Parse(LitJson.JsonData json){
            // The array length equals the number of JSON elements. Each element must be an object
            // with an integer "Key" and a string "Value".
            this.packValue = new System.Collections.Generic.KeyValuePair<int, string>[json.Count];
            for(int i = 0; i < json.Count; i++){
                LitJson.JsonData member = json[i];
                int resourceKey = (int)member["Key"];
                string resourceValue = (string)member["Value"];
                this.packValue[i] = new System.Collections.Generic.KeyValuePair<int, string>(resourceKey, resourceValue);
            }
        }
        
        public CollisionGroup[] Finds(int key){
            // Takes every cached pair for the key, since one key can map to several groups. The
            // groups come back in the order they were cached.
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, Data.CollisionGroup>> cached = this.packMemberNameCache.FindAll(item => item.Key == key);
            if(cached.Count > 0){
                return cached.ConvertAll<Data.CollisionGroup>(item => item.Value).ToArray();
            }
            
            System.Collections.Generic.List<Data.CollisionGroup> result = new System.Collections.Generic.List<Data.CollisionGroup>();
            foreach(System.Collections.Generic.KeyValuePair<int, string> entry in this.packValue){
                if(entry.Key != key){
                    continue;
                }
                
                // The pair's value is JSON text, parsed through the CollisionGroup string
                // constructor with isFile left false.
                Data.CollisionGroup group = new Data.CollisionGroup(entry.Value);
                this.packMemberNameCache.Add(new System.Collections.Generic.KeyValuePair<int, Data.CollisionGroup>(key, group));
                result.Add(group);
            }
            // Drops the consumed pairs so they are not parsed or scanned again. Example: pairs
            // (1,a), (2,b), (1,c) and Finds(1) build two groups and leave only (2,b). A key with
            // no pairs returns an empty array and leaves the array unchanged.
            this.packValue = System.Array.FindAll(this.packValue, (item) => !(item.Key == key));
            
            return result.ToArray();
        }
    }
}

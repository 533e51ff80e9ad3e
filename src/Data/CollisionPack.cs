/*
 * Maps long keys to JSON text and builds Data.Collision objects from that text on first request.
 * Parse fills the pair array from a JSON array of objects with Key and Value fields. Find checks a
 * cache list first. Otherwise it constructs a collision from the first pair with the key, caches
 * it and returns it, or returns null when no pair matches. Unlike CollisionGroupPack, each lookup
 * yields a single object.
 */
namespace Data{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class CollisionPack{
        [UnityEngine.SerializeField]
        private System.Collections.Generic.KeyValuePair<long, string>[] _packValue;
        
        [UnityEngine.SerializeField]
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Data.Collision>> _packMemberNameCache;

        /// <summary>
        /// Only the cache is created. packValue stays null until Parse runs, and Find iterates it
        /// once the cache misses.
        /// </summary>
        public CollisionPack(){
            this.packMemberNameCache = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Data.Collision>>();
        }

        public CollisionPack(string json, bool isFile = false)
        : this()
        {
            this.Parse(json, isFile);
        }

        public CollisionPack(LitJson.JsonData json)
        : this()
        {
            this.Parse(json);
        }
        
        public System.Collections.Generic.KeyValuePair<long, string>[] packValue{
            get{
                return this._packValue;
            }

            protected set
            {
                this._packValue = value;
            }
        }
        
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Data.Collision>> packMemberNameCache{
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
            this.packValue = new System.Collections.Generic.KeyValuePair<long, string>[json.Count];
            for(int i = 0; i < json.Count; i++){
                LitJson.JsonData member = json[i];
                // Keys are read as long, the same type as the entries of
                // CollisionGroup.collisions.
                long resourceKey = (long)member["Key"];
                string resourceValue = (string)member["Value"];
                this.packValue[i] = new System.Collections.Generic.KeyValuePair<long, string>(resourceKey, resourceValue);
            }
        }
        
        public Data.Collision Find(long key){
            // List.Find returns a default pair when nothing matches, and its Value is null. The
            // null check therefore stands for "not cached".
            System.Collections.Generic.KeyValuePair<long, Data.Collision> cached = this.packMemberNameCache.Find(item => item.Key == key);
            if(cached.Value != null){
                return cached.Value;
            }
            
            // Only the first matching pair is used. The method returns inside the loop, so later
            // pairs with the same key are never read, and the array keeps all its entries.
            foreach(System.Collections.Generic.KeyValuePair<long, string> entry in this.packValue){
                if(entry.Key != key){
                    continue;
                }
                
                Data.Collision collision = new Data.Collision(entry.Value);
                this.packMemberNameCache.Add(new System.Collections.Generic.KeyValuePair<long, Data.Collision>(key, collision));
                return collision;
            }
            // Reached only when no pair has the key; the method then returns null.
            this.packValue = System.Array.FindAll(this.packValue, (item) => !(item.Key == key));
            
            return null;
        }
    }
}

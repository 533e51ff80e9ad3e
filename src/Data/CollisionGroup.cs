/*
 * Holds the settings of one collision group, read from a JSON object through LitJson. These cover
 * hit timing (start, count, interval), flags for hit stop, deletion on hit and forced landing, how
 * the spawn position and angle are derived, movement on hit, and an array of long collision keys.
 * Each constructor that takes JSON runs Parse, which overwrites every field from required keys;
 * the parameterless constructor keeps the field initialisers. Setters are protected, so after
 * construction values change only through Parse or a subclass. Two computed properties at the end
 * turn the raw spawn settings into a position vector and a rotation vector.
 */
namespace Data{
    using System;
    using UnityEngine;

    [System.Serializable]
    public class CollisionGroup{
        /// <summary>
        /// Group number read from the "id" key. CollisionGroupPack looks groups up by its own int
        /// key from each pair, not by this field, so the two are independent as far as this code
        /// goes.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _id;
        
        /// <summary>
        /// Initialised to true, so a group built without JSON has hit stop on. Parse always
        /// replaces it from "is_hit_stop".
        /// </summary>
        [UnityEngine.SerializeField]
        private bool _is_hit_stop = true;
        
        /// <summary>
        /// Also starts as true and is replaced by "hit_delete" whenever Parse runs. The other field
        /// initialisers below likewise matter only when no JSON is parsed.
        /// </summary>
        [UnityEngine.SerializeField]
        private bool _hit_delete = true;
        
        /// <summary>
        /// 接地拘束
        /// </summary>
        [UnityEngine.SerializeField]
        private bool _is_force_land = true;
        
        /// <summary>
        /// コリジョンヒット開始タイミング
        /// </summary>
        [UnityEngine.SerializeField]
        private float _hit_start;

        /// <summary>
        /// ヒット回数
        /// </summary>
        [UnityEngine.SerializeField]
        private int _hit_count = 1;
        
        /// <summary>
        /// コリジョンヒット間隔
        /// </summary>
        [UnityEngine.SerializeField]
        private float _hit_interval;

        /// <summary>
        /// 生み出し位置の元になる種別
        /// </summary>
        [UnityEngine.SerializeField]
        private Data.CollisionSpownOriginType _spown_origin_type;

        /// <summary>
        /// 生み出し位置の設定情報
        /// </summary>
        [UnityEngine.SerializeField]
        private Data.CollisionSpownSetType _spown_set_type;

        /// <summary>
        /// 生み出し位置の設定情報
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.Vector3 _spown_set_vector;

        /// <summary>
        /// 生み出し角度の元になる種別
        /// </summary>
        [UnityEngine.SerializeField]
        private Data.CollisionSpownDirectionType _spown_direction_type;
        
        /// <summary>
        /// 生み出し角度の設定情報
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.Vector2 _spown_direction_vector;

        /// <summary>
        /// コリジョンヒット時の移動種別
        /// </summary>
        [UnityEngine.SerializeField]
        private Data.CollisionMoveType _move_type;

        /// <summary>
        /// コリジョンヒット時の移動オプション
        /// </summary>
        [UnityEngine.SerializeField]
        private string _move_option;

        /// <summary>
        /// コリジョンヒット時の移動速度
        /// </summary>
        [UnityEngine.SerializeField]
        private float _move_speed;

        /// <summary>
        /// コリジョンデータ
        /// </summary>
        [UnityEngine.SerializeField]
        private long[] _collisions;

        /// <summary>
        /// Leaves every field at its initialiser or type default: arrays and the option string stay
        /// null, and vectors stay zero. Both JSON constructors chain here before parsing.
        /// </summary>
        public CollisionGroup(){
        }

        /// <summary>
        /// Forwards both arguments to Parse. With isFile false the string is JSON text; with isFile
        /// true it is a file path whose whole content is read first. CollisionGroupPack uses this
        /// overload with isFile false.
        /// </summary>
        public CollisionGroup(string json, bool isFile = false)
        : this()
        {
            this.Parse(json, isFile);
        }

        /// <summary>
        /// Accepts an already decoded LitJson tree, skipping the text decoding step.
        /// </summary>
        public CollisionGroup(LitJson.JsonData json)
        : this()
        {
            this.Parse(json);
        }
        
        /// <summary>
        /// グループID
        /// </summary>
        public int id{
            get{
                return this._id;
            }

            // Setters throughout the class are protected: outside code can only read, while Parse,
            // or a subclass, assigns.
            protected set
            {
                this._id = value;
            }
        }
        
        /// <summary>
        /// ヒットストップ有無
        /// </summary>
        public bool is_hit_stop{
            get{
                return this._is_hit_stop;
            }

            protected set
            {
                this._is_hit_stop = value;
            }
        }
        
        /// <summary>
        /// ヒット時の削除有無
        /// </summary>
        public bool hit_delete{
            get{
                return this._hit_delete;
            }

            protected set
            {
                this._hit_delete = value;
            }
        }
        
        /// <summary>
        /// 接地拘束
        /// </summary>
        public bool is_force_land{
            get{
                return this._is_force_land;
            }

            protected set
            {
                this._is_force_land = value;
            }
        }
        
        /// <summary>
        /// コリジョンヒット開始タイミング
        /// </summary>
        public float hit_start{
            get{
                return this._hit_start;
            }

            protected set
            {
                this._hit_start = value;
            }
        }
        
        /// <summary>
        /// ヒット回数
        /// </summary>
        public int hit_count{
            // Starts at 1 through the field initialiser and keeps that value only if Parse never
            // runs.
            get{
                return this._hit_count;
            }

            protected set
            {
                this._hit_count = value;
            }
        }
        
        /// <summary>
        /// コリジョンヒット間隔
        /// </summary>
        public float hit_interval{
            get{
                return this._hit_interval;
            }

            protected set
            {
                this._hit_interval = value;
            }
        }
        
        /// <summary>
        /// 生み出し位置の元になる種別
        /// </summary>
        public Data.CollisionSpownOriginType spown_origin_type{
            get{
                return this._spown_origin_type;
            }

            protected set
            {
                this._spown_origin_type = value;
            }
        }
        
        /// <summary>
        /// 生み出し位置の設定情報
        /// </summary>
        public Data.CollisionSpownSetType spown_set_type{
            get{
                return this._spown_set_type;
            }

            protected set
            {
                this._spown_set_type = value;
            }
        }
        
        /// <summary>
        /// 生み出し位置の設定情報
        /// </summary>
        public UnityEngine.Vector3 spown_set_vector{
            // What the three components mean depends on spown_set_type. optimize_spown_set_vector
            // gives the derived position instead of the raw numbers.
            get{
                return this._spown_set_vector;
            }

            protected set
            {
                this._spown_set_vector = value;
            }
        }
        
        /// <summary>
        /// 生み出し角度の元になる種別
        /// </summary>
        public Data.CollisionSpownDirectionType spown_direction_type{
            get{
                return this._spown_direction_type;
            }

            protected set
            {
                this._spown_direction_type = value;
            }
        }
        
        /// <summary>
        /// 生み出し角度の設定情報
        /// </summary>
        public UnityEngine.Vector2 spown_direction_vector{
            // Holds only x and y. optimize_spown_rotation copies them into a Vector3 with z left
            // at 0.
            get{
                return this._spown_direction_vector;
            }

            protected set
            {
                this._spown_direction_vector = value;
            }
        }
        
        /// <summary>
        /// コリジョンヒット時の移動種別
        /// </summary>
        public Data.CollisionMoveType move_type{
            get{
                return this._move_type;
            }

            protected set
            {
                this._move_type = value;
            }
        }
        
        /// <summary>
        /// コリジョンヒット時の移動オプション
        /// </summary>
        public string move_option{
            get{
                return this._move_option;
            }

            protected set
            {
                this._move_option = value;
            }
        }
        
        /// <summary>
        /// コリジョンヒット時の移動速度
        /// </summary>
        public float move_speed{
            get{
                return this._move_speed;
            }

            protected set
            {
                this._move_speed = value;
            }
        }
        
        /// <summary>
        /// コリジョンデータ
        /// </summary>
        public long[] collisions{
            // Returns the stored array itself rather than a copy, so a caller writing into it
            // changes this group's data.
            get{
                return this._collisions;
            }

            protected set
            {
                this._collisions = value;
            }
        }

        /// <summary>
        /// When isFile is true, the whole file is read through a StreamReader and replaces json.
        /// The text is then decoded by JsonMapper.ToObject, and the resulting tree goes to the
        /// JsonData overload.
        /// </summary>
        public void Parse(string json, bool isFile = false){
            if(isFile){
                System.IO.StreamReader sr = new System.IO.StreamReader(json);
                json = sr.ReadToEnd();
            }
            
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
            this.Parse(data);
        }
        
        /// <summary>
        /// Assigns each property from a key of the same name, in the order written. No key has a
        /// fallback value. If a read throws part way, the fields already assigned keep their new
        /// values and the later ones keep their old values.
        /// </summary>
        public void Parse(LitJson.JsonData json){
            this.id = (int)json["id"];
            this.is_hit_stop = (bool)json["is_hit_stop"];
            this.hit_delete = (bool)json["hit_delete"];
            this.is_force_land = (bool)json["is_force_land"];
            this.hit_start = (float)JsonNumber.ToDouble(json["hit_start"]);
            this.hit_count = (int)json["hit_count"];
            this.hit_interval = (float)JsonNumber.ToDouble(json["hit_interval"]);
            // The stored int is cast to the enum with no range check. An int that matches no named
            // member still becomes a value of the enum type.
            this.spown_origin_type = (Data.CollisionSpownOriginType)(int)json["spown_origin_type"];
            // Any value other than Position or DistanceVector makes optimize_spown_set_vector fall
            // through its switch and return Vector3.zero.
            this.spown_set_type = (Data.CollisionSpownSetType)(int)json["spown_set_type"];
            
            {
                // The vector is built in a local and assigned once. The property returns a struct
                // copy, so setting .x on this.spown_set_vector directly would not compile.
                UnityEngine.Vector3 spownSetVector = new UnityEngine.Vector3();
                // Expects a nested object with numeric x, y and z keys.
                LitJson.JsonData spown_set_vector_json = json["spown_set_vector"];
                spownSetVector.x = (float)JsonNumber.ToDouble(spown_set_vector_json["x"]);
                spownSetVector.y = (float)JsonNumber.ToDouble(spown_set_vector_json["y"]);
                spownSetVector.z = (float)JsonNumber.ToDouble(spown_set_vector_json["z"]);
                this.spown_set_vector = spownSetVector;
            }
            
            // Only AssignDirection makes optimize_spown_rotation use spown_direction_vector. Every
            // other value yields a zero rotation.
            this.spown_direction_type = (Data.CollisionSpownDirectionType)(int)json["spown_direction_type"];
            
            {
                UnityEngine.Vector2 spownDirectionVector = new UnityEngine.Vector2();
                // The nested object needs only x and y; no z is read for the direction.
                LitJson.JsonData spown_direction_vector_json = json["spown_direction_vector"];
                spownDirectionVector.x = (float)JsonNumber.ToDouble(spown_direction_vector_json["x"]);
                spownDirectionVector.y = (float)JsonNumber.ToDouble(spown_direction_vector_json["y"]);
                this.spown_direction_vector = spownDirectionVector;
            }
            
            this.move_type = (Data.CollisionMoveType)(int)json["move_type"];
            // Kept as raw text; nothing in this class interprets it.
            this.move_option = (string)json["move_option"];
            this.move_speed = (float)JsonNumber.ToDouble(json["move_speed"]);
            
            {
                // A fresh array is sized to the JSON array's Count, so an empty JSON array gives a
                // zero-length array rather than null. Parsing again replaces the array instead of
                // reusing it.
                LitJson.JsonData collisions_json = json["collisions"];
                this.collisions = new long[collisions_json.Count];
                for(int i = 0; i < collisions_json.Count; i++){
                    // Each element is converted to long on its own.
                    this.collisions[i] = (long)collisions_json[i];
                }
            }
        }
        
        /// <summary>
        /// Derives a position vector from spown_set_vector according to spown_set_type. Nothing is
        /// cached, so each read recomputes the value.
        /// </summary>
        public UnityEngine.Vector3 optimize_spown_set_vector{
            get{
                UnityEngine.Vector3 result = UnityEngine.Vector3.zero;
                switch (this.spown_set_type){
                    // Position uses the stored vector unchanged.
                    case Data.CollisionSpownSetType.Position:
                    {
                        result = this.spown_set_vector;
                        break;
                    }
                    // DistanceVector reads the stored vector as spherical coordinates. The angles
                    // are in radians, because Mathf.Cos and Mathf.Sin take radians.
                    case Data.CollisionSpownSetType.DistanceVector:
                    {
                        // Component order is x for elevation above the horizontal plane, y for
                        // azimuth around the vertical axis, and z for distance.
                        float elevation = this.spown_set_vector.x;
                        float azimuth = this.spown_set_vector.y;
                        float distance = this.spown_set_vector.z;
                        // Example: elevation 0, azimuth 0, distance 2 gives (2, 0, 0). Elevation 0
                        // with azimuth π/2 gives about (0, 0, 2). Elevation π/2 gives about (0, 2,
                        // 0), because the cosine of the elevation scales the horizontal part to
                        // zero.
                        result = new UnityEngine.Vector3((distance * UnityEngine.Mathf.Cos(azimuth) * UnityEngine.Mathf.Cos(elevation)), (distance * UnityEngine.Mathf.Sin(elevation)), (distance * UnityEngine.Mathf.Sin(azimuth) * UnityEngine.Mathf.Cos(elevation)));
                        break;
                    }
                }
                // Any set type that matches neither case returns Vector3.zero.
                return result;
            }
        }
        
        /// <summary>
        /// Starts from Vector3.zero, so z is always 0. x and y come from spown_direction_vector
        /// only when spown_direction_type is AssignDirection.
        /// </summary>
        public UnityEngine.Vector3 optimize_spown_rotation{
            get{
                UnityEngine.Vector3 rotation = UnityEngine.Vector3.zero;
                
                if(this.spown_direction_type == Data.CollisionSpownDirectionType.AssignDirection){
                    rotation.x = this.spown_direction_vector.x;
                    rotation.y = this.spown_direction_vector.y;
                }
                
                return rotation;
            }
        }
    }
}

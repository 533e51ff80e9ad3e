using UnityEngine;
using LitJson;
using System.IO;
using System;

//ユニットのレベル毎の能力値

namespace Data
{
    /// <summary>
    /// The status of one unit at one level. UnitLevelPack keys the rows by UnitMasterId, one row
    /// per level.
    /// </summary>
    [Serializable]
    public class UnitLevel
    {
        /// <summary>
        /// The private fields carry SerializeField so that Unity serializes them, while the
        /// protected setters keep the values read-only outside Parse and subclasses.
        /// </summary>
        [SerializeField]
        private int _UnitMasterId;
        public int UnitMasterId
        {
            get
            {
                return _UnitMasterId;
            }
            protected set
            {
                this._UnitMasterId = value;
            }
        }

        [SerializeField]
        private int _level;
        public int level
        {
            get
            {
                return _level;
            }
            protected set
            {
                this._level = value;
            }
        }

        [SerializeField]
        private int _NeedExp;
        public int NeedExp
        {
            get
            {
                return _NeedExp;
            }
            protected set
            {
                this._NeedExp = value;
            }
        }

        [SerializeField]
        private int _NeedGold;
        public int NeedGold
        {
            get
            {
                return _NeedGold;
            }
            protected set
            {
                this._NeedGold = value;
            }
        }

        [SerializeField]
        private int _MaxHp;
        public int MaxHp
        {
            get
            {
                return _MaxHp;
            }
            protected set
            {
                this._MaxHp = value;
            }
        }

        [SerializeField]
        private int _MaxSp;
        public int MaxSp
        {
            get
            {
                return _MaxSp;
            }
            protected set
            {
                this._MaxSp = value;
            }
        }

        [SerializeField]
        private int _PhysicsMinAttack;
        public int PhysicsMinAttack
        {
            get
            {
                return _PhysicsMinAttack;
            }
            protected set
            {
                this._PhysicsMinAttack = value;
            }
        }

        [SerializeField]
        private int _PhysicsMaxAttack;
        public int PhysicsMaxAttack
        {
            get
            {
                return _PhysicsMaxAttack;
            }
            protected set
            {
                this._PhysicsMaxAttack = value;
            }
        }

        [SerializeField]
        private int _MagicMinAttack;
        public int MagicMinAttack
        {
            get
            {
                return _MagicMinAttack;
            }
            protected set
            {
                this._MagicMinAttack = value;
            }
        }

        [SerializeField]
        private int _MagicMaxAttack;
        public int MagicMaxAttack
        {
            get
            {
                return _MagicMaxAttack;
            }
            protected set
            {
                this._MagicMaxAttack = value;
            }
        }

        [SerializeField]
        private int _PhysicsDef;
        public int PhysicsDef
        {
            get
            {
                return _PhysicsDef;
            }
            protected set
            {
                this._PhysicsDef = value;
            }
        }

        [SerializeField]
        private int _MagicDef;
        public int MagicDef
        {
            get
            {
                return _MagicDef;
            }
            protected set
            {
                this._MagicDef = value;
            }
        }

        [SerializeField]
        private int _Critical;
        public int Critical
        {
            get
            {
                return _Critical;
            }
            protected set
            {
                this._Critical = value;
            }
        }

        [SerializeField]
        private float _MoveSpeed;
        public float MoveSpeed
        {
            get
            {
                return _MoveSpeed;
            }
            protected set
            {
                this._MoveSpeed = value;
            }
        }

        /// <summary>
        /// All stats stay 0 until Parse runs.
        /// </summary>
        public UnitLevel()
        {
        }

        /// <summary>
        /// Parsing happens inside the constructor, so malformed or incomplete JSON throws here and
        /// no object is made.
        /// </summary>
        public UnitLevel(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        /// <summary>
        /// Use this overload when the row is already parsed JSON, so the text is not parsed again.
        /// </summary>
        public UnitLevel(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// With isFile true, json is treated as a file path and its whole text is parsed instead.
        /// The reader is not disposed here.
        /// </summary>
        public void Parse(string json, bool isFile = false)
        {
            if (isFile)
            {
                StreamReader streamReader = new StreamReader(json);
                json = streamReader.ReadToEnd();
            }

            // Malformed JSON text throws in LitJson before any field is set.
            JsonData jsonData = JsonMapper.ToObject(json);

            Parse(jsonData);
        }

        /// <summary>
        /// Each key must be present and of the cast type, or the cast fails and the object is left
        /// partly filled. MoveSpeed may be a whole or a fractional number.
        /// </summary>
        public void Parse(JsonData json)
        {
            // The fields are set in this order, so a failing key leaves every earlier stat filled
            // and every later one at 0. A row can then carry its UnitMasterId and level with
            // missing stats.
            UnitMasterId = (int)json["UnitMasterId"];
            level = (int)json["level"];
            NeedExp = (int)json["NeedExp"];
            NeedGold = (int)json["NeedGold"];
            MaxHp = (int)json["MaxHp"];
            MaxSp = (int)json["MaxSp"];
            // The minimum and maximum attacks are read as separate keys. Nothing here checks that
            // the minimum is not above the maximum.
            PhysicsMinAttack = (int)json["PhysicsMinAttack"];
            PhysicsMaxAttack = (int)json["PhysicsMaxAttack"];
            MagicMinAttack = (int)json["MagicMinAttack"];
            MagicMaxAttack = (int)json["MagicMaxAttack"];
            PhysicsDef = (int)json["PhysicsDef"];
            MagicDef = (int)json["MagicDef"];
            Critical = (int)json["Critical"];
            // The value is read as a double and narrowed to float, so a value like 0.1 is stored
            // as the nearest float.
            MoveSpeed = (float)JsonNumber.ToDouble(json["MoveSpeed"]);
        }
    }
}

using UnityEngine;
using LitJson;
using System.IO;
using System;

//ユニット

namespace Data
{
    /// <summary>
    /// One row of the unit table, keyed by id in UnitPack; its fields are filled only from JSON
    /// through Parse.
    /// </summary>
    [Serializable]
    public class Unit
    {
        /// <summary>
        /// The private fields carry SerializeField so that Unity serializes them, while the
        /// protected setters keep the values read-only outside Parse and subclasses.
        /// </summary>
        [SerializeField]
        private int _id;
        public int id
        {
            get
            {
                return _id;
            }
            protected set
            {
                this._id = value;
            }
        }

        [SerializeField]
        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            protected set
            {
                this._name = value;
            }
        }

        [SerializeField]
        private string _nickname;
        public string nickname
        {
            get
            {
                return _nickname;
            }
            protected set
            {
                this._nickname = value;
            }
        }

        [SerializeField]
        private int _rare;
        public int rare
        {
            get
            {
                return _rare;
            }
            protected set
            {
                this._rare = value;
            }
        }

        [SerializeField]
        private int _ability_type;
        public int ability_type
        {
            get
            {
                return _ability_type;
            }
            protected set
            {
                this._ability_type = value;
            }
        }

        [SerializeField]
        private string _icon;
        public string icon
        {
            get
            {
                return _icon;
            }
            protected set
            {
                this._icon = value;
            }
        }

        [SerializeField]
        private string _image;
        public string image
        {
            get
            {
                return _image;
            }
            protected set
            {
                this._image = value;
            }
        }

        [SerializeField]
        private string _detail_image;
        public string detail_image
        {
            get
            {
                return _detail_image;
            }
            protected set
            {
                this._detail_image = value;
            }
        }

        [SerializeField]
        private string _model_path;
        public string model_path
        {
            get
            {
                return _model_path;
            }
            protected set
            {
                this._model_path = value;
            }
        }

        [SerializeField]
        private int _sell_price;
        public int sell_price
        {
            get
            {
                return _sell_price;
            }
            protected set
            {
                this._sell_price = value;
            }
        }

        [SerializeField]
        private string _description;
        public string description
        {
            get
            {
                return _description;
            }
            protected set
            {
                this._description = value;
            }
        }

        [SerializeField]
        private int[] _active_skills;
        public int[] active_skills
        {
            get
            {
                return _active_skills;
            }
            protected set
            {
                this._active_skills = value;
            }
        }

        [SerializeField]
        private int[] _passive_skills;
        public int[] passive_skills
        {
            get
            {
                return _passive_skills;
            }
            protected set
            {
                this._passive_skills = value;
            }
        }

        [SerializeField]
        private AIBaseType _ai_base_type;
        public AIBaseType ai_base_type
        {
            get
            {
                return _ai_base_type;
            }
            protected set
            {
                this._ai_base_type = value;
            }
        }

        [SerializeField]
        private float _ai_leave_distance;
        public float ai_leave_distance
        {
            get
            {
                return _ai_leave_distance;
            }
            protected set
            {
                this._ai_leave_distance = value;
            }
        }

        /// <summary>
        /// All fields keep their defaults (0, null, the first AIBaseType value) until Parse runs.
        /// </summary>
        public Unit()
        {
        }

        /// <summary>
        /// Parsing happens inside the constructor, so malformed or incomplete JSON throws here and
        /// no object is made.
        /// </summary>
        public Unit(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        /// <summary>
        /// Use this overload when the row is already parsed JSON, so the text is not parsed again.
        /// </summary>
        public Unit(JsonData json) : this()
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
        /// partly filled. active_skills and passive_skills are JSON arrays of skill ids;
        /// ai_leave_distance may be a whole or a fractional number.
        /// </summary>
        public void Parse(JsonData json)
        {
            // The fields are set in this order, so a failing key leaves every earlier field filled
            // and every later one at its default.
            id = (int)json["id"];
            name = (string)json["name"];
            nickname = (string)json["nickname"];
            rare = (int)json["rare"];
            ability_type = (int)json["ability_type"];
            icon = (string)json["icon"];
            image = (string)json["image"];
            detail_image = (string)json["detail_image"];
            model_path = (string)json["model_path"];
            sell_price = (int)json["sell_price"];
            description = (string)json["description"];
            JsonData active_skills_json = json["active_skills"];
            // The array is rebuilt from the JSON each time. An empty JSON array gives an empty int
            // array, not null.
            active_skills = new int[active_skills_json.Count];
            for (int i = 0; i < active_skills_json.Count; i++)
            {
                active_skills[i] = (int)active_skills_json[i];
            }
            JsonData passive_skills_json = json["passive_skills"];
            // Skill ids are copied one by one, so one id that is not a whole number fails the
            // whole parse after active_skills is set.
            passive_skills = new int[passive_skills_json.Count];
            for (int i = 0; i < passive_skills_json.Count; i++)
            {
                passive_skills[i] = (int)passive_skills_json[i];
            }
            // The number is cast to the enum without a range check, so a value that AIBaseType
            // does not define is kept as it is.
            ai_base_type = (AIBaseType)(int)json["ai_base_type"];
            // The value is read as a double and narrowed to float, so a value like 0.1 is stored
            // as the nearest float.
            ai_leave_distance = (float)JsonNumber.ToDouble(json["ai_leave_distance"]);
        }
    }
}

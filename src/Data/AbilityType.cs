/*
 * Holds one ability-type row, an integer id with a name and an icon string, read from a single
 * JSON object by Parse. The string and JsonData constructors run the empty one and then the
 * matching Parse overload. Setters are protected, so outside code only reads the values.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;

//能力値の識別子
// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/ability_type.csv'

namespace Data
{
    [Serializable]
    public class AbilityType
    {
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

        public AbilityType()
        {
        }

        public AbilityType(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public AbilityType(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// With isFile true, json is a file path, and the file's whole text replaces it before
        /// parsing; with false it must already be the text of one JSON object.
        /// </summary>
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
        /// Sets id, name and icon in that order; a missing key or a wrongly typed value throws and
        /// leaves any field set before it in place.
        /// </summary>
        public void Parse(JsonData json)
        {
            id = (int)json["id"];
            name = (string)json["name"];
            icon = (string)json["icon"];
        }
    }
}

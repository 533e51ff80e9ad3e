using UnityEngine;
using LitJson;
using System.IO;
using System;

//ユニットのレアリティ

namespace Data
{
    /// <summary>
    /// One row of the unit rarity table, keyed by the rarity that Unit.rare holds; name is a
    /// localisation key.
    /// </summary>
    [Serializable]
    public class UnitRare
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

        public UnitRare()
        {
        }

        public UnitRare(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public UnitRare(JsonData json) : this()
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

            JsonData jsonData = JsonMapper.ToObject(json);

            Parse(jsonData);
        }

        /// <summary>
        /// Each key must be present and of the cast type, or the cast fails and the object is left
        /// partly filled.
        /// </summary>
        public void Parse(JsonData json)
        {
            id = (int)json["id"];
            name = (string)json["name"];
        }
    }
}

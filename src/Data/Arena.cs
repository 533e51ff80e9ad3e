/*
 * Describes one arena row: the ints id and need_trophy plus five strings (name, short_name,
 * battle_bgm, map, background), read from one JSON object. The JsonData and string constructors
 * call the empty constructor and then Parse. The string Parse turns text or a file into JsonData
 * and hands it to the JsonData overload, which assigns the fields. Values can only be changed from
 * inside the class or a subclass.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;

//Arena.csv
// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/arena.csv'

namespace Data
{
    [Serializable]
    public class Arena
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
        private string _short_name;
        public string short_name
        {
            get
            {
                return _short_name;
            }
            protected set
            {
                this._short_name = value;
            }
        }

        [SerializeField]
        private string _battle_bgm;
        public string battle_bgm
        {
            get
            {
                return _battle_bgm;
            }
            protected set
            {
                this._battle_bgm = value;
            }
        }

        [SerializeField]
        private string _map;
        public string map
        {
            get
            {
                return _map;
            }
            protected set
            {
                this._map = value;
            }
        }

        [SerializeField]
        private string _background;
        public string background
        {
            get
            {
                return _background;
            }
            protected set
            {
                this._background = value;
            }
        }

        [SerializeField]
        private int _need_trophy;
        public int need_trophy
        {
            get
            {
                return _need_trophy;
            }
            protected set
            {
                this._need_trophy = value;
            }
        }

        public Arena()
        {
        }

        public Arena(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public Arena(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// isFile switches json from JSON text to a path; the file is read to its end and then
        /// parsed like text passed in directly.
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
        /// Reads the seven keys in declaration order. id and need_trophy are cast to int, so they
        /// must be JSON integers that fit in an int; a fractional value such as 1.5 throws. A
        /// failure on a later key leaves the earlier fields already overwritten.
        /// </summary>
        public void Parse(JsonData json)
        {
            id = (int)json["id"];
            name = (string)json["name"];
            short_name = (string)json["short_name"];
            battle_bgm = (string)json["battle_bgm"];
            map = (string)json["map"];
            background = (string)json["background"];
            need_trophy = (int)json["need_trophy"];
        }
    }
}

/*
 * Holds one buff-icon row, an int id with up_icon and down_icon strings, set from a JSON object
 * through Parse, which both non-empty constructors call.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;

// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/buff_icon.csv'

namespace Data
{
    [Serializable]
    public class BuffIcon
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
        private string _up_icon;
        public string up_icon
        {
            get
            {
                return _up_icon;
            }
            protected set
            {
                this._up_icon = value;
            }
        }

        [SerializeField]
        private string _down_icon;
        public string down_icon
        {
            get
            {
                return _down_icon;
            }
            protected set
            {
                this._down_icon = value;
            }
        }

        public BuffIcon()
        {
        }

        public BuffIcon(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public BuffIcon(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// A true isFile makes json a path to read in full; the text then goes through
        /// JsonMapper.ToObject and the JsonData overload.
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
        /// Needs id as a JSON integer and both icon keys as strings. Any missing or mistyped key
        /// throws partway, and the earlier assignments are kept.
        /// </summary>
        public void Parse(JsonData json)
        {
            id = (int)json["id"];
            up_icon = (string)json["up_icon"];
            down_icon = (string)json["down_icon"];
        }
    }
}

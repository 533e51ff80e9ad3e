/*
 * Holds one chat stamp row, an int id and the stanp_path string, read from a JSON object by Parse,
 * which the string and JsonData constructors call after the empty one.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;

//chat_stanp.csv
// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/chat_stanp.csv'

namespace Data
{
    [Serializable]
    public class ChatStanp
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
        private string _stanp_path;
        public string stanp_path
        {
            get
            {
                return _stanp_path;
            }
            protected set
            {
                this._stanp_path = value;
            }
        }

        public ChatStanp()
        {
        }

        public ChatStanp(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public ChatStanp(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// With isFile true, json names a file whose text is read and parsed; otherwise json is
        /// parsed directly.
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
        /// id must be a JSON integer and stanp_path a string; a missing or mistyped key throws, and
        /// if only stanp_path fails, id has already been stored.
        /// </summary>
        public void Parse(JsonData json)
        {
            id = (int)json["id"];
            stanp_path = (string)json["stanp_path"];
        }
    }
}

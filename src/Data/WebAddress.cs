using UnityEngine;
using LitJson;
using System.IO;
using System;

//言語ごとのWebアドレス

namespace Data
{
    /// <summary>
    /// A web address for one language, as listed in the environment file (web_server_map and the
    /// force-update store links): {"lang":..., "address":...}.
    /// </summary>
    [Serializable]
    public class WebAddress
    {
        [SerializeField]
        private string _lang;
        public string lang
        {
            get
            {
                return _lang;
            }
            protected set
            {
                this._lang = value;
            }
        }

        [SerializeField]
        private string _address;
        public string address
        {
            get
            {
                return _address;
            }
            protected set
            {
                this._address = value;
            }
        }

        public WebAddress()
        {
        }

        public WebAddress(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public WebAddress(JsonData json) : this()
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
            lang = (string)json["lang"];
            address = (string)json["address"];
        }
    }
}

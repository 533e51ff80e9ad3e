/*
 * Holds one row of three strings, lang, address and version, taken from a single JSON object. The
 * constructors forward to Parse, and the protected setters leave the values read-only outside the
 * class and its subclasses.
 */
using UnityEngine;
using LitJson;
using System.IO;

// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/agreement_address.csv'

namespace Data
{
    public class AgreementAddress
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

        [SerializeField]
        private string _version;
        public string version
        {
            get
            {
                return _version;
            }
            protected set
            {
                this._version = value;
            }
        }

        public AgreementAddress()
        {
        }

        public AgreementAddress(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public AgreementAddress(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// If isFile is true, the argument is read as a file path and its full contents become the
        /// JSON text; otherwise it is parsed as given.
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
        /// Every key must be present and hold a JSON string, or the cast throws after the earlier
        /// keys were already stored.
        /// </summary>
        public void Parse(JsonData json)
        {
            lang = (string)json["lang"];
            address = (string)json["address"];
            version = (string)json["version"];
        }
    }
}

/*
 * Reads an address string and an integer port from one JSON object, taking JSON text, a file path
 * when isFile is set, or JsonData directly.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace Data
{
	public class ServerAddress
	{
		[SerializeField]
		string					_address;

		[SerializeField]
		int					_port;

		public ServerAddress(){}
		public ServerAddress(string json,bool isFile = false):this()
		{
			Parse(json, isFile);
		}
		public ServerAddress(JsonData json):this()
		{
			Parse(json);
		}

		public string		address{
			get{ return _address; }
			protected set{ _address = value; }
		}

		public int		port{
			get{ return _port; }
			protected set{ _port = value; }
		}

		public void Parse(string json, bool isFile = false)
		{
			if (isFile){
				StreamReader	f = new StreamReader(json);
				json = f.ReadToEnd();
			}
			JsonData		jsonData = JsonMapper.ToObject(json);
			Parse(jsonData);
		}

		public void Parse(JsonData	json)
		{
			// Both keys must be present; port must be a JSON integer, so a quoted "8080" fails the
			// int cast.
			address = (string)json["address"];
			port = (int)json["port"];
		}
	}




}

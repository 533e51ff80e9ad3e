/*
 * Defines serializable records for accounts (id and token), game servers (name, address and port),
 * resource servers (name and address) and languages, plus a ScriptableObject asset that holds an
 * array of each. SceneDebug reads the two server arrays by index: it names table rows with
 * serverName and copies ipAddress and portNo into Environment.
 */
using UnityEngine;

namespace ZENVITEC.DebugScene
{
	[System.Serializable]
	public class GarnorexIdToken
	{
		public string garnorexId;
		public string garnorexToken;

		public GarnorexIdToken(string id, string token)
		{
			garnorexId = id;
			garnorexToken = token;
		}
	}

	[System.Serializable]
	public class GameServerAddress
	{
		public string serverName;
		public string ipAddress;
		public int portNo;

		public GameServerAddress(string name, string ip, int port)
		{
			serverName = name;
			ipAddress = ip;
			portNo = port;
		}
	}

	[System.Serializable]
	public class ResServerAddress
	{
		public string serverName;
		public string ipAddress;

		public ResServerAddress(string name, string ip)
		{
			serverName = name;
			ipAddress = ip;
		}
	}

	[System.Serializable]
	public class LanguageInfo
	{
		public string name;
		public SystemLanguage code;

		public LanguageInfo(string name, SystemLanguage code)
		{
			this.name = name;
			this.code = code;
		}
	}

	public class DebugSettingScriptableObject : ScriptableObject
	{
		public GarnorexIdToken[] accountList;
		public GameServerAddress[] gameServerAddressList;
		public ResServerAddress[] resServerAddressList;

		public LanguageInfo[] languageInfoList;
	}
}

using UnityEngine;
using MsgPack;
using Network;
using Lobby;
using ZENVITEC.UI;
using ZENVITEC.Utility;

namespace ZENVITEC.Context
{
	public class LobbyLowerMenuContext : LobbyContextAbstract
	{
		/// <summary>
		/// Empty body; visibility does not change.
		/// </summary>
		public static void SetLobbyLowerMenuVisible(bool visible)
		{
		}
	}
}

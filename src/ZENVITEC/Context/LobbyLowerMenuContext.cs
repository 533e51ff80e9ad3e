/*
 * Lobby lower-menu context that only inherits the shared manager accessors.
 */
using UnityEngine;
using Network;
using ZENVITEC.UI;

namespace ZENVITEC.Context
{
	public class LobbyLowerMenuContext : LobbyContextAbstract
	{
		public static void SetLobbyLowerMenuVisible(bool visible)
		{
		}
	}
}

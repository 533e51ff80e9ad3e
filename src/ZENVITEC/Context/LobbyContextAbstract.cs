/*
 * Gives every lobby context static shortcuts to the lobby scene manager singleton and its
 * connection, canvas and data managers, each looked up again on every access.
 */
using UnityEngine;
using Network;
using Solnemex;
using Solnemex.Extension;

namespace ZENVITEC.Context
{
    public abstract class LobbyContextAbstract : ContextAbstract
    {
        protected static LobbySceneManager lobbySceneManager => LobbySceneManager.instance;
        protected static ConnectionManager lobbyConnectionManager => lobbySceneManager.lobbyConnectionManager;
		protected static LobbyCanvasManager lobbyCanvasManager => lobbySceneManager.lobbyCanvasManager;
        protected static LobbyDataManager lobbyDataManager => lobbySceneManager.lobbyDataManager;
    }
}

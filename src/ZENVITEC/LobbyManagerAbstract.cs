/*
 * Base for lobby controllers, built with an owning MonoBehaviour; it reaches the scene manager
 * through its static instance and the canvas manager through that scene manager.
 */
using UnityEngine;

namespace ZENVITEC {
/// <summary>
/// ロビー制御抽象クラス
/// </summary>
public class LobbyManagerAbstract : AppManagerAbstract {
	public LobbyManagerAbstract( MonoBehaviour ownerBehaviour ) : base( ownerBehaviour ) {
	}

	/// <summary>
	/// ロビーシーン管理
	/// </summary>
	protected virtual LobbySceneManager lobbySceneManager {
		get { return LobbySceneManager.instance; }
	}

	/// <summary>
	/// ロビーキャンバス管理
	/// </summary>
	protected virtual LobbyCanvasManager lobbyCanvasMnager {
		get { return lobbySceneManager.lobbyCanvasManager; }
	}
}
}

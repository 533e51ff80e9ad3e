/*
 * Handles a lost connection in a fixed order. It waits for the error popup, fades out the music
 * and the screen, clears the popup and overlay canvases, exits the battle and lobby scenes, and
 * finally waits for a full lobby reload.
 */
using UnityEngine;

using System.Collections;

using Data;

namespace ZENVITEC.Context
{	
	/// <summary>通信エラー.</summary>
	public class ErrorContext : ContextAbstract
	{
		/// <summary>Losts the connection.</summary>
		/// <returns>The connection.</returns>
		public static Coroutine LostConnection()
		{
			return StartCoroutine( LostConnectionInternal() );
		}
		
		/// <summary>Losts the connection internal.</summary>
		/// <returns>The connection internal.</returns>
		private static IEnumerator LostConnectionInternal()
		{
			// Nothing is torn down until the popup coroutine finishes.
			yield return Popup.ErrorConnection();
			
			Sound.FadeOutBGM( 1.0f );
			
			// The screen is fully faded out before the canvases are cleared and the scenes are
			// exited.
			yield return systemManager.screenFade.FadeOut( false, Environment.Fade.DefaultFadeTime );
			
			Util.DestroyAllChildren( canvasManager.popupCanvas );
			Util.DestroyAllChildren( canvasManager.preOverlayCanvas );
			SceneBattle.ExitSceneExec();
			SceneLobby.ExitSceneExec();

			// Full初期化
			yield return SceneLobby.ChangeToLobbyFull();
		}
	}
}

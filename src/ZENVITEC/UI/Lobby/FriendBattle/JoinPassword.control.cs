/*
 * Drives the screen where a player types a password to join a friend-battle room. It shows the
 * room code from the stored room-info response, binds the room ID and password labels to localized
 * strings, sends the typed text to onApplyFriendBattleJoinPassword on enter, and forwards the
 * return button to onClickFriendBattleBackButton. Only landscapeUi receives these bindings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ZENVITEC.Context;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI.Lobby.FriendBattle
{
	/// <summary>
	/// JoinPasswordControl
	/// </summary>
	public class JoinPasswordControl : UIVariablePanel 
	{
		#region method

		private L10NString			  		roomIDLocalize;
		private L10NString			  		passwordlocalize;
		public virtual void Initialize ()
		{
			landscapeUi	= Solnemex.SolnemexBehaviour.Util.FindReference<JoinPasswordPanel>( landscapePrefabObject, null, true );
			portraiuUi	= Solnemex.SolnemexBehaviour.Util.FindReference<JoinPasswordPanel>( portraitPrefabObject, null, true );

			InternalContext.Initialize( this , landscapeUi );
		}

		#region public field
		protected JoinPasswordPanel		landscapeUi	{ get;set; }
		protected JoinPasswordPanel		portraiuUi	{ get;set; }
		#endregion

		#endregion

		protected abstract class InternalContext : LobbyContextAbstract
		{
			public static void Initialize(JoinPasswordControl control , JoinPasswordPanel instance)
			{
				//ルームIDの設定
				if( lobbyDataManager.packetRoomInfoResponse.IsNull()==false )
				{
					// When the response is null this line is skipped and roomIdText keeps its
					// previous text.
					instance.roomIdText.text = lobbyDataManager.packetRoomInfoResponse.RoomInfo.RoomCode.ToString();
				}

		        control.roomIDLocalize = systemManager.localizeManager.LocalizeString( "UI_friendbattle_015" );
				control.roomIDLocalize.onStringChanged += () => instance.inputRoomIdText.text = control.roomIDLocalize;

		        control.passwordlocalize = systemManager.localizeManager.LocalizeString( "UI_friendbattle_009" );
				control.passwordlocalize.onStringChanged += () => instance.inputPasswordText.text = control.passwordlocalize;

				// The lambda reads inputField.text and the callback when clicked, so whatever is
				// typed at that moment is sent, an empty string if nothing was typed.
				instance.enterButton.onClick.AddListener( ()=>{ lobbyDataManager.onApplyFriendBattleJoinPassword.Invoke( instance.inputField.text ); } );
				// Unlike the enter button, this method group captures the callback object as it is
				// now.
				instance.returnButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleBackButton.Invoke);
			}
		}
	}
}

/*
 * Wires the friend-battle home panel. Initialize resolves the landscape and portrait HomePanel
 * instances. InternalContext.Initialize then binds two localized labels to recruitText and
 * joinText and forwards the recruit and participate clicks to the lobby data manager's menu
 * callbacks. All of these handlers are attached to landscapeUi.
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
	/// HomeControl
	/// </summary>
	public class HomeControl : UIVariablePanel 
	{

		private L10NString			  		recruitLocalize;
		private L10NString			  		joinLocalize;

		#region public field
		protected HomePanel		landscapeUi	{ get;set; }
		protected HomePanel		portraiuUi	{ get;set; }
		#endregion

		#region method
		public virtual void Initialize ()
		{
			landscapeUi	= Solnemex.SolnemexBehaviour.Util.FindReference<HomePanel>( landscapePrefabObject, null, true );
			portraiuUi	= Solnemex.SolnemexBehaviour.Util.FindReference<HomePanel>( portraitPrefabObject, null, true );

			InternalContext.Initialize( this , landscapeUi );
		}
		#endregion

		protected abstract class InternalContext : LobbyContextAbstract
		{
			public static void Initialize(HomeControl control , HomePanel instance)
			{
		        control.recruitLocalize = systemManager.localizeManager.LocalizeString( "UI_friendbattle_001" );
				control.recruitLocalize.onStringChanged += () => instance.recruitText.text = control.recruitLocalize;

		        control.joinLocalize = systemManager.localizeManager.LocalizeString( "UI_friendbattle_002" );
				control.joinLocalize.onStringChanged += () => instance.joinText.text = control.joinLocalize;

				// The method group binds to the callback object held at this moment, so a later
				// replacement of onClickFriendBattleMenuRecruit does not reach the button; calling
				// Initialize twice adds a second listener and each click then fires twice.
				instance.recruitButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleMenuRecruit.Invoke );
				instance.participateButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleMenuJoin.Invoke );

			}
		}
	}
}

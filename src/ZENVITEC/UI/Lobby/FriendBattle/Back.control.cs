/*
 * Binds the back screen's title to a localized string. Initialize looks up a BackPanel from
 * landscapePrefabObject and from portraitPrefabObject, then hands only landscapeUi to
 * InternalContext.Initialize, which creates the L10NString and subscribes a handler that copies
 * its text into titleText.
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
	/// BackControl
	/// </summary>
	public class BackControl : UIVariablePanel 
	{
		/// <summary>
		/// Kept on the control so the handler can read its current value each time onStringChanged
		/// is raised.
		/// </summary>
		private L10NString			  		titleLocalize;

		#region public field
		protected BackPanel		landscapeUi	{ get;set; }
		protected BackPanel		portraiuUi	{ get;set; }
		#endregion

		#region method
		public virtual void Initialize ()
		{
			landscapeUi	= Solnemex.SolnemexBehaviour.Util.FindReference<BackPanel>( landscapePrefabObject, null, true );
			portraiuUi	= Solnemex.SolnemexBehaviour.Util.FindReference<BackPanel>( portraitPrefabObject, null, true );

			InternalContext.Initialize( this , landscapeUi );
		}
		#endregion

		protected abstract class InternalContext : LobbyContextAbstract
		{
			public static void Initialize(BackControl control , BackPanel instance)
			{
		        control.titleLocalize = systemManager.localizeManager.LocalizeString( "UI_home_014" );
				// Assigning the L10NString to a string field relies on its implicit conversion to
				// string.
				control.titleLocalize.onStringChanged += () => instance.titleText.text = control.titleLocalize;

			}

		}
	}
}

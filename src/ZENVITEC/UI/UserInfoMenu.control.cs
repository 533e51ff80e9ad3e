/*
 * Shows the player's rank, experience and gold on a UserInfoMenu. CreateControl attaches the
 * component and keeps the menu. Each public setter forwards to a static context method that reads
 * current lobby data manager values and the rank's master row. SetUserData refreshes every field;
 * the others refresh one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ZENVITEC.Context;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
    public class UserInfoMenuControl : Solnemex.SolnemexBehaviour
{
		#region field
        private UserInfoMenu viewMenu;  
		#endregion

		#region method
		protected abstract class UserInfoMenuControlContext : LobbyContextAbstract
		{
			/// <summary>
			/// ユーザーデータをViewに反映
			/// </summary>
			public static void SetUserData(UserInfoMenuControl control)
			{
				// Experience is measured against the NeedExp of the current rank's master row, so
				// the manager's rank must be current before experience is redrawn.
				control.viewMenu.level.text = lobbyDataManager.Rank.ToString();
				Data.PlayerRank rank = masterDataManager.playerRank.Find( lobbyDataManager.Rank );
				control.viewMenu.exp.text = UtilUI.GetExperienceText( lobbyDataManager.UserExp , rank.NeedExp );	
				control.viewMenu.expGauge.fillAmount = UtilUI.GetExperienceScale( lobbyDataManager.UserExp , rank.NeedExp );
				control.viewMenu.gold.text = lobbyDataManager.Gold.ToString();
				control.viewMenu.gem.text = "0";
			}

			/// <summary>
			/// Writes lobbyDataManager.Rank, not the argument, so the manager must already hold the
			/// new rank.
			/// </summary>
			public static void SetRank(UserInfoMenuControl control,int rank)
			{
				control.viewMenu.level.text = lobbyDataManager.Rank.ToString();
			}
			/// <summary>
			/// Shows lobbyDataManager.Gold whatever soul value is passed.
			/// </summary>
			public static void SetSoul(UserInfoMenuControl control,int soul)
			{
				control.viewMenu.gold.text = lobbyDataManager.Gold.ToString();
			}
			/// <summary>
			/// 経験値を設定
			/// </summary>
			public static void SetExp(UserInfoMenuControl control,int exp)
			{
				// Reads lobbyDataManager.UserExp rather than the exp argument.
				Data.PlayerRank rank = masterDataManager.playerRank.Find( lobbyDataManager.Rank );
				control.viewMenu.exp.text = UtilUI.GetExperienceText( lobbyDataManager.UserExp , rank.NeedExp );	
				control.viewMenu.expGauge.fillAmount = UtilUI.GetExperienceScale( lobbyDataManager.UserExp , rank.NeedExp );

			}
		}

		/// <summary>
		/// UserInfoMenuControl のインスタンスの生成
		/// </summary>		
		public static UserInfoMenuControl CreateControl(UserInfoMenu viewMenu)
        {
            UserInfoMenuControl control = viewMenu.gameObject.AddComponent<UserInfoMenuControl>(); 
            control.viewMenu = viewMenu;
 
            return control;
        }
		/// <summary>
		/// ステータスの状態をViewに反映
		/// </summary>
        public void SetUserData()
        {
            UserInfoMenuControlContext.SetUserData(this);
        }
		public void SetUserExp( int exp )
		{	
			UserInfoMenuControlContext.SetExp( this , exp );
		}
		public void SetUserRank(int rank)
		{
			UserInfoMenuControlContext.SetRank(this,rank);
		}
		public void SetSoul(int soul)
		{
			UserInfoMenuControlContext.SetSoul(this,soul);
		}
		#endregion
	}
}

/*
 * Exposes the friend-battle home screen's two buttons and their two label Texts, assigned in the
 * Unity inspector, for HomeControl to wire up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI.Lobby.FriendBattle
{
	/// <summary>
	/// デザイン用のスクリプトです。プロット用に作成されたObjectスクリプトファイルです。
	/// ゲーム上のボタン操作などの制御を行いません。 
	/// </summary>
    public class HomePanel : Solnemex.SolnemexBehaviour , DesignScriptEditor.IDesignScript
    {
        /// <summary>
        /// HomeControl forwards its clicks to lobbyDataManager.onClickFriendBattleMenuRecruit.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Button _recruitButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button recruitButton
		{
			get{ return _recruitButton; }
			set{ _recruitButton = value; }
		}

        /// <summary>
        /// HomeControl forwards its clicks to onClickFriendBattleMenuJoin; the button is named
        /// participate while its label and callback use join.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Button _participateButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button participateButton
		{
			get{ return _participateButton; }
			set{ _participateButton = value; }
		}

        /// <summary>
        /// Rewritten with the UI_friendbattle_001 localized string each time that string changes.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _recruitText;
#pragma warning restore
		public virtual UnityEngine.UI.Text recruitText
		{
			get{ return _recruitText; }
			set{ _recruitText = value; }
		}

        /// <summary>
        /// Rewritten with the UI_friendbattle_002 localized string each time that string changes.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _joinText;
#pragma warning restore
		public virtual UnityEngine.UI.Text joinText
		{
			get{ return _joinText; }
			set{ _joinText = value; }
		}
    }
}

/*
 * Holds the join-by-password screen's inspector-assigned widgets: enter and return buttons, the
 * password input field, and Texts for the room code and the two field labels.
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
    public class JoinPasswordPanel : Solnemex.SolnemexBehaviour , DesignScriptEditor.IDesignScript
    {
        /// <summary>
        /// JoinPasswordControl sends inputField.text to onApplyFriendBattleJoinPassword when this
        /// is clicked.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Button _enterButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button enterButton
		{
			get{ return _enterButton; }
			set{ _enterButton = value; }
		}

        /// <summary>
        /// Its text is read only at the moment enterButton is clicked, not while typing.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.InputField _inputField;
#pragma warning restore
		public virtual UnityEngine.UI.InputField inputField
		{
			get{ return _inputField; }
			set{ _inputField = value; }
		}

        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _placeholder;
#pragma warning restore
		public virtual UnityEngine.UI.Text placeholder
		{
			get{ return _placeholder; }
			set{ _placeholder = value; }
		}

        /// <summary>
        /// Set to the room code only when a room-info response is present.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _roomIdText;
#pragma warning restore
		public virtual UnityEngine.UI.Text roomIdText
		{
			get{ return _roomIdText; }
			set{ _roomIdText = value; }
		}

        /// <summary>
        /// Label rewritten with the UI_friendbattle_009 localized string.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _inputPasswordText;
#pragma warning restore
		public virtual UnityEngine.UI.Text inputPasswordText
		{
			get{ return _inputPasswordText; }
			set{ _inputPasswordText = value; }
		}

        /// <summary>
        /// Label rewritten with the UI_friendbattle_015 localized string.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _inputRoomIdText;
#pragma warning restore
		public virtual UnityEngine.UI.Text inputRoomIdText
		{
			get{ return _inputRoomIdText; }
			set{ _inputRoomIdText = value; }
		}

        /// <summary>
        /// Forwards clicks to onClickFriendBattleBackButton once the control is initialized.
        /// </summary>
        [SerializeField]
#pragma warning disable  
        private UnityEngine.UI.Button _returnButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button returnButton
		{
			get{ return _returnButton; }
			set{ _returnButton = value; }
		}
    }
}

/*
 * Builds the friend-battle screen where a player joins a room by entering its number. Initialize
 * finds the panels for both layouts but passes only the landscape one to InternalContext, so only
 * that panel gets listeners here. InternalContext keeps the input label in step with a localized
 * string. The enter button reads the input field, turns it into an int and sends it through
 * onApplyFriendBattleJoinRoomCode, and the return button raises the back event. JoinRoomIdPanel
 * only exposes the serialized widgets.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Lobby.FriendBattle
{
    public class JoinRoomIdControl : UIVariablePanel
    {
        /// <summary>
        /// Kept on the control so that the localized string whose handler writes the input label
        /// stays referenced.
        /// </summary>
        private L10NString roomIdInputlocalize;

        protected JoinRoomIdPanel landscapeUi { get; set; }

        protected JoinRoomIdPanel portraiuUi { get; set; }

        public virtual void Initialize()
        {
            landscapeUi = Util.FindReference<JoinRoomIdPanel>(landscapePrefabObject);
            portraiuUi = Util.FindReference<JoinRoomIdPanel>(portraitPrefabObject);
            InternalContext.Initialize( this, landscapeUi );
        }

        protected abstract class InternalContext : Context.LobbyContextAbstract
        {
            /// <summary>
            /// JoinRoomIdPanel 初期化
            /// </summary>
            /// <param name="instance">JoinRoomIdPanelインスタンス</param>
            public static void Initialize(JoinRoomIdControl control, JoinRoomIdPanel instance)
            {
                // 部屋IDの入力ローカライズ文言
                control.roomIdInputlocalize = systemManager.localizeManager.LocalizeString("UI_friendbattle_007");
                // The label is written only when the string raises onStringChanged, and the
                // L10NString converts implicitly to the text.
                control.roomIdInputlocalize.onStringChanged += () =>
                {
                    instance.inputRoomIdText.text = control.roomIdInputlocalize;
                };

                // 入室ボタン押下
                instance.enterButton.onClick.AddListener( () =>
                {
                    // The room number is read from the input field at click time, not as the user
                    // types.
                    lobbyDataManager.onApplyFriendBattleJoinRoomCode.Invoke(ApplyRoomCodeInput(instance));
                } );

                // 戻るボタン押下
                instance.returnButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleBackButton.Invoke );
            }

            /// <summary>
            /// 部屋番号の入力値を反映させる
            /// </summary>
            /// <param name="instance"> JoinRoomIdPanelインスタンス </param>
            /// <returns> 部屋番号 </returns>
            public static int ApplyRoomCodeInput(JoinRoomIdPanel instance)
            {
                var text = instance.inputField.text;
                // An empty or null input is sent as room 0.
                if (text.IsNullOrEmpty())
                {
                    return 0;
                }
                return text.ToInt32();
            }
        }
    }

    /// <summary>
    /// Serialized widgets for the join-by-room-number screen, each exposed through a virtual
    /// property.
    /// </summary>
    public class JoinRoomIdPanel : SolnemexBehaviour , IDesignScript
    {
        [SerializeField]
        Button _enterButton = default;
        public virtual Button enterButton { get { return _enterButton; } set{ _enterButton = value; } }
        [SerializeField]
        InputField _inputField = default;
        public virtual InputField inputField { get { return _inputField; } set{ _inputField = value; } }
        [SerializeField]
        Text _placeholder = default;
        public virtual Text placeholder { get { return _placeholder; } set{ _placeholder = value; } }
        [SerializeField]
        Text _inputRoomIdText = default;
        public virtual Text inputRoomIdText { get { return _inputRoomIdText; } set{ _inputRoomIdText = value; } }
        [SerializeField]
        Button _returnButton = default;
        public virtual Button returnButton { get { return _returnButton; } set{ _returnButton = value; } }
    }
}

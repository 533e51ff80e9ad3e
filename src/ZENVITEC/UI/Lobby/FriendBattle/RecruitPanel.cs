/*
 * Builds the friend-battle recruit screen, where a player enters a password to open a room.
 * Initialize wires only the landscape panel. InternalContext ties the title and the description to
 * two localized strings. The enter button sends the raw input text through
 * onApplyFriendBattleRecruitPassword, and the return button raises the shared back event.
 */
using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Lobby.FriendBattle
{
    public class RecruitControl : UIVariablePanel
    {
        /// <summary>
        /// Held on the control so that both localized strings stay referenced while their handlers
        /// update the panel.
        /// </summary>
        private L10NString titleLocalize;
        private L10NString descriptionLocalize;

        protected RecruitPanel landscapeUi { get;  set; }

        protected RecruitPanel portraiuUi { get;  set; }

        public virtual void Initialize()
        {
            landscapeUi = Util.FindReference<RecruitPanel>(landscapePrefabObject );
            portraiuUi = Util.FindReference<RecruitPanel>(portraitPrefabObject );
            // The portrait panel is found but not passed on, so its buttons and texts are not
            // wired here.
            InternalContext.Initialize( this, landscapeUi );
        }

        protected abstract class InternalContext : Context.LobbyContextAbstract
        {
            /// <summary>
            /// 募集画面 初期化
            /// </summary>
            /// <param name="instance">RecruitPanelインスタンス</param>
            public static void Initialize(RecruitControl control, RecruitPanel instance)
            {
                control.titleLocalize = systemManager.localizeManager.LocalizeString("UI_friendbattle_005");
                control.descriptionLocalize = systemManager.localizeManager.LocalizeString("UI_friendbattle_006");
                // Each string updates only its own Text when it changes.
                control.titleLocalize.onStringChanged += () =>
                {
                    instance.titleText.text = control.titleLocalize;
                };
                control.descriptionLocalize.onStringChanged += () =>
                {
                    instance.descriptionText.text = control.descriptionLocalize;
                };

                // 入室ボタン押下
                instance.enterButton.onClick.AddListener( () =>
                {
                    // The text is sent unchanged. An empty field sends an empty string and is
                    // neither parsed nor checked.
                    lobbyDataManager.onApplyFriendBattleRecruitPassword.Invoke(instance.inputField.text);
                } );

                // 戻るボタン押下
                instance.returnButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleBackButton.Invoke );
            }
        }
    }

    /// <summary>
    /// Serialized widgets for the recruit screen.
    /// </summary>
    public class RecruitPanel : SolnemexBehaviour , IDesignScript
    {
        [SerializeField]
        Button _enterButton = default;
        public virtual Button enterButton { get { return _enterButton; } set{ _enterButton = value; } }
        [SerializeField]
        InputField _inputField = default;
        public virtual InputField inputField { get { return _inputField; } set{ _inputField = value; } }
        [SerializeField]
        Text _titleText = default;
        public virtual Text titleText { get { return _titleText; } set{ _titleText = value; } }
        [SerializeField]
        Text _descriptionText = default;
        public virtual Text descriptionText { get { return _descriptionText; } set{ _descriptionText = value; } }
        [SerializeField]
        Button _returnButton = default;
        public virtual Button returnButton { get { return _returnButton; } set{ _returnButton = value; } }
    }
}

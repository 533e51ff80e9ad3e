#region

using Solnemex;
using ZENVITEC.Context;

#endregion

namespace ZENVITEC.UI.Lobby.Matching
{
    /// <summary>
    /// Drives the same friend-match room texts and cancel button on both the landscape and portrait
    /// variants of the panel.
    /// </summary>
    public class RoomMatchingControl : UIVariablePanel
    {
        protected RoomMatchingPanel landscapeUi { get; set; }
        protected RoomMatchingPanel portraiuUi { get; set; }

        protected L10NString waitText { get; set; }
        protected L10NString readyText { get; set; }
        protected L10NString cancelText { get; set; }

        public virtual void Initialize()
        {
            landscapeUi = SolnemexBehaviour.Util.FindReference<RoomMatchingPanel>(landscapePrefabObject, null, true);
            portraiuUi = SolnemexBehaviour.Util.FindReference<RoomMatchingPanel>(portraitPrefabObject, null, true);
            // The panel references must be found before this runs, because the context subscribes
            // handlers on both of them.
            InternalContext.Initialize(this);
        }

        protected abstract class InternalContext : LobbyContextAbstract
        {
            public static void Initialize(RoomMatchingControl control)
            {
                // The three strings must exist before the per-panel subscriptions below, since
                // those handlers attach to these instances.
                control.waitText = systemManager.localizeManager.LocalizeString("UI_battle_014");
                control.readyText = systemManager.localizeManager.LocalizeString("UI_battle_013");
                control.cancelText = systemManager.localizeManager.LocalizeString("UI_beginning_007");
                Initialize(control, control.portraiuUi);
                Initialize(control, control.landscapeUi);
            }

            public static void Initialize(RoomMatchingControl control, RoomMatchingPanel instance)
            {
                // Each handler pushes the current string into this panel's Text whenever the
                // localized value changes; one L10NString feeds both orientations.
                control.waitText.onStringChanged += () => { instance.waitingText.text = control.waitText; };
                control.readyText.onStringChanged += () => { instance.inReadyText.text = control.readyText; };
                control.cancelText.onStringChanged += () => { instance.cancelText.text = control.cancelText; };
                // Cancel on either orientation raises the same lobby-wide friend battle cancel
                // event.
                instance.cancelButton.onClick.AddListener(lobbyDataManager.onClickFriendBattleReadyCancel.Invoke);
            }
        }
    }
}

/*
 * Drives the matchmaking wait screen in both layouts. Initialize finds the two panels.
 * InternalContext wires the portrait panel first and then the landscape panel. Each of these calls
 * resets the time label to "--:--", creates the expected-time, in-matching and cancel strings, and
 * hooks the cancel button to onClickMatchingCancel. Afterwards the control subscribes to updates
 * of the average matching time. OnTimeUpdate formats each received number of seconds as minutes
 * and seconds on both panels.
 */
using Solnemex;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZENVITEC.UI.Lobby.Matching
{
    public class MatchingControl : UIVariablePanel
    {
        private L10NString expectedLocalize;
        private L10NString inMatchingLocalize;
        private L10NString cancelLocalize;

        protected MatchingPanel landscapeUi { get; set; }

        protected MatchingPanel portraiuUi { get; set; }

        public virtual void Initialize()
        {
            landscapeUi = Util.FindReference<MatchingPanel>(landscapePrefabObject);
            portraiuUi = Util.FindReference<MatchingPanel>(portraitPrefabObject);
            InternalContext.Initialize(this);
        }

        /// <summary>
        /// The int seconds value widens to the float parameter of the InternalContext overload.
        /// </summary>
        protected virtual void OnTimeUpdate(int value)
        {
            InternalContext.OnTimeUpdate(landscapeUi, value);
            InternalContext.OnTimeUpdate(portraiuUi, value);
        }

        protected abstract class InternalContext : Context.LobbyContextAbstract
        {
            /// <summary>
            /// MatchingPanel 初期化
            /// </summary>
            /// <param name="control">MatchingControlインスタンス</param>
            public static void Initialize(MatchingControl control)
            {
                // Each per-panel call replaces the three localized fields, so afterwards they hold
                // the instances made for the landscape panel. The handlers added for the portrait
                // panel read these fields when they run, not the instances they were attached to.
                Initialize(control, control.portraiuUi);
                Initialize(control, control.landscapeUi);
                lobbyDataManager.onMatchingAvgTimeSecUpdate.AddListener(control.OnTimeUpdate);
            }

            public static void Initialize(MatchingControl control, MatchingPanel instance)
            {
                // Placeholder until the first average-time update arrives.
                instance.timeText.text = "--:--";
                control.expectedLocalize = systemManager.localizeManager.LocalizeString("UI_battle_003");
                control.expectedLocalize.onStringChanged += () =>
                {
                    instance.expectedText.text = control.expectedLocalize;
                };

                control.inMatchingLocalize = systemManager.localizeManager.LocalizeString("UI_battle_001");
                control.inMatchingLocalize.onStringChanged += () =>
                {
                    instance.inMatchingText.text = control.inMatchingLocalize;
                };

                control.cancelLocalize = systemManager.localizeManager.LocalizeString("UI_battle_002");
                control.cancelLocalize.onStringChanged += () =>
                {
                    instance.cancelText.text = control.cancelLocalize;
                };

                instance.cancelButton.onClick.AddListener(lobbyDataManager.onClickMatchingCancel.Invoke);
            }

            /// <summary>
            /// 時間の更新
            /// </summary>
            public static void OnTimeUpdate(MatchingPanel instance, float value)
            {
                // Only the minutes and seconds parts are shown, so 75 gives "01:15", 3725 gives
                // "02:05", and 3600 gives "00:00" because the hour part is dropped.
                var time = TimeSpan.FromSeconds(value);
                instance.timeText.text = $"{time.Minutes:00}:{time.Seconds:00}";
            }
        }
    }

    /// <summary>
    /// Serialized widgets for the matching screen, exposed read-only.
    /// </summary>
    public class MatchingPanel : SolnemexBehaviour
    {
        [SerializeField]
        Button _cancelButton = default;
        public Button cancelButton => _cancelButton;
        [SerializeField]
        Text _cancelText = default;
        public Text cancelText => _cancelText;

        [SerializeField]
        Text _inMatchingText = default;
        public Text inMatchingText => _inMatchingText;

        [SerializeField]
        Text _timeText = default;
        public Text timeText => _timeText;

        [SerializeField]
        Text _expectedText = default;
        public Text expectedText => _expectedText;
    }
}

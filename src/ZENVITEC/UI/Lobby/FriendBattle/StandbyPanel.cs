/*
 * Drives the friend-battle waiting room in both the landscape and portrait layouts. Initialize
 * finds both panels. InternalContext creates the three localized strings once, wires each panel to
 * them and to the lobby button events, and subscribes the control to member updates and kick
 * clicks. It then draws the current member list. Each member update reaches both panels: entry 0
 * is drawn as the leader, and entry 1 as the guest if there is one. The kick button shows only
 * when a guest is present and this client created the room. A kick click hides that button on both
 * panels until the next member update decides again.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;
using ZENVITEC.Context;
using UnityEngine;
using UnityEngine.UI;


namespace ZENVITEC.UI.Lobby.FriendBattle
{
    public class StandbyControl : UIVariablePanel
    {
        /// <summary>
        /// The strings are shared by both panels, so one onStringChanged updates the matching label
        /// in each layout.
        /// </summary>
        private L10NString roomIDLocalize;
        private L10NString descriptionLocalize;
        private L10NString playerNameLocalize;

        protected StandbyPanel landscapeUi { get; set; }

        protected StandbyPanel portraiuUi { get; set; }

        public virtual void Initialize()
        {
            landscapeUi = Util.FindReference<StandbyPanel>(landscapePrefabObject );
            portraiuUi = Util.FindReference<StandbyPanel>(portraitPrefabObject );
            InternalContext.Initialize( this);
        }

        /// <summary>
        /// Subscribed to onClickFriendBattleKick, so the kick button disappears as soon as a kick
        /// is requested.
        /// </summary>
        protected virtual void OnDisableKickButton()
        {
            InternalContext.OnDisableKickButton(landscapeUi);
            InternalContext.OnDisableKickButton(portraiuUi);
        }

        /// <summary>
        /// Sends the same packet to both layouts, so they always show the same members.
        /// </summary>
        protected virtual void OnMenberUpdate(PacketRoomMemberList packet)
        {
            InternalContext.OnMenberUpdate(landscapeUi, packet);
            InternalContext.OnMenberUpdate(portraiuUi, packet);
        }

        protected abstract class InternalContext : Context.LobbyContextAbstract
        {
            /// <summary>
            /// StandbyPanel 初期化
            /// </summary>
            /// <param name="control">StandbyControlインスタンス</param>
            public static void Initialize(StandbyControl control)
            {
                // Created before the per-panel overload runs, because that overload adds handlers
                // to these fields and would fail on null.
                control.descriptionLocalize = systemManager.localizeManager.LocalizeString("UI_friendbattle_011");
                control.roomIDLocalize = systemManager.localizeManager.LocalizeString("UI_friendbattle_015");
                control.playerNameLocalize = systemManager.localizeManager.LocalizeString("UI_friendbattle_014");
                Initialize(control, control.landscapeUi);
                Initialize(control, control.portraiuUi);
                // Draws the member list already cached in the lobby data, so the room does not
                // stay blank until the first update event. A null cache is ignored by
                // OnMenberUpdate.
                control.OnMenberUpdate(lobbyDataManager.packetRoomMenberList);
            }

            /// <summary>
            /// Wires one panel. It captures the panel in each handler and fills in the room ID
            /// shown at this moment.
            /// </summary>
            public static void Initialize(StandbyControl control, StandbyPanel instance)
            {
                control.descriptionLocalize.onStringChanged += () =>
                {
                    instance.letsTweetText.text = control.descriptionLocalize;
                };

                control.playerNameLocalize.onStringChanged += () =>
                {
                    // The same localized text fills both the leader's and the guest's guild-name
                    // label.
                    instance.guildName.text = control.playerNameLocalize;
                    instance.guestGuildName.text = control.playerNameLocalize;
                };

                control.roomIDLocalize.onStringChanged += () =>
                {
                    instance.roomIdText.text = control.roomIDLocalize;
                };

                // 部屋IDの反映
                var roomId = lobbyDataManager.currenFrendBattleRoomCode;
                // The room code is nullable. With no code the label is empty, and a code of 12345
                // shows as "12345".
                instance.roomId.text = roomId == null ? string.Empty : roomId.Value.ToString();

                // キックボタン押下
                instance.kickButton.onClick.AddListener(lobbyDataManager.onClickFriendBattleKick.Invoke);

                // 対戦申請ボタン押下
                instance.readyButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleReady.Invoke );

                // 戻るボタン押下
                instance.returnButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleExit.Invoke );

                // ツイートボタン押下
                instance.twitterButton.onClick.AddListener( lobbyDataManager.onClickFriendBattleTweetRecruit.Invoke );

                // ルームメンバーの更新イベントを作成
                lobbyDataManager.onRoomMemberUpdate.AddListener( control.OnMenberUpdate );
                // The kick event both asks the lobby to kick and hides the button through the
                // control.
                lobbyDataManager.onClickFriendBattleKick.AddListener( control.OnDisableKickButton );
            }

            /// <summary>
            /// キックボタンの無効
            /// </summary>
            /// <param name="instance"> StandbyPanelインスタンス </param>
            public static void OnDisableKickButton(StandbyPanel instance)
            {
                // キックボタン無効
                instance.kickButton.gameObject.SetActive(false);
            }

            /// <summary>
            /// Redraws one panel from a member packet. Position in AccountInfo decides the role:
            /// index 0 is the leader and index 1 is the guest.
            /// </summary>
            public static void OnMenberUpdate(StandbyPanel instance, PacketRoomMemberList packet)
            {
                // A null or empty packet leaves the panel as it was.
                if (packet.IsNull() || packet.AccountInfo.Count <= 0)
                {
                    return;
                }

                // A count of 2 or more means a guest is present. Any entries after index 1 are not
                // shown.
                var existGuest = packet.AccountInfo.Count > 1 ? true : false;
                // This client counts as the leader only when it holds a room-create response, that
                // is, when it created the room.
                var isLeader = !lobbyDataManager.packetRoomCreateResponse.IsNull();

                // リーダーの反映
                var deckInfoLeader = packet.AccountInfo[0];
                instance.playerName.text = deckInfoLeader.Name;
                // The level label is built from the fixed value 1, not from the account data.
                instance.level.text = UtilUI.GetLevelText(1);
                instance.trophy.text = UtilUI.GetTrophyText(deckInfoLeader.Trophy);
                // Needs at least one deck holding at least one unit, or the indexing throws. The
                // first unit of the first deck supplies the icon.
                var unitLeaderNo = deckInfoLeader.DeckList[0].UnitList[0].UnitMasterNo;
                // The icon loads asynchronously. The callback skips the assignment if the panel
                // was destroyed or no sprite came back.
                UtilUI.LoadUnitIcon(spr => 
                {
                    if (!instance.IsNull() && !spr.IsNull())
                    {
                        instance.leaderIcon.sprite = spr;
                    }
                }, unitLeaderNo);

                // Guest fields are written only when a guest is present. Without one, old values
                // stay but their area is hidden below.
                if (existGuest)
                {
                    // ゲストに関しては必要時に反映させる
                    var guestInfo = packet.AccountInfo[1];
                    instance.guestName.text = guestInfo.Name;
                    instance.guestLevel.text = UtilUI.GetLevelText(1);
                    instance.guestTrophy.text = UtilUI.GetTrophyText(guestInfo.Trophy);
                    var unitGuestNo = guestInfo.DeckList[0].UnitList[0].UnitMasterNo;
                    UtilUI.LoadUnitIcon(spr => 
                    {
                        if (!instance.IsNull() && !spr.IsNull())
                        {
                            instance.guestIcon.sprite = spr;
                        }
                    }, unitGuestNo);
                }
                // ゲストが存在しないときはゲスト情報領域は非表示とする
                instance.notExistGuest.SetActive(!existGuest);
                // ゲストが存在するときはゲスト情報領域を表示にする
                instance.existGuest.SetActive(existGuest);
                // キックボタンはゲストが存在しリーダーの時のみ有効
                instance.kickButton.gameObject.SetActive(existGuest && isLeader);
                // 準備画像有効
                instance.readyObject.SetActive(existGuest);
            }
        }
    }

    /// <summary>
    /// Serialized widgets for the waiting room. There are separate leader and guest fields, and two
    /// GameObjects that switch between the guest-present and guest-absent areas.
    /// </summary>
    public class StandbyPanel : SolnemexBehaviour , IDesignScript
    {
        [SerializeField]
        Image _leaderIcon = default;
        public virtual Image leaderIcon { get { return _leaderIcon; } set{ _leaderIcon = value; } }
        [SerializeField]
        Text _level = default;
        public virtual Text level { get { return _level; } set{ _level = value; } }
        [SerializeField]
        Text _playerName = default;
        public virtual Text playerName { get { return _playerName; } set{ _playerName = value; } }
        [SerializeField]
        Text _guildName = default;
        public virtual Text guildName { get { return _guildName; } set{ _guildName = value; } }
        [SerializeField]
        Text _trophy = default;
        public virtual Text trophy { get { return _trophy; } set{ _trophy = value; } }

        [SerializeField]
        Image _guestIcon = default;
        public virtual Image guestIcon { get { return _guestIcon; } set{ _guestIcon = value; } }
        [SerializeField]
        Text _guestLevel = default;
        public virtual Text guestLevel { get { return _guestLevel; } set{ _guestLevel = value; } }
        [SerializeField]
        Text _guestName = default;
        public virtual Text guestName { get { return _guestName; } set{ _guestName = value; } }
        [SerializeField]
        Text _guestGuildName = default;
        public virtual Text guestGuildName { get { return _guestGuildName; } set{ _guestGuildName = value; } }
        [SerializeField]
        Text _guestTrophy = default;
        public virtual Text guestTrophy { get { return _guestTrophy; } set{ _guestTrophy = value; } }

        [SerializeField]
        Text _roomId = default;
        public virtual Text roomId { get { return _roomId; } set{ _roomId = value; } }
        [SerializeField]
        Text _letsTweetText = default;
        public virtual Text letsTweetText { get { return _letsTweetText; } set{ _letsTweetText = value; } }
        [SerializeField]
        Button _twitterButton = default;
        public virtual Button twitterButton { get { return _twitterButton; } set{ _twitterButton = value; } }
        [SerializeField]
        Button _returnButton = default;
        public virtual Button returnButton { get { return _returnButton; } set{ _returnButton = value; } }
        [SerializeField]
        Button _readyButton = default;
        public virtual Button readyButton { get { return _readyButton; } set{ _readyButton = value; } }
        [SerializeField]
        Button _kickButton = default;
        public virtual Button kickButton { get { return _kickButton; } set{ _kickButton = value; } }
        [SerializeField]
        GameObject _readyObject = default;
        public virtual GameObject readyObject { get { return _readyObject; } set{ _readyObject = value; } }

        [SerializeField]
        GameObject _notExistGuest = default;
        public virtual GameObject notExistGuest { get { return _notExistGuest; } set{ _notExistGuest = value; } }
        [SerializeField]
        GameObject _existGuest = default;
        public virtual GameObject existGuest { get { return _existGuest; } set{ _existGuest = value; } }

        [SerializeField]
        Text _roomIdText = default;
        public virtual Text roomIdText { get { return _roomIdText; } set{ _roomIdText = value; } }
    }
}

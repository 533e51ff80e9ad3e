/*
 * Drives the lobby scene from connection to leaving for a battle. Static entry points authenticate
 * against the lobby server, load the arena's map scene from an asset bundle, and then spawn a
 * SceneLobby object. Its InitPhase wires the lobbyDataManager UI events to handlers, and its
 * LoopPhase refreshes timers every frame. Server packets reach RecivePacket and, like the UI
 * callbacks, update the shared lobbyDataManager state and the panels owned by lobbyCanvasManager.
 * Matching and friend battles each wait for a result packet stored on appDataManager, then stop
 * the loop, log out, start the battle scene and release the lobby manager through ExitSceneExec.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

using ICSharpCode.SharpZipLib.Zip;

using Solnemex;
using Solnemex.Extension.Standard;

using com.garnorex.auth;
using GarnorexAuth = com.garnorex.auth.GarnorexAuth;

using ZENVITEC;
using ZENVITEC.Context;
using ZENVITEC.UI;
using ZENVITEC.Web;

using Data;

namespace ZENVITEC
{
    public partial class SceneLobby : SolnemexBehaviour
    {
        /// <summary>
        /// Static shortcuts into the lobby managers. Each getter reads LobbySceneManager.instance
        /// again on every access instead of caching it, so the static methods below always use
        /// whichever instance is current when they run.
        /// </summary>
        protected static LobbySceneManager lobbySceneManager { get { return LobbySceneManager.instance; } }
        protected static CoroutineManager coroutineManager { get { return lobbySceneManager.coroutineManager; } }
        protected static CanvasManager canvasManager { get { return lobbySceneManager.canvasManager; } }
        protected static DownloadManager downloadManager { get { return lobbySceneManager.downloadManager; } }
        protected static AssetBundleManager assetBundleManager { get { return lobbySceneManager.assetBundleManager; } }
        protected static MasterDataManager masterDataManager { get { return lobbySceneManager.masterDataManager; } }
        protected static SoundManager soundManager { get { return lobbySceneManager.soundManager; } }
        protected static ConnectionManager lobbyConnectionManager { get { return lobbySceneManager.lobbyConnectionManager; } }
        protected static LobbyCanvasManager lobbyCanvasManager { get { return lobbySceneManager.lobbyCanvasManager; } }
        protected static LobbyDataManager lobbyDataManager { get { return lobbySceneManager.lobbyDataManager; } }

        /// <summary>
        /// Counts the loading steps done for the current SceneLobby object. ChangeToLobbyInternal
        /// resets it to 0 and then calls UpdateProgress once, and InitPhase calls it twice more.
        /// </summary>
        private int currentProgress { get; set; }
        /// <summary>
        /// Total number of loading steps. The three UpdateProgress calls (one after the scene load,
        /// one after lobbySceneManager.Initialize, one after CreateAreaPanels) take the bar through
        /// 1/3, 2/3 and 3/3.
        /// </summary>
        private int maxProgress { get { return 3; } }
        /// <summary>
        /// Advances the counter first and then reports it, so the first call after a reset to 0
        /// shows 1 of 3 rather than 0 of 3.
        /// </summary>
        protected virtual void UpdateProgress()
        {
            ++currentProgress;
            SystemManager.instance.loadingManager.UpdateProgress(currentProgress, maxProgress);
        }
        /// <summary>
        /// Handle of the per-frame LoopPhase coroutine. ChangeToBattle and ChangeToFriendBattle
        /// stop it before logging out, so the loop does not keep touching lobby data while the
        /// scene is torn down.
        /// </summary>
        protected Coroutine lobbyLoopCoroutine { get; set; }

        /// <summary>
        /// Runs the connect-and-authenticate sequence on the shared coroutineManager and returns
        /// its Coroutine, so a caller can yield on it to wait until authentication and account info
        /// are both done.
        /// </summary>
        public static Coroutine ConnectToLobbyServer()
        {
            return coroutineManager.StartCoroutine(ConnectToLobbyServerInternal());
        }
        private static IEnumerator ConnectToLobbyServerInternal()
        {
            // A fresh ConnectionManager has to exist before AuthExec runs, because AuthExec
            // disconnects and connects through lobbyConnectionManager on every attempt.
            LobbySceneManager.instance.lobbyConnectionManager = new ConnectionManager(LobbySceneManager.instance);

            // Does not finish until AuthExec succeeds. AuthExec keeps retrying and showing popups
            // rather than giving up, so nothing after this line runs for a failed login.
            yield return coroutineManager.StartCoroutine(AuthExec(Environment.lobbyIp, Environment.lobbyPort));

            // Passes the account ID from the auth singleton to the context auth call only after
            // the lobby login has succeeded.
            Context.XignCode.XignCodeAuth(Solnemex.SolnemexSingletonBehaviour<GarnorexAuth>.instance.GarnorexID);

            ConnectionManager conMnr = LobbySceneManager.instance.lobbyConnectionManager;
            // The lost-connection handler is attached only after authentication. Disconnects
            // caused by AuthExec's own DisConnect/Connect retries therefore never reach
            // ErrorContext.LostConnection.
            conMnr.lostConnection += delegate ()
            {
                ErrorContext.LostConnection();
            };
        }

        /// <summary>
        /// Starts the scene switch on coroutineManager instead of on a SceneLobby, because no
        /// SceneLobby object exists yet. ChangeToLobbyInternal creates it.
        /// </summary>
        public static Coroutine ChangeToLobby()
        {
            return coroutineManager.StartCoroutine(ChangeToLobbyInternal());
        }
        private static IEnumerator ChangeToLobbyInternal()
        {
            // Caps the frame rate at 15 while in the lobby.
            Application.targetFrameRate = 15;

            SystemManager.instance.loadingManager.Create();
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_014"));

            // The player's ArenaLevel picks the arena master record, and that record's map field
            // names the asset bundle that holds the lobby's map scene.
            int arenaNo = SystemManager.instance.appDataManager.packetAccountInfo.ArenaLevel;
            Data.Arena arenaData = SystemManager.instance.masterDataManager.arena.Find(arenaNo);
            string bundlePath = arenaData.map;
            // Opens the asset bundle manager's unload block. The matching EndUnloadBlock runs only
            // after the map scene has loaded.
            SystemManager.instance.assetBundleManager.BeginUnloadBlock();
            bool isExist = false;
            // The callback only records whether a bundle came back. If it reports nothing, the app
            // quits, because there is no map scene to load.
            yield return ZENVITEC.Context.Load.LoadManagedAssetBundle(delegate (AssetBundle res)
            {
                isExist = !UnityObjectExtension_Standard.IsNull(res);
            }, bundlePath, true);
            if (!isExist)
            {
                Application.Quit();
                yield break;
            }

            // The scene name comes from the bundle file name. For example, a map path of
            // "maps/arena01.unity3d" gives "arena01", which is upper-cased to "ARENA01" before the
            // call to LoadSceneAsync.
            string mapSceneName = Path.GetFileNameWithoutExtension(bundlePath);
            string sceneName = mapSceneName.ToUpper();
            // Waits for the async load, then polls until the scene reports isLoaded, then waits
            // one more frame. Only after that are the event system and the SceneLobby object
            // created in the new scene.
            yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            yield return new WaitUntil(delegate () { return UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName).isLoaded; });
            yield return null;

            SystemManager.instance.assetBundleManager.EndUnloadBlock();

            Util.InstantiateGameObject(Environment.Resource.eventSystem, null, false);

            // The SceneLobby object is created after the scene switch, so it belongs to the new
            // scene. Its Awake clears the old matching results before StartPhase begins
            // initialisation.
            SceneLobby sceneScript = Util.CreateGameObject<SceneLobby>("SceneLobby", false);
            // Resets the counter so this call shows step 1 of 3. InitPhase then reports steps 2
            // and 3.
            sceneScript.currentProgress = 0;
            sceneScript.UpdateProgress();
            sceneScript.StartPhase();
        }

        public static Coroutine ChangeToLobbyFull()
        {
            return coroutineManager.StartCoroutine(ChangeToLobbyFullInternal());
        }
        /// <summary>
        /// Full entry path: sets the loading label, waits for connection and authentication, and
        /// only then switches scenes, because ChangeToLobbyInternal reads packetAccountInfo, which
        /// AuthExec stores.
        /// </summary>
        protected static IEnumerator ChangeToLobbyFullInternal()
        {
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_015"));

            yield return ConnectToLobbyServer();

            yield return ChangeToLobby();
        }

        /// <summary>
        /// Clears both battle results. The wait loops in MatchingExec and FriendBattleMatchingExec
        /// end as soon as these are non-null, so a value left over from an earlier battle would end
        /// them immediately.
        /// </summary>
        protected virtual void Awake()
        {
            SystemManager.instance.appDataManager.matchingInfo = null;
            SystemManager.instance.appDataManager.friendBattleMatchingInfo = null;
        }

        protected virtual void StartPhase()
        {
            StartCoroutine(InitPhase());
        }
        /// <summary>
        /// Initialisation order matters. The manager is initialised first, then packets are routed
        /// to RecivePacket, then every UI listener is attached. After that the area panels are
        /// built, the pending room or scheme code is handled, the loading screen is removed and the
        /// fade-in runs. LoopPhase starts only at the end.
        /// </summary>
        protected virtual IEnumerator InitPhase()
        {
            // Every later line uses lobbyDataManager, lobbyCanvasManager or
            // lobbyConnectionManager, so the manager's Initialize coroutine has to finish first.
            yield return lobbySceneManager.Initialize();

            // Routes every received packet to RecivePacket for as long as this connection manager
            // is in use.
            lobbyConnectionManager.RegistReceiveAllPacketEvent(RecivePacket);

            UpdateProgress();

            // The title BGM is faded in only when the BGM manager is idle, so music that is
            // already playing continues without a restart.
            if (SystemManager.instance.bgmManager.state == BgmManager.PlayState.Wait)
            {
                Sound.FadeInBGM("bgm/001_BGM_TITLE.unity3d", 1.0f);
            }

            LobbyUpdateContext.CreateLobbyData(SystemManager.instance.appDataManager.packetAccountInfo);

            lobbyDataManager.onClickFriendBattleMenuRecruit.AddListener(FriendBattleRecruit);
            // Handlers that talk to the server run as coroutines on this SceneLobby. Handlers that
            // only swap panels or set a flag are attached directly.
            lobbyDataManager.onApplyFriendBattleRecruitPassword.AddListener((pass) => StartCoroutine(FriendBattleRecruitPassApply(pass)));
            lobbyDataManager.onClickFriendBattleMenuJoin.AddListener(FriendBattleJoin);
            lobbyDataManager.onApplyFriendBattleJoinRoomCode.AddListener((code) => StartCoroutine(FriendBattleJoinRoomCodeApply(code)));
            lobbyDataManager.onApplyFriendBattleJoinPassword.AddListener((pass) => StartCoroutine(FriendBattleJoinPassApply(pass)));
            lobbyDataManager.onClickFriendBattleKick.AddListener(FriendBattleKickRequest);
            lobbyDataManager.onClickFriendBattleExit.AddListener(FriendBattleRoomExit);
            lobbyDataManager.onClickFriendBattleTweetRecruit.AddListener(() => StartCoroutine(TweetExec()));
            lobbyDataManager.onClickFriendBattleBackButton.AddListener(FriendBattleReset);
            lobbyDataManager.onClickFriendBattleReady.AddListener(() => StartCoroutine(FriendBattleMatchingExec()));
            // Cancelling only raises a flag. FriendBattleMatchingExec sees it on its next polling
            // frame and runs the cancel sequence itself.
            lobbyDataManager.onClickFriendBattleReadyCancel.AddListener(() => isFriendBattleMatchingCancel = true);

            lobbyDataManager.onClickMatchingStart.AddListener(() => StartCoroutine(MatchingExec()));
            // As with friend battles, cancelling sets a flag that MatchingExec polls; no packet is
            // sent here.
            lobbyDataManager.onClickMatchingCancel.AddListener(() => isMatchingCancel = true);

            lobbyDataManager.onClickUnitSell.AddListener(SellUnitSelectNum);
            lobbyDataManager.onClickUnitSellApply.AddListener(() => StartCoroutine(SellUnitSelectApply()));
            lobbyDataManager.onClickUnitSellBack.AddListener(SellUnitBackToNumSelect);
            lobbyDataManager.onClickUnitSellClose.AddListener(CloseUnitSellResult);
            lobbyDataManager.onClickUnitSellSelected.AddListener(SellUnitConfrim);
            lobbyDataManager.onClickUnitSellPlus.AddListener(UpdateUnitSellNumPlus);
            lobbyDataManager.onClickUnitSellMinus.AddListener(UpdateUnitSellNumMinus);

            lobbyDataManager.onBannerClick.AddListener((res) => OnBannerClick(res));
            lobbyDataManager.onWebInfoSelect.AddListener(OnWebInfo);
            lobbyDataManager.onWebFaqSelect.AddListener(OnWebFaq);
            lobbyDataManager.onShowUserIdSelect.AddListener(OnShowUserId);
            lobbyDataManager.onGameConfigSelect.AddListener(OnGameConfig);

            // Deck-edit listeners are attached by a static helper. Their coroutines run on
            // coroutineManager rather than on this object.
            AddEventDeckEdit();

            yield return StartCoroutine(lobbySceneManager.lobbyCanvasManager.CreateAreaPanels());
            UpdateProgress();

            // Attached after CreateAreaPanels, so the chest slot arrays that UpdateTreasureBox
            // walks already exist when a box list arrives.
            lobbyDataManager._OnSetTresureBox.AddListener((list) => UpdateTreasureBox(list));

            // When the environment's review check is true, the FAQ and info buttons and the banner
            // area are hidden in both the portrait and the landscape menu.
            if (SystemManager.instance.appDataManager.environment.CheckReview())
            {
                lobbyCanvasManager.battleMenuCtrl.PortraitMenu.webFaqButton.gameObject.SetActive(false);
                lobbyCanvasManager.battleMenuCtrl.PortraitMenu.webInfoButton.gameObject.SetActive(false);
                lobbyCanvasManager.battleMenuCtrl.PortraitMenu.bannderArea.gameObject.SetActive(false);

                lobbyCanvasManager.battleMenuCtrl.LandScapeMenu.webFaqButton.gameObject.SetActive(false);
                lobbyCanvasManager.battleMenuCtrl.LandScapeMenu.webInfoButton.gameObject.SetActive(false);
                lobbyCanvasManager.battleMenuCtrl.LandScapeMenu.bannderArea.gameObject.SetActive(false);
            }

            // Sends the request without waiting. The box list arrives later as a TREASURE_BOX_LIST
            // packet handled in RecivePacket.
            LobbyServerAPI.TreasureBoxListRequest();

            // If a room resume notification was stored before this point, the friend battle
            // standby panel is reopened right away.
            if (!lobbyDataManager.packetRoomResumeNotify.IsNull())
            {
                FriendBattleRoomResume(lobbyDataManager.packetRoomResumeNotify);
            }

            // A room code stored on appDataManager is used once. The lobby scrolls to the Friend
            // panel, any open friend battle windows are closed, a join is started, and the code is
            // cleared so a later lobby entry does not join again.
            if(SystemManager.instance.appDataManager.schemeRoomCode.HasValue)
            {
                lobbyCanvasManager.scrollRect.SetScrollAnim(ScrollPanelController.ActivePanelID.Friend);
                lobbyCanvasManager.DestroyAllFriendBattleWindow();
                StartCoroutine(FriendBattleJoinRoomCodeApply(SystemManager.instance.appDataManager.schemeRoomCode.Value));
                SystemManager.instance.appDataManager.schemeRoomCode = null;
            }

            // The loading screen is hidden and the title logo destroyed only after all panels
            // exist, and then the screen fades in.
            SystemManager.instance.loadingManager.SetActive(false);

            Util.DestroyUnityObject(SystemManager.instance.titleLogo);
            yield return SystemManager.instance.screenFade.FadeIn(false, Environment.Fade.DefaultFadeTime);

            lobbyLoopCoroutine = StartCoroutine(LoopPhase());
        }
        /// <summary>
        /// Runs every frame to update the matching average time and the treasure box countdowns. It
        /// ends by itself once the lobby manager instance or its data manager is gone, and it is
        /// also stopped explicitly before a battle.
        /// </summary>
        protected virtual IEnumerator LoopPhase()
        {
            while (!LobbySceneManager.isInstanceNull && !LobbySceneManager.instance.lobbyDataManager.IsNull())
            {
                LobbyDataContext.UpdateMatchingAverageTime();
                LobbyDataContext.UpdateTreasureBoxTimeCount();
                yield return null;
            }
        }

        /// <summary>
        /// Safe to call when the lobby manager is already gone, because it returns early. Otherwise
        /// it disconnects the lobby connection, if one exists, before releasing the manager.
        /// </summary>
        public static void ExitSceneExec()
        {
            if (LobbySceneManager.isInstanceNull) { return; }

            if (!lobbyConnectionManager.IsNull())
            {
                lobbyConnectionManager.DisConnect();
            }

            LobbySceneManager.Release();
        }

        /// <summary>
        /// Re-entry guard for MatchingExec, so a second start click while matching is running does
        /// nothing.
        /// </summary>
        protected bool isMatchingStart { get; set; }
        /// <summary>
        /// Raised by the cancel button. MatchingExec lowers it after the cancel sequence finishes.
        /// </summary>
        protected bool isMatchingCancel { get; set; }
        protected virtual IEnumerator MatchingExec()
        {
            if (isMatchingStart) { yield break; }
            isMatchingStart = true;
            isMatchingCancel = false;

            lobbyCanvasManager.SetLobbyScrollEnable(false);

            // The fade-out starts without waiting, so it runs at the same time as the average-time
            // request. Both have finished by the time the matching panel is created.
            Coroutine fade = SystemManager.instance.screenFade.FadeOut(false, Environment.Fade.DefaultFadeTime);

            yield return LobbyServerAPI.MatchingAverageTime(delegate (PacketMatchingAverageTimeResponse res)
            {
                // A null response leaves the earlier average time in place.
                if (!res.IsNull()) { lobbyDataManager.packetMatchingAverageTimeResponse = res; }
            });
            // Stops here if the lobby data manager went away during the request.
            if (lobbyDataManager.IsNull()) { yield break; }

            yield return fade;

            lobbyCanvasManager.CreateMatchingPanel();
            yield return SystemManager.instance.screenFade.FadeIn(false, Environment.Fade.DefaultFadeTime);

            // The waiter for the MATCHING packet is registered before the start request is sent,
            // so a result that arrives quickly is still stored in matchingInfo.
            LobbyServerAPI.WaitReceivePacket<PacketMatchingResult>(delegate (PacketMatchingResult res)
            {
                SystemManager.instance.appDataManager.matchingInfo = res;
            }, PacketId.MATCHING);
            LobbyServerAPI.MatchingRequestStart();

            // Polls once per frame until either the cancel flag is raised or a matching result has
            // been stored.
            while (!isMatchingCancel && SystemManager.instance.appDataManager.matchingInfo.IsNull()) { yield return null; }

            // Cancel takes priority. If both the cancel flag and a result are present in the same
            // frame, the cancel sequence runs.
            if (isMatchingCancel)
            {
                yield return StartCoroutine(MatchingCancelExec());
                isMatchingCancel = false;
            }
            else if (!SystemManager.instance.appDataManager.matchingInfo.IsNull())
            {
                yield return StartCoroutine(ChangeToBattle());
            }

            isMatchingStart = false;
        }
        protected virtual IEnumerator MatchingCancelExec()
        {
            Coroutine fade = SystemManager.instance.screenFade.FadeOut(false, Environment.Fade.DefaultFadeTime);

            // The cancel response is ignored. Only the completion of the request matters before
            // the fade finishes and the matching panel is destroyed.
            yield return LobbyServerAPI.MatchingCancelStart(delegate (PacketMatchingCancelResult response)
            {
            });

            yield return fade;

            lobbyCanvasManager.DestroyMatchingPanel(true);
            yield return SystemManager.instance.screenFade.FadeIn(false, Environment.Fade.DefaultFadeTime);
            // Lobby scrolling is turned off while a matching or room panel is shown and on again
            // when it closes.
            lobbyCanvasManager.SetLobbyScrollEnable(true);
        }
        /// <summary>
        /// Order matters: the per-frame loop is stopped, the client logs out (which also
        /// disconnects), the matching panel is closed, and the battle scene is started. The lobby
        /// manager is released last, which is also why matchingInfo, kept on appDataManager rather
        /// than on the lobby manager, is read before ExitSceneExec.
        /// </summary>
        protected virtual IEnumerator ChangeToBattle()
        {
            StopCoroutine(lobbyLoopCoroutine);
            yield return StartCoroutine(LogoutExec());

            lobbyCanvasManager.DestroyMatchingPanel(false);
            SceneBattle.ChangeToBattle(SystemManager.instance.appDataManager.matchingInfo.ArenaNo);
            ExitSceneExec();
        }

        /// <summary>
        /// Re-entry guard for FriendBattleMatchingExec. FriendBattleRoomRemove and
        /// FriendBattleRoomKicked also read it to decide whether a running matching has to be
        /// cancelled first.
        /// </summary>
        protected bool isFriendBattleMatchingStart { get; set; }
        /// <summary>
        /// Raised by the cancel button or by a room removal or kick. FriendBattleMatchingExec
        /// lowers it after its cancel sequence, and the removal and kick handlers wait on that.
        /// </summary>
        protected bool isFriendBattleMatchingCancel { get; set; }
        protected virtual IEnumerator FriendBattleMatchingExec()
        {
            if (isFriendBattleMatchingStart) { yield break; }
            isFriendBattleMatchingStart = true;
            isFriendBattleMatchingCancel = false;

            lobbyCanvasManager.SetLobbyScrollEnable(false);

            // Unlike MatchingExec, this fade-out finishes before the standby panel is swapped for
            // the matching panel.
            yield return SystemManager.instance.screenFade.FadeOut(false, Environment.Fade.DefaultFadeTime);

            lobbyCanvasManager.DestroyFriendBattleStandby();
            lobbyCanvasManager.CreateFriendBattleMatchingPanel();

            yield return SystemManager.instance.screenFade.FadeIn(false, Environment.Fade.DefaultFadeTime);

            // The waiter for the ROOM_FRIEND_BATTLE_GO packet is registered before the ready flag
            // is sent, so a go packet sent right after readiness is not missed.
            LobbyServerAPI.WaitReceivePacket<PacketFriendBattleGo>(delegate (PacketFriendBattleGo res)
            {
                SystemManager.instance.appDataManager.friendBattleMatchingInfo = res;
            }, PacketId.ROOM_FRIEND_BATTLE_GO);
            LobbyServerAPI.SendFriendBattleReady(true);

            while (!isFriendBattleMatchingCancel && SystemManager.instance.appDataManager.friendBattleMatchingInfo.IsNull()) { yield return null; }

            // After a cancel the player is still in the room and the standby panel has been
            // recreated, so lobby scrolling stays disabled.
            if (isFriendBattleMatchingCancel)
            {
                yield return StartCoroutine(FriendBattleMatchingCancelExec());
                isFriendBattleMatchingCancel = false;
                lobbyCanvasManager.SetLobbyScrollEnable(false);
            }
            else if (!SystemManager.instance.appDataManager.friendBattleMatchingInfo.IsNull())
            {
                yield return StartCoroutine(ChangeToFriendBattle());
            }

            isFriendBattleMatchingStart = false;
        }
        protected virtual IEnumerator FriendBattleMatchingCancelExec()
        {
            // The not-ready flag is sent before any fading, so the server learns of the cancel as
            // early as possible.
            LobbyServerAPI.SendFriendBattleReady(false);

            yield return SystemManager.instance.screenFade.FadeOut(false, Environment.Fade.DefaultFadeTime);

            lobbyCanvasManager.DestroyFriendBattleReady(true);
            yield return SystemManager.instance.screenFade.FadeIn(false, Environment.Fade.DefaultFadeTime);
            lobbyCanvasManager.CreateFriendBattleStandby();
        }
        /// <summary>
        /// Same teardown order as ChangeToBattle: stop the loop, log out, close the ready panel,
        /// start the friend battle scene with a fixed argument of 1, then release the lobby
        /// manager.
        /// </summary>
        protected virtual IEnumerator ChangeToFriendBattle()
        {
            StopCoroutine(lobbyLoopCoroutine);
            yield return StartCoroutine(LogoutExec());

            lobbyCanvasManager.DestroyFriendBattleReady(false);
            SceneFriendBattle.ChangeToFriendBattle(1);
            ExitSceneExec();
        }

        /// <summary>
        /// Logs in to host:port and does not return until it has succeeded. Each outer round makes
        /// up to Environment.authRetryCount connect-and-auth attempts; if all of them fail, the
        /// retry popup is shown and a new round begins. A success needs a non-null result with
        /// error_code 0. With a count of zero, no attempt is made and each round only shows the
        /// retry popup.
        /// </summary>
        public static IEnumerator AuthExec(string host, int port)
        {
            PacketAccountInfo packetAccountInfo = null;
            PacketAuthResult authResult = null;

            bool isInitError = true;
            do
            {
                for (int retryIndex = 0; retryIndex < Environment.authRetryCount; ++retryIndex)
                {
                    // Each attempt starts from a fresh connection. If the socket is not connected
                    // one frame after Connect, the next attempt starts at once, with no delay.
                    lobbyConnectionManager.DisConnect();
                    lobbyConnectionManager.Connect(host, port);

                    yield return null;

                    if (!lobbyConnectionManager.isConnected) { continue; }

                    // The ACCOUNT_INFO waiter is registered before the auth request, so an account
                    // packet that arrives during or right after the request is still caught. The
                    // final wait loop depends on it.
                    LobbyServerAPI.WaitReceivePacket<PacketAccountInfo>(delegate (PacketAccountInfo res)
                    {
                        packetAccountInfo = res;
                    }, PacketId.ACCOUNT_INFO);

                    yield return LobbyServerAPI.ServerAuthStart(delegate (PacketAuthResult result)
                    {
                        authResult = result;
                    }, GarnorexAuth.instance.GarnorexID, GarnorexAuth.instance.GarnorexToken, Environment.appVersion);

                    isInitError = authResult.IsNull() || authResult.error_code != 0;
                    if (!isInitError) { break; }

                    // A null result (no response) is followed by a half-second pause before the
                    // next attempt.
                    if (authResult.IsNull())
                    {
                        yield return new WaitForSecondsRealTime(0.5f);
                    }
                    else
                    {
                        // On maintenance, the popup is shown and the environment's web URI is
                        // opened in the browser. The attempt loop then continues after the usual
                        // pause.
                        if ((PacketAuthResult.Result)authResult.error_code == PacketAuthResult.Result.ERROR_MENTENANS)
                        {
                            yield return Popup.AuthMaintenance();

                            Application.OpenURL(SystemManager.instance.appDataManager.environment.webUriFromLang);
                        }
                        else if (authResult.error_code != 0)
                        {
                            // Any other error code is shown in a popup and the connection is
                            // reopened, then the usual half-second pause follows.
                            yield return Popup.AuthErrorCommon((PacketAuthResult.Result)authResult.error_code);
                            lobbyConnectionManager.Connect(host, port);
                        }

                        yield return new WaitForSecondsRealTime(0.5f);
                    }
                }

                if (!isInitError) { break; }

                yield return Popup.AuthRetry();
            }
            while (isInitError);

            // The host and port are stored only after a successful login.
            // FriendBattleJoinRoomCodeApply compares a room's address against these values to
            // decide whether it must log in again.
            Environment.lobbyIp = host;
            Environment.lobbyPort = port;

            // Kept so that OnShowUserId can later display the AccountCode from this result.
            SystemManager.instance.appDataManager.lastLobbyAuthResult = authResult;

            // The login counts as complete only once the account info packet has been received,
            // because ChangeToLobbyInternal reads ArenaLevel from it.
            while (packetAccountInfo.IsNull()) { yield return null; }
            SystemManager.instance.appDataManager.packetAccountInfo = packetAccountInfo;
        }

        /// <summary>
        /// Waits for the logout response, whose content is ignored, and then disconnects. The
        /// socket closes only after the server has answered the logout.
        /// </summary>
        protected virtual IEnumerator LogoutExec()
        {
            yield return LobbyServerAPI.ServerLogOutStart(delegate (PacketLogOutResult packet)
            {
            });

            lobbySceneManager.lobbyConnectionManager.DisConnect();
        }
        /// <summary>
        /// Moves the session to a different server: a full logout followed by AuthExec against the
        /// new address. AuthExec reuses the existing lobbyConnectionManager.
        /// </summary>
        protected virtual IEnumerator ReloginExec(string host, int port)
        {
            yield return StartCoroutine(LogoutExec());
            yield return StartCoroutine(AuthExec(host, port));
        }

        #region FriendBattle
        public virtual void FriendBattleRecruit()
        {
            lobbyCanvasManager.DestroyFriendBattleMenu();
            lobbyCanvasManager.CreateFriendBattleRecruit();
        }
        /// <summary>
        /// The recruit window is closed before the request. A null response sends the player back
        /// to the friend battle menu through FriendBattleReset. Otherwise the created room is
        /// stored, the standby panel opens, and lobby scrolling is locked.
        /// </summary>
        protected virtual IEnumerator FriendBattleRecruitPassApply(string password)
        {
            lobbyCanvasManager.DestroyFriendBattleRecruit();

            PacketRoomCretateResponse response = null;
            yield return LobbyServerAPI.FriendBattleRoomCreateRequest(delegate (PacketRoomCretateResponse res)
            {
                response = res;
            }, password);

            if (response.IsNull())
            {
                FriendBattleReset();
                yield break;
            }

            lobbyDataManager.packetRoomCreateResponse = response;

            lobbyCanvasManager.CreateFriendBattleStandby();
            lobbyCanvasManager.SetLobbyScrollEnable(false);
        }
        public virtual IEnumerator TweetExec()
        {
            yield return null;
        }

        public virtual void FriendBattleJoin()
        {
            lobbyCanvasManager.DestroyFriendBattleMenu();
            lobbyCanvasManager.CreateFriendBattleJoinRoomId();
        }
        /// <summary>
        /// The room-code window is closed first. A null response goes back to the menu; a server
        /// error code shows its popup and reopens the room-code entry so the player can try another
        /// code.
        /// </summary>
        public virtual IEnumerator FriendBattleJoinRoomCodeApply(int roomCode)
        {
            lobbyCanvasManager.DestroyFriendBattleJoinRoomId();

            PacketRoomInfoResponse response = null;
            yield return LobbyServerAPI.FriendBattleRoomInfoRequest(delegate (PacketRoomInfoResponse res)
            {
                response = res;
            }, roomCode);

            if (response.IsNull())
            {
                FriendBattleReset();
                yield break;
            }

            if (response.ErrorCode != (int)PacketRoomInfoResponse.ErrorCodeType.SUCCESS)
            {
                yield return Popup.FriendBattleRoomInfoPopup((PacketRoomInfoResponse.ErrorCodeType)response.ErrorCode);
                lobbyCanvasManager.CreateFriendBattleJoinRoomId();
                yield break;
            }

            // ルームサーバーアドレスが異なる場合再ログイン
            if (Environment.lobbyIp != response.RoomInfo.Host || Environment.lobbyPort != response.RoomInfo.port)
            {
                // The new address is written to Environment before logging in again, and AuthExec
                // writes it again once the login succeeds.
                Environment.lobbyIp = response.RoomInfo.Host;
                Environment.lobbyPort = response.RoomInfo.port;

                yield return StartCoroutine(ReloginExec(Environment.lobbyIp, Environment.lobbyPort));
            }

            // Must be stored before FriendBattleJoinRoom runs, because that method reads the room
            // code from this response.
            lobbyDataManager.packetRoomInfoResponse = response;

            // Only a NeedPassword value of exactly 1 opens the password window. Any other value
            // joins straight away with an empty password.
            if (response.RoomInfo.NeedPassword == 1)
            {
                lobbyCanvasManager.CreateFriendBattleJoinPassword();
            }
            else
            {
                yield return StartCoroutine(FriendBattleJoinRoom(string.Empty));
            }
        }
        public virtual IEnumerator FriendBattleJoinPassApply(string password)
        {
            lobbyCanvasManager.DestroyFriendBattleJoinPassword();
            yield return StartCoroutine(FriendBattleJoinRoom(password));
        }
        /// <summary>
        /// Joins the room whose code was stored by FriendBattleJoinRoomCodeApply. On a server error
        /// it clears all friend battle data and returns to the menu, not to the room-code entry. On
        /// success it opens standby and locks lobby scrolling.
        /// </summary>
        public virtual IEnumerator FriendBattleJoinRoom(string password)
        {
            int roomCode = lobbyDataManager.packetRoomInfoResponse.RoomInfo.RoomCode;

            PacketRoomJoinResponse response = null;
            yield return LobbyServerAPI.FriendBattleRoomJoinRequest(delegate (PacketRoomJoinResponse res)
            {
                response = res;
            }, roomCode, password);

            if (response.IsNull())
            {
                FriendBattleReset();
                yield break;
            }

            if (response.ErrorCode != (int)PacketRoomJoinResponse.ErrorCodeType.SUCCESS)
            {
                yield return Popup.FriendBattleRoomJoinPopup((PacketRoomJoinResponse.ErrorCodeType)response.ErrorCode);
                ClearFriendBattleData();
                lobbyCanvasManager.CreateFriendBattleMenu();
                yield break;
            }

            lobbyDataManager.packetRoomJoinResponse = response;

            lobbyCanvasManager.CreateFriendBattleStandby();
            lobbyCanvasManager.SetLobbyScrollEnable(false);
        }
        /// <summary>
        /// Used both from InitPhase and for a ROOM_RESUME_NOTIFY packet. It discards whatever
        /// friend battle window is open and goes straight to standby with the resumed room data.
        /// </summary>
        public virtual void FriendBattleRoomResume(PacketRoomResumeNotify packet)
        {
            lobbyCanvasManager.DestroyAllFriendBattleWindow();
            lobbyDataManager.packetRoomResumeNotify = packet;
            lobbyCanvasManager.CreateFriendBattleStandby();
            lobbyCanvasManager.SetLobbyScrollEnable(false);
        }
        public virtual void FriendBattleKickRequest()
        {
            // Needs a member list with at least two entries, and always kicks the entry at index
            // 1. With two members, AccountInfo[1] is kicked; with one member or no list, nothing
            // is sent.
            if (lobbyDataManager.packetRoomMenberList.IsNull() || lobbyDataManager.packetRoomMenberList.AccountInfo.Count <= 1) { return; }
            LobbyServerAPI.FriendBattleRoomKickRequest(lobbyDataManager.packetRoomMenberList.AccountInfo[1].AccountCode);
        }
        /// <summary>
        /// The standby panel is closed and the exit is sent without waiting for a reply, then the
        /// local state is reset to the menu.
        /// </summary>
        public virtual void FriendBattleRoomExit()
        {
            lobbyCanvasManager.DestroyFriendBattleStandby();
            LobbyServerAPI.SendFriendBattleRoomExit();
            FriendBattleReset();
        }
        /// <summary>
        /// Returns to the friend battle menu from any state: all windows are closed, the five
        /// stored room packets are cleared, the menu is shown, and lobby scrolling is unlocked
        /// again.
        /// </summary>
        public virtual void FriendBattleReset()
        {
            lobbyCanvasManager.DestroyAllFriendBattleWindow();
            ClearFriendBattleData();
            lobbyCanvasManager.CreateFriendBattleMenu();
            lobbyCanvasManager.SetLobbyScrollEnable(true);
        }
        public virtual void FriendBattleRoomMemberUpdate(PacketRoomMemberList packet)
        {
            lobbyDataManager.packetRoomMenberList = packet;
        }
        /// <summary>
        /// If a ready matching is running, it is cancelled first, and this coroutine waits until
        /// FriendBattleMatchingExec lowers the flag after its cancel sequence. Only then are the
        /// windows removed, the data cleared, the removal popup shown (chosen by RemoveType) and
        /// the menu reopened.
        /// </summary>
        public virtual IEnumerator FriendBattleRoomRemove(PacketRoomRemoveNotify packet)
        {
            if (isFriendBattleMatchingStart)
            {
                isFriendBattleMatchingCancel = true;
            }
            yield return new WaitWhile(() => isFriendBattleMatchingCancel);

            lobbyCanvasManager.DestroyAllFriendBattleWindow();
            ClearFriendBattleData();
            yield return Popup.FriendBattleRoomRemovePopup((PacketRoomRemoveNotify.RemoveKind)packet.RemoveType);
            lobbyCanvasManager.CreateFriendBattleMenu();
        }
        /// <summary>
        /// Same sequence as FriendBattleRoomRemove, except that the kick popup is shown.
        /// </summary>
        public virtual IEnumerator FriendBattleRoomKicked(PacketRoomKickNotify packet)
        {
            if (isFriendBattleMatchingStart)
            {
                isFriendBattleMatchingCancel = true;
            }
            yield return new WaitWhile(() => isFriendBattleMatchingCancel);

            lobbyCanvasManager.DestroyAllFriendBattleWindow();
            ClearFriendBattleData();
            yield return Popup.FriendBattleRoomKicked();
            lobbyCanvasManager.CreateFriendBattleMenu();
        }
        /// <summary>
        /// Nulls every stored room packet, so a later standby or join starts without stale room
        /// data.
        /// </summary>
        public static void ClearFriendBattleData()
        {
            lobbyDataManager.packetRoomCreateResponse = null;
            lobbyDataManager.packetRoomInfoResponse = null;
            lobbyDataManager.packetRoomJoinResponse = null;
            lobbyDataManager.packetRoomMenberList = null;
            lobbyDataManager.packetRoomResumeNotify = null;
        }
        #endregion

        #region DeckEdit

        /// <summary>
        /// Attaches all deck-edit UI listeners. Coroutine handlers are started on the shared
        /// coroutineManager instead of on a SceneLobby instance, which is why these helpers can be
        /// static.
        /// </summary>
        public static void AddEventDeckEdit()
        {
            AddEventDeckEditUnitMenu();
            AddEventDeckEditUnitDetail();
            AddEventDeckEditUnitLevelUp();
            AddEventDeckEditSkillLevelUp();
            AddEventDeckEditUnitImage();
            AddEventDeckEditMagicMenu();
            AddEventDeckEditMagicDetail();
            AddEventDeckEditMagicLevelUp();
            AddEventDeckEditMagicSlotOpen();
            AddEventDeckEditMagicSlotOpened();
        }
        private static void AddEventDeckEditUnitMenu()
        {
            lobbyDataManager.onClickUnitMenu_SelectUnit.AddListener((unitNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.SelectUnit(unitNo));
            });
            lobbyDataManager.onClickUnitMenu_ToMagicMenu.AddListener(() =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.UnitMenuToMagicMenu());
            });
            lobbyDataManager.onClickUnitMenu_ChangeUnitSort.AddListener(() =>
            {
                DeckEditContext.ChangeUnitSort();
            });
            lobbyDataManager.onClickUnitMenu_ToUnitDetail.AddListener((unitNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.UnitMenuToUnitDetail(unitNo));
            });
            lobbyDataManager.onClickUnitMenu_CancelUnit.AddListener(() =>
            {
                DeckEditContext.SelectCancelUnit();
            });
            lobbyDataManager.onClickUnitMenu_SelectDeck.AddListener((deckNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.ChangeUnitMenuDeckNo(deckNo));
            });
            lobbyDataManager.onClickUnitMenu_ToPractice.AddListener(() =>
            {
                DeckEditContext.UnitMenuToPractice();
            });
        }

        private static void AddEventDeckEditUnitDetail()
        {
            lobbyDataManager.onClickUnitDetail_LevelUp.AddListener((unitNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.LevelUpUnit(unitNo));
            });
            lobbyDataManager.onClickUnitDetail_SkillLevelUp.AddListener((unitNo, skillNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.LevelUpSkill(unitNo, skillNo));               
            });
            lobbyDataManager.onClickUnitDetail_ToUnitMenu.AddListener(() =>
            {
                DeckEditContext.UnitDetailToUnitMenu();
            });
            lobbyDataManager.onClickUnitDetail_ToUnitImage.AddListener((unitNo) =>
            {
                DeckEditContext.UnitDetailToUnitImage(unitNo);
            });
            lobbyDataManager.onClickUnitDetail_ToChangeShortcut.AddListener((unitNo) =>
            {
                DeckEditContext.UnitDetailToChangeShortcut(unitNo);
            });
            lobbyDataManager.onClickUnitDetail_ToSkillPreview.AddListener((unitNo, skillNo) =>
            {
                DeckEditContext.UnitDetailToSkillPreview(unitNo, skillNo);
            });
        }

        private static void AddEventDeckEditUnitLevelUp()
        {
            lobbyDataManager.onClickUnitLevelUp_ToUnitDetail.AddListener(() =>
            {
                DeckEditContext.UnitLevelUpToUnitDetail();
            });
        }

        private static void AddEventDeckEditUnitImage()
        {
            lobbyDataManager.onClickUnitImage_ToUnitDetail.AddListener(() =>
            {
                DeckEditContext.UnitImageToUnitDetail();
            });
        }

        private static void AddEventDeckEditSkillLevelUp()
        {
            lobbyDataManager.onClickSkillLevelUp_ToUnitDetail.AddListener(() =>
            {
                DeckEditContext.SkillLevelUpToUnitDetail();
            });
        }

        private static void AddEventDeckEditMagicMenu()
        {
            lobbyDataManager.onClickMagicMenu_SelectMagic.AddListener((no) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.SelectMagic(no));
            });
            lobbyDataManager.onClickMagicMenu_ChangeMagicSort.AddListener(() =>
            {
                DeckEditContext.ChangeMagicSort();
            });
            lobbyDataManager.onClickMagicMenu_OpenMagicSlot.AddListener((slotIdx) =>
            {
                DeckEditContext.OpenMagicSlot(slotIdx);
            });
            lobbyDataManager.onClickMagicMenu_ToUnitMenu.AddListener(() =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.MagicMenuToUnitMenu());
            });
            lobbyDataManager.onClickMagicMenu_ChangeMagicDeck.AddListener((deckNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.ChangeMagicDeck(deckNo));
            });
            lobbyDataManager.onClickMagicMenu_ToMagicDetail.AddListener((no) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.MagicMenuToMagicDetail(no));
            });
            lobbyDataManager.onClickMagicMenu_ToPractice.AddListener(() =>
            {
                DeckEditContext.MagicMenuToPractice();
            });
        }

        private static void AddEventDeckEditMagicSlotOpen()
        {
            lobbyDataManager.onClickOpenMagicSlot_OpenSlot.AddListener((slotIdx) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.OpenSlot(slotIdx));
            });
            lobbyDataManager.onClickOpenMagicSlot_ToMagicMenu.AddListener(() =>
            {
                DeckEditContext.OpenMagicSlotToMagicMenu();
            });
        }
        private static void AddEventDeckEditMagicSlotOpened()
        {
            lobbyDataManager.onClickOpenedMagicSlot_ToMagicMenu.AddListener(() =>
            {
                DeckEditContext.OpenedMagicSlotToMagicMenu();
            });
        }

        private static void AddEventDeckEditMagicDetail()
        {
            lobbyDataManager.onClickMagicDetail_LevelUpMagic.AddListener((magicNo) =>
            {
                coroutineManager.StartCoroutine(DeckEditContext.LevelUpMagic(magicNo));
            });
            lobbyDataManager.onClickMagicDetail_ToMagicMenu.AddListener(() =>
            {
                DeckEditContext.MagicDetailToMagicMenu();
            });
        }

        private static void AddEventDeckEditMagicLevelUp()
        {
            lobbyDataManager.onClickMagicLevelUp_ToMagicDetail.AddListener(() =>
            {
                DeckEditContext.LevelUpMagicToMagicDetail();
            });
        }
        #endregion

        #region TreasureBox
        /// <summary>
        /// Fills the chest slots of the landscape menu and then those of the portrait menu. index
        /// restarts at 0 for each array, while allIndex keeps counting across both. With four slots
        /// each, landscape gets allIndex 0 to 3 and portrait 4 to 7. A box is matched to a slot by
        /// _Index == index, so the same box appears in both layouts.
        /// </summary>
        protected virtual void UpdateTreasureBox(List<TreasureBoxStruct> boxList)
        {
            int allIndex = 0;
            foreach (RectTransform[] boxSlotList in new RectTransform[][] {
                                                                                lobbyCanvasManager.battleMenuCtrl.LandScapeMenu.chestSlot,
                                                                                lobbyCanvasManager.battleMenuCtrl.PortraitMenu.chestSlot,})
            {
                for (int index = 0; index < boxSlotList.Length; ++index)
                {
                    RectTransform boxSlot = boxSlotList[index];

                    TreasureBoxStruct findBox = boxList.Find((item) => { return item._Index == index; });

                    TreasureBoxIconPanel boxIconPanel = Util.GetComponentInChildrenTry<TreasureBoxIconPanel>(boxSlot.transform);
                    if (!boxIconPanel.IsNull())
                    {
                        // A slot with no matching box is switched to the empty state.
                        if (findBox.IsNull())
                        {
                            boxIconPanel.ChangeStateEmpty();
                        }
                        else
                        {
                            TreasureBoxStruct.Status boxCurrentStatus = (TreasureBoxStruct.Status)findBox._Status;
                            // An unlocking box with no time left (_NeedSec of 0 or less) is shown
                            // as opened. Otherwise its remaining seconds are broadcast so that the
                            // icons listening for that index refresh their timer text.
                            if (boxCurrentStatus==TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING)
                            {
                                if (findBox._NeedSec <= 0)
                                {
                                    boxCurrentStatus = TreasureBoxStruct.Status.STATUS_OPENED;
                                }
                                else
                                {
                                    lobbyDataManager.onTreasureBoxRemainTimeSecUpdate.Invoke(findBox._Index, findBox._NeedSec);
                                }
                            }
                            boxIconPanel.ChangeState(findBox._BoxType, boxCurrentStatus);
                        }
                    }
                    else
                    {
                        // A slot without an icon yet gets a new one, parented with
                        // worldPositionStays false so that it keeps its local layout inside the
                        // slot.
                        TreasureBoxIconPanel boxIcon = CreateTresureBoxIcon(findBox, index, allIndex);
                        boxIcon.transform.SetParent(boxSlot.transform, false);
                    }
                    ++allIndex;
                }
            }
        }

        /// <summary>
        /// Creates an empty icon when there is no box, or a typed icon otherwise, applying the same
        /// unlocking-with-no-time-left to opened rule as UpdateTreasureBox. Every icon created here
        /// listens for clicks and for remaining-time broadcasts.
        /// </summary>
        protected virtual TreasureBoxIconPanel CreateTresureBoxIcon(TreasureBoxStruct findBox, int index, int allIndex)
        {
            TreasureBoxIconPanel boxIcon = null;
            if (findBox.IsNull())
            {
                boxIcon = TreasureBoxIconPanel.Create(index, allIndex);
                boxIcon.SetArenaTextEmpty();
            }
            else
            {
                TreasureBoxStruct.Status boxCurrentStatus = (TreasureBoxStruct.Status)findBox._Status;
                if (boxCurrentStatus == TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING
                    && findBox._NeedSec <= 0)
                {
                    boxCurrentStatus = TreasureBoxStruct.Status.STATUS_OPENED;
                }

                boxIcon = TreasureBoxIconPanel.Create(index, allIndex, findBox._BoxType, boxCurrentStatus);
                boxIcon.SetArenaText(findBox._ArenaLevel, findBox._NeedSec);
            }

            boxIcon.onBoxClickEvent.AddListener(TresureBoxClick);

            // One listener is added per created icon. Each broadcast reaches all of them, and
            // TreasureBoxRemainUpdate ignores icons whose boxIndex differs from the broadcast
            // index.
            lobbyDataManager.onTreasureBoxRemainTimeSecUpdate.AddListener((boxIndex, time) =>
            {
                TreasureBoxRemainUpdate(boxIcon, boxIndex, time);
            });

            return boxIcon;
        }

        /// <summary>
        /// Shows whole seconds by truncating, so 59.9 seconds is shown as 59.
        /// </summary>
        protected virtual void TreasureBoxRemainUpdate(TreasureBoxIconPanel instance, int index, float remainTime)
        {
            if (instance.boxIndex == index)
            {
                instance.SetRemainTimeText((int)remainTime);
            }
        }

        /// <summary>
        /// Pairs a reward type and master number with the sprite that represents it.
        /// </summary>
        public class IconData
        {
            public PacketTreasureBoxOpenResult.RewardType type { get; set; }
            public int masterNo { get; set; }
            public Sprite icon { get; set; }
        }

        protected virtual bool isTreasureBoxOpening { get; set; }

        /// <summary>
        /// Looks the clicked box up in the stored list by _Index and ignores unknown indexes. A
        /// locked box starts the unlock confirmation, an unlocking box shows its timer or opens,
        /// and any other status does nothing here.
        /// </summary>
        protected virtual void TresureBoxClick(int boxIndex)
        {
            TreasureBoxStruct findBox = lobbyDataManager.TreasureBox.Find((item) => { return item._Index == boxIndex; });
            if (findBox.IsNull()) { return; }

            TreasureBoxStruct.Status boxCurrentStatus = (TreasureBoxStruct.Status)findBox._Status;
            switch (boxCurrentStatus)
            {
                case TreasureBoxStruct.Status.STATUS_LOCKED:
                    {
                        StartCoroutine(TresureBoxEventOnUnlockStartInternal(findBox));
                        break;
                    }
                case TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING:
                    {
                        StartCoroutine(TresureBoxEventOnUnlockingInternal(findBox));
                        break;
                    }
            }
        }

        protected virtual IEnumerator TresureBoxEventOnUnlockStartInternal(TreasureBoxStruct box)
        {
            bool isUnlock = false;

            // Only one box may be unlocking or opened at a time. If any box is in either state,
            // the player gets a popup and nothing is requested.
            if (lobbyDataManager.TreasureBox.Contains((item) => { return item._Status == (int)TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING || item._Status == (int)TreasureBoxStruct.Status.STATUS_OPENED; }))
            {
                yield return Popup.TreasureBoxAlreadyUnlockingExist();
                yield break;
            }

            // The confirmation popup shows the time the box needs and reports through the callback
            // whether the player agreed. A refusal ends the flow.
            yield return Popup.TreasureBoxUnlockStart(box._NeedSec, (res) => { isUnlock = res; });
            if (!isUnlock) { yield break; }

            PacketTreasureBoxUnlockResult result = null;
            yield return LobbyServerAPI.TreasureBoxUnlockRequest(delegate (PacketTreasureBoxUnlockResult res) { result = res; }, box._BoxId);

            // The unlock result is not examined here. The display is refreshed from the box list
            // the server sends back in answer to this request.
            LobbyServerAPI.TreasureBoxListRequest();
        }

        protected virtual IEnumerator TresureBoxEventOnUnlockingInternal(TreasureBoxStruct box)
        {
            // While time remains, the popup shows the remaining seconds. Once _NeedSec reaches 0
            // or less, the box opening starts instead.
            if (box._NeedSec > 0.0f)
            {
                yield return Popup.TreasureBoxUnlocking(box._NeedSec);
                yield break;
            }

            StartCoroutine(TresureBoxOpenLoadInternal(box));
        }
        #endregion

        #region UnitSell
        /// <summary>
        /// Entry to the sell flow, which moves through the states None, Select, Confirm and back.
        /// It runs only from None. If the player does not own the unit, the flow closes again and
        /// the state returns to None.
        /// </summary>
        protected virtual void SellUnitSelectNum(int masterNo)
        {
            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.None)
            {
                return;
            }
            lobbyDataManager.unitSellState = LobbyDataManager.UnitSellState.Select;

            UnitStruct unitData = LobbyDataContext.GetUnitData(masterNo);
            if (unitData.IsNull())
            {
                CloseUnitSellResult();
                return;
            }

            Data.Unit unit = masterDataManager.unit.Find(masterNo);
            Data.UnitLevel level = masterDataManager.unitLevel.Find(masterNo, unitData.Level);

            // The count starts at 1, and the total starts at one unit's sell_price. The upper
            // limit comes from the owned unit's Exp field, so a sell_price of 100 with an Exp of 5
            // allows totals from 100 up to 500.
            lobbyDataManager.currentUnitSellNum = 1;
            lobbyDataManager.baseUnitSellPrice = unit.sell_price;
            lobbyDataManager.currentUnitSellSumPrice = unit.sell_price;
            lobbyDataManager.maxUnitSellNum = unitData.Exp;

            lobbyDataManager.sellUnitMasterNo = masterNo;

            lobbyCanvasManager.CreateSellUnitSelect();
        }

        /// <summary>
        /// Moves from Select to Confirm and swaps the selection window for the confirmation window.
        /// Calls in any other state are ignored.
        /// </summary>
        protected virtual void SellUnitConfrim()
        {
            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.Select)
            {
                return;
            }

            lobbyDataManager.unitSellState = LobbyDataManager.UnitSellState.Confirm;
            lobbyCanvasManager.DestroySellUnitSelect();
            lobbyCanvasManager.CreateSellUnitConfirm();
        }

        /// <summary>
        /// Moves from Confirm back to Select and reopens the count selection with the values
        /// already chosen.
        /// </summary>
        protected virtual void SellUnitBackToNumSelect()
        {
            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.Confirm)
            {
                return;
            }

            lobbyDataManager.unitSellState = LobbyDataManager.UnitSellState.Select;
            lobbyCanvasManager.DestroySellUnitConfirm();
            lobbyCanvasManager.CreateSellUnitSelect();
        }

        /// <summary>
        /// The confirmation window is closed before the state check, so a stray call still removes
        /// it. The state drops back to Select during the request, so a second apply arriving while
        /// the first waits fails the Confirm check.
        /// </summary>
        protected virtual IEnumerator SellUnitSelectApply()
        {
            lobbyCanvasManager.DestroySellUnitConfirm();

            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.Confirm)
            {
                yield break;
            }
            lobbyDataManager.unitSellState = LobbyDataManager.UnitSellState.Select;

            PacketUnitSellResult response = null;
            yield return LobbyServerAPI.UnitSellRequest(
                                            delegate (PacketUnitSellResult res) { response = res; },
                                            lobbyDataManager.sellUnitMasterNo, lobbyDataManager.currentUnitSellNum);

            // A null response or a non-success result closes the whole flow. A popup is shown only
            // when a result code exists, and it is not waited on.
            if (response.IsNull() || response._Result != (int)PacketUnitSellResult.Result.SUCCESS)
            {
                if (!response.IsNull()) { Popup.UnitSellResultPopup((PacketUnitSellResult.Result)response._Result); }

                CloseUnitSellResult();
                yield break;
            }
            lobbyDataManager.packetUnitSellResult = response;

            // On success, the returned gold replaces the stored amount and the returned unit data
            // is applied to deck editing before the result window opens. The state stays Select
            // until CloseUnitSellResult.
            lobbyDataManager.Gold = response._Gold;

            lobbyCanvasManager.deckEditSellUnit(response._Unit);

            lobbyCanvasManager.CreateSellUnitResult();
        }

        /// <summary>
        /// Returns the sell flow to None and zeroes every sell value. It destroys all three sell
        /// windows whichever one is open, so it is safe to use from any step.
        /// </summary>
        protected virtual void CloseUnitSellResult()
        {
            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.None)
            {
                lobbyDataManager.unitSellState = LobbyDataManager.UnitSellState.None;
            }

            lobbyDataManager.sellUnitMasterNo = 0;
            lobbyDataManager.currentUnitSellNum = 0;
            lobbyDataManager.maxUnitSellNum = 0;
            lobbyDataManager.baseUnitSellPrice = 0;
            lobbyDataManager.currentUnitSellSumPrice = 0;
            lobbyDataManager.packetUnitSellResult = null;

            lobbyCanvasManager.DestroySellUnitSelect();
            lobbyCanvasManager.DestroySellUnitConfirm();
            lobbyCanvasManager.DestroySellUnitResult();
        }

        /// <summary>
        /// Only works in Select, and never goes above maxUnitSellNum. The total is recalculated
        /// from the base price, so with a base of 100, going from 3 to 4 gives 400. Both the count
        /// and the total are then broadcast to the UI.
        /// </summary>
        protected virtual void UpdateUnitSellNumPlus()
        {
            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.Select)
            {
                return;
            }

            if (lobbyDataManager.currentUnitSellNum < lobbyDataManager.maxUnitSellNum)
            {
                ++lobbyDataManager.currentUnitSellNum;
                lobbyDataManager.currentUnitSellSumPrice = lobbyDataManager.baseUnitSellPrice * lobbyDataManager.currentUnitSellNum;
                lobbyDataManager.onUnitSellNumUpdate.Invoke(lobbyDataManager.currentUnitSellNum);
                lobbyDataManager.onUnitSellSumPrirceUpdate.Invoke(lobbyDataManager.currentUnitSellSumPrice);
            }
        }
        /// <summary>
        /// The lower limit is 1, so the count never reaches zero. The total and the broadcasts
        /// follow the same rule as UpdateUnitSellNumPlus.
        /// </summary>
        protected virtual void UpdateUnitSellNumMinus()
        {
            if (lobbyDataManager.unitSellState != LobbyDataManager.UnitSellState.Select)
            {
                return;
            }

            if (lobbyDataManager.currentUnitSellNum > 1)
            {
                --lobbyDataManager.currentUnitSellNum;
                lobbyDataManager.currentUnitSellSumPrice = lobbyDataManager.baseUnitSellPrice * lobbyDataManager.currentUnitSellNum;
                lobbyDataManager.onUnitSellNumUpdate.Invoke(lobbyDataManager.currentUnitSellNum);
                lobbyDataManager.onUnitSellSumPrirceUpdate.Invoke(lobbyDataManager.currentUnitSellSumPrice);
            }
        }
        #endregion

        /// <summary>
        /// Banners flagged isOpenInApp open in the in-app web view; all others go to the external
        /// browser through Application.OpenURL.
        /// </summary>
        protected virtual void OnBannerClick(BannerButton button)
        {
            Data.Environment env = SystemManager.instance.appDataManager.environment;

            if (button.isOpenInApp)
            {
                StartCoroutine(OnShopWebInternal(button.linkUrl));
            }
            else
            {
                Application.OpenURL(button.linkUrl);
            }
        }
        protected virtual void OnWebFaq()
        {
            Data.Environment env = SystemManager.instance.appDataManager.environment;
            StartCoroutine(OnShopWebInternal(env.web_QandA_address));
        }
        protected virtual void OnWebInfo()
        {
            Data.Environment env = SystemManager.instance.appDataManager.environment;
            StartCoroutine(OnShopWebInternal(env.web_info_address));
        }

        /// <summary>
        /// Stays true while a web view coroutine is running, so repeated clicks on banners, FAQ or
        /// info do not open a second view.
        /// </summary>
        protected virtual bool isOpenShopWebView { get; set; }
        protected virtual IEnumerator OnShopWebInternal(string openUri)
        {
            if(isOpenShopWebView) { yield break; }

            GarnorexAuth auth = Solnemex.SolnemexSingletonBehaviour<GarnorexAuth>.instance;
            Data.Environment env = SystemManager.instance.appDataManager.environment;

            isOpenShopWebView = true;
            // Opens the view with the account ID and token from the auth singleton, fixed Android
            // and Google Play codes, the environment's language-specific web URI, and the target
            // URI. The flag is cleared only after this coroutine ends.
            yield return WebAPI.OpenWebView(null, auth.GarnorexID, auth.GarnorexToken, PlatformCode.Android, DistributionCode.GooglePlay
                        , env.webUriFromLang, openUri, env);

            isOpenShopWebView = false;
        }
        
        protected virtual void OnShowUserId()
        {
            // Shows the AccountCode from the last successful lobby login, which AuthExec stores on
            // appDataManager.
            StartCoroutine(OkPopupView.Execute("UserID", string.Format("{0}", SystemManager.instance.appDataManager.lastLobbyAuthResult.AccountCode), "OK", null));
        }

        protected virtual void OnGameConfig()
        {
            // The options view is attached to the overlay canvas with worldPositionStays false, so
            // it keeps its own local layout.
            GameOptionVariableView configView = GameOptionVariableView.Create();
            configView.transform.SetParent(canvasManager.overlayCanvas, false);
        }
        /// <summary>
        /// Receives every packet routed in InitPhase and dispatches on packetId. Packet IDs without
        /// a statement here are ignored. Kick and removal notices start coroutines because they
        /// wait for a running matching to cancel and for their popups.
        /// </summary>
        protected virtual void RecivePacket(ExchangePacket packet)
        {
            switch (packet.packetId)
            {
                case PacketId.UNIT_LIST:
                    LobbyUpdateContext.UpdateUnitList(packet.GetReceivePacket<PacketUnitListResult>());
                    break;

                case PacketId.UNIT_LEVEL_UP:
                    break;

                case PacketId.DECK_LIST:
                    LobbyUpdateContext.UpdateDeckList(packet.GetReceivePacket<PacketDeckListResult>());
                    break;

                case PacketId.DECK_ENTRY_UNIT:
                    break;

                case PacketId.DECK_ACTIVE:
                    break;

                case PacketId.SKILL_LEVEL_UP:
                    break;

                case PacketId.DECK_ENTRY_MAGIC:
                    break;

                case PacketId.MAGIC_LIST:
                    break;

                case PacketId.MAGIC_LEVEL_UP:
                    break;

                case PacketId.DECK_OPEN_MAGIC_INDEX:
                    LobbyUpdateContext.UpdateOpenMagicIndex(packet.GetReceivePacket<PacketDeckOpenMagicIndexResult>());
                    break;

                case PacketId.TREASURE_BOX_LIST:
                    {
                        PacketTreasureBoxListResult result = packet.GetReceivePacket<PacketTreasureBoxListResult>();
                        // The stored box list is replaced as a whole. TresureBoxClick and the
                        // unlock check read from this list.
                        lobbyDataManager.TreasureBox = result._BoxList;
                        break;
                    }

                case PacketId.ROOM_MEMBER_LIST: FriendBattleRoomMemberUpdate(packet.GetReceivePacket<PacketRoomMemberList>()); break;
                case PacketId.ROOM_KICK_NOTIFY: StartCoroutine(FriendBattleRoomKicked(packet.GetReceivePacket<PacketRoomKickNotify>())); break;
                case PacketId.ROOM_REMOVE_NOTIFY: StartCoroutine(FriendBattleRoomRemove(packet.GetReceivePacket<PacketRoomRemoveNotify>())); break;
                case PacketId.ROOM_RESUME_NOTIFY: FriendBattleRoomResume(packet.GetReceivePacket<PacketRoomResumeNotify>()); break;
            }
        }
    }
}

/*
 * Drives one online battle from map loading to the return to the lobby. ChangeToBattle loads the
 * arena scene through LoadMap and then creates a SceneBattle object. Its Start runs InitPhase,
 * which connects, authenticates, registers packet handlers, preloads units and magic cards, then
 * waits for the server's ready packet. BattleReadyPhase waits for the start packet and builds the
 * HUD. BattlePhase hit-tests units every frame until BattleEndPhase stops it, and BackToLobbyPhase
 * logs out and calls ExitSceneExec. The phases hand off through the response properties, which
 * packet callbacks fill and the coroutines poll each frame, while RecivePacket routes incoming
 * packets by id to units and score data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Solnemex;
using Solnemex.Extension.Standard;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.garnorex.auth;

namespace ZENVITEC
{
    public class SceneBattle : SolnemexBehaviour
    {
        /// <summary>
        /// Connection and match details that InitPhase needs: the battle server host and port, the
        /// matching number sent with BattleConnectStart, and the arena number used to look up the
        /// battle BGM.
        /// </summary>
        public interface ImatchingData
        {
            string host { get; }
            int port { get; }
            long matchingNo { get; }
            int battleTime { get; }
            int arenaNo { get; }
        }

        /// <summary>
        /// Wraps the PacketMatchingResult from normal matchmaking, and each getter reads the
        /// matching field of the stored packet on every access.
        /// </summary>
        private class NormalMatchingData : ImatchingData
        {
            public NormalMatchingData(PacketMatchingResult packet)
            {
                this.packet = packet;
            }

            private PacketMatchingResult packet { get; set; }

            public int battleTime { get { return packet.BattleTimeSecond; } }
            public string host { get { return packet.BattleServerHost; } }
            public long matchingNo { get { return packet.MatchingNo; } }
            public int port { get { return packet.BattleServerPort; } }
            public int arenaNo { get { return packet.ArenaNo; } }
        }

        /*
         *  SceneManager
         */
        protected static BattleSceneManager battleSceneManager
        {
            // Resolved on every access. Each static manager property below reads its manager
            // through this singleton each time, so none of them keeps its own reference.
            get { return SolnemexSingletonBehaviour<BattleSceneManager>.instance; }
        }

        protected static CoroutineManager coroutineManager
        {
            get { return battleSceneManager.coroutineManager; }
        }

        protected static CanvasManager canvasManager
        {
            get { return battleSceneManager.canvasManager; }
        }

        protected static DownloadManager downloadManager
        {
            get { return battleSceneManager.downloadManager; }
        }

        protected static AssetBundleManager assetBundleManager
        {
            get { return battleSceneManager.assetBundleManager; }
        }

        protected static MasterDataManager masterDataManager
        {
            get { return battleSceneManager.masterDataManager; }
        }

        protected static SoundManager soundManager
        {
            get { return battleSceneManager.soundManager; }
        }

        protected static ConnectionManager battleConnectionManager
        {
            get { return battleSceneManager.battleConnectionManager; }
        }

        protected static EffectManager effectManager
        {
            get { return battleSceneManager.effectManager; }
        }

        protected static MagicCardManager magicCardManager
        {
            get { return battleSceneManager.magicCardManager; }
        }

        protected static SkillCollisionManager skillCollisionManager
        {
            get { return battleSceneManager.skillCollisionManager; }
        }

        protected static UnitControllerManager unitControllerManager
        {
            get { return battleSceneManager.unitControllerManager; }
        }

        protected static MapManager mapManager
        {
            get { return battleSceneManager.mapManager; }
        }

        protected static BattleCanvasManager battleCanvasManager
        {
            get { return battleSceneManager.battleCanvasManager; }
        }

        protected static BattleGameDataManager battleGameDataManager
        {
            get { return battleSceneManager.battleGameDataManager; }
        }

        /// <summary>
        /// Count of loading steps done so far. ChangeToBattleInternal sets it to 0 before the first
        /// UpdateProgress.
        /// </summary>
        protected int currentProgress { get; set; }

        // 生成処理個数
        // 本来はカウントなどから算出するのが望ましい
        private int maxProgress { get { return 19; } }

        /// <summary>
        /// Advances one step and reports currentProgress out of maxProgress to the loading screen.
        /// The code here calls it once from ChangeToBattleInternal and seven times in InitPhase,
        /// and also hands it to UnitContext.Initialize as a callback. The first call after the
        /// reset reports 1 of 19.
        /// </summary>
        protected virtual void UpdateProgress()
        {
            currentProgress += 1;
            SystemManager.instance.loadingManager.UpdateProgress(currentProgress, maxProgress);
        }

        /// <summary>
        /// Runs the load on SystemManager's coroutine manager, because no SceneBattle exists until
        /// ChangeToBattleInternal creates one after the map scene has loaded.
        /// </summary>
        public static Coroutine ChangeToBattle(int arenaId)
        {
            // バトル中は処理落ちが起こるためフレームレートを下げておく
            Application.targetFrameRate = 30;
            return SystemManager.instance.coroutineManager.StartCoroutine(ChangeToBattleInternal(arenaId));
        }

        /// <summary>
        /// Shows the loading screen, waits for LoadMap, then adds an event system and creates the
        /// SceneBattle object. The reset and UpdateProgress here run before Unity calls the new
        /// object's Start, so the count is already 1 when InitPhase adds its steps.
        /// </summary>
        public static IEnumerator ChangeToBattleInternal(int arenaId)
        {
            /*
             *  ローディング
             */
            SystemManager.instance.loadingManager.Create();
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_014"));
            yield return coroutineManager.StartCoroutine(LoadMap(arenaId));

            SolnemexBehaviour.Util.InstantiateGameObject(Environment.Resource.eventSystem, null, false);
            // バトル開始
            var sceneScript = SolnemexBehaviour.Util.CreateGameObject<SceneBattle>("SceneBattle");
            sceneScript.currentProgress = 0;
            sceneScript.UpdateProgress();
        }

        /// <summary>
        /// Looks up the arena's map bundle path, loads that asset bundle, then opens the scene
        /// named after the bundle file. The scene name is the file name without its extension, in
        /// upper case: a path ending in maps/arena01.bundle gives ARENA01. EndUnloadBlock closes
        /// the BeginUnloadBlock only after the scene reports isLoaded and one further frame has
        /// passed.
        /// </summary>
        protected static IEnumerator LoadMap(int arenaId)
        {

            var arenaData = SystemManager.instance.masterDataManager.arena.Find(arenaId);
            // バトル用の背景マップをロード
            var bundlePath = arenaData.map;
            SystemManager.instance.assetBundleManager.BeginUnloadBlock();
            // The result callback is empty: only completion of the bundle load matters before the
            // scene is opened.
            yield return Context.Load.LoadManagedAssetBundle
            (
                (res) =>
                {
                },
                bundlePath
            );

            // バンドルをロード
            var mapSceneName = Path.GetFileNameWithoutExtension(bundlePath);
            var sceneName    = mapSceneName.ToUpper();
            yield return SceneManager.LoadSceneAsync(sceneName);
            yield return new WaitUntil(() => SceneManager.GetSceneByName(sceneName).isLoaded);
            yield return null;
            SystemManager.instance.assetBundleManager.EndUnloadBlock();
        }

        /// <summary>
        /// Filled by the packet callbacks registered in InitPhase, or by BattleEndPhase for
        /// battleEndResponse, and polled each frame by the phase coroutines. Each one stays null
        /// until its packet arrives. authResponse also stays null when the connection check fails.
        /// </summary>
        protected virtual PacketAuthResult authResponse { get; set; }
        protected virtual PacketBattleStartCharacterList startCharaListResponse { get; set; }
        protected virtual PacketBattleReady readyResponse { get; set; }
        protected virtual PacketBattleStart startResponse { get; set; }
        protected virtual PacketBattleConnectResponse battleConnectResponse { get; set; }
        protected virtual PacketBattleEnd battleEndResponse { get; set; }

        /// <summary>
        /// Handles of the running phases. InitPhase and BattleReadyPhase each start the next phase,
        /// and NoGamePhase and BattleEndPhase use these handles to stop whichever one is running.
        /// </summary>
        protected virtual Coroutine initPhaseCoroutine { get; set; }
        protected virtual Coroutine readyPhaseCoroutine { get; set; }
        protected virtual Coroutine battlePhaseCoroutine { get; set; }

        /// <summary>
        /// Unity calls this once after ChangeToBattleInternal creates the object. It starts
        /// InitPhase with the normal matchmaking result, and BattleEndPhase later puts sleepTimeout
        /// back to the system setting.
        /// </summary>
        protected virtual void Start()
        {
            // スリープ回避
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // バトル初期化
            initPhaseCoroutine = StartCoroutine(InitPhase(new NormalMatchingData(
                SystemManager.instance.appDataManager.matchingInfo)));
        }

        /// <summary>
        /// Advances the battle clock and stamp state each frame, but skips any frame in which
        /// battleGameDataManager reports IsNull.
        /// </summary>
        protected virtual void Update()
        {
            if (battleGameDataManager.IsNull())
            {
                return;
            }

            Context.GameData.UpdateBattleTime();
            Context.GameData.UpdateStampData();
        }

        /// <summary>
        /// Sets up the battle in a fixed order: BGM and BattleSceneManager initialization, server
        /// connection and authentication, packet handlers, the BattleConnectStart request, then
        /// resource loading once the character list arrives. It ends by reporting load end, waiting
        /// for BATTLE_READY, placing units at the given positions and starting BattleReadyPhase. A
        /// failed authentication ends it before any of the later steps.
        /// </summary>
        protected virtual IEnumerator InitPhase(ImatchingData matchingData)
        {
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_015"));
            //情報取得
            var arena = masterDataManager.arena.Find(matchingData.arenaNo);
            Context.Sound.CrossFadeBGM(PathExtension.Combine(new[] { Environment.Path.bgmDirectory, arena.battle_bgm }));
            // バトル用インスタンス初期化
            yield return SolnemexSingletonBehaviour<BattleSceneManager>.instance.Initialize(matchingData);
            // 各パケットを受信時の処理を登録
            battleConnectionManager.RegistReceiveAllPacketEvent(RecivePacket);

            UpdateProgress();

            // バトルサーバー接続
            battleConnectionManager.DisConnect();
            battleConnectionManager.Connect(matchingData.host, matchingData.port);
            // Gives the connection one frame before isConnected is checked. If it is still false,
            // authentication is skipped and authResponse stays null, which the check below treats
            // as a failure.
            yield return null;
            if (battleConnectionManager.isConnected)
            {
                yield return Context.BattleServerAPI.ServerAuthStart
                (
                    (response) =>
                    {
                        authResponse = response;
                    },
                    GarnorexAuth.instance.GarnorexID,
                    GarnorexAuth.instance.GarnorexToken,
                    Environment.appVersion
                );
            }
            // Covers both a missing auth response and a nonzero error_code. The yield break ends
            // InitPhase, so no handlers, loading or later phases follow.
            if (authResponse.IsNull() || authResponse.error_code != 0)
            {
                SystemManager.instance.loadingManager.SetActive(false);
                yield return Context.ErrorContext.LostConnection();
                yield break;
            }
            // Added only after authentication has succeeded, so this handler covers connection
            // loss from here on.
            battleConnectionManager.lostConnection += () =>
            {
                Context.ErrorContext.LostConnection();
            };

            UpdateProgress();

            // バトル処理用パケット受信処理をセット
            Context.BattleServerAPI.WaitReceivePacket<PacketBattleStartCharacterList>(res =>
            {
                startCharaListResponse = res;
                battleGameDataManager.packetBattleStartCharacterList = res;
            }, PacketId.BATTLE_CHARA_LIST);

            Context.BattleServerAPI.WaitReceivePacket<PacketBattleReady>(res =>
            {
                readyResponse = res;
            }, PacketId.BATTLE_READY);

            Context.BattleServerAPI.WaitReceivePacket<PacketBattleStart>(res =>
            {
                startResponse = res;
            }, PacketId.BATTLE_START);

            // BATTLE_END also has a case in RecivePacket, which stops the battle clock and turns
            // off unit movement.
            Context.BattleServerAPI.WaitReceivePacket<PacketBattleEnd>(res =>
            {
                // 戦闘終わり処理
                StartCoroutine(BattleEndPhase(res));
            }, PacketId.BATTLE_END);
            // 最後まで戦闘した時にもらえる結果
            Context.BattleServerAPI.WaitReceivePacket<PacketBattleResult>(res =>
            {
                // 戦果データの格納
                battleGameDataManager.packetBattleResult = res;
            }, PacketId.BATTLE_RESULT);
            // 戦闘開始時送信
            yield return Context.BattleServerAPI.BattleConnectStart(
                res =>
                {
                },
                matchingData.matchingNo
            );
            // Waits frame by frame until the BATTLE_CHARA_LIST handler has stored the list, since
            // magic cards and units are built from it.
            while (startCharaListResponse.IsNull())
            {
                yield return null;
            }

            UpdateProgress();

            //  読み込み完了テキストに変更
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_014"));

            // スタンプ送信
            battleGameDataManager.onSendStampRequest.AddListener(Context.EventContext.StampSendExec);
            // The request events on battleGameDataManager are wired to the contexts that execute
            // them here, after the character list exists and before BattleReadyPhase creates the
            // HUD.
            battleGameDataManager.onSwitchUnitRequest.AddListener(Context.UnitContext.SwitchUnitFromUnitCtrlsIndex);

            // リザルトタイムライン表示
            battleGameDataManager.onResultTimelineClick.AddListener(battleCanvasManager.CreateTimelineUI);
            battleGameDataManager.onResultTimelineCloseClick.AddListener(battleCanvasManager.DestroyTimelineUI);

            // 魔法カード
            Context.MagicCard.Initialize(startCharaListResponse);
            // Magic cards are set up from the character list and their effects preloaded before
            // unit setup. Each finished loading step adds one UpdateProgress.
            yield return Context.MagicCard.PreloadMagicEffects();
            UpdateProgress();

            // ユニット初期化
            yield return Context.UnitContext.Initialize(startCharaListResponse, Camera.main, UpdateProgress);
            // Besides this call, UpdateProgress is also handed to UnitContext.Initialize above as
            // a callback.
            UpdateProgress();

            yield return Context.UnitContext.PreloadUnitResource();
            UpdateProgress();

            yield return Context.GameData.LoadUnitIcons();
            UpdateProgress();

            // Tells the server that this client has finished loading. The BATTLE_READY reply,
            // stored as readyResponse by its handler, is what the next loop waits for, and it
            // carries the CharacterPosition used to place the units.
            Context.BattleServerAPI.SendBattleLoadEnd();
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_016"));
            // 他のユニットのロード完了通知を待つ
            while (readyResponse.IsNull())
            {
                yield return null;
            }
            // 戦場の初期位置にユニット移動
            Context.UnitContext.AlignmentUnits(readyResponse.CharacterPosition);
            // Removes the loading screen and matching background, then clears initPhaseCoroutine
            // before starting BattleReadyPhase, so NoGamePhase checks readyPhaseCoroutine from
            // here on.
            SystemManager.instance.loadingManager.SetActive(false);
            battleCanvasManager.DestroyMatchingBack();
            initPhaseCoroutine = null;
            readyPhaseCoroutine = StartCoroutine(BattleReadyPhase());
        }

        /// <summary>
        /// Fades in, creates the status and count UIs with the READY banner, then waits for the
        /// BATTLE_START packet stored in startResponse. Movement is turned on by RecivePacket's
        /// BATTLE_START case. This coroutine sets the camera, builds the HUD, hooks the respawn
        /// popup check and starts BattlePhase.
        /// </summary>
        protected virtual IEnumerator BattleReadyPhase()
        {
            // バトルが開始するまでの待機状態。３秒ルール中
            // プレイヤーの操作を受け付けない

            // フェードイン
            SystemManager.instance.screenFade.FadeIn();

            battleCanvasManager.CreateStatusUI();
            battleCanvasManager.CreateCountUI();
            battleCanvasManager.DispReady();

            while (startResponse.IsNull())
            {
                yield return null;
            }

            // バトル準備完了のためカメラの向きを調整する
            Context.UnitContext.SetUnitCamera();

            // HUD生成
            battleCanvasManager.CreateFollowUI();
            battleCanvasManager.CreateMainUI();
            battleCanvasManager.DispFight();

            //死亡後復活時のポップアップのチェックを行う
            unitControllerManager.playerUnitNow.onRebindModule.AddListener(BattleCanvasManager.Context.CheckCreatePopup);

            battlePhaseCoroutine = StartCoroutine(BattlePhase());
        }

        /// <summary>
        /// Loops every frame until BattleEndPhase stops it, updating magic and units and then
        /// hit-testing each unit. Dead, respawn-invincible and hidden units skip HitTest, hits from
        /// dead owners are dropped, and a rolling unit is tested but nothing is applied to it.
        /// Otherwise effects, hit sound and hit stop play, while shake, camera shake and the hit
        /// packet are skipped when a counter skill triggers.
        /// </summary>
        protected virtual IEnumerator BattlePhase()
        {
            while (true)
            {
                Context.MagicCard.UpdateMagic();
                Context.UnitContext.UpdateUnits();

                foreach (var unit in unitControllerManager.allModules)
                {
                    // 死亡中と復活はじき無効状態中は当たり判定処理をしない
                    if (unit.state == UnitGameData.UnitState.Dead)
                    {
                        continue;
                    }
                    if (unit.isRespawnInvincible)
                    {
                        continue;
                    }
                    // ユニットが存在していない場合当たり判定処理を行わない
                    if (unit.isSystemHide)
                    {
                        continue;
                    }

                    var hitResults = Context.Collision.HitTest(unit);
                    // Builds a new array keeping only hits whose owning unit is not Dead. For
                    // example, three hits with one from a dead owner leave two.
                    hitResults = Array.FindAll(hitResults, item =>
                    {
                        var controller = unitControllerManager.Find(item.ownerUnitId);
                        return controller.state != UnitGameData.UnitState.Dead;
                    });

                    // ローリング中は攻撃を回避する
                    if (unit.isRollInvincible)
                    {
                        continue;
                    }

                    Context.Effect.SpownHitEffect(hitResults);
                    // The hit sound is placed at the local player's unit position, whichever unit
                    // was hit.
                    Context.Sound.PlayHitSound(hitResults, unitControllerManager.playerUnitNow.transform.position);
                    Context.UnitContext.HitStop(unit, hitResults);
                    // カウンター系スキルが発動するときはここで処理を止めて、後は相手からのパケットを待つ
                    if (Context.SkillContext.CheckCounterSkill(unit, hitResults))
                    {
                        continue;
                    }
                    Context.UnitContext.ShakeUnit(unit, hitResults);
                    Context.CameraContext.SetCameraShake(unit, hitResults);
                    // Sent last, so the server only receives hits that passed the dead,
                    // invincibility, rolling and counter checks.
                    Context.BattleServerAPI.SendHitDefencePacket(unit, hitResults);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Started by the BATTLE_END handler. Restores normal sleep, shows FINISH, stops
        /// BattlePhase and tears down the battle HUD, then resets units during a one-second wait.
        /// With a response, it waits for the BATTLE_RESULT packet and shows the result UI until the
        /// close event fires, then starts BackToLobbyPhase. With a null response it stops after the
        /// reset.
        /// </summary>
        protected virtual IEnumerator BattleEndPhase(PacketBattleEnd response)
        {
            // スリープ解除
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            battleEndResponse = response;
            // フィニッシュを表示
            battleCanvasManager.DispFinish();
            // ここでバトルフェイズを停止
            if (!battlePhaseCoroutine.IsNull())
            {
                // battlePhaseCoroutine is still null if the end packet arrives before
                // BattleReadyPhase has started BattlePhase; then nothing is stopped and no frame
                // is waited.
                StopCoroutine(battlePhaseCoroutine);
                yield return null;
            }

            battleCanvasManager.DestroyMainUI();
            battleCanvasManager.DestroyDeathPopup();
            battleCanvasManager.DestroyFollowUI();
            // 描画位置戻す
            var unitResetCoroutine = StartCoroutine(Context.UnitContext.BattleEndExec());
            // とりあえずプレイヤー以外操作を受け取らないように
            unitControllerManager.playerInputter.Reset();
            // FIN演出見るために1秒待ってから結果受け取りに移行
            yield return new WaitForSecondsRealTime(1f);

            // The reset coroutine ran during the one-second wait. If it has already finished, this
            // continues at once; if it takes 1.5 s, the total pause is 1.5 s instead of 1 s.
            yield return unitResetCoroutine;

            // エラーで結果が受け取れていない場合はここで画面を抜ける処理を行う
            if (response.IsNull())
            {
                yield break;
            }

            // 戦績データの最終通信を待つ
            while (battleGameDataManager.packetBattleResult.IsNull())
            {
                yield return null;
            }

            //表示ができるか戻っていいか
            var goToLobbyFlg = false;

            // goToLobbyFlg is a local captured by this listener, and the loop below polls it each
            // frame until the result screen's close event sets it.
            battleGameDataManager.onResultCloseClick.AddListener(() =>
            {
                goToLobbyFlg = true;
            });

            battleCanvasManager.CreateResultUI();

            while (!goToLobbyFlg)
            {
                yield return null;
            }

            StartCoroutine(BackToLobbyPhase());
        }
        /// <summary>
        /// Fades out BGM and screen, sends the logout and disconnects, then switches to the lobby
        /// and calls ExitSceneExec to release the battle managers. It runs both after a finished
        /// battle and at the end of NoGamePhase.
        /// </summary>
        protected virtual IEnumerator BackToLobbyPhase()
        {
            // ロビーに戻る前にBGM消す
            Context.Sound.FadeOutBGM();
            // ロビーに戻るフェイドアウト
            yield return SystemManager.instance.screenFade.FadeOut(false);

            // バトルサーバーのログアウト
            Context.BattleServerAPI.ServerLogOutSend();

            // ここでバトルサーバーログアウト送信の結果を待つ為にnullを挟む
            yield return null;
            battleConnectionManager.DisConnect();

            SceneLobby.ChangeToLobbyFull();
            ExitSceneExec();
        }

        /// <summary>
        /// Static teardown that returns at once if no BattleSceneManager instance exists, and
        /// checks each manager with IsNull before using it. The background preload is stopped on
        /// coroutineManager, since Unity's StopCoroutine only stops a coroutine started on that
        /// same behaviour. The unload block is then ended and the reference cleared, so a repeated
        /// call skips this step. It finishes with BattleSceneManager.Release.
        /// </summary>
        public static void ExitSceneExec()
        {
            if (BattleSceneManager.isInstanceNull)
            {
                return;
            }
            // フリーゼになる対策
            if (!unitControllerManager.IsNull())
            {
                if (!unitControllerManager.backGroundPreloadCoroutine.IsNull())
                {
                    coroutineManager.StopCoroutine(unitControllerManager.backGroundPreloadCoroutine);
                    assetBundleManager.EndUnloadBlock();
                    unitControllerManager.backGroundPreloadCoroutine = null;
                }
            }
            // 戦果用データを初期化する
            if (!battleGameDataManager.IsNull())
            {
                battleGameDataManager.Destroy();
            }
            // 接続情報が切れていない場合ここで切る
            if (!battleConnectionManager.IsNull())
            {
                battleConnectionManager.DisConnect();
            }

            BattleSceneManager.Release();
        }

        /// <summary>
        /// Started on BATTLE_NO_GAME_FINISH. If InitPhase is still running, it is stopped and the
        /// loading screen and matching background it would have removed are cleared. Otherwise
        /// BattleReadyPhase is stopped if its handle is set, and if neither is set nothing is
        /// stopped. It then waits for the no-match popup and runs BackToLobbyPhase to completion.
        /// </summary>
        protected virtual IEnumerator NoGamePhase()
        {
            // 人がそろわなくてマッチングゲームが行えなかったから戻る
            if (!initPhaseCoroutine.IsNull())
            {
                StopCoroutine(initPhaseCoroutine);
                initPhaseCoroutine = null;
                SystemManager.instance.loadingManager.SetActive(false);
                battleCanvasManager.DestroyMatchingBack();
            }
            else if(!readyPhaseCoroutine.IsNull())
            {
                StopCoroutine(readyPhaseCoroutine);
                readyPhaseCoroutine = null;
            }
            yield return Context.Popup.BattleNoMatch();
            yield return StartCoroutine(BackToLobbyPhase());
        }

        /// <summary>
        /// Registered in InitPhase through RegistReceiveAllPacketEvent. It routes each packet by
        /// packetId and reads the payload with the GetReceivePacket type for that id. Ids that are
        /// not listed fall to default and are ignored.
        /// </summary>
        protected virtual void RecivePacket(ExchangePacket packet)
        {
            switch (packet.packetId)
            {
                case PacketId.BATTLE_NO_GAME_FINISH:
                    StartCoroutine(NoGamePhase());
                    break;
                case PacketId.BATTLE_MOVE:
                    Context.UnitContext.UnitMove(packet.GetReceivePacket<PacketCharacterPosition>());
                    break;
                case PacketId.BATTLE_JUMP:
                    Context.UnitContext.UnitJump(packet.GetReceivePacket<PacketJumpResponse>());
                    break;
                case PacketId.ROLLING:
                    Context.UnitContext.UnitRolling(packet.GetReceivePacket<PacketRollingResponse>());
                    break;
                case PacketId.SKILL_ADJUST_MOVE:
                    Context.UnitContext.SetAdjustMove(packet.GetReceivePacket<PacketSkillAdjustMoveResponse>());
                    break;
                case PacketId.CAST_SPELL:
                    Context.UnitContext.SetCastSpell(packet.GetReceivePacket<PacketCastSpellResponse>());
                    break;
                case PacketId.INVOKE_SKILL:
                    Context.UnitContext.SetInvokeSkill(packet.GetReceivePacket<PacketInvokeSkillResponse>());
                    break;
                case PacketId.SKILL_EXPLODE:
                    Context.UnitContext.SetSkillExplode(packet.GetReceivePacket<PacketSkillExplode>());
                    break;
                case PacketId.SKILL_EXPLODE_LAND:
                    Context.UnitContext.SetSkillExplodeLand(packet.GetReceivePacket<PacketSkillExplodeLand>());
                    break;
                case PacketId.SKILL_EXPLODE_LAND_ONCE:
                    Context.UnitContext.SetSkillExplodeLandOnce(packet.GetReceivePacket<PacketSkillExplodeLandOnce>());
                    break;
                case PacketId.SKILL_BLOW:
                    Context.UnitContext.SetBlowOff(packet.GetReceivePacket<PacketSkillBlow>());
                    break;
                case PacketId.SKILL_RESTRICT_ADD:
                    Context.UnitContext.SetSkillForbidAdd(packet.GetReceivePacket<PacketSkillRestrictAdd>());
                    break;
                case PacketId.SKILL_RESTRICT_REMOVE:
                    Context.UnitContext.SetSkillForbidRemove(packet.GetReceivePacket<PacketSkillRestrictRemove>());
                    break;
                case PacketId.DAMAGE:
                    // Damage is shown and applied first, and a LostHp of 0 then counts as a kill.
                    // If unit 3 brings unit 5 to 0, unit 3 gets a kill, a death is recorded for
                    // unit 5 against unit 3, and the popup check runs if unit 5 is the local
                    // player.
                    var dmg = packet.GetReceivePacket<PacketDamage>();
                    BattleCanvasManager.Context.DamageView(dmg);
                    Context.UnitContext.TakeDamage(dmg);
                    // キルの時にスコアを更新
                    if(dmg.LostHp == 0)
                    {
                        battleGameDataManager.scoreData.KillCountUp(dmg.AttackUnitNo);
                        battleGameDataManager.scoreData.DeathCountUp(dmg.TargetUnitNo, dmg.AttackUnitNo);
                        // キルされたのが自分ならスコア更新とポップアップ表示を行う
                        if (unitControllerManager.IsPlayerUnit(dmg.TargetUnitNo))
                        {
                            BattleCanvasManager.Context.CheckCreatePopup(unitControllerManager.playerUnitNow);
                        }
                    }
                    break;
                case PacketId.SP_CHANGE:
                    Context.UnitContext.ChangeSP(packet.GetReceivePacket<PacketSpChange>());
                    break;
                case PacketId.RESPAWN:
                    Context.UnitContext.RespawnUnit(packet.GetReceivePacket<PacketRespawn>());
                    break;
                case PacketId.BUFF_ADD:
                    Context.UnitContext.BuffAdd(packet.GetReceivePacket<PacketBuffAdd>());
                    break;
                case PacketId.BUFF_REMOVE:
                    Context.UnitContext.BuffRemove(packet.GetReceivePacket<PacketBuffRemove>());
                    break;
                case PacketId.BATTLE_MAGIC_USE:
                    Context.MagicCard.UseMagicExec(packet.GetReceivePacket<PacketBattleMagicResponse>());
                    break;
                case PacketId.BATTLE_CHARACTER_SWITCH:
                    Context.UnitContext.SwitchEnemyTeamUnit(packet.GetReceivePacket<PacketBattleCharacterSwitchResponse>());
                    break;
                case PacketId.BATTLE_READY:
                    // バトル開始時間カウント開始
                    Context.GameData.StartBattleTimeCountDown();
                    break;
                case PacketId.BATTLE_START:
                    // This handler turns isMovable on at BATTLE_START and off at BATTLE_END.
                    // BATTLE_READY before them only starts the countdown.
                    Context.GameData.StartBattleTimeCount();
                    unitControllerManager.isMovable = true;
                    break;
                case PacketId.BATTLE_END:
                    Context.GameData.StopBattleTimeCount();
                    unitControllerManager.isMovable = false;
                    break;
                case PacketId.SCORE_CHANGE:
                    var info = packet.GetReceivePacket<PacketScoreChange>().TeamInfo;
                    // Replaces the whole team score list with the packet's TeamInfo rather than
                    // merging it.
                    battleGameDataManager.scoreData.teamScoreList = info;
                    break;
                case PacketId.STAMP:
                    battleGameDataManager.stampData.SetOpponentStamp(packet.GetReceivePacket<PacketStampResponse>().StampMasterNo);
                    break;
                case PacketId.BATTLE_RESULT_TROPHY:
                    // Trophy and reward packets are only stored on battleGameDataManager here;
                    // nothing in this class reads them.
                    battleGameDataManager.packetBattleResultTrophy = packet.GetReceivePacket<PacketBattleResultTrophy>();
                    break;
                case PacketId.BATTLE_REWARD:
                    battleGameDataManager.packetBattleReward = packet.GetReceivePacket<PacketBattleRewardResult>();
                    break;
                default:
                    break;
            }
        }
    }
}

//--------------------------------------
//- ZENVITEC
//- BattleCanvasManager.cs
//- キャンバス管理クラス
//--------------------------------------

using Solnemex.Extension.Standard;
using ZENVITEC.Unit;
using ZENVITEC.UI;
using ZENVITEC.UI.Battle;
using ZENVITEC.UI.Battle.Hud;
using ZENVITEC.UI.Battle.Result;

using UnityEngine;


namespace ZENVITEC
{
    /// <summary>
    /// キャンバス管理クラス
    /// </summary>
    public class BattleCanvasManager : BattleManagerAbstract
    {
        #region Context properties
        /// <summary>
        /// キャンバス管理コンテキスト
        /// </summary>
        public class Context : ZENVITEC.Context.BattleContextAbstract
        {
            /// <summary>
            /// ダメージ表示
            /// </summary>
            public static void DamageView(PacketDamage damage)
            {
                // ダメージ表示マネージャー
                DamageIndicatorManager damageIndicator = ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.damageIndicator;
                // The indicator is placed at the target unit's current world position, found by
                // unit number through the unit controller manager.
                Vector3 targetUnitPos = ZENVITEC.Context.BattleContextAbstract.unitControllerManager.Find(damage.TargetUnitNo).transform.position;
                DamageIndicatorManager.Attribute attr;
                int value = damage.Damage;
                // A negative damage value is a heal: it is shown with the Heal attribute and its
                // sign flipped, so -30 becomes 30; zero is treated as damage, not a heal.
                if (damage.Damage < 0)
                {
                    attr = DamageIndicatorManager.Attribute.Heal;
                    value = damage.Damage * -1;
                }
                else if (ZENVITEC.Context.BattleContextAbstract.unitControllerManager.playerUnitNow.unitNo == damage.TargetUnitNo)
                {
                    // Hits on the unit the local player currently controls use the Owner
                    // attribute; this test is reached only for values of zero or more.
                    attr = DamageIndicatorManager.Attribute.Owner;
                }
                else
                {
                    // Every other target gets the Enemy attribute.
                    attr = DamageIndicatorManager.Attribute.Enemy;
                }

                // IsCritical is an integer flag, so any nonzero value is shown as critical; the
                // target and attacker unit numbers are passed along with the value.
                damageIndicator.DamageView(value, targetUnitPos, attr, damage.IsCritical != 0, 1f, damage.TargetUnitNo, damage.AttackUnitNo);

                return;
            }

            /// <summary>
            /// Opens the death popup only for a unit whose hp is zero or below and that has an
            /// entry in the score data; living units and units without score data are ignored.
            /// </summary>
            public static void CheckCreatePopup(UnitControllerAbstract unit)
            {
                if (unit.hp > 0)
                {
                    return;
                }

                // スコアデータ
                UnitScoreData scoreData = ZENVITEC.Context.BattleContextAbstract.battleGameDataManager.scoreData.FindUnitScore(unit.unitNo);
                if (scoreData.IsNull())
                {
                    return;
                }

                CreateDeathPopup(unit, scoreData);
                return;
            }

            /// <summary>
            /// Any running countdown and popup are torn down before a new one starts, so a second
            /// death replaces the first popup instead of stacking; the coroutine handle is kept on
            /// the canvas manager so DestroyDeathPopup can stop it later.
            /// </summary>
            public static void CreateDeathPopup(UnitControllerAbstract unit, UnitScoreData scoreData)
            {
                ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.DestroyDeathPopup();
                ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.deathPopupCoroutine = ZENVITEC.Context.ContextAbstract.StartCoroutine(DeathPopupExec(unit, scoreData));
                return;
            }
            
            /// <summary>
            /// Coroutine that shows the respawn countdown: it waits until the dead motion has
            /// played, builds the message once, rewrites the body each whole second until the
            /// respawn time runs out or the unit's hp rises above zero, and then destroys the
            /// popup.
            /// </summary>
            protected static System.Collections.IEnumerator DeathPopupExec(UnitControllerAbstract unit, UnitScoreData scoreData)
            {
                UnitGameData killer = ZENVITEC.Context.BattleContextAbstract.battleGameDataManager.FindUnitData(scoreData.lastKillerUnitNo);

                // Without the killer's game data there is no name or level to show, so no popup is
                // made.
                if (killer.IsNull())
                {
                    yield break;
                }

                // 死亡アニメが終了する前に死の文言が出ることがなかったため一応突っ込み
                float dispDelay = unit.unitModule.unitModel.GetAnimationLength(Environment.Unit.SystemMotion.Dead) - unit.unitModule.respawnTimer;
                // The delay is the dead motion's length minus the time already counted on the
                // respawn timer; e.g. a 2.0 s motion with 0.5 s elapsed waits 1.5 s, while a timer
                // already past the motion waits not at all.
                if (dispDelay > 0f)
                {
                    yield return new WaitForSecondsRealTime(dispDelay);
                }

                // Remaining respawn time is read after the wait, so it already excludes the delay;
                // e.g. a 10 s duration with 3 s elapsed leaves 7 s.
                float leftTimer = unit.unitModule.respawnDuration - unit.unitModule.respawnTimer;
                // Holds the whole-second part last written, so the text is rewritten only when
                // that part changes, not every frame.
                int prevTime = 0;
                
                string killerName = ZENVITEC.Context.BattleContextAbstract.localizeManager.LocalizeConstString(killer.unitMasterData.name);
                string title = ZENVITEC.Context.BattleContextAbstract.localizeManager.LocalizeConstString("UI_battle_011");
                string fixbody = ZENVITEC.Context.BattleContextAbstract.localizeManager.LocalizeConstString("UI_battle_009") + "\n";
                string secBody = ZENVITEC.Context.BattleContextAbstract.localizeManager.LocalizeConstString("UI_battle_010");
                // The first string is formatted now with the killer's localized name and level;
                // the second is appended unformatted, and the joined string is formatted again in
                // the loop with the seconds left.
                string killString = string.Format(fixbody, killerName, killer.unitLevelMasterData.level) + secBody;

                // The popup starts with an empty body that the loop fills; it is stored on the
                // canvas manager so DestroyDeathPopup can remove it.
                ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.deathPopup = ZENVITEC.UI.NonButtonPopupView.Create(title, string.Empty, null);

                // The loop also ends as soon as the unit's hp is above zero, e.g. when it comes
                // back before the timer runs out.
                while (leftTimer > 0f && unit.hp <= 0)
                {
                    if ((int)leftTimer != prevTime)
                    {
                        // One is added to the truncated time so the number shown rounds up: 6.4 s
                        // left shows 7, and the last second shows 1 rather than 0.
                        ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.deathPopup.contentText.text = string.Format(killString, (int)leftTimer + 1);
                        prevTime = (int)leftTimer;
                    }

                    // Unscaled delta time keeps the countdown running at real speed whatever
                    // Time.timeScale is.
                    leftTimer -= Time.unscaledDeltaTime;
                    yield return null;
                }

                // The popup is removed here when the loop ends; if the coroutine is stopped
                // instead, DestroyDeathPopup does this removal.
                if (!ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.deathPopup.IsNull())
                {
                    ZENVITEC.Context.ContextAbstract.Util.DestroyGameObject(ZENVITEC.Context.BattleContextAbstract.battleCanvasManager.deathPopup.gameObject);
                }

                yield break;
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleCanvasManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            // The canvas root is instantiated first, since every Create method parents its UI
            // under one of the root's areas.
            this.frame = Util.InstantiateGameObject<BattleCanvasRoot>(ZENVITEC.Environment.Resource.battleCanvas);
            return;
        }

        /// <summary>
        /// バトルUIのルート
        /// </summary>
        /// <value>The roots frame.</value>
        public BattleCanvasRoot frame { get; protected set; }

        /// <summary>
        /// バトルメイン
        /// </summary>
        public BattleMainControl battleMain { get; protected set; }

        /// <summary>
        /// バトルステータス
        /// </summary>
        /// <value>バトルステータス</value>
        public BattleStatusControl battleStatus { get; protected set; }

        /// <summary>
        /// ダメージ表示
        /// </summary>
        /// <value>ダメージ表示</value>
        public DamageIndicatorManager damageIndicator { get; protected set; }

        /// <summary>
        /// ライフバー
        /// </summary>
        public OverheadLifebarRoot overheadLifebars { get; protected set; }

        /// <summary>
        /// リザルト
        /// </summary>
        /// <value>The battle result.</value>
        public ZENVITEC.UI.Battle.Result.ResultControl battleResult { get; protected set; }

        /// <summary>
        /// タイムライン
        /// </summary>
        public TimelineControl timeline { get; protected set; }

        /// <summary>
        /// カウント表示
        /// </summary>
        /// <value>The count panel.</value>
        public BattleCountPanel countPanel { get; protected set; }

        /// <summary>
        /// マッチング中画面
        /// </summary>
        /// <value>The matching back.</value>
        public ZENVITEC.UI.Load.MatchingBackControl matchingBack
        {
            get
            {
                // The matching screen is not created by this class; it is read from the system
                // manager on each access.
                return this.systemManager.matchingBack;
            }
        }
        
        /// <summary>
        /// 死亡ポップアップ
        /// </summary>
        /// <value>The death popup.</value>
        protected NonButtonPopupView deathPopup {get;set;}
        /// <summary>
        /// Handle of the running countdown coroutine, set by CreateDeathPopup and cleared when
        /// DestroyDeathPopup stops it.
        /// </summary>
        protected Coroutine deathPopupCoroutine {get;set;}

        /// <summary>
        /// Stops the countdown before destroying the popup, because a stopped coroutine never
        /// reaches its own cleanup; it does nothing when neither exists.
        /// </summary>
        public virtual void DestroyDeathPopup()
        {
            if (!deathPopupCoroutine.IsNull())
            {
                StopCoroutine(deathPopupCoroutine);
                deathPopupCoroutine = null;
            }

            if (!deathPopup.IsNull())
            {
                Util.DestroyUnityObject(deathPopup.gameObject);
            }
            
            return;
        }
        
        /// <summary>
        /// ついてくるUIの生成
        /// </summary>
        public void CreateFollowUI()
        {
            // ダメージ表示
            damageIndicator = DamageIndicatorManager.CreateUI(this.frame.worldArea);

            // ライフバー
            overheadLifebars = new OverheadLifebarRoot(this.frame.worldArea);

            return;
        }

        /// <summary>
        /// カウント生成
        /// </summary>
        public void CreateCountUI()
        {
            // カウントUI
            this.countPanel = Util.InstantiateUI<BattleCountPanel>(Environment.Resource.BattleCount, this.frame.windowArea);

            return;
        }

        /// <summary>
        /// ステータス生成
        /// </summary>
        public void CreateStatusUI()
        {
            // ステータス
            this.battleStatus = Util.InstantiateUI<BattleStatusControl>(Environment.Resource.BattleStatus, this.frame.emotionArea);
            // Each panel is initialized right after it is instantiated, before anything else uses
            // it.
            this.battleStatus.Initialize();

            return;
        }

        /// <summary>
        /// メインUIの生成
        /// </summary>
        public void CreateMainUI()
        {
            // メイン
            this.battleMain = Util.InstantiateUI<BattleMainControl>(ZENVITEC.Environment.Resource.BattleMain, this.frame.hudArea);
            // The main HUD receives a setter created from the player inputter, so the unit
            // controller manager and its player inputter must exist before this is called.
            this.battleMain.Initialize(unitControllerManager.playerInputter.CreateSetter(true));

            return;
        }

        /// <summary>
        /// リザルトUIの生成
        /// </summary>
        public void CreateResultUI()
        {
            // バトルリザルト画面の生成
            this.battleResult = Util.InstantiateUI<ResultControl>(ZENVITEC.Environment.Resource.BattleResult, this.frame.windowArea);
            this.battleResult.Initialize();

            return;
        }

        /// <summary>
        /// タイムラインUIの生成
        /// </summary>
        public void CreateTimelineUI()
        {
            // The timeline is instantiated only once; later calls reactivate the existing
            // instance, because DestroyTimelineUI only hides it.
            if (this.timeline.IsNull())
            {
                // タイムラインの生成
                this.timeline = Util.InstantiateUI<TimelineControl>(ZENVITEC.Environment.Resource.Timeline, this.frame.windowArea);
                this.timeline.Initialize();
            }
            else
            {
                this.timeline.gameObject.SetActive(true);
            }

            return;
        }
        
        /// <summary>
        /// ついてくるUIの破棄
        /// </summary>
        public void DestroyFollowUI()
        {
            // ダメージ表示
            if (!this.damageIndicator.IsNull())
            {
                // The damage indicator is a scene object, so it is destroyed through its
                // gameObject.
                Util.DestroyUnityObject(this.damageIndicator.gameObject);
            }

            // ライフバー
            if (!this.overheadLifebars.IsNull())
            {
                // The lifebar root is made with new rather than instantiated, so it is torn down
                // through its own Destroy; clearing the field makes a second call skip it.
                this.overheadLifebars.Destroy();
                this.overheadLifebars = null;
            }

            return;
        }

        /// <summary>
        /// ステータス破棄
        /// </summary>
        public void DestroyStatusUI()
        {
            // ステータス
            if (!this.battleStatus.IsNull())
            {
                Util.DestroyUnityObject(this.battleStatus.gameObject);
            }

            return;
        }

        /// <summary>
        /// カウント破棄
        /// </summary>
        public void DestroyCountUI()
        {
            // カウント
            if (!this.countPanel.IsNull())
            {
                // The panel's gameObject is passed here, like the other Destroy methods.
                Util.DestroyUnityObject(this.countPanel.gameObject);
            }

            return;
        }

        /// <summary>
        /// メインUIの破棄
        /// </summary>
        public void DestroyMainUI()
        {
            // メイン
            if (!this.battleMain.IsNull())
            {
                Util.DestroyUnityObject(this.battleMain.gameObject);
            }

            return;
        }

        /// <summary>
        /// リザルトUIの破棄
        /// </summary>
        public void DestroyResultUI()
        {
            // リザルト画面
            if (!this.battleResult.IsNull())
            {
                Util.DestroyUnityObject(this.battleResult.gameObject);
            }

            return;
        }

        /// <summary>
        /// タイムラインUIの破棄
        /// </summary>
        public void DestroyTimelineUI()
        {
            // タイムライン
            if (!this.timeline.IsNull())
            {
                // Hidden rather than destroyed, so CreateTimelineUI can show the same instance
                // again.
                this.timeline.gameObject.SetActive(false);
            }

            return;
        }
        
        /// <summary>
        /// マッチング画面の破棄
        /// </summary>
        /// <returns></returns>
        public void DestroyMatchingBack()
        {
            // マッチング画面
            if (!this.matchingBack.IsNull())
            {
                // This removes the matching screen held by the system manager, not a panel created
                // by this class.
                Util.DestroyUnityObject(this.matchingBack.gameObject);
            }

            return;
        }

        /// <summary>
        /// Ready表示
        /// </summary>
        public void DispReady()
        {
            // The Ready, Fight and Finish cues are skipped when countPanel has not been created.
            if (!this.countPanel.IsNull())
            {
                this.countPanel.DispReady();
            }
            
            return;
        }

        /// <summary>
        /// Fight表示
        /// </summary>
        public void DispFight()
        {
            if (!this.countPanel.IsNull())
            {
                this.countPanel.DispFight();
            }

            return;
        }

        /// <summary>
        /// Finish表示
        /// </summary>
        public void DispFinish()
        {
            if (!this.countPanel.IsNull())
            {
                this.countPanel.DispFinish();
            }

            return;
        }
    }
}

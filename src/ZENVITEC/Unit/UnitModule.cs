/*
 * Game-side behaviour of one unit, built as a state machine on top of the data kept in
 * UnitGameData. Initialize must run to completion as a coroutine first, because it creates the
 * skill controller, the model and the shaker that every other method uses. Most behaviours come in
 * pairs: a Start method sets `state` or `jumpState`, resets a timer and starts an animation, and
 * the matching Do method is called each frame to advance that timer and switch state. Skill use
 * moves through Approach, Cast, Appears and Rigid phases; each Do method returns true when its
 * phase is over, and starting the next phase is left to the caller. UpdateCountTimer and
 * UpdateState are the per-frame ticks that run alongside the state-specific Do call.
 */
using System;
using System.Collections;
using System.Linq;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;
using static ZENVITEC.Environment.Unit;
using Solnemex;

namespace ZENVITEC.Unit
{

    /// <summary>ユニットのゲームとしての機能クラスです。</summary>
    public class UnitModule : UnitGameData
    {
        /// <summary>
        /// Cached length of the Knock animation; 0 means not read yet, and the knockBackDuration
        /// getter fills it on first use.
        /// </summary>
        private float _knockBackDuration;


        /// <summary>インスタンスを生成します。</summary>
        /// <param name="info">キャラクター情報構造体。</param>
        /// <param name="master">マスターデータ。</param>
        /// <param name="levelMaster">レベルマスターデータ。</param>
        public UnitModule(
            CharacterInfoStruct info,
            Data.Unit master,
            Data.UnitLevel levelMaster
        ) : base(info, master, levelMaster)
        {
        }


        /// <summary>コルーチンマネージャー。</summary>
        protected virtual CoroutineManager coroutineManager { get { return SystemManager.instance.coroutineManager; } }

        /// <summary>マスターデータマネージャー。</summary>
        protected virtual MasterDataManager masterDataManager { get { return SystemManager.instance.masterDataManager; } }

        /// <summary>ユニット本体。</summary>
        public UnitModel unitModel { get; protected set; }

        /// <summary>ユニット本体の揺れに関するクラス。</summary>
        public UnitModelShaker unitModelShaker { get; protected set; }


        /// <summary>回転用Transform。操作対象とすればこのトランスフォームキャラクターは自動で移動や回転をする。</summary>
        public Transform transform { get { return unitModel.transform; } }

        /// <summary>腰のトランスフォーム。カメラ等はこれを目印に制御するとゆれても追従し易い。</summary>
        public Transform hipsTransform { get { return unitModel.hipsTransform; } }


        /// <summary>インスタンスを初期化します。</summary>
        public virtual IEnumerator Initialize()
        {
            // スキルコントローラーの初期化。
            skillController = new SkillController(
                unitMasterData.active_skills,
                unitInfo.SkillLevel
            );

            // モデルの読み込み。
            unitModel = new UnitModel();
            // Initialize must itself be run as a coroutine: the rename of unitGameObject and the
            // isInitalized flag only happen after the model load coroutine has finished, because
            // unitGameObject is read right after this yield.
            yield return coroutineManager.StartCoroutine(unitModel.LoadUnitModel(this, unitInfo.MasterNo));

            // Created only after the model has loaded, so SetShake and SetDead must not be called
            // before Initialize gets past this point.
            unitModelShaker = new UnitModelShaker();

            // ユニットの名前変更。
            unitModel.unitGameObject.name += ("_" + unitNo);

            // 初期化完了。
            isInitalized = true;
        }

        /// <summary>スキルのチャージに合わせてチャージ中のエフェクトを生成します。</summary>
        public virtual void RegistChargeEffects()
        {
            // Each call adds a new listener to every skill instance, so calling this more than
            // once makes the charge effect update run several times per event.
            for(int i = 0; i < skillController.skillInstances.Length; i ++)
            {
                skillController.skillInstances[i].onChargeLevelUpdate.AddListener((skillInstance, lv) => {
                    // The slot is looked up from the instance that raised the event rather than
                    // taken from the loop variable; FindIndex gives -1 if the instance is no
                    // longer in the array.
                    var idx = Array.FindIndex(skillController.skillInstances, inst => inst.Equals(skillInstance));
                    // `lv` is passed through unchanged; the same event carries a nullable level
                    // (see RegistSkillCharging), so the model receives the no-charge case as well.
                    unitModel.SetChargeEffect(idx, lv);
                });
            }
        }

        /// <summary>スキルチャージに合わせてチャージ中フラグを切り替えます。</summary>
        public virtual void RegistSkillCharging()
        {
            for(int i = 0; i < skillController.skillInstances.Length; i ++)
            {
                skillController.skillInstances[i].onChargeLevelUpdate.AddListener((skillInstance, lv) =>
                {
                    // A level with a value means a charge is in progress and null means none. With
                    // several skills, the instance that raised the event last decides the flag.
                    // runSpeed reads this flag to apply MoveChargingRatio.
                    isSkillCharging = lv.HasValue;
                });
            }
        }


        /// <summary>ノックバック状態をコントロールします。</summary>
        public virtual void DoKnockBack()
        {
            // Uses scaled time, so knockback slows and stops with Time.timeScale.
            knockBackTimer += Time.deltaTime;

            // SetHitAnimation starts this timer at 0 only when the unit was in Standby; from any
            // other idle state it starts at the full duration, so the first call here already
            // exceeds it and the unit returns to idle after a single frame.
            if(knockBackTimer > knockBackDuration)
            {
                BackInIdleState();
            }
            // ノックバック中モーションの開始。
            else
            {
                // Requested on every frame of the knockback, not only at its start.
                unitModel.PlayAnimation(SystemMotion.Knock);
            }
        }

        /// <summary>ノックダウンモーションをコントロールします。</summary>
        public virtual void DoKnockDown()
        {
            // The timer keeps running during hit stop, so a hit stop shortens the time left for
            // the blow-off movement.
            blowOffTimer += Time.deltaTime;

            // ヒットストッパーを停止しているときは張り付け停止する。
            if(hitStopTimer != null)
            {
                // While hit stop is active the unit stays frozen where it is: no blow-off movement
                // and no exit check this frame.
                return;
            }

            // The model receives the time still remaining; on the final frame this value can be
            // zero or negative.
            unitModel.BlowOff(blowOffDuration - blowOffTimer);

            // ノックダウンが終了したときは待機モーションに戻る。
            if(blowOffTimer > blowOffDuration)
            {
                // Leaves through BackInIdleState, so a unit knocked down in mid-air goes back to
                // falling instead of Standby.
                BackInIdleState();
            }
            // ノックダウンモーションの開始。
            else
            {
                // Requested again on every frame that the blow-off is still running.
                unitModel.PlayAnimation(SystemMotion.KnockOut);
            }
        }

        /// <summary>死亡モーションをコントロールします。</summary>
        public virtual void DoDead()
        {
            // なし。
        }

        /// <summary>ダメージが与えられて絶命したとき用の処理。</summary>
        /// <param name="duration">次のリスポーンまでの時間。</param>
        public virtual void SetDead(float duration)
        {
            // Undo every paused or shaking visual state first, so the death animation is not
            // frozen by an earlier SetHitStop.
            unitModelShaker.StopShake();
            unitModel.PauseMovementEnd();
            unitModel.PauseAnimationEnd();

            // Clearing the timer also makes CountHitStopTimer ignore the stop that was just ended
            // above.
            hitStopTimer = null;

            // A skill in use is cancelled fully (effects closed, motion move stopped); the idle
            // state that StartSkillReady sets is then overwritten by Dead below.
            if(SkillController.SkillState.Using.CheckFlag(skillState))
            {
                StartSkillReady();
            }

            // スキルのチャージをキャンセル。
            skillController.CancelAllCharge();

            // jumpState is reset along with state, so an airborne death does not leave the jump
            // logic running.
            state = UnitState.Dead;
            jumpState = JumpState.Ready;
            unitModel.PlayAnimation(SystemMotion.Dead, DefaultCrossFade);
            unitModel.Stop();
            // ポジションは空で。
            finishPos = null;
            // CountRespawnTimer raises respawnTimer from 0 toward this value with unscaled time;
            // the caller compares the two to decide when to respawn.
            respawnDuration = duration;
            respawnTimer = 0.0f;

            // 影非表示状態。
            unitModel.SetActiveShadow(false);
        }

        /// <summary>死亡状態からリスポーンしたときの状態。</summary>
        /// <param name="respawnPos">リスポーン座標。</param>
        public virtual void SetRespawn(Vector3 respawnPos)
        {
            // MoveImmediate already sets Standby, clears finishPos and plays Standby; the lines
            // after it replace that animation with Revival and queue Standby behind it.
            MoveImmediate(respawnPos);
            // Gives the unit a full period of respawn invincibility, counted down in
            // CountRespawnTimer.
            respawnInvincibleTimer = respawnInvincibleDuration;
            state = UnitState.Standby;
            unitModel.PlayAnimation(SystemMotion.Revival, DefaultCrossFade);
            unitModel.PlayAnimationNext(SystemMotion.Standby, DefaultCrossFade);
            // タイマのリセット。
            respawnDuration = 0.0f;

            // 影表示状態。
            unitModel.SetActiveShadow(true);
        }

        /// <summary>リスポーン制御のカウント。</summary>
        protected virtual void CountRespawnTimer()
        {
            // All counters in this group use unscaled time, so slow motion or pause from
            // Time.timeScale does not lengthen invincibility or the respawn wait.
            if(isRespawnInvincible)
            {
                respawnInvincibleTimer -= Time.unscaledDeltaTime;
            }

            if(respawnTimer < respawnDuration)
            {
                // Counts up only while below the duration, so respawnTimer stays near the target
                // instead of growing without limit.
                respawnTimer += Time.unscaledDeltaTime;
            }
        }
        
        /// <summary>スーパーアーマーを自身に設定します。</summary>
        /// <param name="duration">スーパーアーマー継続時間。</param>
        public virtual void SetSuperArmor(float duration)
        {
            // Overwrites rather than adds, so a shorter armor applied later cuts a longer one
            // short.
            superArmorTimer = duration;
        }

        /// <summary>無敵時間の更新。</summary>
        protected virtual void CountInvincibleTimer()
        {
            if(isRollInvincible)
            {
                // Clamped at 0; the value is set by StartRolling from rollInvincibleTime.
                invincibleTimer = Math.Max(0.0f, invincibleTimer - Time.unscaledDeltaTime);
            }
        }

        /// <summary>スーパーアーマー状態の更新。</summary>
        protected virtual void CountSuperArmor()
        {
            if(isSuperArmor)
            {
                // Clamped at 0 in the same way; SetHitAnimation checks isSuperArmor to ignore
                // hits.
                superArmorTimer = Math.Max(0.0f, superArmorTimer - Time.unscaledDeltaTime);
            }
        }


        /// <summary>画面を揺らします。</summary>
        /// <param name="time">振動時間。</param>
        /// <param name="vamp">垂直成分の揺れ幅。</param>
        /// <param name="vinterval">垂直成分の揺れ間隔。</param>
        /// <param name="hamp">水平成分の揺れ幅。</param>
        /// <param name="hinterval">水平成分の揺れ間隔。</param>
        public virtual void SetShake(float time, float vamp, float vinterval, float hamp, float hinterval)
        {
            // Only forwards to the shaker created in Initialize.
            unitModelShaker.SetShake(time, vamp, vinterval, hamp, hinterval);
        }


        /// <summary>ヒットストップ状態に設定します。</summary>
        public virtual void SetHitStop()
        {
            // hitStopTimer is nullable: null means no hit stop, and any value is the time elapsed
            // since the stop began.
            hitStopTimer = 0.0f;

            // Freezes both movement and animation until CountHitStopTimer or SetDead ends the
            // pause.
            unitModel.PauseMovementStart();
            unitModel.PauseAnimationStart();
        }

        /// <summary>ヒットストッパーの更新。</summary>
        protected virtual void CountHitStopTimer()
        {
            // ヒットストップ中でなければ無視。
            if(hitStopTimer == null)
            {
                return;
            }

            // Unlike the other counters run from UpdateCountTimer, this one uses scaled time.
            hitStopTimer += Time.deltaTime;

            // Once the elapsed time passes HitStopDuration, movement and animation resume and the
            // timer goes back to null, which also lets DoKnockDown continue.
            if(hitStopTimer != null && hitStopTimer > HitStopDuration)
            {
                unitModel.PauseMovementEnd();
                unitModel.PauseAnimationEnd();
                hitStopTimer = null;
            }
        }


        /// <summary>ヒットアニメーションを設定します。</summary>
        public virtual void SetHitAnimation()
        {
            // Units that are acting or have super armor take the hit without any reaction.
            if(isAnyAction || isSuperArmor)
            {
                return;
            }

            // Only states included in the Idle flag set react; states such as Attack or KnockDown
            // are left alone.
            if(UnitState.Idle.CheckFlag(state))
            {
                unitModel.PlayAnimation(SystemMotion.Knock);
                // Must be evaluated before state is changed on the next line: only a unit that was
                // in Standby gets the full knockback, while any other idle state starts at the
                // full duration and ends on the next DoKnockBack.
                knockBackTimer = state != UnitState.Standby ? knockBackDuration : 0.0f;
                state = UnitState.KnockBack;

                // 衝撃が加わっているため移動不可。
                unitModel.Stop();
            }
        }
        /// <summary>吹っ飛び状態を設定します。</summary>
        /// <param name="direction">吹っ飛ぶ方向。</param>
        /// <param name="distance">吹っ飛ばす距離。</param>
        public virtual void SetBlowOff(Vector3 direction, float distance)
        {
            // An attack is cancelled first; the idle state that StartSkillReady sets is replaced
            // by KnockDown a few lines below.
            if(state == UnitState.Attack)
            {
                StartSkillReady();
            }

            // 空中ならY軸に対する力をカットする。
            if(JumpState.OnAir.CheckFlag(jumpState))
            {
                // The parameter is a copy, so zeroing its y only affects this blow-off: an
                // airborne unit is pushed horizontally only.
                direction.y = 0.0f;
            }

            unitModel.PlayAnimation(SystemMotion.KnockOut);
            // The model works out how long the blow-off lasts from direction and distance;
            // DoKnockDown runs blowOffTimer up to this value.
            blowOffDuration = unitModel.StartBlowOff(direction, distance);
            state = UnitState.KnockDown;
            blowOffTimer = 0.0f;
        }

        /// <summary>強制的に見えない状態を設定します。</summary>
        /// <param name="isHide">見えない状態かのフラグ。</param>
        public virtual void SetSystemHiding(bool isHide)
        {
            // The flag and the renderer are always set together, so `isSystemHide` matches what is
            // drawn.
            isSystemHide = isHide;
            unitModel.SetRendering(!isHide);
        }


        /// <summary>各種タイマーを更新します。</summary>
        public void UpdateCountTimer()
        {
            // Runs all per-frame counters in one place; each counter only changes its own timer,
            // so their order does not affect the result.
            CountInvincibleTimer();
            CountSuperArmor();
            CountHitStopTimer();
            CountRespawnTimer();
        }


        /// <summary>状態を更新します。</summary>
        public void UpdateState()
        {
            // The model is updated before the effects are moved, so the skill effects follow the
            // transform for this frame instead of the previous one.
            unitModel.Update();
            FollowSkillMotionEffect();
        }


        /// <summary>即座に指定位置まで移動させます。</summary>
        /// <param name="pos">移動先。</param>
        /// <param name="rotate">回転値。nullなら移動。</param>
        public virtual void MoveImmediate(Vector3 pos, Vector3? rotate = null)
        {
            // Any pending finish position is cleared, so DoRunning does not pull the unit back
            // toward an old target after the jump.
            state = UnitState.Standby;
            finishPos = null;
            unitModel.MoveImmediate(pos, rotate);
            // 0.2 here is the cross-fade time also used for the other locomotion animations in
            // this class.
            unitModel.PlayAnimation(SystemMotion.Standby, 0.2f);
        }
        
        /// <summary>移動の入力値を設定します。</summary>
        public void SetMoveInput(Vector2 input)
        {
            // Stored only; DoStandby and DoRunningFromInput read it on their next frame.
            moveInput = input;
        }


        /// <summary>最終位置を設定します。</summary>
        /// <param name="position">移動先座標。</param>
        public virtual void SetFinishPos(Vector3 position)
        {
            // When a target already exists, the ratio compares how far the unit is from the new
            // target with how far the target moved. Example: unit at (0,0,0), old target (1,0,0),
            // new target (2,0,0) gives 2/1 = 2, so the following run moves twice as fast to catch
            // up.
            if(finishPos != null)
            {
                var vecCurrent = position - transform.position;
                var vecPosDelta = position - finishPos.Value;
                // Clamped to at least 1, so the unit is never slowed. Sending the same target
                // twice divides by zero: float gives infinity, which passes the warp test for any
                // finite MoveAdjustWarpRatio, or NaN when the unit already stands there, which
                // Mathf.Max turns into 1.
                finishPosAdjustRatio = Mathf.Max(vecCurrent.magnitude / vecPosDelta.magnitude, 1.0f);
                // 増加幅が一定以上の時は瞬間移動させる。
                if(finishPosAdjustRatio >= MoveAdjustWarpRatio)
                {
                    // The unit snaps to the previous target, not the new one; the new target is
                    // stored after this and approached at normal speed.
                    unitModel.MoveImmediate(finishPos.Value);
                    finishPosAdjustRatio = 1.0f;
                }
            }
            else
            {
                // First target: no previous target to compare against, so normal speed.
                finishPosAdjustRatio = 1.0f;
            }

            // Stored in every case; DoRunning now follows this position instead of the input.
            finishPos = position;
        }

        /// <summary>待機状態を開始します。</summary>
        public virtual void StartStandby()
        {
            state = UnitState.Standby;
            jumpState = JumpState.Ready;
            unitModel.PlayAnimation(SystemMotion.Standby, 0.2f);
            // Stops model movement so a running unit does not keep drifting after it enters
            // Standby.
            unitModel.Stop();
        }
        /// <summary>待機状態をコントロールします。</summary>
        public virtual void DoStandby()
        {
            // Input below MoveInputMinSqrMagnitude is treated as no input; the comparison uses
            // squared length, which avoids a square root.
            if(moveInput.sqrMagnitude >= MoveInputMinSqrMagnitude)
            {
                state = UnitState.Run;
                unitModel.PlayAnimation(SystemMotion.Run, 0.2f);
                unitModel.Move(moveInput.normalized * runSpeed);
            }
            // A finish position more than 0.25 m away on the XZ plane (0.25² = 0.0625 squared)
            // also starts a run, even without input.
            if(finishPos != null)
            {
                var vectorFinish = finishPos.Value - unitModel.transform.position;
                var vectorFinish2D = new Vector2(vectorFinish.x, vectorFinish.z);
                if(vectorFinish2D.sqrMagnitude >= Mathf.Pow(0.25f, 2.0f))
                {
                    state = UnitState.Run;
                    unitModel.PlayAnimation(SystemMotion.Run, 0.2f);
                    // The move here still uses moveInput; steering toward finishPos is done by
                    // DoRunningFromFinishPos on later frames, because state is now Run.
                    unitModel.Move(moveInput.normalized * runSpeed);
                }
            }
        }

        /// <summary>移動中をコントロールします。</summary>
        public virtual void DoRunning()
        {
            // A finish position takes priority: while one is set, stick input is ignored during
            // the run.
            if(finishPos == null)
            {
                DoRunningFromInput();
            }
            else
            {
                DoRunningFromFinishPos();
            }
        }

        /// <summary>キー入力での移動中をコントロールします。</summary>
        protected virtual void DoRunningFromInput()
        {
            // Releasing the input below the threshold ends the run immediately.
            if(moveInput.sqrMagnitude < MoveInputMinSqrMagnitude)
            {
                StartStandby();
                return;
            }

            // Normalized, so speed does not depend on how far the stick is pushed; only runSpeed
            // counts.
            unitModel.Move(moveInput.normalized * runSpeed);
        }

        /// <summary>固定位置への移動中をコントロールします。</summary>
        protected virtual void DoRunningFromFinishPos()
        {
            // Full 3D offset to the target; only its XZ part decides arrival, but the 3D vector
            // decides speed and direction below.
            var vectorFinish = finishPos.Value - unitModel.transform.position;
            var vectorFinish2D = new Vector2(vectorFinish.x, vectorFinish.z);

            // 最大移動距離に屈折したら位置を整えて移動中を子終了する。
            if(vectorFinish2D.sqrMagnitude < Mathf.Pow(0.25f, 2.0f))
            {
                // Within 0.25 m the model is placed exactly on the target, and finishPos is
                // cleared before StartStandby so the next DoStandby does not start running again.
                unitModel.MoveToFinish(finishPos.Value);
                finishPos = null;
                StartStandby();
            }
            // 継続条件ならば移動を続ける。
            else
            {
                // Scaling by 4 makes the walk test below mean "closer than walkSpeed / 4 metres".
                // Example: walkSpeed 2 m/s means walking once the unit is within 0.5 m, running
                // when farther.
                vectorFinish /= 0.25f;

                float speed = 0.0f;

                // Compared squared, with the scaled vector against walkSpeed², to avoid a square
                // root.
                if(vectorFinish.sqrMagnitude < walkSpeed * walkSpeed)
                {
                    speed = walkSpeed;
                    unitModel.PlayAnimation(SystemMotion.Walk, 0.2f);
                }
                else
                {
                    speed = runSpeed;
                    unitModel.PlayAnimation(SystemMotion.Run, 0.2f);
                }

                state = UnitState.Run;
                // Normalizing removes the ×4 scale again, so only the direction is kept; the speed
                // is increased by the catch-up ratio from SetFinishPos.
                unitModel.Move(vectorFinish.normalized * speed * finishPosAdjustRatio);
            }
        }


        /// <summary>上昇ジャンプを開始します。</summary>
        public virtual void StartJumpRise(Vector2 direction)
        {
            // Jump travel uses the current runSpeed, so charge and move-speed buffs also affect
            // jump distance.
            unitModel.JumpStart(direction, runSpeed);
            // ジャンプモーション開始と落下モーションの動作予約。
            unitModel.PlayAnimation(SystemMotion.Jump);
            // Fall is queued behind Jump, with the Jump clip length as the second argument.
            unitModel.PlayAnimationNext(SystemMotion.Fall, unitModel.GetAnimationLength(SystemMotion.Jump));

            jumpState = JumpState.JumpRise;
            state = UnitState.Jump;
            // jumpTimer starts at 0 here and is only advanced in DoJumpCommon.
            jumpTimer = 0.0f;
            // An old movement target is dropped so it does not pull the unit after landing.
            finishPos = null;
        }
        /// <summary>上昇ジャンプ中をコントロールします。</summary>
        public virtual void DoJumpRise(Vector2? lookInput = null)
        {
            // The model returns true when the rise is over; it receives jumpTimer before this
            // frame's increment.
            if(unitModel.JumpUp(jumpTimer, lookInput))
            {
                StartJumpFall();
            }

            // Runs after the state change, so the timer still advances on the frame the fall
            // starts.
            DoJumpCommon();
        }

        /// <summary>落下ジャンプを開始します。</summary>
        public virtual void StartJumpFall()
        {
            // Only jumpState and the animation change here; callers that also need state Jump
            // (such as BackInIdleState) set it themselves.
            jumpState = JumpState.JumpFall;
            unitModel.PlayAnimation(SystemMotion.Fall);
        }
        /// <summary>落下ジャンプ中をコントロールします。</summary>
        public virtual void DoJumpFall(Vector2? lookInput = null)
        {
            // The model returns true on landing.
            if(unitModel.JumpDown(lookInput))
            {
                StartJumpLanding();
            }

            DoJumpCommon();
        }

        /// <summary>着地ジャンプを開始します。</summary>
        public virtual void StartJumpLanding()
        {
            // 攻撃等のモーション中は着地モーションにならない。
            if(state != UnitState.Jump)
            {
                // Landing is skipped during an attack or other action, so jumpState stays in the
                // fall state; CheckSkillForceStop deals with landing during a skill.
                return;
            }

            jumpState = JumpState.JumpLanding;
            unitModel.PlayAnimation(SystemMotion.Landing, 0.2f);

            // DoJumpLanding raises this to landingWaitTime before Standby is entered.
            landingTimer = 0.0f;
        }
        /// <summary>着地ジャンプ中をコントロールします。</summary>
        public virtual void DoJumpLanding()
        {
            landingTimer += Time.deltaTime;

            // landingWaitTime is a fixed constant, so the wait after landing is the same for every
            // unit.
            if(landingTimer > landingWaitTime)
            {
                jumpState = JumpState.Ready;
                StartStandby();
            }
        }

        /// <summary>ジャンプ全般の制御を行います。</summary>
        public virtual void DoJumpCommon()
        {
            jumpTimer += Time.deltaTime;
        }

        /// <summary>重力を取り払った空中滞在状態をコントロールします。</summary>
        public virtual void DoNoGravity()
        {
            // Gravity is only switched off here; this method does not switch it back on.
            unitModel.SetGravity(false);
        }

        /// <summary>ローリングを開始します。</summary>
        public virtual void StartRolling(Vector3 direction)
        {
            unitModel.RollingStart(direction);
            // Stopping first makes a repeated roll restart the Roll animation from its first frame
            // instead of continuing the one already playing.
            unitModel.StopAnimation(SystemMotion.Roll);
            unitModel.PlayAnimation(SystemMotion.Roll, 0.1f);

            rollingTimer = 0.0f;
            // Invincibility is measured by CountInvincibleTimer, separately from the roll length
            // in DoRolling.
            invincibleTimer = rollInvincibleTime;
            state = UnitState.Roll;

            // A pending movement target is dropped so the unit does not steer back toward it after
            // the roll.
            finishPos = null;
        }
        /// <summary>ローリング中をコントロールします。</summary>
        public virtual void DoRolling()
        {
            // The model moves the roll every frame until rollingTime has passed.
            unitModel.Rolling();
            rollingTimer += Time.deltaTime;

            if(rollingTimer > rollingTime)
            {
                // Through BackInIdleState, a roll started in mid-air ends in a fall instead of
                // Standby.
                BackInIdleState();
            }
        }
        
        
        /// <summary>待機状態に戻ります。</summary>
        protected virtual void BackInIdleState()
        {
            // ジャンプ中にローリング等をしていた場合はそのまま空中に戻す。
            if(idleState == UnitState.Jump)
            {
                // StartJumpFall leaves state unchanged, so Jump has to be set here; without it the
                // unit would fall while still in its previous state, such as Roll.
                StartJumpFall();
                state = UnitState.Jump;
            }
            else
            {
                StartStandby();
            }
        }

        
        // スキルの実装ここから。

        /// <summary>スキルコントローラー。</summary>
        public SkillController          skillController     { get; protected set; }
        
        /// <summary>使用中のスキルの状態。</summary>
        public SkillController.SkillState skillState
        {
            // The skill phase is stored on the skill controller, so this property only works once
            // Initialize has created it.
            get { return skillController.state; }
            protected set { skillController.state = value; }
        }
        /// <summary>現在実行していスキルチェイン。</summary>
        public Data.SkillChain currentSkillChain            { get { return skillController.currentSkillChain; } }
        /// <summary>現在実行しているスキルモーション。</summary>
        public Data.SkillMotion currentSkillMotion          { get { return skillController.currentSkillMotion; } }

        /// <summary>スキル開始時のエフェクト(発動前)。</summary>
        protected EffectController approachEffect { get; set; }
        /// <summary>スキルの詠唱エフェクト(詠唱中)。</summary>
        protected EffectController castEffect { get; set; }
        /// <summary>スキルの発動エフェクト(発動中)。</summary>
        protected EffectController invokeEffect { get; set; }
        /// <summary>スキルに紐づいた演出エフェクトの削除。</summary>
        protected virtual void DeleteSkillMotionEffect()
        {
            // Each of the three effects may be missing; only the ones that exist are closed.
            if(!approachEffect.IsNull())
            {
                approachEffect.Close();
            }
            if(!castEffect.IsNull())
            {
                castEffect.Close();
            }
            if(!invokeEffect.IsNull())
            {
                invokeEffect.Close();
            }
        }
        /// <summary>スキルに紐づいた演出エフェクトの追従。</summary>
        protected virtual void FollowSkillMotionEffect()
        {
            // Called every frame from UpdateState, so the skill effects take both position and
            // rotation from the unit's transform.
            if(!approachEffect.IsNull())
            {
                approachEffect.transform.position = transform.position;
                approachEffect.transform.rotation = transform.rotation;
            }
            if(!castEffect.IsNull())
            {
                castEffect.transform.position = transform.position;
                castEffect.transform.rotation = transform.rotation;
            }
            if(!invokeEffect.IsNull())
            {
                invokeEffect.transform.position = transform.position;
                invokeEffect.transform.rotation = transform.rotation;
            }
        }

        /// <summary>予約されたターゲットへスキル発動予約を設定します。</summary>
        public virtual SkillController.SkillState UpdateSkillInput()
        {
            // Forbid is returned for every case where no skill starts.
            var ret = SkillController.SkillState.Forbid;

            // 予約情報がない場合は、スキル予約の確認をスキップ。
            if(skillController.reserveSkill.IsNull())
            {
                // Nothing is reserved, so there is nothing to start.
                return ret;
            }
            // 今実行しているスキルより上位でない場合は、スキル予約の確認をスキップ。
            if (currentSkillChain.IsNull() && isSkillUsable ||
                !currentSkillChain.IsNull() && skillState == SkillController.SkillState.Rigid ||
                skillController.reserveSkill.type == SkillController.SkillInvokeInfo.InvokeType.Counter
            ) {
                // A reserved skill is tried in three cases: no chain running and skills usable,
                // the running chain in its Rigid phase (the window that lets combos chain), or a
                // Counter-type reservation, which may interrupt anything. The controller is given
                // whether the unit is grounded, its sp and both buff speed ratios.
                ret = skillController.CheckStartReserveSkill(
                    !JumpState.OnAir.CheckFlag(jumpState),
                    sp,
                    buffStatus.castSpeedRatio,
                    buffStatus.invokeSpeedRatio
                );
                // The controller refused the reservation, so the unit's state stays as it was.
                if(ret == SkillController.SkillState.Forbid)
                {
                    return ret;
                }

                // On the ground all movement stops; in the air only vertical motion is stopped, so
                // horizontal momentum is kept.
                if(!JumpState.OnAir.CheckFlag(jumpState))
                {
                    unitModel.Stop(true);
                }
                else
                {
                    unitModel.StopY();
                }

                // currentSkillChain is read after CheckStartReserveSkill; a GroundAttack puts the
                // unit into a fall, which DoSkillAppears then ends on landing.
                if(currentSkillChain.skill_kind_type == Data.SkillKindType.GroundAttack)
                {
                    jumpState = JumpState.JumpFall;
                }

                // The unit is in Attack from now on, which makes StartJumpLanding skip its landing
                // animation and SetBlowOff cancel the skill.
                state = UnitState.Attack;
            }

            return ret;
        }

        /// <summary>スキル使用可能になるところまでキャンセルをかけます。</summary>
        public virtual void StartSkillReady()
        {
            // Steps run in order: the unit returns to idle (or falling), soft fall and the skill
            // are stopped, the motion move is halted and every skill effect is closed.
            BackInIdleState();
            softFallInfo = null;
            skillController.StopSkill();
            unitModel.StopMotionMove();
            DeleteSkillMotionEffect();
        }
        /// <summary>スキル使用可能になるところまでキャンセルをかけます。</summary>
        public virtual bool DoSkillReady()
        {
            // This version never reports the ready phase as finished.
            return false;
        }

        /// <summary>スキル接近を開始します。</summary>
        public virtual void StartSkillApproach()
        {
            // Set before anything else, so later checks of skillState see Approach even if no
            // target is found.
            skillState = SkillController.SkillState.Approach;
            unitModel.StopMotionMove();

            // 移動補正先を自動調整する。
            if(currentSkillChain.move_correct_type != Data.SkillMoveCorretType.SelectPosition &&
                !skillController.isLimitedState &&
                skillController.isUseAutoAdjust)
            {
                // Automatic target choice is only used when the chain does not use a chosen ground
                // position, the controller is not in a limited state and auto adjust is on; the
                // controller may also set targetPos as part of this.
                var adjustUnit = skillController.SetAdjustMoveTarget(skillTargetUnit, this);
                // 調整先が見つかった場合は対象ユニットを更新する。
                if(!adjustUnit.IsNull())
                {
                    // A null result keeps the current skill target.
                    skillTargetUnit = adjustUnit;
                }
            }

            // 補正先が設定された場合は移動補正の設定を行う。
            if(skillController.targetPos != null)
            {
                // A motion_id of 0 means the approach has no animation.
                if(currentSkillMotion.correct_motion.motion_id != 0)
                {
                    unitModel.PlayAnimation(currentSkillMotion.correct_motion.motion_id, 0.2f);
                }

                if(currentSkillMotion.correct_motion.effect_id > 0)
                {
                    // Stored so FollowSkillMotionEffect keeps it on the unit and
                    // DeleteSkillMotionEffect can close it.
                    approachEffect = Context.Effect.PlayEffect(
                        currentSkillMotion.correct_motion.effect_id,
                        currentSkillMotion.correct_motion.effect_start,
                        currentSkillMotion.correct_motion.effect_duration,
                        true
                    );
                }

                // 補正タイマーの初期設定。
                approachTimer = 0.0f;
                // Timeout = distance / approach speed × AutoAdjustTimeoutRatio. Example: 6 m at 4
                // m/s is 1.5 s, scaled by the ratio, so an approach that gets stuck still ends.
                autoApproachTimeout = (transform.position - skillController.targetPos.Value).magnitude / autoApproachSpeed * Environment.Skill.AutoAdjustTimeoutRatio;
            }
        }
        /// <summary>スキル接近をコントロールします。</summary>
        public virtual bool DoSkillApproach()
        {
            bool finish = false;

            // With no target position, approach finishes at once (see the else branch).
            if (skillController.targetPos != null)
            {
                var targetPos = skillController.targetPos.Value;

                // The correction type, not the distance, decides whether the unit moves or only
                // turns.
                switch(currentSkillChain.camera_correct_type)
                {
                    // 近距離の場合は速度を調整する。
                    case Data.SkillCameraCorrectType.ShortRange:
                    {
                        // The unit faces the target and moves along its own forward direction, so
                        // it is steered by turning and not by a direct vector.
                        unitModel.LookAt(targetPos);
                        unitModel.Move(transform.forward * autoApproachSpeed);
                        // 移動をキャンセルされたか、
                        // ターゲットに近づいた時点でスキル補正を終了する。
                        if(unitModel.moveCancelTime >= Environment.Skill.AutoAdjustCollidedTime ||
                            (transform.position - new Vector3(targetPos.x, transform.position.y, targetPos.z)).magnitude < 1.0f + skillController.targetRadius
                        ) {
                            // Ends when movement has been blocked for AutoAdjustCollidedTime, or
                            // when the XZ distance is under 1 m plus the target radius. Example:
                            // targetRadius 0.5 stops the unit 1.5 m from the target centre.
                            unitModel.Stop();
                            finish = true;
                        }
                        else
                        {
                            finish = false;
                        }
                        break;
                    }
                    // Long range only turns to face the target and finishes on the same frame.
                    case Data.SkillCameraCorrectType.LongRange:
                    {
                        unitModel.LookAt(targetPos);
                        finish = true;
                        break;
                    }
                    default:
                        finish = true;
                        break;
                }

                // Checked before the increment, so the approach lasts one frame past the timeout
                // at most.
                if (approachTimer > autoApproachTimeout)
                {
                    finish = true;
                }

                approachTimer += Time.deltaTime;
            }
            else
            {
                // No target position: nothing to approach.
                finish = true;
            }

            // While the controller is in a limited state, the approach never reports finished, so
            // the unit stays in Approach.
            if (finish
                && !skillController.isLimitedState
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>スキル詠唱を開始します。</summary>
        public virtual void StartSkillCast()
        {
            // The target position is cleared as cast starts, so later checks of targetPos (such as
            // the facing in StartSkillAppears) see no target.
            skillState = SkillController.SkillState.Cast;
            unitModel.StopMotionMove();
            skillController.SetTargetPos(null);
            castTimer = 0.0f;

            // スキルの詠唱時間がある場合はモーションを開始する。
            if(currentSkillChain.pray_duration > 0.0f)
            {
                if(currentSkillMotion.pray_motion.motion_id != 0)
                {
                    Data.Motion motion = masterDataManager.motion.Find(currentSkillMotion.pray_motion.motion_id);
                    // Stopping first restarts the clip if the same motion was already playing.
                    unitModel.StopAnimation(motion.id);
                    unitModel.PlayAnimation(motion.id, 0.3f);
                    // Sets up motion-driven movement and soft fall for this cast animation;
                    // DoSkillCast applies it each frame.
                    StartSkillMotion(motion);
                }

                if(currentSkillMotion.pray_motion.effect_id > 0)
                {
                    // Stored for following and closing, like the approach effect.
                    castEffect = Context.Effect.PlayEffect(
                        currentSkillMotion.pray_motion.effect_id,
                        currentSkillMotion.pray_motion.effect_start,
                        currentSkillMotion.pray_motion.effect_duration,
                        true
                    );
                }
            }

            // サウンドのチェック。
            if(!string.IsNullOrEmpty(currentSkillMotion.pray_motion.sound_file))
            {
                // Played at the unit's position when cast starts; the sound does not follow the
                // unit afterwards.
                ZENVITEC.Context.Sound.PlaySound(
                    currentSkillMotion.pray_motion.sound_file,
                    transform.position,
                    currentSkillMotion.pray_motion.sound_start
                );
            }
        }
        /// <summary>スキル詠唱をコントロールします。</summary>
        public virtual bool DoSkillCast()
        {
            // Motion-driven movement runs before the timing check, so it is applied even on the
            // frame the cast ends.
            DoSkillMotionMove();

            // スキルの詠唱時間が終了した場合は発動に移る。
            if(castTimer * skillController.castSpeedWhenSkillStart >= currentSkillChain.pray_duration)
            {
                // スキル中の限定状態時は全てキャンセルする。
                if(!skillController.isLimitedState)
                {
                    // Cast ends when castTimer × castSpeedWhenSkillStart reaches pray_duration.
                    // Example: pray_duration 1.0 s at speed 1.25 ends after 0.8 s; a pray_duration
                    // of 0 ends on the first call, since 0 ≥ 0.
                    return true;
                }
                else
                {
                    // In a limited state the skill is cancelled back to ready instead of moving
                    // on.
                    StartSkillReady();
                    return false;
                }
            }
            // Incremented after the check, so the first frame compares against 0.
            castTimer += Time.deltaTime;
            return false;
        }

        /// <summary>スキル発動を開始します。</summary>
        public virtual void StartSkillAppears()
        {
            // Set first so the collision and effects started below belong to the Appears phase.
            skillState = SkillController.SkillState.Appears;
            unitModel.StopMotionMove();

            // AoEの場合はこの時点で方向を決める。
            if(currentSkillChain.move_correct_type == Data.SkillMoveCorretType.SelectPosition &&
                skillController.targetPos != null)
            {
                // A position-targeted skill turns to face its target only if a target position is
                // still set at this point.
                unitModel.LookAt(skillController.targetPos.Value);
            }
            
            // invokeTimer and invokeAnimTime together decide when DoSkillAppears ends.
            invokeTimer = 0.0f;

            if(currentSkillMotion.spown_motion.motion_id != 0)
            {
                Data.Motion motion =
                    masterDataManager.motion.Find(currentSkillMotion.spown_motion.motion_id);
                // When the chain has no invoke duration, the phase lasts as long as the invoke
                // animation clip; otherwise only spown_duration counts and the animation time adds
                // nothing.
                if(currentSkillChain.spown_duration <= 0.0f)
                {
                    // The clip is looked up by the motion id written as a string; a missing clip
                    // leaves 0 extra time.
                    var clip = unitModel.animation.GetClip(currentSkillMotion.spown_motion.motion_id.ToString());
                    if(clip.IsNull())
                    {
                        invokeAnimTime = 0.0f;
                    }
                    else
                    {
                        invokeAnimTime = clip.length;
                    }
                }
                else
                {
                    invokeAnimTime = 0.0f;
                }
                unitModel.StopAnimation(motion.id);
                unitModel.PlayAnimation(motion.id, 0.3f);
                // Sets up motion move and soft fall for the invoke animation, replacing whatever
                // the cast motion had set up.
                StartSkillMotion(motion);
            }

            if(currentSkillMotion.spown_motion.effect_id > 0)
            {
                // Stored for following and closing, like the other skill effects.
                invokeEffect = Context.Effect.PlayEffect(
                    currentSkillMotion.spown_motion.effect_id,
                    currentSkillMotion.spown_motion.effect_start,
                    currentSkillMotion.spown_motion.effect_duration,
                    true
                );
            }

            // サウンドのチェック。
            if(!string.IsNullOrEmpty(currentSkillMotion.spown_motion.sound_file))
            {
                ZENVITEC.Context.Sound.PlaySound(
                    currentSkillMotion.spown_motion.sound_file,
                    transform.position,
                    currentSkillMotion.spown_motion.sound_start
                );
            }

            // Hit detection starts now, together with the animation, at a point one unit in front
            // of the unit's facing.
            ZENVITEC.Context.Collision.StartSkillCollision(
                currentSkillChain.id,
                unitNo,
                teamType,
                transform,
                transform.position + transform.forward
            );
        }
        /// <summary>スキル発動をコントロールします。</summary>
        public virtual bool DoSkillAppears()
        {
            bool isFinished = false;
            // A GroundAttack ends as soon as the unit is grounded, whatever the timer says, and
            // jumpState goes back to Ready.
            if(currentSkillChain.skill_kind_type == Data.SkillKindType.GroundAttack &&
                unitModel.isGrounded)
            {
                jumpState = JumpState.Ready;
                isFinished = true;
            }

            DoSkillMotionMove();

            // スキルの発動時間が終了した場合は発動冷却に移る。
            if(invokeTimer * skillController.invokeSpeedWhenSkillStart > currentSkillChain.spown_duration + invokeAnimTime)
            {
                isFinished = true;
            }
            // Incremented even on the finishing frame; StartSkillAppears resets it for the next
            // use.
            invokeTimer += Time.deltaTime;
            if(isFinished)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>スキル硬直を開始します。</summary>
        public virtual void StartSkillRigid()
        {
            // Rigid is the phase in which UpdateSkillInput accepts the next reserved skill of a
            // chain.
            skillState = SkillController.SkillState.Rigid;
            unitModel.StopMotionMove();

            // Starts at exactly 0, which the Rush/Combo check in DoSkillRigid depends on.
            rigidTimer = 0.0f;
        }
        /// <summary>スキル硬直をコントロールします。</summary>
        public virtual bool DoSkillRigid()
        {
            // コンボ及びラッシュの場合は最初のフレームのみ硬直をスキップします。
            if(
                (currentSkillChain.skill_derive_type == Data.SkillDeriveType.Rush ||
                currentSkillChain.skill_derive_type == Data.SkillDeriveType.Combo) &&
                rigidTimer == 0.0f
            )
            {
            }

            else if(rigidTimer >= currentSkillChain.recoil_duration)
            {
                // Ends once rigidTimer reaches recoil_duration. For Rush and Combo chains the
                // empty branch skips this check on the first frame, so even a recoil of 0 keeps
                // the unit in Rigid for at least one frame, which gives UpdateSkillInput a chance
                // to chain the next skill.
                return true;
            }

            // After the first frame rigidTimer is above 0, so the Rush/Combo branch no longer
            // applies.
            rigidTimer += Time.deltaTime;
            return false;
        }

        /// <summary>スキルの強制停止をチェックします。</summary>
        public virtual void CheckSkillForceStop()
        {
            // Only skills in a using phase are checked.
            if(!SkillController.SkillState.Using.CheckFlag(skillState))
            {
                return;
            }

            // An airborne skill is checked for landing: not moving upward and reported as grounded
            // by the model.
            if(JumpState.OnAir.CheckFlag(jumpState))
            {
                if(unitModel.GetMoveDirection().y <= 0.0f &&
                    unitModel.isGrounded
                )
                {
                    if(currentSkillChain.skill_kind_type != Data.SkillKindType.GroundAttack)
                    {
                        // A normal skill is cancelled when the unit lands.
                        StartSkillReady();
                    }
                    else
                    {
                        // A GroundAttack keeps running; only the jump state is cleared, and
                        // DoSkillAppears ends it as well.
                        jumpState = JumpState.Ready;
                    }
                }
            }
        }
        
        /// <summary>MoveMotionの開始。</summary>
        /// <param name="motion">モーション。</param>
        public virtual void StartSkillMotion(Data.Motion motion)
        {
            // The motion id is passed as a string key; gravity is ignored only when the motion
            // data asks for it.
            unitModel.SetupMotionMove(motion.id.ToString(), motion.is_ignore_gravity);
            if(motion.is_ignore_gravity && motion.fall_duration > 0.0f)
            {
                // Soft fall is only used for motions that ignore gravity and have a fall duration;
                // otherwise any earlier soft fall is cleared.
                softFallInfo = new SoftFallInfo(motion.fall_duration, motion.fall_speed);
            }
            else
            {
                softFallInfo = null;
            }
            // The controller keeps the queue of movement segments that DoSkillMotionMove reads
            // from moveMotionFirst.
            skillController.SetupMoveMotion(motion);
            // Reset together with the segment queue, because segment progress and soft fall time
            // are both measured with this timer.
            moveMotionTimer = 0.0f;
        }
        /// <summary>モーション移動を制御します。</summary>
        public virtual void DoSkillMotionMove()
        {
            // 動いていなければ無視。
            if(!unitModel.isMotionMoving)
            {
                // Without motion movement, the model's own movement is left untouched.
                return;
            }

            // 現在の移動量を記録しておく。
            var posMoved = unitModel.GetMoveDirection();

            Vector3 motionOffset = Vector3.zero;

            Vector3? dirMove = null;
            // CalcMoveMotion fills dirMove with this frame's motion-driven movement and returns
            // true once the first segment is done; that segment is removed and the timer restarts
            // for the next one.
            if(unitModel.CalcMoveMotion(skillController.moveMotionFirst, moveMotionTimer, ref dirMove))
            {
                skillController.moveMotions.RemoveAt(0);
                moveMotionTimer = 0.0f;
                // モーションの移動先がアニメーションモーションだった場合の最終の移動先。
                if(skillController.moveMotionFirst.IsNull())
                {
                    // When no segment is left, motion move stops and its final direction is used
                    // for this frame.
                    dirMove = unitModel.StopMotionMoveAndGetDirection();
                }
            }

            // モーションが設定されていた場合は前のフレームで移動した分を取り去る。
            if(dirMove != null)
            {
                // The offset is the difference between the motion movement and the movement
                // already set, so posMoved + offset equals dirMove. Example: posMoved (1,0,0) and
                // dirMove (0,0,2) give offset (-1,0,2), so the motion movement replaces the normal
                // movement.
                motionOffset = dirMove.Value - posMoved;
            }

            var softFallOffset = Vector3.zero;

            if(!softFallInfo.IsNull())
            {
                // Soft fall is timed with moveMotionTimer, which resets at each segment, so its
                // duration is measured from the start of the current segment.
                if(softFallInfo.duration > moveMotionTimer)
                {
                    // fallValue is a speed: with fallValue 2 and a 0.02 s frame, the unit descends
                    // 0.04 that frame.
                    softFallOffset = new Vector3(0, -softFallInfo.fallValue * Time.deltaTime, 0);
                    // Gravity is switched off again on every soft-fall frame, so the fall speed
                    // stays the fixed value from the motion data.
                    unitModel.SetGravity(false);
                }
                else
                {
                    // Once the duration has passed soft fall is dropped; this method does not
                    // switch gravity back on.
                    softFallInfo = null;
                }
            }

            // 今回の移動を足す。
            unitModel.SetMoveDirection(posMoved + motionOffset + unitModel.CalcAnimMove(posMoved) + softFallOffset);

            // Advanced at the end, so CalcMoveMotion and the soft-fall test see the time before
            // this frame.
            moveMotionTimer += Time.deltaTime;
        }

        
        /// <summary>指定スキルの使用禁止設定を設定します。</summary>
        /// <param name="skillNo">対象のスキル番号。-1で全て。</param>
        /// <param name="isForbid">禁止にするか。</param>
        public virtual void SetSkillForbid(int skillNo, bool isForbid)
        {
            // Only forwards to the controller.
            skillController.SetSkillForbid(skillNo, isForbid);
        }


        /// <summary>スキル対象ユニットの更新。</summary>
        public virtual void SkillTargetUpdate()
        {
            // Runs only while a skill target is held.
            if(!skillTargetUnit.IsNull())
            {
                // Uses unscaled time, so the hold time is not stretched by slow motion.
                releaseTimer += Time.unscaledDeltaTime;
                if(
                    skillTargetUnit.state == UnitState.Dead ||
                    state == UnitState.Dead ||
                    (skillTargetUnit.transform.position - transform.position).sqrMagnitude > Mathf.Pow(TargetReleaseDistance, 2.0f) ||
                    releaseTimer >= TargetReleaseTime
                )
                {
                    // The target is dropped if either unit is dead, if it is farther than
                    // TargetReleaseDistance (compared squared), or once releaseTimer reaches
                    // TargetReleaseTime.
                    skillTargetUnit = null;
                }
            }
        }


        /// <summary>補正移動を開始します。</summary>
        /// <param name="skillId">位置情報に紐づくスキルID。</param>
        public virtual void StartAdjustMove(Vector3 startPos, Vector3 target, int skillId, int targetSelected)
        {
            // An unknown skill id is ignored and leaves the unit in its current state.
            var skill = masterDataManager.skillChain.Find(skillId);
            if(skill.IsNull())
            {
                return;
            }
            // The target position is set before the approach starts, because StartSkillApproach
            // only sets movement and timeout when targetPos is present.
            skillController.SetTargetPos(target);

            StartSkillState(
                SkillController.SkillState.Approach,
                startPos,
                target,
                skill
            );
        }
        
        /// <summary>スキル詠唱状態へ移行します。</summary>
        /// <param name="startPos">スキル実行元のポジション座標値とトランスを同期させる。</param>
        /// <param name="skillId">位置情報に紐づくスキルID。</param>
        public virtual void StartCastSpell(Vector3 startPos, Vector3 target, int skillId, int targetSelected)
        {
            // Same lookup as StartAdjustMove, but the skill starts from the cast phase with no
            // approach.
            var skill = masterDataManager.skillChain.Find(skillId);
            if(skill.IsNull())
            {
                return;
            }
            
            StartSkillState(
                SkillController.SkillState.Cast,
                startPos,
                target,
                skill
            );
        }

        /// <summary>スキル発動時間を開始します。</summary>
        /// <param name="startPos">スキル実行元のポジション座標値とトランスを同期させる。</param>
        /// <param name="skillId">位置情報に紐づくスキルID。</param>
        public virtual void StartInvokeSkill(Vector3 startPos, Vector3 target, int skillId, int targetSelected)
        {
            // Same lookup, but the skill starts directly in the invoke phase.
            var skill = masterDataManager.skillChain.Find(skillId);
            if(skill.IsNull())
            {
                return;
            }
            
            StartSkillState(
                SkillController.SkillState.Appears,
                startPos,
                target,
                skill
            );
        }

        /// <summary>指定ステートへスキルを開始します。</summary>
        /// <param name="startState">開始するフェーズ。</param>
        /// <param name="startPos">スキル実行元のポジション座標値とトランスを同期させる。</param>
        /// <param name="skill">使用スキル。</param>
        protected virtual void StartSkillState(SkillController.SkillState startState, Vector3 startPos, Vector3 target, Data.SkillChain skill)
        {
            // The model is placed at startPos first, so the skill plays from that position.
            unitModel.SetAdjustPos(startPos, target);
            finishPos = null;
            unitModel.Stop();
            // A GroundAttack forces the fall state, so DoSkillAppears can end it on landing.
            if(skill.skill_kind_type == Data.SkillKindType.GroundAttack)
            {
                jumpState = JumpState.JumpFall;
            }
            state = UnitState.Attack;

            // Has to run before the phase Start methods, which read currentSkillChain and
            // currentSkillMotion from the controller.
            skillController.StartSkill(
                skill,
                buffStatus.castSpeedRatio,
                buffStatus.invokeSpeedRatio
            );
            
            // Any other startState value leaves the skill started but with no phase set up here.
            switch(startState)
            {
                case SkillController.SkillState.Approach:
                    StartSkillApproach();
                    break;
                case SkillController.SkillState.Cast:
                    StartSkillCast();
                    break;
                case SkillController.SkillState.Appears:
                    StartSkillAppears();
                    break;
            }
        }
        
        
        /// <summary>現在位置から最後に到着する未来位置。最終位置が無ければ現在位置を返す。</summary>
        public virtual Vector3 forecastPosition
        {
            get
            {
                // While a run target is set, the target is returned instead of where the unit
                // currently stands.
                return finishPos == null ? transform.position : finishPos.Value;
            }
        }


        /// <summary>スキル被弾判定取得。</summary>
        public virtual Sphere3 skillHitCollision
        {
            get
            {
                var pos = transform.position;
                // The hit sphere sits SkillHitCenterOffset above the unit's feet and stays in the
                // same XZ position.
                var center = new Vector3(pos.x, transform.position.y + Environment.Skill.SkillHitCenterOffset, transform.position.z);
                return new Sphere3(center, Environment.Skill.SkillHitRadius);
            }
        }

        /// <summary>モデル被弾判定取得。</summary>
        public virtual Cylinder3 modelHitCollision
        {
            get
            {
                var pos = transform.position;
                var center = new Vector3(pos.x, transform.position.y + CollisionCenterOffset, transform.position.z);
                // The model collision is a cylinder with the same XZ centre, raised by
                // CollisionCenterOffset.
                return new Cylinder3(center, CollisionRadius, CollisionHeight);
            }
        }
        
        /// <summary>走る速さ(m/s)。</summary>
        public float runSpeed => unitLevelMasterData.MoveSpeed * buffStatus.moveSpeedRatio * (!isSkillCharging ? 1 : MoveChargingRatio);

        /// <summary>歩きの速さ(m/s)。</summary>
        public float walkSpeed => runSpeed * MoveWalkRatio;

        /// <summary>着地後の硬直時間(sec)。</summary>
        public float landingWaitTime => LandingWaitTime;

        /// <summary>ローリングの時間(sec)。</summary>
        public float rollingTime => RollingTime;

        /// <summary>回避ローリングの無敵時間(sec)。</summary>
        public float rollInvincibleTime => RollInvincibleTime + rollInvincibleAdd;

        /// <summary>回避ローリングの再使用時間(sec)。</summary>
        public float rollingCoolTime => RollCoolTimeBase + rollCoolAdd;

        /// <summary>リスポーンした時の無敵時間(sec)。</summary>
        public float respawnInvincibleDuration => RespawnInvincibleTime;
        
        /// <summary>自動接近の補正速度(m/s)。</summary>
        public float autoApproachSpeed => Environment.Skill.AutApproachSpeed;
        
        
        /// <summary>ノックバックの総継続時間。</summary>
        protected float knockBackDuration
        {
            get
            {
                // Read on first access and then cached; if the Knock clip length is 0, the cache
                // stays 0 and the animation length is read again on every access.
                return _knockBackDuration == 0.0f ? _knockBackDuration = unitModel.GetAnimationLength(SystemMotion.Knock) : _knockBackDuration;
            }
        }
    }

}

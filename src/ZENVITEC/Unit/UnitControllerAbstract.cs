/*
 * Base for controllers that drive a bound UnitModule. Nearly every property and method forwards to
 * the module, its skill controller or its model, so a controller is only usable after BindModule
 * has supplied one. Subclasses implement Update and can call UpdateState, which dispatches by unit
 * state to the matching Do step. The Attack state runs the skill phases Ready, Approach, Cast,
 * Appears and Rigid as a chain that can advance several phases in one frame. Movement and action
 * Set* hooks are empty for subclasses to override, while the remaining Set* members pass straight
 * to the module.
 */
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC.Unit
{
    /// <summary>
    /// ユニット制御.
    /// </summary>
    public abstract class UnitControllerAbstract
    {
        /// <summary> ゲームデータ. </summary>
        public UnitModule unitModule { get; protected set; }
        /// <summary> ユニット情報 </summary>
        public CharacterInfoStruct unitInfo { get { return unitModule.unitInfo; } }
        /// <summary> ステータス情報. </summary>
        public CharacterStatusStruct unitStatus { get { return unitModule.unitInfo.Status; } }
        /// <summary> ユニットNo </summary>
        public int unitNo { get { return unitModule.unitInfo.UnitNo; } }
        /// <summary> マスターNo </summary>
        public int masterNo { get { return unitModule.unitInfo.MasterNo; } }
        /// <summary> ユニット種別. </summary>
        public int teamType { get { return unitModule.unitInfo.TeamType; } }
        /// <summary> ユニットマスターデータ. </summary>
        public Data.Unit unitMasterData { get { return unitModule.unitMasterData; } }
        /// <summary> ユニットレベマスターデータ. </summary>
        public Data.UnitLevel unitLevelMasterData { get { return unitModule.unitLevelMasterData; } }

        /// <summary> HP </summary>
        public int hp { get { return unitModule.hp; } }
        /// <summary> SP </summary>
        public int sp { get { return unitModule.sp; } }

        /// <summary> システム的な非表示か否か </summary>
        public bool isSystemHide { get { return this.unitModule.isSystemHide; } }

        /// <summary> スキルステート </summary>
        public SkillController.SkillState skillState { get { return unitModule.skillController.state; } }
        /// <summary> 現在のスキルチェーン </summary>
        public Data.SkillChain currentSkillChain { get { return unitModule.skillController.currentSkillChain; } }
        /// <summary> 現在のスキルモーション. </summary>
        public Data.SkillMotion currentSkillMotion { get { return unitModule.skillController.currentSkillMotion; } }

        /// <summary> ユニット位置 </summary>
        public Transform transform { get { return unitModule.unitModel.transform; } }
        /// <summary> ユニット腰位置. </summary>
        public Transform hipsTransform { get { return unitModule.unitModel.hipsTransform; } }
        /// <summary> スキル使用可否 </summary>
        public bool isSkillUsable { get { return unitModule.isSkillUsable; } }
        /// <summary> ユニット状態. </summary>
        public UnitGameData.UnitState state { get { return unitModule.state; } }
        /// <summary> ユニットの飛翔ステート. </summary>
        public UnitGameData.JumpState jumpState { get { return unitModule.jumpState; } }

        #region メソッド系.

        /// <summary> ユニットモジュールの接続 </summary>
        public virtual void BindModule(UnitModule module)
        {
            // The incoming module's skill target is cleared before anything else, so a target left
            // from earlier use does not carry over.
            module.skillTargetUnit = null;

            // 旧参照から外す.
            if( ! ObjectExtension_Standard.IsNull( unitModule ) )
            {
                // Both the add and the remove receive the Invoke method of this controller's own
                // onTargetUpdate. The removal therefore matches the earlier registration, and the
                // previous module stops forwarding target changes here. Listeners on
                // onTargetUpdate itself survive the rebind.
                unitModule.onTargetUpdate.RemoveListener(onTargetUpdate.Invoke);
            }

            unitModule = module;

            // Binding always marks the module active and visible; StandbyUnitController overrides
            // both after calling this.
            unitModule.isStandby = false;
            unitModule.SetSystemHiding(false);

            unitModule.onTargetUpdate.AddListener( onTargetUpdate.Invoke);
            
            // Raised last, so listeners already see the new unitModule with its target forwarding
            // in place.
            onRebindModule.Invoke(this);
        }

        /// <summary> ユニットモジュールの再接続( ユニット入れ替え等) </summary>
        public virtual RebindModuleEvent onRebindModule { get; } = new RebindModuleEvent();

        /// <summary> ユニットの直接移動. </summary>
        public virtual void MoveImmediate(Vector3 pos,Vector3? rotate = null)
        {
            // rotate is optional, and null is passed on unchanged to the module.
            unitModule.MoveImmediate(pos, rotate);
        }

        #endregion

        #region サーバー、外部入力系.

        /// <summary> 指定位置への移動. </summary>
        public virtual void SetMoveToPos(Vector3 position) { }
        
        /// <summary> 跳躍 </summary>
        public virtual void SetJump(Vector3 startPos, Vector2 direction ) { }

        /// <summary> 回避 </summary>
        public virtual void SetRolling(Vector3 startPos, Vector3 rotation ) { }

        /// <summary> 調整動作開始の受信.</summary>
        public virtual void SetAdjustMove(Vector3 position,Vector3 target,int skillId,int targetSelected) { }

        /// <summary> 詠唱開始の受信.  </summary>
        public virtual void SetCastSpell(Vector3 position, Vector3 target, int skillId, int targetSelected ) { }

        /// <summary> スキル攻撃開始の受信.</summary>
        public virtual void SetInvokeSkill(Vector3 position,Vector3 target,int skillId , int targetSelected ) { }

        /// <summary> スキル使用禁止の設定.</summary>
        public virtual void SetSkillForbid( int skillNo, bool isForbid)
        {
            // Unlike the empty command hooks above, this and the following Set* members act
            // directly on the module.
            unitModule.skillController.SetSkillForbid( skillNo, isForbid);
        }

        /// <summary> 死亡。 </summary>
        public virtual void SetDead(float duration)
        {
            // EnemyUnitController extends this to also drop its queued commands.
            unitModule.SetDead(duration);
        }

        /// <summary> 復活。 </summary>
        public virtual void SetRespawn(Vector3 respawnPos )
        {
            unitModule.SetRespawn(respawnPos);
        }

        /// <summary> モデルの振動情報を登録 </summary>
        public virtual void SetShake(
            float time, float vamp, float vinterval, float hamp, float hinterval
            )
        {
            // Only stores the shake. EnemyUnitController applies it each frame with UpdateShake
            // and removes it with RevertShake on the hips.
            unitModule.unitModelShaker.SetShake(time, vamp, vinterval, hamp, hinterval );
        }

        /// <summary> 一定時間行動停止 </summary>
        public virtual void SetHitStop()
        {
            unitModule.SetHitStop();
        }

        /// <summary> ヒット時の動作 </summary>
        public virtual void SetHitAnimation()
        {
            unitModule.SetHitAnimation(); 
        }

        /// <summary> ノックバック、ノックダウン </summary>
        public virtual void SetBlowOff(Vector3 direction,float distance)
        {
            unitModule.SetBlowOff(direction, distance);
        }

        /// <summary> 非表示. </summary>
        public virtual void SetHidding(bool isHide)
        {
            unitModule.SetSystemHiding(isHide);
        }
        #endregion

        #region ライフサイクル.

        /// <summary> 更新 </summary>
        public abstract void Update();

        /// <summary> 状態毎の更新. </summary>
        protected void UpdateState()
        {
            // States without a case, such as Idle, get no controller-side step here.
            switch (state)
            {
                case UnitGameData.UnitState.Roll:
                    DoRolling();
                    break;
                case UnitGameData.UnitState.Standby:
                    DoStandby();
                    break;
                case UnitGameData.UnitState.Run:
                    DoRunning();
                    break;
                case UnitGameData.UnitState.Jump:
                    DoJump();
                    break;
                case UnitGameData.UnitState.Attack:
                    DoAttack();
                    break;
                case UnitGameData.UnitState.KnockBack:
                    DoKnockBack();
                    break;
                case UnitGameData.UnitState.KnockDown:
                    DoKnockDown();
                    break;
                case UnitGameData.UnitState.Dead:
                    DoDead();
                    break;
            }
        }

        #region 状態毎の動作.

        /// <summary> ジャンプ中. </summary>
        protected virtual void DoJump()
        {
            // JumpRise and JumpFall are called without look input, so the module receives null for
            // it.
            switch (jumpState)
            {
                case UnitGameData.JumpState.JumpRise:
                    DoJumpRise();
                    break;
                case UnitGameData.JumpState.JumpFall:
                    DoJumpFall();
                    break;
                case UnitGameData.JumpState.JumpLanding:
                    DoJumpLanding();
                    break;
                case UnitGameData.JumpState.NoGravity:
                    DoNoGravity();
                    break;
            }
        }

        /// <summary> スキルモーション中. </summary>
        protected virtual void DoAttack()
        {
            // Starts true so the loop body runs at least once.
            bool isForceUpdate = true;

            // Each pass re-reads skillState, so when a Do step returns true and the matching Start
            // call moves the skill on, the next phase is handled in the same frame. For example,
            // if DoSkillReady returns true, StartSkillApproach runs and the next pass handles
            // Approach. If DoSkillApproach then returns false, the loop stops, having visited two
            // phases this frame.
            while (isForceUpdate)
            {
                switch (this.skillState)
                {
                    case SkillController.SkillState.Ready:
                        isForceUpdate = DoSkillReady();

                        // 攻撃発生.
                        if (isForceUpdate)
                        {
                            StartSkillApproach();
                        }

                        break;
                    case SkillController.SkillState.Approach:
                        isForceUpdate = DoSkillApproach();

                        // 詠唱開始.
                        if (isForceUpdate)
                        {
                            StartSkillCast();
                        }

                        break;
                    case SkillController.SkillState.Cast:
                        isForceUpdate = DoSkillCast();


                        // 攻撃開始.
                        if (isForceUpdate)
                        {
                            StartSkillAppears();
                        }

                        break;
                    case SkillController.SkillState.Appears:
                        isForceUpdate = DoSkillAppears();


                        // 硬直開始.
                        if (isForceUpdate)
                        {
                            StartSkillRigid();
                        }
                        break;

                    case SkillController.SkillState.Rigid:
                        isForceUpdate = DoSkillRigid();

                        // スキル状態の終了判定.
                        if (isForceUpdate)
                        {
                            // A finished rigid phase is sent back to Ready, so the chain can wrap
                            // around to the ready step on the next pass.
                            StartSkillReady();
                        }
                        break;

                    default:
                        // Any other skill state ends the loop without calling a step.
                        isForceUpdate = false;
                        break;
                }
            }


            // Checked once after the loop, whichever phase it stopped in.
            unitModule.CheckSkillForceStop();
        }

        /// <summary> 待機状態. </summary>
        protected virtual void DoStandby()
        {
            unitModule.DoStandby();
        }

        protected virtual void DoRunning()
        {
            unitModule.DoRunning();
        }
        #endregion

        #region 状態開始.

        /// <summary> ジャンプ開始. </summary>
        protected virtual void StartJumpRise(Vector2 direction)
        {
            unitModule.StartJumpRise( direction);
        }

        /// <summary> 跳躍中</summary>
        protected virtual void DoJumpRise(Vector2? lookInput = null)
        {
            unitModule.DoJumpRise(lookInput);
        }

        /// <summary> 落下ステートへ移行 </summary>
        protected virtual void StartJumpFall()
        {
            unitModule.StartJumpFall();
        }

        /// <summary> 落下. </summary>
        protected virtual void DoJumpFall(Vector2? lookInput = null)
        {
            unitModule.DoJumpFall(lookInput);
        }

        /// <summary> 着地ステートへ移行. </summary>
        protected virtual void StartJumpLanding()
        {
            unitModule.StartJumpLanding();
        }

        /// <summary> 着地. </summary>
        protected virtual void DoJumpLanding()
        {
            unitModule.DoJumpLanding();
        }

        /// <summary> 重力を無視して移動できる状態. </summary>
        protected virtual void DoNoGravity()
        {
            unitModule.DoNoGravity();
        }

        #endregion


        /// <summary> 回避開始. </summary>
        protected virtual void StartRolling(Vector3 direction)
        {
            // Takes only a direction; EnemyUnitController positions the model before calling it.
            unitModule.StartRolling(direction);
        }

        /// <summary> 回避中. </summary>
        protected virtual void DoRolling()
        {
            unitModule.DoRolling();
        }

        /// <summary> ノックバック処理. </summary>
        protected virtual void DoKnockBack()
        {
            unitModule.DoKnockBack();
        }

        /// <summary> ノックダウン処理. </summary>
        protected virtual void DoKnockDown()
        {
            unitModule.DoKnockDown();
        }

        /// <summary> 死亡処理. </summary>
        protected virtual void DoDead()
        {
            unitModule.DoDead();
        }

        #region スキル.

        /// <summary> スキル発動開始時の準備処理 </summary>
        protected virtual void StartSkillReady()
        {
            // Also called outside the DoAttack loop: both EnemyUnitController and
            // PlayerUnitController use it to leave a skill before rolling.
            unitModule.StartSkillReady();
        }

        /// <summary> スキル発動開始時の準備処理 </summary>
        protected virtual bool DoSkillReady()
        {
            // The bool results of the Do skill steps steer DoAttack: true makes it call the next
            // phase's Start method and loop again, false ends the chain for this frame.
            return unitModule.DoSkillReady();
        }

        /// <summary> スキル発動までのモーション演出. </summary>
        protected virtual void StartSkillApproach()
        {
            unitModule.StartSkillApproach();
        }

        /// <summary> スキル発動までのモーション演出. </summary>
        protected virtual bool DoSkillApproach()
        {
            return unitModule.DoSkillApproach();
        }

        /// <summary> 詠唱開始 </summary>
        protected virtual void StartSkillCast()
        {
            unitModule.StartSkillCast();
        }

        ///<summary> 詠唱中. </summary>
        protected virtual bool DoSkillCast()
        {
            return unitModule.DoSkillCast();
        }

        /// <summary> スキル攻撃のエフェクト演出. </summary>
        protected virtual void StartSkillAppears()
        {
            unitModule.StartSkillAppears();
        }

        /// <summary> スキル攻撃のエフェクト演出. </summary>
        protected virtual bool DoSkillAppears()
        {
            return unitModule.DoSkillAppears();
        }

        /// <summary> スキル使用後の硬直 </summary>
        protected virtual void StartSkillRigid()
        {
            unitModule.StartSkillRigid();
        }

        /// <summary> スキル使用後の硬直動作. </summary>
        protected virtual bool DoSkillRigid()
        {
            return unitModule.DoSkillRigid();
        }

        #endregion

        #endregion

        /// <summary> ターゲット更新イベント </summary>
        public TargetUpdateEvent onTargetUpdate { get; } = new TargetUpdateEvent();

        #region Event.

        /// <summary> ターゲット更新時のイベントクラス. </summary>
        public class TargetUpdateEvent : UnityEvent<UnitModule> { }

        /// <summary> モジュール参照変更時のイベントクラス. </summary>
        public class RebindModuleEvent : UnityEvent<UnitControllerAbstract> { }


        #endregion
    }
}

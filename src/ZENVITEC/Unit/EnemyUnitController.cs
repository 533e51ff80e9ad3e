/*
 * Drives a unit from commands received from outside rather than from local input. The Set*
 * overrides wrap each jump, rolling, adjust-move, cast or skill command in a closure and append it
 * to inputList. Update offers the oldest entry to TransactPacketInput once per frame, then runs
 * the inherited per-state update and the module's own state update. Position updates skip the
 * queue: SetMoveToPos either warps the unit or hands the target to the module to finish. Death
 * empties the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Unit
{
    public class EnemyUnitController : UnitControllerAbstract
    {
        /// <summary>
        /// The queue is created here, before any module is bound, so received commands can be
        /// appended from construction onward.
        /// </summary>
        public EnemyUnitController() : base()
        {
            inputList = new List<InputReserve>();
        }

        /// <summary> ユニットモジュールの接続 </summary>
        public override void BindModule(UnitModule module)
        {
            base.BindModule(module);

            // After the base binding, the skill controller is set up with both flags true. The
            // standby controller passes false for both, and the player controller derives the
            // first flag from its move AI and the auto-adjust setting.
            module.skillController.SetupSkillController(true, true);
        }

        /// <summary> 入力待機リスト </summary>
        protected List<InputReserve> inputList { get; set; }

        /// <summary> ポジション初期化済みフラグ. </summary>
        protected bool isInitializePos { get; set; }

        /// <summary> 更新 </summary>
        public override void Update()
        {
            // The shake offset is removed from the hips before any timer, input or state logic
            // runs, and it is reapplied as the last step. The whole frame's updates therefore work
            // on the unshaken hips.
            unitModule.unitModelShaker.RevertShake( hipsTransform);
            
            unitModule.UpdateCountTimer();

            // 入力待機操作実行.
            TransactPacketInput();

            // ユニット状態の確認
            UpdateState();

            unitModule.UpdateState();

            unitModule.unitModelShaker.UpdateShake( hipsTransform);
        }

        /// <summary> 死亡 </summary>
        public override void SetDead(float duration)
        {
            base.SetDead(duration);

            // Commands still waiting are dropped on death, so a jump or skill received earlier
            // cannot start afterwards from the queue.
            inputList.Clear();
        }

        #region 入力受取系関数.

        /// <summary> パケット入力待機中処理 </summary>
        protected virtual void TransactPacketInput()
        {
            // Only the oldest entry is examined, and at most one command starts per frame. If the
            // head is not yet allowed, later entries wait behind it even when they would be
            // allowed, which keeps the received order.
            if (inputList.Count > 0)
            {
                bool isEnable = false;

                switch (inputList[0].type)
                {
                    case InputType.JumpFrom: // ジャンプ.
                        // A jump starts only when the current state passes the Idle flag check;
                        // otherwise it stays at the head and is retried next frame.
                        isEnable
                            = UnitGameData.UnitState.Idle.CheckFlag(state); // 走っている最中でも入力を可能にするか否か.
                        break;

                    case InputType.Rolling: // 回避.
                        isEnable
                            = UnitGameData.UnitState.Idle.CheckFlag(state) 
                            || skillState == SkillController.SkillState.Rigid;  // スキル技中でも入力を可能にするか否か.
                        
                        // When rolling cuts into a skill in its rigid phase, the skill is returned
                        // to its ready step here. StartRolling makes the same rigid check again
                        // when the queued closure runs.
                        if( skillState == SkillController.SkillState.Rigid)
                        {
                            StartSkillReady();
                        }
                        break;
                    // Adjust-move, cast and invoke commands are always allowed, so they start on
                    // the first frame they reach the head of the queue.
                    case InputType.AdjustMove:  // 攻撃技. ( 調整動作)
                        isEnable
                            = true;
                        break;

                    case InputType.CastSpell:
                        isEnable
                            = true;
                        break;
                    case InputType.InvokeSkill:
                        isEnable
                            = true;
                        break;
                }

                if (isEnable)
                {
                    // The closure runs before the entry is removed, so if it throws, the entry
                    // stays at the head and is offered again on the next frame.
                    inputList[0].startAction();
                    inputList.RemoveAt(0);
                }
            }
        }

        /// <summary> 入力待機入力種別 </summary>
        protected enum InputType
        {
            JumpFrom,             // ジャンプ.
            Rolling,              // ローリング.
            CastSpell,          // 攻撃行為. (詠唱)
            AdjustMove,           // 攻撃行為. (調整動作)
            InvokeSkill,          // 攻撃行為. (攻撃)
        };

        /// <summary> 入力待機の管理用フォーマット </summary>
        protected class InputReserve
        {
            public InputType type;                                      // 入力の種類.
            public System.Action startAction;                           // 受信時開始処理.

            /// <summary>
            /// Pairs the command type, which TransactPacketInput checks for permission, with the
            /// closure that actually starts the action.
            /// </summary>
            public InputReserve(InputType type,System.Action startAction)
            {
                this.type = type;
                this.startAction = startAction;
            }
        }

        #endregion
        /// <summary> 指定位置への移動 </summary>
        public override void SetMoveToPos(Vector3 position )
        {
            // Position updates for a dead unit are ignored, so a late position cannot move it.
            if( state == UnitGameData.UnitState.Dead )
            {
                return;
            }

            // The first call always warps because isInitializePos starts false. After that, a warp
            // happens only when the squared distance exceeds the threshold. For example, an offset
            // of (3, 0, 4) has sqrMagnitude 25 and warps only if 25 is above
            // Environment.Unit.MovePosWarpMinSqrMagnitude.
            if (( position - ( unitModule.transform.position) ).sqrMagnitude > Environment.Unit.MovePosWarpMinSqrMagnitude     // 5以上のずれがあった場合は補正.
                    || ( isInitializePos == false )
                ) 
            {
                MoveImmediate(position);
                isInitializePos = true;
            }
            else
            {
                // Smaller differences are handed to the module as a finish position instead of
                // teleporting the unit.
                unitModule.SetFinishPos(position);
            }
        }

        /// <summary> 跳躍受信 </summary>
        public override void SetJump(Vector3 startPos,Vector2 direction)
        {
            // The closure captures copies of startPos and direction, both structs, so the jump
            // later starts with the values as received even if it waits several frames in the
            // queue.
            inputList.Add(new InputReserve(InputType.JumpFrom, () =>
            {
                this.StartJump(startPos, direction);
            }));
        }

        /// <summary> 回避受信 </summary>
        public override void SetRolling(Vector3 startPos, Vector3 rotation )
        {
            inputList.Add(new InputReserve(InputType.Rolling, () =>
            {
                this.StartRolling(startPos, rotation);
            }));
        }
        
        /// <summary> 調整動作開始受信 </summary>
        public override void SetAdjustMove(Vector3 startPos, Vector3 target, int skillId, int targetSelected)
        {
            inputList.Add(new InputReserve(InputType.AdjustMove, () =>
            {
                unitModule.StartAdjustMove(startPos, target, skillId, targetSelected);
            }));
        }

        /// <summary> 詠唱動作開始受信 </summary>
        public override void SetCastSpell(Vector3 startPos, Vector3 target, int skillId, int targetSelected)
        {
            inputList.Add(new InputReserve(InputType.CastSpell, () =>
            {
                unitModule.StartCastSpell(startPos, target, skillId, targetSelected );
            }));
        }

        /// <summary> 攻撃開始受信 </summary> 
        public override void SetInvokeSkill(Vector3 startPos, Vector3 target, int skillId, int targetSelected)
        {
            inputList.Add(new InputReserve(InputType.InvokeSkill, () =>
            {
                unitModule.StartInvokeSkill(startPos, target, skillId, targetSelected);
            }));
        }

        #region 状態開始関数.

        /// <summary> 跳躍処理開始 </summary>
        protected virtual void StartJump(Vector3 startPos,Vector2 direction)
        {
            // Jump and rolling both pass the received start position to the model before the
            // inherited start call. The action is thereby tied to the position sent with the
            // command rather than to wherever the unit is when the entry is dequeued.
            unitModule.unitModel.SetAdjustPos(startPos);
            base.StartJumpRise(direction);
        }

        /// <summary> 回避処理開始 </summary>
        protected virtual void StartRolling(Vector3 startPos, Vector3 rotation )
        {
            unitModule.unitModel.SetAdjustPos(startPos);

            // Leaves a rigid skill phase before rolling starts, matching the check already made in
            // TransactPacketInput.
            if (skillState == SkillController.SkillState.Rigid)
            {
                StartSkillReady();
            }

            base.StartRolling(rotation);
        }

        #endregion
    }
}

/*
 * Adds camera-relative facing and an optional movement AI to the locally controlled ally unit. The
 * constructor subscribes to device rotation, and both binding and later rotation changes go
 * through SetupAI, where portrait switches the move AI on and any other orientation switches it
 * off. The isEnableMoveAI setter brings the AI module, skill target, virtual input, skill
 * controller mode and onSwitchMoveAI listeners into line. During play, StartEmergencyRolling and
 * StartSkillApproach choose a direction from stick input or the camera, and UpdateAI lets stick
 * input override the AI.
 */
using Solnemex.Extension.Standard;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ZENVITEC.Unit
{
    public class PlayerUnitController : AllyUnitController
    {

        public PlayerUnitController(VirtualInputGetter inputtrer, VirtualInputSetter inputSetter) : base(inputtrer,inputSetter)
        {
            DeviceRotateProvider.onRotateDevice.AddListener( OnChangeOrientation);
        }

        /// <summary> カメラ方向からの発動を無視するスキルチェーンID. </summary>
        protected List<int> ignoreCamDirInvokeSkillChains { get; set; }

        #region ユニットバインディング.

        /// <summary> ユニットモジュールの接続 </summary>
        public override void BindModule(UnitModule module)
        {
            base.BindModule(module);

            this.inputSetter.Reset();

            module.RegistChargeEffects();

            ignoreCamDirInvokeSkillChains = new List<int>();

            // Array.Find returns null when no skill has the Dash use type, and in that case the
            // ignore list stays empty.
            SkillInstance dashSkill = Array.Find<SkillInstance>(module.skillController.skillInstances
                , skill => skill.element.use_type == Data.SkillUseType.Dash);

            if (!ObjectExtension_Standard.IsNull(dashSkill) )
            {
                // Every chain id of the dash skill is recorded, so StartSkillApproach can
                // recognise any of them through currentSkillChain.id.
                ignoreCamDirInvokeSkillChains.AddRange( Array.ConvertAll<Data.SkillChain, int>( dashSkill.allChains
                    , chain => chain.id));
            }

            // Called last, after the ignore list exists, so switching the AI works against a fully
            // bound module. Because it runs on every rebind, the AI state is set from the current
            // orientation each time.
            this.SetupAI(DeviceRotateProvider.activeRotateType);
        }

        #endregion

        #region 緊急回避.

        protected override void StartEmergencyRolling(int rollButtonIndex)
        {
            // The skill is put back to its ready step first, so an emergency roll can cut into a
            // skill.
            this.StartSkillReady();

            // 回避時の移動方向指定.
            Vector3 rotation = -BattleSceneManager.instance.unitControllerManager.unitCamera.transform.forward;
            // With stick input above the threshold, the roll follows the stick, mapping input x
            // and y onto world x and z without normalising. Otherwise the roll goes away from the
            // camera, flattened. For example, a camera forward of (0, -0.6, 0.8) is negated to (0,
            // 0.6, -0.8), flattened to (0, 0, -0.8), then normalised to (0, 0, -1).
            if( moveInput.sqrMagnitude > Environment.Unit.MoveInputMinSqrMagnitude )
            {
                rotation = new Vector3(moveInput.x, 0, moveInput.y);
            }
            else
            {
                rotation.y = 0;
                rotation.Normalize();
            }

            this.StartRolling(rollButtonIndex, rotation);
        }

        #endregion

        #region スキル.

        /// <summary> スキル発動開始時の準備処理 </summary>
        protected override void StartSkillApproach()
        {
            UnitControllerManager ucManager = BattleSceneManager.instance.unitControllerManager;


            // 移動方向を攻撃方向へ変える.
            if (this.unitModule.skillController.isUseAutoAdjust
                && !SkillController.SkillState.Using.CheckFlag(this.skillState) // カメラ方向を向かない技表現中であれば無効化する.
                )
            {
                // カメラ判定の無視チェーン. / 操作がニュートラル状態.
                bool isUseCameraDirection
                    = ObjectExtension_Standard.IsNull(aiController) && ( this.moveInput.sqrMagnitude <= Environment.Unit.MoveInputMinSqrMagnitude);

                // 使用時点でのスキルチェーンでの判定.
                isUseCameraDirection |= !ObjectExtension_Standard.IsNull(aiController) && !this.ignoreCamDirInvokeSkillChains.Contains(currentSkillChain.id);

                // Without a move AI, the camera direction is used only while the stick is neutral.
                // With a move AI, it is used unless the current chain is one of the dash chains
                // collected in BindModule. Otherwise the unit faces its position plus
                // moveInputVec3.
                Vector3 lookTarget = !isUseCameraDirection
                    ? this.transform.position + this.moveInputVec3          // 入力方向へ向かせる.
                    : this.transform.position + ucManager.unitCameraTra.forward;    // カメラの方向へ移動.
                
                unitModule.unitModel.LookAt(lookTarget, false);
            }

            // オートロックオン処理等.
            if( Environment.GameConfig.isUseAutoAdjust
                || this.isEnableMoveAI
                )
            {
                // スキル対象への補正.
                ucManager.unitCameraController.SetLockonCamera(this.unitModule.skillTargetUnit);
            }

            // Facing and lock-on are settled before the inherited approach step starts.
            base.StartSkillApproach();
        }

        #endregion

        #region Move AI Event.

        /// <summary> AIの切り替わりイベント. </summary>
        public class SwitchMoveAIEvent : UnityEvent<bool> { }

        #endregion

        #region Move AI.

        /// <summary> オートロックオン進行用AI管理 </summary>
        private bool _isEnableMoveAI;

        /// <summary> MOVEAI: 有効. </summary>
        public virtual bool isEnableMoveAI {
            get
            {
                return this._isEnableMoveAI;
            }
            set
            {
                // The backing field is stored first, because the rest of the setter reads
                // _isEnableMoveAI.
                this._isEnableMoveAI = value;

                if (_isEnableMoveAI)
                {
                    // A new AI module is created on every assignment of true, even if the AI was
                    // already on, since the setter does not compare with the old value.
                    this.aiController = AI.Module.CreateAIModule(this, unitMasterData.ai_base_type, false);
                }
                else
                {
                    // Disabling drops the AI and also clears the skill target, so no target picked
                    // while the AI was active remains.
                    this.aiController = null;
                    this.unitModule.skillTargetUnit = null;
                }

                // Virtual input is reset on both transitions, so values written under the previous
                // mode do not carry into the next.
                this.inputSetter.Reset();

                // スキルコントローラ側で、AI用処理への切り替え.
                this.unitModule.skillController.SetupSkillController(_isEnableMoveAI
                    | Environment.GameConfig.isUseAutoAdjust, false);

                // オートカメラの有効可否.
                this.onSwitchMoveAI.Invoke(_isEnableMoveAI);
            }
        }

        /// <summary> 端末方向切り替わりイベント </summary>
        protected virtual void OnChangeOrientation(DeviceRotateType type)
        {
            // BindModule applies the current orientation, so nothing is set up before a module is bound.
            if (this.unitModule == null)
            {
                return;
            }

            this.SetupAI(type);
        }

        /// <summary> AIの有効可否設定 </summary>
        protected virtual void SetupAI(DeviceRotateType type)
        {
            // Portrait gives true; any other DeviceRotateType value gives false and disables the
            // AI.
            this.isEnableMoveAI = (type == DeviceRotateType.Portrait);
        }

        /// <summary> AI操作アップデート </summary>
        public override void UpdateAI()
        {
            // Stick movement above the threshold suppresses the AI for that frame and clears the
            // virtual input instead. The AI resumes once the stick returns to neutral.
            if (inputGetter.GetCameraConvertingMoveAxis().sqrMagnitude < Environment.Unit.MoveInputMinSqrMagnitude) 
            {
                base.UpdateAI();
            }
            else
            {
                inputSetter.Reset();
            }
        }

        /// <summary> オートロックオンの移動AIの有効化イベント </summary> 
        public SwitchMoveAIEvent onSwitchMoveAI { get; } = new SwitchMoveAIEvent();

        #endregion
    }
}

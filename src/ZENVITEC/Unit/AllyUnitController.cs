/*
 * Drives an allied unit each frame. It reads virtual input and an optional AI module, turns button
 * states into skill charging, jumps and rolls, advances skill and unit state, and reports each
 * started action to the battle server. Update fixes the order: skill target and AI first, then
 * input (skipped when dead), skill and state updates, the input getter's own update, and last the
 * throttled position sends. Overridden start methods run the base behaviour before sending, so the
 * server is told about the state the unit has just entered.
 */
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Unit
{
	public abstract class AllyUnitController : UnitControllerAbstract
	{
		public AllyUnitController(VirtualInputGetter inputGetter, VirtualInputSetter inputSetter)
		{
			this.inputGetter = inputGetter;
			this.inputSetter = inputSetter;
			prevSendPos = Vector3.zero;
			// Starting the timer at the send interval lets the first idle frame send a position
			// without waiting a full interval.
			moveSendTimer = Environment.Unit.MoveSendIntervel;
		}

		public AI.Module aiController
		{
			get;
			protected set;
		}

		public VirtualInputGetter inputGetter
		{
			get;
			protected set;
		}

		public VirtualInputSetter inputSetter
		{
			get;
			protected set;
		}

		protected float moveSendTimer
		{
			get;
			set;
		}

		protected Vector3 prevSendPos
		{
			get;
			set;
		}

		public override void BindModule(UnitModule module)
		{
			base.BindModule(module);
			module.RegistSkillCharging();
		}

		protected virtual Vector2 moveInput
		{
			get { return inputGetter.GetMoveAxis(); }
		}

		protected Vector3 moveInputVec3
		{
			get
			{
				var input = moveInput;
				return new Vector3(input.x, 0, moveInput.y);
			}
		}

		public override void Update()
		{
			unitModule.SkillTargetUpdate();
			UpdateAI();
			unitModule.UpdateCountTimer();
			if (state != UnitGameData.UnitState.Dead)
			{
				TransactButtonInput();
			}
			UpdateSkill();
			UpdateState();
			unitModule.UpdateState();
			inputGetter.InputUpdate();
			CountMoveSendTimer();
		}

		public virtual void UpdateSkill()
		{
			// Only Approach and Cast results start an action here; other states fall through, and
			// the skill controller is updated every frame either way.
			switch (unitModule.UpdateSkillInput())
			{
				case SkillController.SkillState.Approach:
					StartSkillApproach();
					break;
				case SkillController.SkillState.Cast:
					StartSkillCast();
					break;
			}

			unitModule.skillController.Update();
		}

		public virtual void UpdateAI()
		{
			// AI runs only while the unit is not hidden, the debug switch allows AI, and an AI
			// module is bound.
			if (!isSystemHide && Environment.Debug.isEnableAI && !aiController.IsNull())
			{
				aiController.Update();
			}
		}

		protected virtual void TransactButtonInput()
		{
			unitModule.SetMoveInput(moveInput);
			for (int i = 0; i < unitModule.skillController.skillInstances.Length; i++)
			{
				switch (unitModule.skillController.GetSkillUseType(i))
				{
					case Data.SkillUseType.Active:
					case Data.SkillUseType.ActiveHit:
					case Data.SkillUseType.ActiveHitBonus:
					case Data.SkillUseType.Dash:
						// The else-if chain handles one button state per slot per frame, checked
						// as On, then Press, then Off. Press starts a charge, holding grows it
						// only for chargeable skills, and release ends it and reserves the skill,
						// passing true when the unit is not in the air. A release while movement
						// is blocked leaves the charge running.
						if (inputGetter.IsSkillOn(i))
						{
							unitModule.skillController.StartCharge(i);
						}
						else if (inputGetter.IsSkillPress(i) && unitModule.skillController.IsChargeableSkill(i))
						{
							unitModule.skillController.UpdateCharge(i);
						}
						else if (inputGetter.IsSkillOff(i) && unitModule.isMoveOk)
						{
							unitModule.skillController.StopCharge(i);
							unitModule.skillController.ReserveSkill(i, !UnitGameData.JumpState.OnAir.CheckFlag(jumpState));
						}
						break;
					case Data.SkillUseType.Jump:
						if (inputGetter.IsSkillOn(i))
						{
							StartJumpTry(i);
						}
						break;
					case Data.SkillUseType.Avoidance:
						if (inputGetter.IsSkillOn(i))
						{
							StartRollingTry(i);
						}
						break;
				}
			}
		}

		public virtual bool StartRollingTry(int rollButtonIndex)
		{
			if (unitModule.skillController.skillInstances[rollButtonIndex].state == SkillInstance.InstanceState.Ready &&
				unitModule.skillController.skillInstances[rollButtonIndex].isEnoughCost &&
				unitModule.isMoveOk)
			{
				// A unit stuck in a Rigid skill state can still roll, because the emergency path
				// resets the skill to ready before rolling. Otherwise a roll needs the Idle flag,
				// and any other state returns false.
				if (skillState == SkillController.SkillState.Rigid)
				{
					StartEmergencyRolling(rollButtonIndex);
					return true;
				}

				if (UnitGameData.UnitState.Idle.CheckFlag(state))
				{
					StartRolling(rollButtonIndex);
					return true;
				}
			}
			return false;
		}

		public virtual bool StartJumpTry(int jumpButtonIndex)
		{
			if (UnitGameData.UnitState.Idle.CheckFlag(state) &&
				unitModule.skillController.skillInstances[jumpButtonIndex].isEnoughCost &&
				unitModule.isMoveOk)
			{
				StartJumpRise(moveInput);
				return true;
			}
			return false;
		}

		protected virtual void StartRolling(int rollButtonIndex)
		{
			var forward = transform.forward;
			// The roll goes toward the stick when it is pushed past the minimum magnitude, mapping
			// input (x, y) to world (x, 0, y); a resting stick keeps the unit's facing.
			if (moveInput.sqrMagnitude > Environment.Unit.MoveInputMinSqrMagnitude)
			{
				forward = new Vector3(moveInput.x, 0, moveInput.y);
			}
			StartRolling(rollButtonIndex, forward);
		}

		protected virtual void StartRolling(int rollButtonIndex, Vector3 direction)
		{
			base.StartRolling(direction);
			Context.BattleServerAPI.SendRolling(unitNo, transform.position, direction);
			unitModule.skillController.skillInstances[rollButtonIndex].StartCoolTimer(unitModule.rollingTime, unitModule.rollingCoolTime);
		}

		protected virtual void StartEmergencyRolling(int rollButtonIndex)
		{
			StartSkillReady();
			StartRolling(rollButtonIndex);
		}

		protected override void StartJumpRise(Vector2 direction)
		{
			base.StartJumpRise(direction);
			Context.BattleServerAPI.SendJump(unitNo, moveInput.x, moveInput.y, transform.position);
		}

		protected override void DoJumpRise(Vector2? lookInput = null)
		{
			// During an Attack the given look input steers the jump; in every other state the
			// current move input replaces it.
			base.DoJumpRise(state == UnitGameData.UnitState.Attack ? lookInput : moveInput);
		}

		protected override void DoJumpFall(Vector2? lookInput = null)
		{
			base.DoJumpFall(state == UnitGameData.UnitState.Attack ? lookInput : moveInput);
		}

		protected override void StartSkillApproach()
		{
			base.StartSkillApproach();
			if (unitModule.skillController.targetPos.HasValue)
			{
				Context.BattleServerAPI.SendAdjustMove(unitNo, currentSkillChain.id, transform.position, unitModule.skillController.targetPos.Value, 1);
			}
		}

		protected override void StartSkillCast()
		{
			base.StartSkillCast();

			// The spell is aimed at the chosen target position only for SelectPosition skills that
			// have one, and otherwise one unit ahead along the unit's facing. The last argument
			// sends 1 without a target position and 2 with one.
			var skillPos = (currentSkillChain.move_correct_type == Data.SkillMoveCorretType.SelectPosition && unitModule.skillController.targetPos.HasValue) ?
				unitModule.skillController.targetPos.Value : transform.position + transform.forward;

			Context.BattleServerAPI.SendCastSpell(unitNo, currentSkillChain.id, skillPos, transform.position, (!unitModule.skillController.targetPos.HasValue) ? 1 : 2);
		}

		protected override void StartSkillAppears()
		{
			// A chain costing more than the current sp is cancelled back to ready and never sent
			// to the server.
			if (currentSkillChain.cost > sp)
			{
				StartSkillReady();
			}
			else
			{
				base.StartSkillAppears();

				var skillPos = (currentSkillChain.move_correct_type == Data.SkillMoveCorretType.SelectPosition && unitModule.skillController.targetPos.HasValue) ?
					unitModule.skillController.targetPos.Value : transform.position + transform.forward;

				Context.BattleServerAPI.SendInvokeSkill(unitNo, currentSkillChain.id, skillPos, transform.position, (!unitModule.skillController.targetPos.HasValue) ? 1 : 2);
			}
		}

		protected virtual void CountMoveSendTimer()
		{
			// Unscaled time keeps the throttle at the same real-time rate when the time scale
			// changes.
			moveSendTimer += Time.unscaledDeltaTime;
			if (!UnitGameData.UnitState.Idle.CheckFlag(state))
			{
				return;
			}
			if (moveSendTimer < Environment.Unit.MoveSendIntervel)
			{
				return;
			}
			// The sent position leads the unit by one unit toward the stick. For example, at (2,
			// 0, 3) with input (0, 0.5) above the minimum, it sends (2, 0, 4). An unchanged
			// position is not resent and leaves the timer running, so the next change goes out at
			// once.
			var pos = transform.position;
			if (moveInput.sqrMagnitude > Environment.Unit.MoveInputMinSqrMagnitude)
			{
				var forward = new Vector3(moveInput.x, 0, moveInput.y);
				pos += forward.normalized;
			}
			if (prevSendPos == pos)
			{
				return;
			}
			Context.BattleServerAPI.SendBattleMove(unitNo, pos);
			prevSendPos = pos;
			moveSendTimer = 0f;
		}
	}
}

using System.Collections;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.AI
{
	/// <summary>
	/// 攻撃型AI
	/// Goes for the nearest enemy and uses a ready attack skill as soon as the enemy is in its
	/// range. The other AI types build on this one and change where the unit stands and which
	/// skills it prefers.
	/// </summary>
	public class AttackModule : Module
	{
		/// <summary>
		/// 射程が設定されていないスキルの届く距離
		/// </summary>
		protected const float DefaultReach = 2f;

		/// <summary>
		/// 目的地に着いたとみなす最小の距離
		/// </summary>
		protected const float ArriveDistance = 1f;

		public AttackModule(Unit.AllyUnitController unitController, bool isAutoSkill)
			: base(unitController, isAutoSkill)
		{
		}

		/// <summary>
		/// AIが操作する仮想入力
		/// </summary>
		protected virtual VirtualInputSetter inputSetter { get { return unitController.inputSetter; } }

		/// <summary>
		/// 地上にいるか
		/// </summary>
		protected virtual bool isGrounded { get { return !UnitGameData.JumpState.OnAir.CheckFlag(unitModule.jumpState); } }

		/// <summary>
		/// 次の行動を選べるか: the battle has started and the unit is alive, free to move and not
		/// in the middle of a skill.
		/// </summary>
		protected virtual bool isActable
		{
			get
			{
				return unitControllerManager.isMovable &&
					unitModule.state != UnitGameData.UnitState.Dead &&
					unitModule.isMoveOk &&
					unitModule.isSkillUsable;
			}
		}

		/// <summary>
		/// 目標に近づく距離
		/// </summary>
		protected virtual float approachDistance { get { return Mathf.Max(unitModule.unitMasterData.ai_leave_distance, ArriveDistance); } }

		/// <summary>
		/// AI実行: each frame either presses a skill (pressed one frame, released the next, which
		/// is when the unit reserves it) or sets the stick toward where the unit should go.
		/// </summary>
		public override IEnumerator AILogic()
		{
			while (true)
			{
				if (!isActable)
				{
					inputSetter.SetMoveAxis(Vector2.zero);
					yield return null;
					continue;
				}

				Unit.UnitModule skillTarget = null;
				var skillIndex = -1;
				if (isAutoSkill)
				{
					actionEvaluator.Evaluate();
					skillIndex = SelectSkill(out skillTarget);
				}

				if (skillIndex >= 0)
				{
					unitModule.skillTargetUnit = skillTarget;
					inputSetter.SetMoveAxis(ToMoveAxis(skillTarget.forecastPosition - unitModule.forecastPosition));
					inputSetter.SetSkillOn(skillIndex);
					yield return null;
					inputSetter.SetSkillOff(skillIndex);
					lastUseSkillId = skillController.skillInstances[skillIndex].element.id;
					yield return null;
					continue;
				}

				inputSetter.SetMoveAxis(SelectMoveAxis());
				yield return null;
			}
		}

		/// <summary>
		/// スキル選択: the best scored attack on the nearest enemy that is in range.
		/// </summary>
		protected virtual int SelectSkill(out Unit.UnitModule skillTarget)
		{
			skillTarget = FindNearEnemy();
			if (skillTarget.IsNull())
			{
				return -1;
			}
			return FindSkillInRange(actionEvaluator.FindAttackInfoByUnit(skillTarget.unitNo), skillTarget);
		}

		/// <summary>
		/// 移動方向選択: toward the nearest enemy, stopping at the approach distance.
		/// </summary>
		protected virtual Vector2 SelectMoveAxis()
		{
			var enemy = FindNearEnemy();
			if (enemy.IsNull())
			{
				return Vector2.zero;
			}
			return MoveAxisTo(enemy.forecastPosition, approachDistance);
		}

		/// <summary>
		/// 一番近い敵: the nearest living enemy on the field, or null.
		/// </summary>
		protected virtual Unit.UnitModule FindNearEnemy()
		{
			return FindNearest(System.Array.FindAll(unitControllerManager.allModulesNotSystemHide, item =>
				item.teamType != unitModule.teamType && item.state != UnitGameData.UnitState.Dead), unitModule.forecastPosition);
		}

		/// <summary>
		/// 生きている味方(自分以外)
		/// </summary>
		protected virtual Unit.UnitModule[] FindAllies()
		{
			return System.Array.FindAll(unitControllerManager.allModulesNotSystemHide, item =>
				item.teamType == unitModule.teamType && item.unitNo != unitModule.unitNo && item.state != UnitGameData.UnitState.Dead);
		}

		/// <summary>
		/// 指定座標に一番近いモジュール
		/// </summary>
		protected static Unit.UnitModule FindNearest(Unit.UnitModule[] modules, Vector3 position)
		{
			Unit.UnitModule result = null;
			var minSqrDistance = float.MaxValue;
			foreach (var module in modules)
			{
				var sqrDistance = (module.forecastPosition - position).sqrMagnitude;
				if (sqrDistance < minSqrDistance)
				{
					result = module;
					minSqrDistance = sqrDistance;
				}
			}
			return result;
		}

		/// <summary>
		/// モジュール群の中心(空でないこと)
		/// </summary>
		protected static Vector3 CenterOf(Unit.UnitModule[] modules)
		{
			var sum = Vector3.zero;
			foreach (var module in modules)
			{
				sum += module.forecastPosition;
			}
			return sum / modules.Length;
		}

		/// <summary>
		/// 評価の高い順に、対象が射程内に入っている使用可能なスキルを探す(ジャンプ中のスキルは地上では使わない)
		/// </summary>
		protected virtual int FindSkillInRange(Evaluator.Info[] infos, Unit.UnitModule target)
		{
			System.Array.Sort(infos, (item1, item2) => item2.evaluationValue.CompareTo(item1.evaluationValue));
			foreach (var info in infos)
			{
				if (info.junpSkill == isGrounded)
				{
					continue;
				}
				var index = System.Array.FindIndex(skillController.skillInstances, item => item.element.id == info.skillNo);
				if (index < 0)
				{
					continue;
				}
				var instance = skillController.skillInstances[index];
				if (!instance.isEnoughCost || instance.isSealed)
				{
					continue;
				}
				if (IsInRange(instance, target))
				{
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// チャージなしのスキルの射程に対象がいるか(水平距離)
		/// </summary>
		protected virtual bool IsInRange(Unit.SkillInstance instance, Unit.UnitModule target)
		{
			var chain = instance.GetChain(0, isGrounded);
			if (chain.IsNull())
			{
				return false;
			}
			var reach = Mathf.Max(chain.range, chain.ideal_range_max);
			if (reach <= 0f)
			{
				reach = DefaultReach;
			}
			var distance = target.forecastPosition - unitModule.forecastPosition;
			distance.y = 0f;
			return distance.magnitude <= reach;
		}

		/// <summary>
		/// 目的地への入力: zero once within stopDistance of it.
		/// </summary>
		protected virtual Vector2 MoveAxisTo(Vector3 destination, float stopDistance)
		{
			var distance = destination - unitModule.forecastPosition;
			distance.y = 0f;
			if (distance.magnitude <= stopDistance)
			{
				return Vector2.zero;
			}
			return ToMoveAxis(distance);
		}

		/// <summary>
		/// ワールドの向きをスティック入力に(x→x, z→y, 長さ1)
		/// </summary>
		protected static Vector2 ToMoveAxis(Vector3 direction)
		{
			return new Vector2(direction.x, direction.z).normalized;
		}
	}
}

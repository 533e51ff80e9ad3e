using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.AI
{
	/// <summary>
	/// 支援型AI
	/// Stands behind its allies, on the side away from the nearest enemy, and heals the most
	/// wounded or buffs before it attacks. Alone, it keeps its distance from the enemies.
	/// </summary>
	public class SupportModule : AttackModule
	{
		public SupportModule(Unit.AllyUnitController unitController, bool isAutoSkill)
			: base(unitController, isAutoSkill)
		{
		}

		/// <summary>
		/// 回復(傷ついている味方のみ)、バフ、攻撃の順に射程内のスキルを選ぶ
		/// </summary>
		protected override int SelectSkill(out Unit.UnitModule skillTarget)
		{
			foreach (var info in actionEvaluator.FindHealInfoBySort())
			{
				// The heal score is the share of HP lost, so 0 means the ally is unhurt.
				if (info.evaluationValue <= 0f)
				{
					continue;
				}
				var index = FindSupportSkill(info, out skillTarget);
				if (index >= 0)
				{
					return index;
				}
			}
			foreach (var info in actionEvaluator.FindBuffInfoBySort())
			{
				var index = FindSupportSkill(info, out skillTarget);
				if (index >= 0)
				{
					return index;
				}
			}
			return base.SelectSkill(out skillTarget);
		}

		protected virtual int FindSupportSkill(Evaluator.Info info, out Unit.UnitModule skillTarget)
		{
			skillTarget = unitControllerManager.GetModule(info.unitNo);
			if (skillTarget.IsNull())
			{
				return -1;
			}
			return FindSkillInRange(new[] { info }, skillTarget);
		}

		/// <summary>
		/// 後衛: the approach distance behind the allies' middle, away from the nearest enemy.
		/// </summary>
		protected override Vector2 SelectMoveAxis()
		{
			var enemy = FindNearEnemy();
			var allies = FindAllies();
			if (allies.Length <= 0)
			{
				if (enemy.IsNull())
				{
					return Vector2.zero;
				}
				float nearLength;
				Vector3 nearVector;
				var keepDistance = approachDistance * 2f;
				var leave = LeaveVectorToEnemy(unitModule, keepDistance * keepDistance, out nearLength, out nearVector);
				return nearLength < keepDistance ? ToMoveAxis(leave) : Vector2.zero;
			}

			var centre = CenterOf(allies);
			if (enemy.IsNull())
			{
				return MoveAxisTo(centre, approachDistance);
			}

			var back = centre - enemy.forecastPosition;
			back.y = 0f;
			return MoveAxisTo(centre + back.normalized * approachDistance, ArriveDistance);
		}
	}
}

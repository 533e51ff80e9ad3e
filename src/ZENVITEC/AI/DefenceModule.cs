using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.AI
{
	/// <summary>
	/// 防御型AI
	/// Keeps to its allies (or, alone, to where it started) and only turns on enemies that come
	/// within the guard radius of that point.
	/// </summary>
	public class DefenceModule : AttackModule
	{
		public DefenceModule(Unit.AllyUnitController unitController, bool isAutoSkill)
			: base(unitController, isAutoSkill)
		{
		}

		/// <summary>
		/// 守る範囲(ターゲットが外れる距離と同じ)
		/// </summary>
		protected virtual float guardRadius { get { return Environment.Unit.TargetReleaseDistance; } }

		/// <summary>
		/// 単独時に守る位置(最初に考えた時の位置)
		/// </summary>
		protected virtual Vector3? homePosition { get; set; }

		/// <summary>
		/// 守る位置: the middle of the living allies, or the home position without any.
		/// </summary>
		protected virtual Vector3 guardPosition
		{
			get
			{
				if (homePosition == null)
				{
					homePosition = unitModule.forecastPosition;
				}

				var allies = FindAllies();
				if (allies.Length <= 0)
				{
					return (Vector3)homePosition;
				}
				var sum = Vector3.zero;
				foreach (var ally in allies)
				{
					sum += ally.forecastPosition;
				}
				return sum / allies.Length;
			}
		}

		/// <summary>
		/// 守る範囲に入った一番近い敵
		/// </summary>
		protected virtual Unit.UnitModule FindIntruder()
		{
			var enemy = FindNearEnemy();
			if (enemy.IsNull())
			{
				return null;
			}
			var distance = enemy.forecastPosition - guardPosition;
			distance.y = 0f;
			return distance.magnitude <= guardRadius ? enemy : null;
		}

		protected override int SelectSkill(out Unit.UnitModule skillTarget)
		{
			skillTarget = FindIntruder();
			if (skillTarget.IsNull())
			{
				return -1;
			}
			return FindSkillInRange(actionEvaluator.FindAttackInfoByUnit(skillTarget.unitNo), skillTarget);
		}

		/// <summary>
		/// 迎撃: toward an intruder; otherwise back to the guard position.
		/// </summary>
		protected override Vector2 SelectMoveAxis()
		{
			var intruder = FindIntruder();
			if (!intruder.IsNull())
			{
				return MoveAxisTo(intruder.forecastPosition, approachDistance);
			}
			return MoveAxisTo(guardPosition, approachDistance);
		}
	}
}

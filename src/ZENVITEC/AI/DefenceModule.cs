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
				return allies.Length <= 0 ? (Vector3)homePosition : CenterOf(allies);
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

		/// <summary>
		/// 迎撃のみ: the nearest enemy is attacked only while it is an intruder.
		/// </summary>
		protected override int SelectSkill(out Unit.UnitModule skillTarget)
		{
			if (FindIntruder().IsNull())
			{
				skillTarget = null;
				return -1;
			}
			return base.SelectSkill(out skillTarget);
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

using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.AI
{
	/// <summary>
	/// 追従型AI
	/// Follows the strongest ally, keeping between the leave distance and twice that from it, and
	/// attacks whatever enemy comes into range on the way. Alone, it fights like AttackModule.
	/// </summary>
	public class PiggybackingModule : AttackModule
	{
		public PiggybackingModule(Unit.AllyUnitController unitController, bool isAutoSkill)
			: base(unitController, isAutoSkill)
		{
		}

		/// <summary>
		/// 追従をやめる距離
		/// </summary>
		protected virtual float followDistance { get { return approachDistance * 2f; } }

		/// <summary>
		/// 一番強い味方: the highest level; between equal levels the one with more HP.
		/// </summary>
		protected virtual Unit.UnitModule FindLeader()
		{
			Unit.UnitModule leader = null;
			foreach (var ally in FindAllies())
			{
				if (leader.IsNull() ||
					ally.unitLevelMasterData.level > leader.unitLevelMasterData.level ||
					(ally.unitLevelMasterData.level == leader.unitLevelMasterData.level && ally.hp > leader.hp))
				{
					leader = ally;
				}
			}
			return leader;
		}

		/// <summary>
		/// 追従: too far from the leader, go to it; too close, step away from it and the enemies.
		/// </summary>
		protected override Vector2 SelectMoveAxis()
		{
			var leader = FindLeader();
			if (leader.IsNull())
			{
				return base.SelectMoveAxis();
			}

			var distance = leader.forecastPosition - unitModule.forecastPosition;
			distance.y = 0f;
			if (distance.magnitude > followDistance)
			{
				return MoveAxisTo(leader.forecastPosition, followDistance);
			}
			if (distance.magnitude < approachDistance)
			{
				Vector3 nearVector;
				return ToMoveAxis(LeaveVectorToPiggybacking(unitModule, approachDistance * approachDistance, out nearVector));
			}
			return Vector2.zero;
		}
	}
}

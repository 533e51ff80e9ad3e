using System.Collections;
using UnityEngine;

namespace ZENVITEC.AI
{
	/// <summary>
	/// AIモジュール
	/// </summary>
	public class Module : AIComponentAbstract
	{
		/// <summary>
		/// AIモジュール制作
		/// </summary>
		/// <param name="controller">コントローラー</param>
		/// <param name="type">AI種別</param>
		/// <param name="isAutosSkill">自動的にスキル発動するか</param>
		/// <returns></returns>
		public static Module CreateAIModule(Unit.AllyUnitController controller, Data.AIBaseType type, bool isAutosSkill = false)
		{
			// Only the four listed base types produce a module; any other value returns null, so
			// callers must check before using the result.
			switch (type)
			{
				case Data.AIBaseType.Attack: return new AttackModule(controller, isAutosSkill);
				case Data.AIBaseType.Defence: return new DefenceModule(controller, isAutosSkill);
				case Data.AIBaseType.Piggybacking: return new PiggybackingModule(controller, isAutosSkill);
				case Data.AIBaseType.Support: return new SupportModule(controller, isAutosSkill);
				default: return null;
			}
		}

		/// <summary>
		/// AIモジュール
		/// </summary>
		/// <param name="unitController">製作コントローラー</param>
		/// <param name="isAutoSkill">自動的にスキル発動するか</param>
		public Module(Unit.AllyUnitController unitController, bool isAutoSkill = true)
			: base(unitController)
		{
			// Side-step direction is fixed once per module: Random.Range(1, 3) on ints yields 1 or
			// 2, so 1 gives -90 and 2 gives +90, each about half the time.
			sideMoveRot = calcSideMoveRot();
			actionEvaluator = new Evaluator(unitController);
			this.isAutoSkill = isAutoSkill;
		}

		/// <summary>
		/// スキル取得取得
		/// </summary>
		public virtual Evaluator actionEvaluator { get; protected set; }
		/// <summary>
		/// AIロジック
		/// </summary>
		protected virtual IEnumerator aiLogic { get; set; }
		/// <summary>
		/// イベント実行
		/// </summary>
		protected virtual IEnumerator updateTask { get; set; }
		/// <summary>
		/// 横移動加算回転値
		/// </summary>
		protected virtual float sideMoveRot { get; set; }
		/// <summary>
		/// 横移動計算結果
		/// </summary>
		/// <returns></returns>
		protected virtual float calcSideMoveRot()
		{
			// The int overload excludes the upper bound, so the result is only ever 1 or 2.
			return Random.Range(1, 3) % 2 != 0 ? -90.0f : 90.0f;
		}

		/// <summary>
		/// 最終実行スキルID
		/// </summary>
		protected virtual int lastUseSkillId { get; set; }

		/// <summary>
		/// 自動的にスキル発動するか
		/// </summary>
		protected virtual bool isAutoSkill { get; set; }


		/// <summary>
		/// 指定したモジュールで一番近いモジュールを取得
		/// </summary>
		/// <param name="origin">指定モジュール</param>
		public static Unit.UnitModule GetNearUnitModule(Unit.UnitModule origin)
		{
			// Excludes the origin itself by unitNo; an empty enemy list leaves the result null.
			var unitModules = System.Array.FindAll(BattleSceneManager.instance.unitControllerManager.enemyModuleNotSystemHide, item => item.unitNo != origin.unitNo);
			Unit.UnitModule nearModule = null;
			var minDistance = float.MaxValue;
			foreach (var module in unitModules)
			{
				// Vector3.Angle measures from the origin's facing to the enemy and is never
				// negative, so only the 45 degree bound can trip; an enemy outside it is skipped.
				var rot = Vector3.Angle(origin.transform.forward, module.transform.position - origin.transform.position);
				if (rot < -45f || 45f < rot)
				{
					continue;
				}

				var distance = Vector3.Distance(origin.transform.position, module.transform.position);
				if (distance < minDistance)
				{
					nearModule = module;
					minDistance = distance;
				}
			}
			return nearModule;
		}

		/// <summary>
		/// 敵から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearLength">最も近い敵との距離</param>
		/// <param name="nearest">一番近くに居る敵の位置</param>
		/// <returns></returns>
		public static Vector3 LeaveVectorToEnemy(Unit.UnitModule origin, float ignoreLength, out float nearLength, out Vector3 nearVector)
		{
			var vector = LeaveVectorToEnemy(origin, ignoreLength, out nearVector);

			// Distance is taken from the origin's forecast position, while the nearest point comes
			// from other units' finish or current positions; with no others nearVector equals the
			// origin and this is 0.
			nearLength = (nearVector - origin.forecastPosition).magnitude;

			return vector;
		}

		/// <summary>
		/// 敵から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearest">一番近くに居る敵の位置</param>
		/// <returns></returns>
		public static Vector3 LeaveVectorToEnemy(Unit.UnitModule origin, float ignoreLength, out Vector3 nearest)
		{
			var unitModules = System.Array.FindAll(BattleSceneManager.instance.unitControllerManager.enemyModuleNotSystemHide, item => item.unitNo != origin.unitNo);
			// Units already heading to a finishPos are judged at that destination rather than
			// where they stand now.
			var positions = System.Array.ConvertAll(unitModules, item => item.finishPos == null ? item.transform.position : (Vector3)item.finishPos);
			return LeaveVector(origin, positions, ignoreLength, out nearest);
		}

		/// <summary>
		/// 敵と味方から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearLength">最も近い敵との距離</param>
		/// <param name="nearest">一番近くに居る敵の位置</param>
		/// <returns></returns>
		public static Vector3 LeaveVectorToAll(Unit.UnitModule origin, float ignoreLength, out float nearLength, out Vector3 nearVector)
		{
			var vector = LeaveVectorToAll(origin, ignoreLength, out nearVector);

			nearLength = (nearVector - origin.forecastPosition).magnitude;

			return vector;
		}

		/// <summary>
		/// 敵と味方から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearest">一番近くに居る敵の位置</param>
		/// <returns></returns>
		public static Vector3 LeaveVectorToAll(Unit.UnitModule origin, float ignoreLength, out Vector3 nearest)
		{
			var unitModules = System.Array.FindAll(BattleSceneManager.instance.unitControllerManager.allModulesNotSystemHide, item => item.unitNo != origin.unitNo);
			var positions = System.Array.ConvertAll(unitModules, item => item.finishPos == null ? item.transform.position : (Vector3)item.finishPos);

			// The ground ray is cast forward from the current transform, not the forecast
			// position, and ignoreLength is used as a plain ray length here but compared with
			// squared distances inside LeaveVector.
			var mapPosition = MapEndPosition(origin.transform.position, origin.transform.forward, ignoreLength);
			if (null != mapPosition)
			{
				var tmp = new System.Collections.Generic.List<Vector3>();
				tmp.AddRange(positions);
				tmp.Add((Vector3)mapPosition);
				// Adding the ground hit five times gives it five times the push of a single unit
				// in the weighted sum.
				tmp.Add((Vector3)mapPosition);
				tmp.Add((Vector3)mapPosition);
				tmp.Add((Vector3)mapPosition);
				tmp.Add((Vector3)mapPosition);
				positions = tmp.ToArray();
			}

			return LeaveVector(origin, positions, ignoreLength, out nearest);
		}


		/// <summary>
		/// 敵と味方から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearLength">最も近い敵との距離</param>
		/// <param name="nearest">一番近くに居る敵の位置</param>
		/// <returns></returns>
		public static Vector3 LeaveVectorToPiggybacking(Unit.UnitModule origin, float ignoreLength, out float nearLength, out Vector3 nearVector)
		{
			var vector = LeaveVectorToPiggybacking(origin, ignoreLength, out nearVector);

			nearLength = (nearVector - origin.forecastPosition).magnitude;

			return vector;
		}

		/// <summary>
		/// 敵と味方から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearest">一番近くに居る敵の位置</param>
		/// <returns></returns>
		public static Vector3 LeaveVectorToPiggybacking(Unit.UnitModule origin, float ignoreLength, out Vector3 nearest)
		{
			// Picks the closest ally by squared forecast distance; i == 0 seeds the minimum so the
			// first ally always starts as the candidate.
			var allyUnitModules = BattleSceneManager.instance.unitControllerManager.allyModulesNotSystemHide;
			float minPower = 0.0f;
			Unit.UnitModule nearModule = null;
			for (var i = 0; i < allyUnitModules.Length; ++i)
			{
				var module = allyUnitModules[i];
				var power = (origin.forecastPosition - module.forecastPosition).sqrMagnitude;
				if (i == 0 || power < minPower)
				{
					nearModule = module;
					minPower = power;
				}
			}

			var list = new System.Collections.Generic.List<Unit.UnitModule>();
			if (!Solnemex.Extension.Standard.ObjectExtension_Standard.IsNull(nearModule))
			{
				list.Add(nearModule);
				// The nearest ally is added five times, weighting it five to one against each
				// enemy, and enemies are added afterward without removing the origin itself.
				list.Add(nearModule);
				list.Add(nearModule);
				list.Add(nearModule);
				list.Add(nearModule);
			}
			list.AddRange(BattleSceneManager.instance.unitControllerManager.enemyModuleNotSystemHide);

			var vectors = list.ConvertAll(item => item.finishPos == null ? item.transform.position : (Vector3)item.finishPos);

			return LeaveVector(origin, vectors.ToArray(), ignoreLength, out nearest);
		}

		/// <summary>
		/// 指定した座標から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="others">比較する座標群</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearest">一番近くに居る座標</param>
		/// <returns></returns>
		public static Vector3 LeaveVector(Unit.UnitModule origin, Vector3[] others, float ignoreLength, out Vector3 nearest)
		{
			// The leave distance from unit master data is passed through but not read by the
			// overload below.
			return (LeaveVector(origin.forecastPosition, origin.unitMasterData.ai_leave_distance, others, ignoreLength, out nearest));
		}

		/// <summary>
		/// 指定した座標から最も遠い向き
		/// </summary>
		/// <param name="origin">コントローラー</param>
		/// <param name="others">比較する座標群</param>
		/// <param name="ignoreLength">無視する敵の距離</param>
		/// <param name="nearest">一番近くに居る座標</param>
		/// <returns></returns>
		public static Vector3 LeaveVector(Vector3 origin, float leaveLength, Vector3[] others, float ignoreLength, out Vector3 nearest)
		{
			nearest = origin;

			if (Solnemex.Extension.Standard.ObjectExtension_Standard.IsNull(others) || others.Length <= 0)
			{
				// With no points to avoid, the origin position itself is returned, not a
				// direction; callers get a position-sized vector in this case.
				return origin;
			}

			var farthestSqr = 0f;
			var nearestSqr = 0f;
			var nearestPos = origin;
			for (var i = 0; i < others.Length; ++i)
			{
				var item = others[i];
				var power = (origin - item).sqrMagnitude;
				// Tracks the farthest squared distance to normalise weights, and the nearest point
				// for nearest, in one pass.
				if (i == 0 || power > farthestSqr)
				{
					farthestSqr = power;
				}
				if (i == 0 || power < nearestSqr)
				{
					nearestSqr = power;
					nearestPos = item;
				}
			}
			nearest = nearestPos;

			// ignoreLength acts as a squared-distance cut-off and is raised to at least the
			// nearest squared distance, so the nearest point always contributes. Example: nearest
			// at distance 4 (sqr 16) with ignoreLength 9 raises the cut-off to 16.
			if (ignoreLength < nearestSqr)
			{
				ignoreLength = nearestSqr;
			}

			var result = Vector3.zero;
			foreach (var item in others)
			{
				var vector = origin - item;
				var sqrMagnitude = vector.sqrMagnitude;
				if (sqrMagnitude > ignoreLength)
				{
					continue;
				}

				// Weight falls linearly with squared distance to 0 at the farthest point. Example:
				// farthestSqr 100, sqr 25 gives weight 0.75. A point at the origin has a zero vector and
				// adds nothing; if every point is at the same distance, each gets full weight.
				var power = farthestSqr > nearestSqr ? 1f - (sqrMagnitude / farthestSqr) : 1f;
				result += vector.normalized * power;
			}

			// Opposing pushes can cancel to zero, and Normalize then leaves Vector3.zero.
			result.Normalize();

			return result;
		}

		/// <summary>
		/// 座標から指定方向と距離の位置にマップが存在するか
		/// </summary>
		/// <param name="position">座標</param>
		/// <param name="direction">方向</param>
		/// <param name="maxDistance">距離</param>
		/// <returns></returns>
		public static Vector3? MapEndPosition(Vector3 position, Vector3 direction, float maxDistance)
		{
			Vector3? result = null;
			RaycastHit hit;
			// Only the Ground layer is tested; a miss within maxDistance yields null.
			if (Physics.Raycast(position, direction, out hit, maxDistance, 1 << LayerMask.NameToLayer(Environment.LayerNames.Ground)))
			{
				result = hit.point;
			}
			return result;
		}

		/// <summary>
		/// AI実行
		/// </summary>
		public virtual IEnumerator AILogic()
		{
			while (true)
			{
				yield return null;
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		public virtual void Update()
		{
			// Advances the logic one step per call and restarts it from the beginning once it
			// finishes or was never started.
			if (Solnemex.Extension.Standard.ObjectExtension_Standard.IsNull(aiLogic) || !aiLogic.MoveNext())
			{
				aiLogic = AILogic();
			}
		}
	}
}

/*
 * Scores how worthwhile each ready skill of this ally unit is against each living, visible unit,
 * and sorts the scores into attack, heal, debuff and buff lists. Evaluate clears the lists and
 * measures the squared distance to the farthest other unit. For every skill it then passes the
 * current chain item's normal and jump chains, for each target, to EvaluateInternal, which routes
 * by the chain's feature flags to one scorer. The Find* methods only read the lists, so they
 * return the results of the most recent Evaluate call. They can look up entries by unit, return
 * the best entry, return the best entry outside an ignore set, or return all entries sorted.
 */
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.AI
{
	/// <summary>
	/// AI評価クラス
	/// </summary>
	public class Evaluator : AIComponentAbstract
	{
		/// <summary>
		/// 情報クラス
		/// </summary>
		public class Info
		{
			/// <summary>
			/// ユニット番号取得
			/// </summary>
			public virtual int unitNo { get; set; }
			/// <summary>
			/// スキル番号
			/// </summary>
			public virtual int skillNo { get; set; }
			/// <summary>
			/// ジャンプスキルかどうか
			/// </summary>
			public virtual bool junpSkill { get; set; }
			/// <summary>
			/// チャージスキルかどうか
			/// </summary>
			public virtual bool chargeSkill { get; set; }
			/// <summary>
			/// 評価値を取得
			/// </summary>
			public virtual float evaluationValue { get; set; }
		}

		/// <summary>
		/// 情報取得リスト
		/// </summary>
		private System.Collections.Generic.List<Info> _attackInfos = new System.Collections.Generic.List<Info>();
		/// <summary>
		/// Each category keeps its own list; all four are filled only by EvaluateInternal and
		/// emptied only at the start of Evaluate.
		/// </summary>
		private System.Collections.Generic.List<Info> _healInfos = new System.Collections.Generic.List<Info>();
		private System.Collections.Generic.List<Info> _debuffInfos = new System.Collections.Generic.List<Info>();
		private System.Collections.Generic.List<Info> _buffInfos = new System.Collections.Generic.List<Info>();

		/// <summary>
		/// 評価用コントローラ
		/// </summary>
		/// <param name="unitController"></param>
		public Evaluator(Unit.AllyUnitController unitController) : base(unitController)
		{
			// The base constructor has already stored this controller; the assignment repeats it.
			this.unitController = unitController;
		}


		/// <summary>
		/// 攻撃情報
		/// </summary>
		protected virtual Info[] attackInfoArray { get { return attackInfos.ToArray(); } }

		/// <summary>
		/// 攻撃情報
		/// </summary>
		protected virtual System.Collections.Generic.List<Info> attackInfos { get { return _attackInfos; } }

		/// <summary>
		/// モジュール番号で情報探索
		/// </summary>
		/// <param name="unitNo">ユニット番号</param>
		/// <returns></returns>
		public virtual Info[] FindAttackInfoByUnit(int unitNo)
		{
			// Returns a new array, which is empty when no entry was recorded for that unit number.
			return FindByUnit(attackInfos, unitNo);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindAttackInfoByEvaluation()
		{
			// Returns the highest-scoring entry without copying or reordering the list.
			return FindByEvaluation(attackInfos);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindAttackInfoByEvaluation(params int[] ignoreIds)
		{
			// The ignored ids are compared with skillNo, not unitNo, so this skips whole skills
			// across every target.
			return FindByEvaluation(attackInfos, ignoreIds);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info[] FindAttackInfoBySort()
		{
			// The list itself keeps its insertion order; only the returned copy is sorted.
			return SortByEvaluation(attackInfos);
		}


		/// <summary>
		/// 回復情報
		/// </summary>
		protected virtual Info[] healInfoArray { get { return healInfos.ToArray(); } }

		/// <summary>
		/// 回復情報
		/// </summary>
		protected virtual System.Collections.Generic.List<Info> healInfos { get { return _healInfos; } }

		/// <summary>
		/// モジュール番号で情報探索
		/// </summary>
		/// <param name="unitNo">ユニット番号</param>
		/// <returns></returns>
		public virtual Info[] FindHealInfoByUnit(int unitNo)
		{
			return FindByUnit(healInfos, unitNo);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindHealInfoByEvaluation()
		{
			// Heal scores are the target's missing HP fraction, so this returns the most injured
			// eligible ally.
			return FindByEvaluation(healInfos);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindHealInfoByEvaluation(params int[] ignoreIds)
		{
			return FindByEvaluation(healInfos, ignoreIds);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info[] FindHealInfoBySort()
		{
			return SortByEvaluation(healInfos);
		}


		/// <summary>
		/// デバフ情報
		/// </summary>
		protected virtual Info[] debuffInfoArray { get { return debuffInfos.ToArray(); } }

		/// <summary>
		/// デバフ情報
		/// </summary>
		protected virtual System.Collections.Generic.List<Info> debuffInfos { get { return _debuffInfos; } }

		/// <summary>
		/// モジュール番号で情報探索
		/// </summary>
		/// <param name="unitNo">ユニット番号</param>
		/// <returns></returns>
		public virtual Info[] FindDebuffInfoByUnit(int unitNo)
		{
			// Stays empty in practice unless a subclass overrides EvaluateDebuffInternal to return
			// entries.
			return FindByUnit(debuffInfos, unitNo);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindDebuffInfoByEvaluation()
		{
			return FindByEvaluation(debuffInfos);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindDebuffInfoByEvaluation(params int[] ignoreIds)
		{
			return FindByEvaluation(debuffInfos, ignoreIds);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info[] FindDebuffInfoBySort()
		{
			return SortByEvaluation(debuffInfos);
		}


		/// <summary>
		/// バフ情報
		/// </summary>
		protected virtual Info[] buffInfoArray { get { return buffInfos.ToArray(); } }

		/// <summary>
		/// バフ情報
		/// </summary>
		protected virtual System.Collections.Generic.List<Info> buffInfos { get { return _buffInfos; } }

		/// <summary>
		/// モジュール番号で情報探索
		/// </summary>
		/// <param name="unitNo">ユニット番号</param>
		/// <returns></returns>
		public virtual Info[] FindBuffInfoByUnit(int unitNo)
		{
			return FindByUnit(buffInfos, unitNo);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindBuffInfoByEvaluation()
		{
			// The buff list is filled only when EvaluateBuffInternal returns entries.
			return FindByEvaluation(buffInfos);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info FindBuffInfoByEvaluation(params int[] ignoreIds)
		{
			return FindByEvaluation(buffInfos, ignoreIds);
		}

		/// <summary>
		/// 評価値で情報探索
		/// </summary>
		/// <returns></returns>
		public virtual Info[] FindBuffInfoBySort()
		{
			return SortByEvaluation(buffInfos);
		}


		/// <summary>
		/// モジュール番号で情報探索(内部ライブラリ用)
		/// </summary>
		protected virtual Info[] FindByUnit(System.Collections.Generic.List<Info> list, int unitNo)
		{
			// FindAll keeps insertion order, which is skill order first and then target order, as
			// produced by Evaluate.
			return list.FindAll(elem => elem.unitNo == unitNo).ToArray();
		}

		/// <summary>
		/// 評価値で情報探索(内部ライブラリ用)
		/// </summary>
		/// <returns></returns>
		protected virtual Info FindByEvaluation(System.Collections.Generic.List<Info> list)
		{
			// The reducer switches to the candidate only when its score is strictly higher, so on
			// a tie the entry already held is kept.
			return list.FindSelect((item, current) => item.evaluationValue > current.evaluationValue ? item : current);
		}

		/// <summary>
		/// 評価値で情報探索(内部ライブラリ用)
		/// </summary>
		/// <returns></returns>
		protected virtual Info FindByEvaluation(System.Collections.Generic.List<Info> list, params int[] ignoreIds)
		{
			// A copy is sorted so that the shared list keeps its order for the other queries.
			var array = list.ToArray();
			// Comparing item2 with item1 gives descending order. Array.Sort is not stable, so
			// entries with equal scores may come out in either order.
			System.Array.Sort(array, (item1, item2) => item2.evaluationValue.CompareTo(item1.evaluationValue));
			// Takes the first, and therefore highest-scoring, entry whose skill is not ignored.
			// For example, with scores 0.9 for skill 5 and 0.7 for skill 3, ignoring 5 returns the
			// skill 3 entry. The result is null when the list is empty or every skill is ignored.
			return System.Array.Find(array, item => !ignoreIds.Contains(item.skillNo));
		}

		/// <summary>
		/// 評価値で情報探索(内部ライブラリ用)
		/// </summary>
		/// <returns></returns>
		public virtual Info[] SortByEvaluation(System.Collections.Generic.List<Info> list)
		{
			var array = list.ToArray();
			// Sorted in the same descending order as the ignore-aware lookup above.
			System.Array.Sort(array, (item1, item2) => item2.evaluationValue.CompareTo(item1.evaluationValue));
			return array;
		}

		/// <summary>
		/// 味方モジュールとプレイヤーモジュールの最大の人数の距離
		/// </summary>
		protected virtual float sqrInterUnitDistanceMax { get; set; }


		/// <summary>
		/// 評価処理実行
		/// </summary>
		public virtual void Evaluate()
		{
			// Clearing first keeps stale entries from an earlier call from mixing with this pass.
			attackInfos.Clear();
			healInfos.Clear();
			debuffInfos.Clear();
			buffInfos.Clear();

			// The distance must be computed before the loop, because EvaluateAttackInternal
			// divides by it.
			sqrInterUnitDistanceMax = CalcInterUnitDistance();

			var instances = unitController.unitModule.skillController.skillInstances;
			foreach (var instance in instances)
			{
				var skill = instance.element;
				var skillChains = skill.skill_chains;
				// A skill with more than one chain entry is treated as a charge skill.
				var isChargeSkill = skillChains.Length > 1;
				var currentSkill = instance.GetNowSkillItem();

				// Unlike CalcInterUnitDistance, this loop does not filter out this unit's own
				// module.
				var allModules = unitControllerManager.allModulesNotSystemHide;
				foreach (var targetModule in allModules)
				{
					if (targetModule.state == UnitGameData.UnitState.Dead)
					{
						continue;
					}

					// Only a positive id counts as a chain to evaluate. The normal and jump chains
					// are scored separately, so one skill can add two entries for the same target.
					if (currentSkill.skill_id > 0)
					{
						var skillChain = masterDataManager.skillChain.Find(currentSkill.skill_id);
						EvaluateInternal(targetModule, instance, skill, currentSkill, skillChain, isChargeSkill, false);
					}

					if (currentSkill.jump_skill_id > 0)
					{
						var skillChain = masterDataManager.skillChain.Find(currentSkill.jump_skill_id);
						EvaluateInternal(targetModule, instance, skill, currentSkill, skillChain, isChargeSkill, true);
					}
				}
			}
		}


		/// <summary>
		/// 味方モジュールとプレイヤーモジュールの最大の人数の距離
		/// </summary>
		/// <returns></returns>
		protected virtual float CalcInterUnitDistance()
		{
			var pos = unitModel.transform.position;
			// Other units only: this unit's own module is excluded by unit number.
			var modules = System.Array.FindAll(unitControllerManager.allModulesNotSystemHide, item => item.unitNo !=unitModule.unitNo);
			// A unit's finishPos is used when it is set; otherwise its current transform position
			// is used.
			var positions = System.Array.ConvertAll(modules, item => item.finishPos == null ? item.transform.position : (Vector3)item.finishPos);
			var maxDistance = 0f;
			for (var i = 0; i < positions.Length; ++i)
			{
				var item = positions[i];
				var distance = (pos - item).sqrMagnitude;
				// The check on i == 0 seeds the maximum from the first unit. For example, squared
				// distances of 16 and 49 return 49. The result stays 0 when there are no other
				// units.
				if (i == 0 || distance > maxDistance)
				{
					maxDistance = distance;
				}
			}
			return maxDistance;
		}

		/// <summary>
		/// 評価値計算処理
		/// </summary>
		/// <param name="targetModule"></param>
		/// <param name="skillInstance"></param>
		/// <param name="skill"></param>
		/// <param name="skillItem"></param>
		/// <param name="skillChain"></param>
		/// <param name="isChargeSkill"></param>
		/// <param name="isJunpSkill"></param>
		protected virtual void EvaluateInternal(Unit.UnitModule targetModule, Unit.SkillInstance skillInstance, Data.Skill skill, Data.SkillItem skillItem, Data.SkillChain skillChain, bool isChargeSkill, bool isJunpSkill)
		{
			// Skills of use type None, Dash or Jump never produce entries. Avoidance skills are
			// not excluded here.
			if (skill.use_type == Data.SkillUseType.None)
			{
				return;
			}

			if (skill.use_type == Data.SkillUseType.Dash)
			{
				return;
			}

			if (skill.use_type == Data.SkillUseType.Jump)
			{
				return;
			}

			// Only skill instances in the Ready state are scored.
			if (skillInstance.state != ZENVITEC.Unit.SkillInstance.InstanceState.Ready)
			{
				return;
			}

			// The branches are tested in order and only the first match runs, so a chain flagged
			// as both an attack and a heal is scored only as an attack.
			var featureType = skillChain.skill_feature_type;
			if (featureType.CheckFlag(Data.SkillFeatureType.AttackSkill) && featureType.CheckFlags(Data.SkillFeatureType.TargetEnemy))
			{
				// A scorer returns null to reject a target, and nothing is added in that case.
				var info = EvaluateAttackInternal(targetModule, skillInstance, skill, skillItem, skillChain, isChargeSkill, isJunpSkill);
				if (null != info)
				{
					attackInfos.Add(info);
				}
			}
			else if (featureType.CheckFlag(Data.SkillFeatureType.HealSkill) && featureType.CheckFlags(Data.SkillFeatureType.TargetAlly | Data.SkillFeatureType.TargetSelf))
			{
				var info = EvaluateHealInternal(targetModule, skillInstance, skill, skillItem, skillChain, isChargeSkill, isJunpSkill);
				if (null != info)
				{
					healInfos.Add(info);
				}
			}
			else if (featureType.CheckFlag(Data.SkillFeatureType.DebuffSkill) && featureType.CheckFlags(Data.SkillFeatureType.TargetEnemy))
			{
				var info = EvaluateDebuffInternal(targetModule, skillInstance, skill, skillItem, skillChain, isChargeSkill, isJunpSkill);
				if (null != info)
				{
					debuffInfos.Add(info);
				}
			}
			else if (featureType.CheckFlag(Data.SkillFeatureType.BuffSkill) && featureType.CheckFlags(Data.SkillFeatureType.TargetAlly))
			{
				var info = EvaluateBuffInternal(targetModule, skillInstance, skill, skillItem, skillChain, isChargeSkill, isJunpSkill);
				if (null != info)
				{
					buffInfos.Add(info);
				}
			}
		}



		/// <summary>
		/// 評価値計算処理(攻撃)
		/// </summary>
		/// <param name="targetModule"></param>
		/// <param name="skillInstance"></param>
		/// <param name="skill"></param>
		/// <param name="skillItem"></param>
		/// <param name="skillChain"></param>
		/// <param name="isChargeSkill"></param>
		/// <param name="isJunpSkill"></param>
		protected virtual Info EvaluateAttackInternal(Unit.UnitModule targetModule, Unit.SkillInstance skillInstance, Data.Skill skill, Data.SkillItem skillItem, Data.SkillChain skillChain, bool isChargeSkill, bool isJunpSkill)
		{
			// A target whose skill state is Attacking is never scored for attack.
			if (targetModule.skillState == ZENVITEC.Unit.SkillController.SkillState.Attacking)
			{
				return null;
			}

			// Only units on a different team from this side can be attack targets.
			if (targetModule.teamType == unitControllerManager.myTeamType)
			{
				return null;
			}

			if (skillInstance.state != ZENVITEC.Unit.SkillInstance.InstanceState.Ready)
			{
				return null;
			}

			// Forecast positions are used here, while the normaliser was measured from transform
			// or finish positions.
			var distance = targetModule.forecastPosition - unitModule.forecastPosition;
			var sqrMagnitude = distance.sqrMagnitude;
			// This is the fraction of HP the target is missing. For example, 300 HP out of a MaxHp
			// of 1000 gives 0.7.
			var hpPower = 1f - ((float)targetModule.hp / (float)targetModule.unitLevelMasterData.MaxHp);
			// Nearness and damage are summed. For example, a squared distance of 25 against a
			// maximum of 100 gives 0.75, and adding 0.7 gives a score of 1.45. Because the
			// positions come from different sources, the ratio can exceed 1 and make the distance
			// term negative.
			var evaluationValue = 1f - (sqrMagnitude / sqrInterUnitDistanceMax) + hpPower;

			return new Info()
			{
				unitNo = targetModule.unitNo,
				skillNo = skill.id,
				junpSkill = isJunpSkill,
				chargeSkill = isChargeSkill,
				evaluationValue = evaluationValue,
			};
		}


		/// <summary>
		/// 評価値計算処理(回復)
		/// </summary>
		/// <param name="targetModule"></param>
		/// <param name="skillInstance"></param>
		/// <param name="skill"></param>
		/// <param name="skillItem"></param>
		/// <param name="skillChain"></param>
		/// <param name="isChargeSkill"></param>
		/// <param name="isJunpSkill"></param>
		protected virtual Info EvaluateHealInternal(Unit.UnitModule targetModule, Unit.SkillInstance skillInstance, Data.Skill skill, Data.SkillItem skillItem, Data.SkillChain skillChain, bool isChargeSkill, bool isJunpSkill)
		{
			if (targetModule.skillState == ZENVITEC.Unit.SkillController.SkillState.Attacking)
			{
				return null;
			}

			// Heal targets must be on this side's team, which is the reverse of the attack rule.
			if (targetModule.teamType != unitControllerManager.myTeamType)
			{
				return null;
			}

			if (skillInstance.state != ZENVITEC.Unit.SkillInstance.InstanceState.Ready)
			{
				return null;
			}

			// A target at full HP scores 0, so the most injured ally ranks first.
			var hpPower = 1f - ((float)targetModule.hp / (float)targetModule.unitLevelMasterData.MaxHp);

			return new Info()
			{
				unitNo = targetModule.unitNo,
				skillNo = skill.id,
				junpSkill = isJunpSkill,
				chargeSkill = isChargeSkill,
				evaluationValue = hpPower,
			};
		}


		/// <summary>
		/// 評価値計算処理(デバフ)
		/// </summary>
		/// <param name="targetModule"></param>
		/// <param name="skillInstance"></param>
		/// <param name="skill"></param>
		/// <param name="skillItem"></param>
		/// <param name="skillChain"></param>
		/// <param name="isChargeSkill"></param>
		/// <param name="isJunpSkill"></param>
		protected virtual Info EvaluateDebuffInternal(Unit.UnitModule targetModule, Unit.SkillInstance skillInstance, Data.Skill skill, Data.SkillItem skillItem, Data.SkillChain skillChain, bool isChargeSkill, bool isJunpSkill)
		{
			return null;
		}


		/// <summary>
		/// 評価値計算処理(バフ)
		/// </summary>
		/// <param name="targetModule"></param>
		/// <param name="skillInstance"></param>
		/// <param name="skill"></param>
		/// <param name="skillItem"></param>
		/// <param name="skillChain"></param>
		/// <param name="isChargeSkill"></param>
		/// <param name="isJunpSkill"></param>
		protected virtual Info EvaluateBuffInternal(Unit.UnitModule targetModule, Unit.SkillInstance skillInstance, Data.Skill skill, Data.SkillItem skillItem, Data.SkillChain skillChain, bool isChargeSkill, bool isJunpSkill)
		{
			return null;
		}
	}
}

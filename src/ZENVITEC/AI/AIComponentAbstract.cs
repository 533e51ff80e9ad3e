/*
 * Base for the AI parts attached to one ally unit. The constructor scans that unit's skill
 * instances once and records the ids of its avoidance, jump and dash skills. The *Id properties
 * turn a missing skill into -1. Every manager property goes back to the SystemManager or
 * BattleSceneManager singleton on each read, so subclasses always see the current scene objects
 * rather than references cached at construction.
 */
namespace ZENVITEC.AI
{
	/// <summary>
	/// AI抽象クラス
	/// </summary>
	public abstract class AIComponentAbstract
	{
		/// <summary>
		/// コントローラータイプ指定なしコンストラクタ
		/// </summary>
		/// <param name="unitController">キャラ本体</param>
		public AIComponentAbstract(Unit.AllyUnitController unitController)
		{
			// The controller is assigned before the scan, although the scan below reads the
			// constructor parameter rather than this property.
			this.unitController = unitController;

			// The skill set is read only here, so skills added or removed later never change the
			// recorded ids.
			var instances = unitController.unitModule.skillController.skillInstances;
			// Each match overwrites the previous one, so when several instances share a use type
			// the last one enumerated wins. For example, avoidance skills with ids 10 and then 12
			// leave rollingSkill at 12.
			foreach (var instance in instances)
			{
				// Any other use type is ignored. A field with no match stays null, which makes the
				// matching canUse* property false and the *Id property -1.
				var useType = instance.element.use_type;
				if (useType == Data.SkillUseType.Avoidance)
				{
					rollingSkill = instance.element.id;
				}
				else if (useType == Data.SkillUseType.Jump)
				{
					jumpSkill = instance.element.id;
				}
				else if (useType == Data.SkillUseType.Dash)
				{
					dashSkill = instance.element.id;
				}
			}
		}

		/// <summary>
		/// No manager reference is cached; each read walks from SystemManager.instance, so the
		/// property reflects whichever instance exists at the moment of the call.
		/// </summary>
		protected virtual SystemManager systemManager { get { return SystemManager.instance; } }
		protected virtual CoroutineManager coroutineManager { get { return systemManager.coroutineManager; } }
		protected virtual CanvasManager canvasManager { get { return systemManager.canvasManager; } }
		protected virtual DownloadManager downloadManager { get { return systemManager.downloadManager; } }
		protected virtual AssetBundleManager assetBundleManager { get { return systemManager.assetBundleManager; } }
		protected virtual MasterDataManager masterDataManager { get { return systemManager.masterDataManager; } }

		// 戦闘シーンマネージャ
		protected virtual BattleSceneManager battleSceneManager { get { return BattleSceneManager.instance; } }
		/// <summary>
		/// These walk from BattleSceneManager.instance on every read, so they resolve only through
		/// the battle scene singleton current at the time of the call.
		/// </summary>
		protected virtual ConnectionManager battleConnectionManager { get { return battleSceneManager.battleConnectionManager; } }
		protected virtual EffectManager effectManager { get { return battleSceneManager.effectManager; } }
		protected virtual MagicCardManager magicCardManagar { get { return battleSceneManager.magicCardManager; } }
		protected virtual SkillCollisionManager skillCollisionManager { get { return battleSceneManager.skillCollisionManager; } }
		protected virtual UnitControllerManager unitControllerManager { get { return battleSceneManager.unitControllerManager; } }
		protected virtual MapManager mapManager { get { return battleSceneManager.mapManager; } }
		protected virtual BattleCanvasManager battleCanvasManager { get { return battleSceneManager.battleCanvasManager; } }
		protected virtual BattleGameDataManager battleGameDataManager { get { return battleSceneManager.battleGameDataManager; } }

		/// <summary>
		/// キャラコントローラー
		/// </summary>
		public virtual Unit.AllyUnitController unitController { get; protected set; }

		/// <summary>
		/// キャラユニットモジュール
		/// </summary>
		public virtual Unit.UnitModule unitModule { get { return unitController.unitModule; } }

		/// <summary>
		/// スキルコントローラー
		/// </summary>
		public virtual Unit.SkillController skillController { get { return unitModule.skillController; } }

		/// <summary>
		/// ユニットモデル
		/// </summary>
		public virtual Unit.UnitModel unitModel { get { return unitModule.unitModel; } }


		/// <summary>
		/// 回避スキルID
		/// </summary>
		public virtual int? rollingSkill { get; protected set; }
		/// <summary>
		/// 回避スキルID
		/// </summary>
		public virtual int rollingSkillId { get { return !canUseRolling ? - 1 : (int)rollingSkill; } }
		/// <summary>
		/// 回避スキル取得
		/// </summary>
		public virtual bool canUseRolling { get { return rollingSkill != null; } }

		/// <summary>
		/// ジャンプスキルID
		/// </summary>
		public virtual int? jumpSkill { get; protected set; }
		/// <summary>
		/// ジャンプスキルID
		/// </summary>
		public virtual int jumpSkillId { get { return !canUseJump ? -1 : (int)jumpSkill; } }
		/// <summary>
		/// ジャンプスキル取得
		/// </summary>
		public virtual bool canUseJump { get { return jumpSkill != null; } }

		/// <summary>
		/// ダッシュスキルID
		/// </summary>
		public virtual int? dashSkill { get; protected set; }
		/// <summary>
		/// ダッシュスキルID
		/// </summary>
		public virtual int dashSkillId { get { return !canUseDash ? -1 : (int)dashSkill; } }
		/// <summary>
		/// ダッシュスキル取得
		/// </summary>
		public virtual bool canUseDash { get { return dashSkill != null; } }
	}
}

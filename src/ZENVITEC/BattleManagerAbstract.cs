//--------------------------------------
//- ZENVITEC
//- BattleManagerAbstract.cs
//- バトルマネージャー基底クラス
//- ----NOTICE----
//- バトルマネージャーで共通させる処理だけにする
//- 個別にできる処理は個別のクラスに定義してください
//--------------------------------------
using UnityEngine;

using ZENVITEC.UI.Battle;

using ZENVITEC.UI.Battle.Hud;
using ZENVITEC.UI.Battle.Result;
using ZENVITEC.Unit;

namespace ZENVITEC
{
    /// <summary>
    /// バトルマネージャー基底クラス
    /// </summary>
    public class BattleManagerAbstract : AppManagerAbstract
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleManagerAbstract(MonoBehaviour ownerBehaviour)
            : base(ownerBehaviour)
        {
            // The constructor only forwards the owner behaviour to AppManagerAbstract; derived
            // managers do their own setup.
            return;
        }

        /// <summary>
        /// シーンマネージャー
        /// </summary>
        protected virtual BattleSceneManager battleSceneManager
        {
            get
            {
                // Each accessor resolves through the BattleSceneManager singleton on every read,
                // so nothing is cached and the values follow whatever instance is current; all are
                // virtual so a subclass can supply its own.
                return ZENVITEC.BattleSceneManager.instance;
            }
        }

        /// <summary>
        /// バトル用コネクションマネージャー
        /// </summary>
        protected virtual ConnectionManager battleConnectionManager
        {
            get
            {
                // Every accessor below goes through the battleSceneManager property rather than
                // the singleton directly, so overriding that one property changes where all of
                // them read from.
                return battleSceneManager.battleConnectionManager;
            }
        }

        /// <summary>
        /// エフェクトマネージャー
        /// </summary>
        protected virtual EffectManager effectManager
        {
            get
            {
                return battleSceneManager.effectManager;
            }
        }

        protected virtual MagicCardManager magicCardManager
        {
            get
            {
                return battleSceneManager.magicCardManager;
            }
        }

        /// <summary>
        /// 当たり判定マネージャー
        /// </summary>
        protected virtual SkillCollisionManager skillCollisionManager
        {
            get
            {
                return battleSceneManager.skillCollisionManager;
            }
        }

        /// <summary>
        /// ユニットコントローラーマネージャー
        /// </summary>
        protected virtual UnitControllerManager unitControllerManager
        {
            get
            {
                // BattleCanvasManager uses this accessor when building the main HUD, which needs
                // the player inputter.
                return battleSceneManager.unitControllerManager;
            }
        }

        /// <summary>
        /// マップマネージャー
        /// </summary>
        protected virtual MapManager mapManager
        {
            get
            {
                return battleSceneManager.mapManager;
            }
        }

        /// <summary>
        /// バトルキャンバスマネージャー
        /// </summary>
        protected virtual BattleCanvasManager battleCanvasManager
        {
            get
            {
                // BattleCanvasManager itself derives from this class, so its own code reaches
                // shared managers through these same accessors.
                return battleSceneManager.battleCanvasManager;
            }
        }

        /// <summary>
        /// ゲームデータマネージャー
        /// </summary>
        protected virtual BattleGameDataManager battleGameDataManager
        {
            get
            {
                return battleSceneManager.battleGameDataManager;
            }
        }
    }
}

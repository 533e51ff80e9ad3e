using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Base for the battle helpers. Every accessor goes through BattleSceneManager.instance on each
    /// read, so nothing is cached and the battle scene manager must exist before any helper runs.
    /// </summary>
    public abstract class BattleContextAbstract : ContextAbstract
    {
        protected static BattleSceneManager battleSceneManager => BattleSceneManager.instance;
        /// <summary>
        /// Every battle request is sent over this connection.
        /// </summary>
        protected static ConnectionManager battleConnectionManager => battleSceneManager.battleConnectionManager;
        protected static EffectManager effectManager => battleSceneManager.effectManager;
        protected static MagicCardManager magicCardManager => battleSceneManager.magicCardManager;
        protected static SkillCollisionManager skillCollisionManager => battleSceneManager.skillCollisionManager;
        protected static UnitControllerManager unitControllerManager => battleSceneManager.unitControllerManager;
        protected static MapManager mapManager => battleSceneManager.mapManager;
        protected static BattleCanvasManager battleCanvasManager => battleSceneManager.battleCanvasManager;
        protected static BattleGameDataManager battleGameDataManager => battleSceneManager.battleGameDataManager;

        /// <summary>
        /// A physical or magical hit; heals and unset kinds are not attacks.
        /// </summary>
        protected static bool IsAttackHit(HitTestResult hit)
        {
            return !hit.collision.IsNull()
                && (hit.collision.damage_kind == Definition.DamageKindType.Physical || hit.collision.damage_kind == Definition.DamageKindType.Magic);
        }
    }
}

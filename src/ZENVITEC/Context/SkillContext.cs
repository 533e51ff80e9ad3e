using System;
using Solnemex.Extension.Standard;
using ZENVITEC.Unit;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Skill rules applied when a unit is hit.
    /// </summary>
    public abstract class SkillContext : BattleContextAbstract
    {
        /// <summary>
        /// A counter skill (physical or magical) of the struck unit, while it is invoking, stops
        /// hits of its kind: true then, and the hit goes no further. A unit this client drives
        /// reserves the chain's counter follow-up; the others' counters arrive from the server.
        /// </summary>
        public static bool CheckCounterSkill(UnitModule unit, HitTestResult[] hitResults)
        {
            var chain = unit.currentSkillChain;
            if (hitResults.IsNullOrEmpty() || chain.IsNull() || unit.skillState != SkillController.SkillState.Appears)
            {
                return false;
            }

            Definition.DamageKindType counterKind;
            switch (chain.skill_derive_type)
            {
                case Data.SkillDeriveType.PhysicsCounter:
                    counterKind = Definition.DamageKindType.Physical;
                    break;
                case Data.SkillDeriveType.MagicCounter:
                    counterKind = Definition.DamageKindType.Magic;
                    break;
                default:
                    return false;
            }

            if (!Array.Exists(hitResults, hit => !hit.collision.IsNull() && hit.collision.damage_kind == counterKind))
            {
                return false;
            }

            if (unitControllerManager.Find(unit.unitNo) is AllyUnitController)
            {
                unit.skillController.ReserveCounterSkill();
            }
            return true;
        }
    }
}

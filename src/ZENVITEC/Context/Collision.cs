using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Skill hit areas: a skill chain's hit groups are built from the master data's collisionGroup
    /// and collision tables and registered with the skill collision manager, which each unit is
    /// tested against once a frame.
    /// </summary>
    public abstract class Collision : BattleContextAbstract
    {
        /// <summary>
        /// Tests the unit's body sphere against every live skill collision. Hits that need a
        /// non-rolling target are skipped while the unit rolls.
        /// </summary>
        public static HitTestResult[] HitTest(Unit.UnitModule unit)
        {
            return skillCollisionManager.hitTest(unit.skillHitCollision, unit.isRollInvincible, unit.unitNo, unit.teamType);
        }

        /// <summary>
        /// Starts the hit groups of a skill chain cast by a unit, placed from the owner's transform
        /// and aimed at targetDirection (a point in the world).
        /// </summary>
        public static SkillCollisionController StartSkillCollision(int skillChainId, int ownerUnitNo, int ownerTeamType, Transform ownerTransform, Vector3 targetDirection)
        {
            var skillChain = masterDataManager.skillChain.Find(skillChainId);
            var collisionGroups = FindCollisionGroups(skillChain);
            // A chain without hit groups has nothing to test.
            if (collisionGroups.Length <= 0)
            {
                return null;
            }

            var controller = new SkillCollisionController(skillChain, collisionGroups, ownerUnitNo, ownerTeamType, ownerTransform, targetDirection);
            skillCollisionManager.Regist(controller);
            return controller;
        }

        public static CollisionGroupController CreateCollisionGroupController(SkillCollisionController skillCollision, Data.CollisionGroup[] collisionGroupElements)
        {
            return new CollisionGroupController(skillCollision, collisionGroupElements, FindCollisions(collisionGroupElements));
        }

        public static CollisionGroupController CreateCollisionGroupController(SkillCollisionController skillCollision, Data.CollisionGroup[] collisionGroupElements, Vector3 spownPosition, Vector3 spownAngle)
        {
            return new CollisionGroupController(skillCollision, collisionGroupElements, FindCollisions(collisionGroupElements), spownPosition, spownAngle);
        }

        public static CollisionController CreateCollisionController(CollisionGroupController collisionGroup, Data.CollisionGroup collisionGroupElement, Data.Collision collisionElement)
        {
            return new CollisionController(collisionGroup, collisionGroupElement, collisionElement);
        }

        /// <summary>
        /// Every row of every hit group of the chain, in the chain's order.
        /// </summary>
        public static Data.CollisionGroup[] FindCollisionGroups(Data.SkillChain skillChain)
        {
            var result = new List<Data.CollisionGroup>();
            if (skillChain.IsNull() || skillChain.hit_groups.IsNull())
            {
                return result.ToArray();
            }
            foreach (var groupId in skillChain.hit_groups)
            {
                result.AddRange(masterDataManager.collisionGroup.Finds(groupId));
            }
            return result.ToArray();
        }

        /// <summary>
        /// The collision rows the group rows name, each once.
        /// </summary>
        public static Data.Collision[] FindCollisions(Data.CollisionGroup[] collisionGroupElements)
        {
            var result = new List<Data.Collision>();
            foreach (var element in collisionGroupElements)
            {
                foreach (var collisionId in element.collisions)
                {
                    var collision = masterDataManager.collision.Find(collisionId);
                    if (!collision.IsNull())
                    {
                        result.AddUnique(collision);
                    }
                }
            }
            return result.ToArray();
        }
    }
}

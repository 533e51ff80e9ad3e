/*
 * Tracks the skill collision controllers active in a battle and runs hit tests of a target sphere
 * against all of them. Controllers are added with Regist and are disposed as they are removed.
 * Removal goes by owner and skill, by owner alone or by skill alone, or happens in Update once a
 * controller reports isEnable false. hitTest gathers every controller's results, in registration
 * order, into one array.
 */
using UnityEngine;
using System.Collections.Generic;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    /// <summary>
    /// スキル当たり判定の管理者
    /// </summary>
	public class SkillCollisionManager : BattleManagerAbstract
	{
        public SkillCollisionManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            // ここでの初期化は禁止
        }

		//
        // Property
        // ---------------------------------------------------------------------

        /// <summary>
        /// スキルを発生させた攻撃判定リスト
        /// </summary>
        protected virtual List<SkillCollisionController> skillCollisions
        {
            get { return _skillCollisions; }
        }
        private List<SkillCollisionController> _skillCollisions = new List<SkillCollisionController>();

        public virtual SkillCollisionController[] skillCollisionArray
        {
            get { return skillCollisions.ToArray(); }
        }

        // ---------------------------------------------------------------------
        // Function
        // ---------------------------------------------------------------------

        /// <summary>
        /// 登録
        /// </summary>
        /// <param name="controller"></param>
        public virtual void Regist(SkillCollisionController controller)
        {
            // Plain Add, so a controller registered twice is kept twice and is tested and updated
            // twice.
            skillCollisions.Add(controller);
        }

        /// <summary>
        /// コントローラから情報を探して抹消
        /// </summary>
        public virtual void Unregist(int ownerUnitId, int skillId)
        {
            skillCollisions.RemoveAll(item =>
            {
                // Both the owner unit and the skill id must match. Dispose runs inside the
                // predicate as each match is found, before RemoveAll takes the entry out.
                var match = item.ownerUnitId == ownerUnitId && item.skillChainElement.id == skillId;
                if (match)
                {
                    item.Dispose();
                }
                return match;
            });
        }

        /// <summary>
        /// コントローラから情報を探して抹消
        /// </summary>
        public virtual void UnregistByOwner(int ownerUnitId)
        {
            skillCollisions.RemoveAll(item =>
            {
                var match = item.ownerUnitId == ownerUnitId;
                if (match)
                {
                    item.Dispose();
                }
                return match;
            });
        }

        /// <summary>
        /// スキルIDを情報で抹消
        /// </summary>
        public virtual void UnregistBySkill(int skillId)
        {
            skillCollisions.RemoveAll(item =>
            {
                // Matches across all owners, so every controller of that skill is disposed and
                // removed.
                var match = item.skillChainElement.id == skillId;
                if (match)
                {
                    item.Dispose();
                }
                return match;
            });
        }

        /// <summary>
        /// ヒットチェック
        /// </summary>
        public virtual HitTestResult[] hitTest(Sphere3 target, bool isInvincible, int targetUnitId, int targetTeamId, bool isTestOnely = false)
        {
            var resArray = new List<HitTestResult>();

            foreach(var skillCollision in skillCollisions)
            {
                // isInvincible, the target ids and isTestOnely are passed unchanged to each
                // controller; what they change is decided inside HitTest.
                var res = skillCollision.HitTest(target, isInvincible, targetUnitId, targetTeamId, isTestOnely);
                // IsNullOrEmpty skips controllers with no result, so the returned array may be
                // empty but is never null.
                if(res.IsNullOrEmpty())
                {
                    continue;
                }
                resArray.AddRange(res);
            }
            return resArray.ToArray();
        }
        
        public override void Update()
        {
            //無効になっている判定を削除
            skillCollisions.RemoveAll(skillCollision =>
                {
                    // Controllers already disabled before this frame are taken out of the list
                    // here without this method calling Dispose on them.
                    return skillCollision.isEnable == false;
                });

            //削除前の
            foreach(var skillCollision in skillCollisions)
            {
                // Update can disable a controller, so the second pass below finds those and
                // disposes them.
                skillCollision.Update();
            }

            //削除
            skillCollisions.RemoveAll(item =>
            {
                var removeController = item.isEnable == false;
                if (removeController)
                {
                    item.Dispose();
                }
                return removeController;
            });
        }
        
        // ---------------------------------------------------------------------

        /// <summary>
        /// パケットを受けた時
        /// </summary>
        /// <param name="packet"></param>
        public override void ReceivePacket(ExchangePacket packet)
        {
            switch (packet.packetId)
            {
                case PacketId.INVOKE_SKILL:
                    break;

                default:
                    break;
            }
        }
    }
}

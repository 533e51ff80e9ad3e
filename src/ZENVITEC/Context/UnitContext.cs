using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension.Standard;
using ZENVITEC.Unit;

namespace ZENVITEC.Context
{
    /// <summary>
    /// The battle's units: builds every unit of both teams from the character list, runs them each
    /// frame and applies what the battle server reports about them. A team takes the field with
    /// its first unit in the list; the team's other units wait hidden on the bench until a switch
    /// brings them in. The player drives the first unit of its own team, the other team's field
    /// unit follows the server's relays.
    /// </summary>
    public abstract class UnitContext : BattleContextAbstract
    {
        /// <summary>
        /// How far down the ground is looked for below a unit.
        /// </summary>
        protected const float GroundRayDistance = 100f;

        #region 生成.

        /// <summary>
        /// Builds the map and every unit of the character list, in list order, so allUnits and
        /// allModules keep the server's order. progress is called once for the map and once per
        /// unit.
        /// </summary>
        public static Coroutine Initialize(PacketBattleStartCharacterList packet, Camera camera, Action progress)
        {
            return StartCoroutine(InitializeInternal(packet, camera, progress));
        }

        protected static IEnumerator InitializeInternal(PacketBattleStartCharacterList packet, Camera camera, Action progress)
        {
            if (progress.IsNull())
            {
                progress = () => { };
            }

            unitControllerManager.myTeamType = packet.YourTeamType;
            unitControllerManager.unitCamera = camera;
            unitControllerManager.isMovable = false;

            // マップ生成.
            yield return mapManager.Initialize(packet);
            progress();

            // チャージエフェクトのキャッシュ.
            yield return CreateChargeEffects();

            var fieldTeams = new List<int>();
            foreach (var info in packet.CharacterList)
            {
                var module = new UnitModule(
                    info,
                    masterDataManager.unit.Find(info.MasterNo),
                    masterDataManager.unitLevel.Find(info.MasterNo, info.Status.Level)
                );
                yield return module.Initialize();

                unitControllerManager.AddModule(module);
                battleGameDataManager.AddUnitData(module);
                module.skillController.UpdateSp(module.sp);

                bool isMyTeam = info.TeamType == packet.YourTeamType;
                bool isField = !fieldTeams.Contains(info.TeamType);
                if (isField)
                {
                    fieldTeams.Add(info.TeamType);
                }

                var controller = CreateController(isMyTeam, isField);
                controller.BindModule(module);
                unitControllerManager.AddUnitController(controller);

                if (isMyTeam && isField)
                {
                    unitControllerManager.playerNoFirst = info.UnitNo;
                    unitControllerManager.playerNoNow = info.UnitNo;
                }

                RegistPreloadTasks(module, isMyTeam && isField ? null : (bool?)isMyTeam);
                progress();
            }
        }

        /// <summary>
        /// The controller for one slot: the player's field unit takes the stick (or the AI when
        /// the debug switch says so), the other team's field unit follows the server, and bench
        /// units stay hidden; the player's own bench reports its positions.
        /// </summary>
        protected static UnitControllerAbstract CreateController(bool isMyTeam, bool isField)
        {
            if (!isField)
            {
                return new StandbyUnitController(isMyTeam);
            }
            if (!isMyTeam)
            {
                return new EnemyUnitController();
            }
            if (Environment.Debug.isPlayerAI)
            {
                var inputter = new VirtualInputter();
                return new AIUnitController(inputter, inputter.GetInputSetter());
            }

            // The player's own setter feeds the move AI, whose directions are already in world
            // space, so it is not turned by the camera.
            var player = new PlayerUnitController(unitControllerManager.playerInputter, unitControllerManager.playerInputter.CreateSetter(false));
            unitControllerManager.playerUnitController = player;
            return player;
        }

        /// <summary>
        /// Loads one effect per charge level and keeps it, hidden, under the charge effect pool.
        /// </summary>
        protected static IEnumerator CreateChargeEffects()
        {
            var ids = Environment.Unit.ChargeEffectIds;
            for (var i = 0; i < ids.Length; i++)
            {
                var index = i;
                yield return Effect.CreateEffect(ids[i], effect =>
                {
                    if (effect.IsNull())
                    {
                        return;
                    }
                    effect.transform.SetParent(unitControllerManager.effectCacheRoot.transform);
                    effect.SetActive(false);
                    unitControllerManager.chargeEffects[index] = effect;
                });
            }
        }

        /// <summary>
        /// Queues the loads of the unit's skill motions and skill effects: the player's unit
        /// (isAlly null) is loaded before the battle starts, the others in the background.
        /// </summary>
        protected static void RegistPreloadTasks(UnitModule module, bool? isAlly)
        {
            var motionTasks = !isAlly.HasValue ? unitControllerManager.playerPreloadTasks
                : isAlly.Value ? unitControllerManager.allyMotionPreloadTasks : unitControllerManager.enemyMotionPreloadTasks;
            var effectTasks = !isAlly.HasValue ? unitControllerManager.playerPreloadTasks
                : isAlly.Value ? unitControllerManager.allyEffectPreloadTasks : unitControllerManager.enemyEffectPreloadTasks;

            var motionIds = new List<int>();
            foreach (var motionId in module.skillController.GetAllMotionIds())
            {
                if (!motionIds.Contains(motionId))
                {
                    motionIds.Add(motionId);
                    motionTasks.Add(LoadSkillMotion(module.unitModel.animation, motionId));
                }
            }

            foreach (var effectId in GetSkillEffectIds(module.skillController.skillChains))
            {
                effectTasks.Add(PreloadEffect(effectId));
            }
        }

        /// <summary>
        /// Every effect a chain shows: its motions' effects and its hit groups' collision and hit
        /// effects, each once.
        /// </summary>
        protected static List<int> GetSkillEffectIds(Data.SkillChain[] chains)
        {
            var ids = new List<int>();
            Action<int> add = id =>
            {
                if (id > 0)
                {
                    ids.AddUnique(id);
                }
            };

            foreach (var chain in chains)
            {
                foreach (var skillMotionId in chain.skill_motions)
                {
                    var skillMotion = masterDataManager.skillMotion.Find(skillMotionId);
                    if (skillMotion.IsNull())
                    {
                        continue;
                    }
                    add(skillMotion.correct_motion.effect_id);
                    add(skillMotion.pray_motion.effect_id);
                    add(skillMotion.spown_motion.effect_id);
                }

                foreach (var collision in Collision.FindCollisions(Collision.FindCollisionGroups(chain)))
                {
                    add(collision.effect_id);
                    add(collision.hit_effect_id);
                }
            }
            return ids;
        }

        protected static IEnumerator PreloadEffect(int effectId)
        {
            var effect = masterDataManager.effect.Find(effectId);
            if (effect.IsNull())
            {
                yield break;
            }
            yield return effectManager.PreLoadEffect(effect.file_path);
        }

        /// <summary>
        /// Loads the player's unit's motions and effects before returning; the other units' loads
        /// then go on in the background, with asset bundle unloading held off until they end.
        /// </summary>
        public static Coroutine PreloadUnitResource()
        {
            return StartCoroutine(PreloadUnitResourceInternal());
        }

        protected static IEnumerator PreloadUnitResourceInternal()
        {
            foreach (var task in unitControllerManager.playerPreloadTasks)
            {
                yield return task;
            }
            unitControllerManager.playerPreloadTasks.Clear();

            assetBundleManager.BeginUnloadBlock();
            unitControllerManager.backGroundPreloadCoroutine = StartCoroutine(BackGroundPreload());
        }

        /// <summary>
        /// Allies before enemies, motions before effects. SceneBattle.ExitSceneExec releases the
        /// unload block itself when it stops this early.
        /// </summary>
        protected static IEnumerator BackGroundPreload()
        {
            var taskLists = new[]
            {
                unitControllerManager.allyMotionPreloadTasks,
                unitControllerManager.allyEffectPreloadTasks,
                unitControllerManager.enemyMotionPreloadTasks,
                unitControllerManager.enemyEffectPreloadTasks,
            };
            foreach (var tasks in taskLists)
            {
                foreach (var task in tasks)
                {
                    yield return task;
                }
                tasks.Clear();
            }

            assetBundleManager.EndUnloadBlock();
            unitControllerManager.backGroundPreloadCoroutine = null;
        }

        /// <summary>
        /// Puts each listed unit on its starting point, facing the middle of the other team's
        /// starting points.
        /// </summary>
        public static void AlignmentUnits(List<CharacterPositionStruct> positions)
        {
            foreach (var position in positions)
            {
                var unit = unitControllerManager.Find(position.UnitNo);
                if (unit.IsNull())
                {
                    continue;
                }

                var enemyCenter = Vector3.zero;
                var enemyCount = 0;
                foreach (var other in positions)
                {
                    var otherUnit = unitControllerManager.Find(other.UnitNo);
                    if (!otherUnit.IsNull() && otherUnit.teamType != unit.teamType)
                    {
                        enemyCenter += other.Position;
                        enemyCount++;
                    }
                }

                var rotation = unit.transform.eulerAngles;
                if (enemyCount > 0)
                {
                    var forward = enemyCenter / enemyCount - position.Position;
                    forward.y = 0f;
                    if (forward.sqrMagnitude > 0f)
                    {
                        rotation = Quaternion.LookRotation(forward).eulerAngles;
                    }
                }

                unit.MoveImmediate(position.Position, rotation);
            }
        }

        /// <summary>
        /// Builds the battle camera around the player's unit on the first call, and turns the
        /// player's stick input by it; later calls only put it back behind the unit.
        /// </summary>
        public static void SetUnitCamera()
        {
            if (!unitControllerManager.unitCameraController.IsNull())
            {
                unitControllerManager.unitCameraController.MoveImmediate();
                return;
            }

            var cameraController = UnitCameraController.Initialize(
                unitControllerManager.playerInputter,
                unitControllerManager.playerUnitNow,
                unitControllerManager.unitCamera
            );
            unitControllerManager.unitCameraController = cameraController;
            unitControllerManager.playerInputter.SetConverter(cameraController.ConvertToCameraDir);
        }

        #endregion

        #region 更新.

        /// <summary>
        /// One frame of every unit. Before the start and after the end only the timers and the
        /// models run, so no unit acts on input.
        /// </summary>
        public static void UpdateUnits()
        {
            foreach (var unit in unitControllerManager.allUnits)
            {
                var module = unit.unitModule;
                module.unitModelShaker.FixedUpdate();

                if (unitControllerManager.isMovable)
                {
                    unit.Update();
                }
                else
                {
                    module.UpdateCountTimer();
                    if (!module.isSystemHide)
                    {
                        module.UpdateState();
                    }
                }
            }
        }

        /// <summary>
        /// At the battle's end: takes the shake offsets off the models, cancels charges and
        /// skills, lets units in the air come down (for at most one second) and stands every
        /// living unit.
        /// </summary>
        public static IEnumerator BattleEndExec()
        {
            unitControllerManager.isMovable = false;

            foreach (var module in unitControllerManager.allModules)
            {
                module.unitModelShaker.RevertShake(module.hipsTransform);
                module.unitModelShaker.StopShake();
                CancelSkill(module);
            }

            var timer = 0f;
            while (timer < 1f)
            {
                var isLanding = true;
                foreach (var module in unitControllerManager.allModulesNotSystemHide)
                {
                    if (module.state == UnitGameData.UnitState.Dead)
                    {
                        continue;
                    }
                    if (module.jumpState == UnitGameData.JumpState.JumpRise)
                    {
                        module.DoJumpRise();
                        isLanding = false;
                    }
                    else if (module.jumpState == UnitGameData.JumpState.JumpFall)
                    {
                        module.DoJumpFall();
                        isLanding = false;
                    }
                    module.UpdateState();
                }

                if (isLanding)
                {
                    break;
                }
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            foreach (var module in unitControllerManager.allModulesNotSystemHide)
            {
                if (module.state != UnitGameData.UnitState.Dead)
                {
                    module.StartStandby();
                }
            }
        }

        #endregion

        #region サーバーからの受信.

        /// <summary> 移動位置の受信. Only units driven by the server act on it. </summary>
        public static void UnitMove(PacketCharacterPosition response)
        {
            var unit = unitControllerManager.Find(response.UnitNo);
            if (!unit.IsNull())
            {
                unit.SetMoveToPos(response.Position);
            }
        }

        /// <summary> 跳躍の受信. </summary>
        public static void UnitJump(PacketJumpResponse response)
        {
            var unit = unitControllerManager.Find(response.UnitNo);
            if (!unit.IsNull())
            {
                unit.SetJump(response.StartPosition, new Vector2(response.DirectionH, response.DirectionV));
            }
        }

        /// <summary> 回避の受信. </summary>
        public static void UnitRolling(PacketRollingResponse response)
        {
            var unit = unitControllerManager.Find(response.UnitNo);
            if (!unit.IsNull())
            {
                unit.SetRolling(response.StartPosition, response.Direction);
            }
        }

        /// <summary> 調整動作開始の受信. Direction carries the point the unit moves to. </summary>
        public static void SetAdjustMove(PacketSkillAdjustMoveResponse response)
        {
            var unit = unitControllerManager.Find(response.UnitNo);
            if (!unit.IsNull())
            {
                unit.SetAdjustMove(response.StartPosition, response.Direction, response.SkillNo, response.TargetPostSelected);
            }
        }

        /// <summary> 詠唱開始の受信. </summary>
        public static void SetCastSpell(PacketCastSpellResponse response)
        {
            var unit = unitControllerManager.Find(response.UnitNo);
            if (!unit.IsNull())
            {
                unit.SetCastSpell(response.StartPosition, response.TargetPosition, response.SkillNo, response.TargetPostSelected);
            }
        }

        /// <summary> スキル攻撃開始の受信. </summary>
        public static void SetInvokeSkill(PacketInvokeSkillResponse response)
        {
            var unit = unitControllerManager.Find(response.OwnerUnitNo);
            if (!unit.IsNull())
            {
                unit.SetInvokeSkill(response.StartPosition, response.TargetPosition, response.SkillNo, response.TargetPostSelected);
            }
        }

        /// <summary> スキルの炸裂: the chain's hit groups start where the server says. </summary>
        public static void SetSkillExplode(PacketSkillExplode response)
        {
            StartSkillCollisionAt(response.SkillNo, response.OwnerUnitNo, response.Position, response.Angle);
        }

        /// <summary> 着弾点でのスキルの炸裂. </summary>
        public static void SetSkillExplodeLand(PacketSkillExplodeLand response)
        {
            StartSkillCollisionAt(response.SkillNo, response.OwnerUnitNo, response.Position, response.Angle);
        }

        /// <summary> 着弾点での一度限りの炸裂: nothing starts while the owner's chain still has a hit area. </summary>
        public static void SetSkillExplodeLandOnce(PacketSkillExplodeLandOnce response)
        {
            var isStarted = Array.Exists(skillCollisionManager.skillCollisionArray, item =>
                item.ownerUnitId == response.OwnerUnitNo && item.skillChainElement.id == response.SkillNo);
            if (isStarted)
            {
                return;
            }
            StartSkillCollisionAt(response.SkillNo, response.OwnerUnitNo, response.Position, response.Angle);
        }

        /// <summary>
        /// Registers the chain's hit groups placed at a point of the field rather than on the
        /// owner. The owner's team is taken from its unit.
        /// </summary>
        protected static SkillCollisionController StartSkillCollisionAt(int skillChainId, int ownerUnitNo, Vector3 position, Vector3 angle)
        {
            var owner = unitControllerManager.GetModule(ownerUnitNo);
            var skillChain = masterDataManager.skillChain.Find(skillChainId);
            if (owner.IsNull() || skillChain.IsNull())
            {
                return null;
            }
            var collisionGroups = Collision.FindCollisionGroups(skillChain);
            if (collisionGroups.Length <= 0)
            {
                return null;
            }

            var controller = new SkillCollisionController(skillChain, collisionGroups, ownerUnitNo, owner.teamType, position, angle);
            skillCollisionManager.Regist(controller);
            return controller;
        }

        /// <summary> ふっとばしの受信. A dead unit stays where it fell. </summary>
        public static void SetBlowOff(PacketSkillBlow response)
        {
            var unit = unitControllerManager.Find(response.TargetUnitNo);
            if (unit.IsNull() || unit.state == UnitGameData.UnitState.Dead)
            {
                return;
            }
            unit.SetBlowOff(response.Direction, response.Distance);
        }

        /// <summary> スキル封印の受信. The server lifts it with SKILL_RESTRICT_REMOVE. </summary>
        public static void SetSkillForbidAdd(PacketSkillRestrictAdd response)
        {
            var unit = unitControllerManager.Find(response.TargetUnitNo);
            if (!unit.IsNull())
            {
                unit.SetSkillForbid(response.SkillNo, true);
            }
        }

        /// <summary> スキル封印解除の受信. </summary>
        public static void SetSkillForbidRemove(PacketSkillRestrictRemove response)
        {
            var unit = unitControllerManager.Find(response.TargetUnitNo);
            if (!unit.IsNull())
            {
                unit.SetSkillForbid(response.SkillNo, false);
            }
        }

        /// <summary>
        /// ダメージの受信. LostHp is the HP left after the hit: 0 kills the unit, which then waits
        /// the master data's respawn time; a hit that leaves HP makes a living unit flinch.
        /// </summary>
        public static void TakeDamage(PacketDamage response)
        {
            var unit = unitControllerManager.Find(response.TargetUnitNo);
            if (unit.IsNull() || unit.state == UnitGameData.UnitState.Dead)
            {
                return;
            }

            unit.unitModule.hp = Mathf.Max(response.LostHp, 0);
            if (response.LostHp <= 0)
            {
                unit.SetDead(masterDataManager.constData.BattleRespawnTime);
            }
            else if (response.Damage > 0)
            {
                unit.SetHitAnimation();
            }
        }

        /// <summary> SP変動の受信: the skills' cost state follows the new SP. </summary>
        public static void ChangeSP(PacketSpChange response)
        {
            var module = unitControllerManager.GetModule(response.UnitNo);
            if (module.IsNull())
            {
                return;
            }
            module.sp = response.Sp;
            module.skillController.UpdateSp(response.Sp);
        }

        /// <summary>
        /// 復活の受信. A unit this client drives reports back that it stands again.
        /// </summary>
        public static void RespawnUnit(PacketRespawn response)
        {
            var unit = unitControllerManager.Find(response.UnitNo);
            if (unit.IsNull())
            {
                return;
            }

            unit.unitModule.hp = response.Hp;
            unit.SetRespawn(response.Position);

            if (unitControllerManager.IsAllyUnit(unit))
            {
                var req = new PacketRespawnComplete();
                req.UnitNo = response.UnitNo;
                req.Position = response.Position;
                BattleServerAPI.SendPacket(req);
            }
        }

        /// <summary>
        /// バフ追加の受信. A status buff changes the unit's ratios; any other kind (poison, stun,
        /// sleep ...) becomes the unit's condition.
        /// </summary>
        public static void BuffAdd(PacketBuffAdd response)
        {
            var module = unitControllerManager.GetModule(response.unit_no);
            if (module.IsNull())
            {
                return;
            }

            var buffType = (BuffDefine.BUFF_TYPE)response.buff_type;
            if (buffType == BuffDefine.BUFF_TYPE.BUFF_TYPE_STATUS)
            {
                module.buffStatus.SetBuffStatus((BuffDefine.STATUS_TYPE)response.status_type, response.value);
            }
            else
            {
                module.buffCondition = buffType;
            }
        }

        /// <summary> バフ削除の受信. A condition is cleared only if it is still the unit's. </summary>
        public static void BuffRemove(PacketBuffRemove response)
        {
            var module = unitControllerManager.GetModule(response.unit_no);
            if (module.IsNull())
            {
                return;
            }

            var buffType = (BuffDefine.BUFF_TYPE)response.buff_type;
            if (buffType == BuffDefine.BUFF_TYPE.BUFF_TYPE_STATUS)
            {
                module.buffStatus.SetBuffStatus((BuffDefine.STATUS_TYPE)response.status_type, 0f);
            }
            else if (module.buffCondition == buffType)
            {
                module.buffCondition = BuffDefine.BUFF_TYPE.BUFF_TYPE_NONE;
            }
        }

        /// <summary>
        /// 他チームのユニット交代. The team's unit on the field and the one named go their ways:
        /// the newcomer takes the field unit's controller and appears at the given point, the
        /// other goes to the bench. Both must be of one team; the player's own switches are
        /// already done when sent.
        /// </summary>
        public static void SwitchEnemyTeamUnit(PacketBattleCharacterSwitchResponse response)
        {
            var fromUnit = unitControllerManager.Find(response.CharacterFrom);
            var toUnit = unitControllerManager.Find(response.CharacterTo);
            if (fromUnit.IsNull() || toUnit.IsNull() || fromUnit.teamType != toUnit.teamType || unitControllerManager.IsAllyUnit(fromUnit))
            {
                return;
            }

            SwapModules(fromUnit, toUnit, response.Position);
        }

        #endregion

        #region プレイヤー操作.

        /// <summary>
        /// ユニット交代 (HUD slot index = index in allUnits). Only a unit of the player's own team
        /// other than the one played can be chosen, and only while the battle runs; the server is
        /// told which unit leaves, which comes, and where.
        /// </summary>
        public static void SwitchUnitFromUnitCtrlsIndex(int index)
        {
            var units = unitControllerManager.allUnits;
            if (index < 0 || units.Length <= index || !unitControllerManager.isMovable)
            {
                return;
            }

            var player = unitControllerManager.playerUnitNow;
            var target = units[index];
            if (player.IsNull() || target == player || !unitControllerManager.IsAllyUnit(target))
            {
                return;
            }

            var fromNo = player.unitNo;
            var toNo = target.unitNo;
            var position = player.transform.position;

            SwapModules(player, target, position);
            unitControllerManager.playerNoNow = toNo;

            if (!unitControllerManager.unitCameraController.IsNull())
            {
                unitControllerManager.unitCameraController.MoveImmediate();
            }

            var req = new PacketBattleCharacterSwitchRequest();
            req.CharacterFrom = fromNo;
            req.CharacterTo = toNo;
            req.Position = position;
            BattleServerAPI.SendPacket(req);
        }

        /// <summary>
        /// Exchanges the units of two controllers. The leaving unit drops its skill and charges;
        /// a unit coming from the bench appears at position, facing the way the leaving one did.
        /// </summary>
        protected static void SwapModules(UnitControllerAbstract fieldUnit, UnitControllerAbstract benchUnit, Vector3 position)
        {
            var leaving = fieldUnit.unitModule;
            var coming = benchUnit.unitModule;
            var isFromBench = coming.isSystemHide;
            var rotation = leaving.transform.eulerAngles;

            CancelSkill(leaving);

            fieldUnit.BindModule(coming);
            benchUnit.BindModule(leaving);

            if (isFromBench)
            {
                coming.unitModel.MoveImmediate(position, rotation);
            }
        }

        /// <summary>
        /// Drops the unit's charges and, for a living unit, the skill it is using.
        /// </summary>
        protected static void CancelSkill(UnitModule module)
        {
            module.skillController.CancelAllCharge();
            if (module.state != UnitGameData.UnitState.Dead && SkillController.SkillState.Using.CheckFlag(module.skillState))
            {
                module.StartSkillReady();
            }
        }

        #endregion

        #region 被弾.

        /// <summary>
        /// ヒットストップ: a hit whose group stops on hit freezes the struck unit and the units
        /// whose attacks landed for a moment.
        /// </summary>
        public static void HitStop(UnitModule unit, HitTestResult[] hitResults)
        {
            var stopHits = Array.FindAll(hitResults, hit => !hit.collisionGroup.IsNull() && hit.collisionGroup.is_hit_stop);
            if (stopHits.Length <= 0)
            {
                return;
            }

            var target = unitControllerManager.Find(unit.unitNo);
            if (!target.IsNull())
            {
                target.SetHitStop();
            }

            var owners = new List<int>();
            foreach (var hit in stopHits)
            {
                if (owners.Contains(hit.ownerUnitId))
                {
                    continue;
                }
                owners.Add(hit.ownerUnitId);

                var owner = unitControllerManager.Find(hit.ownerUnitId);
                if (!owner.IsNull() && owner != target)
                {
                    owner.SetHitStop();
                }
            }
        }

        /// <summary>
        /// 被弾時のモデルの揺れ, for attacks only (heals do not shake).
        /// </summary>
        public static void ShakeUnit(UnitModule unit, HitTestResult[] hitResults)
        {
            if (!Array.Exists(hitResults, IsAttackHit))
            {
                return;
            }

            var target = unitControllerManager.Find(unit.unitNo);
            if (target.IsNull())
            {
                return;
            }
            target.SetShake(
                Environment.Unit.Shake.DefaultTime,
                Environment.Unit.Shake.DefaultAmpV,
                Environment.Unit.Shake.DefaultIntervalV,
                Environment.Unit.Shake.DefaultAmpH,
                Environment.Unit.Shake.DefaultIntervalH
            );
        }

        #endregion

        #region ユニットから呼ばれる処理.

        /// <summary>
        /// Adjusts one frame's move (velocity is the displacement of the frame). The unit is kept
        /// from sinking under the ground, counting the snap onto the ground that UnitModel adds
        /// afterwards when the unit is near it under gravity, and the part of the move that goes
        /// into another unit on the field is taken away. True when another unit blocked it.
        /// </summary>
        public static bool AdjustVelocity(UnitModule unit, ref Vector3 velocity)
        {
            var position = unit.transform.position;

            var groundY = 0f;
            var isNear = CheckNearGrounded(unit, ref groundY);
            var snap = (isNear && unit.unitModel.isCalcGravity) ? position.y - groundY : 0f;
            if (position.y + velocity.y - snap < groundY)
            {
                velocity.y = groundY - position.y + snap;
            }

            var isCollide = false;
            var radius = unit.modelHitCollision.radius;
            foreach (var other in unitControllerManager.allModulesNotSystemHide)
            {
                if (other == unit || UnitGameData.UnitState.NoCollision.CheckFlag(other.state))
                {
                    continue;
                }

                var toOther = other.transform.position - position;
                if (Mathf.Abs(toOther.y) >= Environment.Unit.CharCtrl.Height)
                {
                    continue;
                }
                toOther.y = 0f;
                if (toOther.sqrMagnitude <= 0f)
                {
                    continue;
                }

                var move = new Vector3(velocity.x, 0f, velocity.z);
                var minDistance = radius + other.modelHitCollision.radius;
                if ((toOther - move).sqrMagnitude >= minDistance * minDistance)
                {
                    continue;
                }

                var direction = toOther.normalized;
                var approach = Vector3.Dot(move, direction);
                if (approach <= 0f)
                {
                    continue;
                }

                velocity -= direction * approach;
                isCollide = true;
            }

            return isCollide;
        }

        /// <summary>
        /// The ground under the unit: the Ground layer straight below, or, where none is hit, the
        /// map's base height. True when the unit is within GroundNearDistance above it (or under
        /// it).
        /// </summary>
        public static bool CheckNearGrounded(UnitModule unit, ref float groundPosY)
        {
            var position = unit.transform.position;
            var origin = position + Vector3.up * Environment.Unit.CharCtrl.StepOffset;
            var layerMask = 1 << LayerMask.NameToLayer(Environment.LayerNames.Ground);

            RaycastHit hit;
            if (Physics.Raycast(origin, Vector3.down, out hit, GroundRayDistance, layerMask))
            {
                groundPosY = hit.point.y;
            }
            else
            {
                groundPosY = mapBaseHeight;
            }

            return position.y - groundPosY <= Environment.Unit.GroundNearDistance;
        }

        /// <summary>
        /// The water surface under the unit, or null on a map without water or where no water is
        /// below.
        /// </summary>
        public static float? CheckWaterHeight(UnitModule unit)
        {
            if (mapManager.IsNull() || !mapManager.HasWater)
            {
                return null;
            }

            var origin = unit.transform.position + Vector3.up * GroundRayDistance;
            var layerMask = 1 << LayerMask.NameToLayer(Environment.LayerNames.Water);

            RaycastHit hit;
            if (Physics.Raycast(origin, Vector3.down, out hit, GroundRayDistance * 2f, layerMask))
            {
                return hit.point.y;
            }
            return null;
        }

        /// <summary>
        /// The height of the map's root, the field's base; 0 before the map is built.
        /// </summary>
        protected static float mapBaseHeight
        {
            get
            {
                if (mapManager.IsNull() || mapManager.mapObj.IsNull())
                {
                    return 0f;
                }
                return mapManager.mapObj.transform.position.y;
            }
        }

        /// <summary>
        /// Adds a motion's clip to the unit's animation under the motion id, loaded from the
        /// motion's asset bundle. Nothing is done for an unknown id or a clip already there.
        /// </summary>
        public static IEnumerator LoadSkillMotion(Animation animation, int motionId)
        {
            var motion = masterDataManager.motion.Find(motionId);
            var clipName = motionId.ToString();
            if (motion.IsNull() || !animation.GetClip(clipName).IsNull())
            {
                yield break;
            }

            AssetBundle bundle = null;
            yield return Load.LoadManagedAssetBundle(res => bundle = res, motion.motion_file + ".unity3d");

            // The unit may have gone, or another load may have added the clip, while this waited.
            if (bundle.IsNull() || animation.IsNull() || !animation.GetClip(clipName).IsNull())
            {
                yield break;
            }

            var clips = bundle.LoadAllAssets<AnimationClip>();
            if (!clips.IsNullOrEmpty() && !clips[0].IsNull())
            {
                animation.AddClip(clips[0], clipName);
            }
        }

        /// <summary>
        /// A new, shown copy of the charge effect of the level (-1, charging toward the first
        /// level, shows the first). An empty object stands in for an effect that did not load.
        /// </summary>
        public static GameObject GetChargeEffect(int lv)
        {
            var effects = unitControllerManager.chargeEffects;
            var prefab = effects[Mathf.Clamp(lv, 0, effects.Length - 1)];

            var effect = prefab.IsNull() ? new GameObject("ChargeEffect") : Util.InstantiateGameObject(prefab);
            effect.SetActive(true);
            return effect;
        }

        /// <summary>
        /// The nearest living unit on the field within range of the owner, among the owner's
        /// enemies, allies (not itself) or both as the chain's correction type says; none for the
        /// other types. current, when given, is left out.
        /// </summary>
        public static UnitModule GetNearestAdjustMoveTarget(Data.SkillMoveCorretType type, UnitModule owner, float range, UnitModule current)
        {
            var candidates = new List<UnitModule>();
            switch (type)
            {
                case Data.SkillMoveCorretType.Enemy:
                    candidates.AddRange(unitControllerManager.GetEnemyModules(owner.unitNo));
                    break;
                case Data.SkillMoveCorretType.Ally:
                    candidates.AddRange(unitControllerManager.GetAllyModules(owner.unitNo));
                    break;
                case Data.SkillMoveCorretType.EnemyAndAlly:
                    candidates.AddRange(unitControllerManager.GetEnemyModules(owner.unitNo));
                    candidates.AddRange(unitControllerManager.GetAllyModules(owner.unitNo));
                    break;
                default:
                    return null;
            }

            UnitModule nearest = null;
            var nearestSqr = range * range;
            foreach (var candidate in candidates)
            {
                if (candidate == owner || candidate == current || candidate.isSystemHide || candidate.state == UnitGameData.UnitState.Dead)
                {
                    continue;
                }

                var sqr = (candidate.transform.position - owner.transform.position).sqrMagnitude;
                if (sqr <= nearestSqr)
                {
                    nearest = candidate;
                    nearestSqr = sqr;
                }
            }
            return nearest;
        }

        #endregion
    }
}

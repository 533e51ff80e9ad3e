/*
 * Tracks one character's skills and buffers skill input until it can start. The constructor
 * resolves each configured skill id and level into master data and builds matching Data.Skill and
 * SkillInstance collections, and later calls address skills by their index into skillInstances.
 * ReserveSkill and its Rush, Chain, Combo and Counter variants store at most one SkillInvokeInfo
 * in reserveSkill. CheckStartReserveSkill later resolves that reservation to a chain, checks SP,
 * starts the chain and its cooldown, and appends it to skillChainLog. The log decides which
 * follow-ups are accepted until StopSkill clears it, and SetAdjustMoveTarget computes the facing
 * point used for camera and distance correction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;
using ZENVITEC.Unit;
using MasterData = ZENVITEC.MasterDataManager;

namespace ZENVITEC.Unit
{
    /// <summary>
    /// スキル管理クラス
    /// Skill Manager
    /// </summary>
    public class SkillController
    {
        /// <summary>
        /// コンストラクタ
        /// Constructor
        /// </summary>
        /// <param name="skillIds">キャラクターに設定されているスキル</param>
        /// <param name="levels">スキルレベルの情報</param>
        public SkillController(int[] skillIds, List<CharacterSkillLevelStruct> levels)
        {
            // Starts idle with an empty log and no reservation; skillChainList is left null so
            // that skillChains builds it on first use.
            state = SkillState.Ready;
            skillChainLog = new List<SkillInvokeInfo>();
            reserveSkill = null;
            moveMotions = new List<Data.MoveMotion>();
            skillList = new List<Data.Skill>();

            // Instances are collected in a list and then frozen into an array, so skillInstances
            // keeps one length for the controller's lifetime.
            List<SkillInstance> skillInstancesTemp = new List<SkillInstance>();
            Data.Skill skillData;
            CharacterSkillLevelStruct info;
            SkillInstance instance;
            for (int i = 0; i < skillIds.Length; i++)
            {
                // Matches the level entry by skill number; when no entry is found, the lookup
                // below falls back to level 1.
                info = levels.Find(level => level.SkillNo == skillIds[i]);
                skillData = master.skill.Find(skillIds[i], info.IsNull() ? 1 : info.Level);
                // Ids with no master record at that level are skipped, so an index into
                // skillInstances can differ from the index into skillIds; for example, ids [5, 9,
                // 7] with 9 missing give instances for 5 and 7 at indices 0 and 1.
                if (!skillData.IsNull())
                {
                    instance = new SkillInstance(skillData);
                    // skillList and skillInstances are filled together, so one index refers to the
                    // same skill in both skills and skillInstances.
                    skillList.Add(skillData);
                    skillInstancesTemp.Add(instance);
                }
            }

            skillInstances = skillInstancesTemp.ToArray();
        }

        protected SystemManager systemManager { get { return SystemManager.instance; } }

        /// <summary>
        /// Both accessors go through the global SystemManager on every use, and the constructor
        /// already reads master through them.
        /// </summary>
        protected MasterData master { get { return systemManager.masterDataManager; } }

        /// <summary>
        /// 全体の状態取得セット
        /// Getter/Setter for entire state
        /// </summary>
        public SkillState state { get; set; }

        /// <summary>
        /// スキル情報リスト
        /// Skill information list
        /// </summary>
        protected List<Data.Skill> skillList { get; set; }

        /// <summary>
        /// スキル情報の配列
        /// An array of skill information
        /// </summary>
        public Data.Skill[] skills { get { return skillList.ToArray(); } }

        /// <summary>
        /// 技ツリー情報リスト
        /// Tech tree information list
        /// </summary>
        protected List<Data.SkillChain> skillChainList { get; set; }

        /// <summary>
        /// 技ツリー情報の配列
        /// Array of technology tree information 
        /// </summary>
        public Data.SkillChain[] skillChains
        {
            get
            {
                // Built once from the instances' chains and then cached; each call returns a new
                // array copy of that same list.
                if (skillChainList.IsNull())
                {
                    skillChainList = GetAllSkillChains();
                }

                return skillChainList.ToArray();
            }
        }

        /// <summary>
        /// スキルインスタンスの配列
        /// Array of skill instances
        /// </summary>
        public SkillInstance[] skillInstances { get; protected set; }

        /// <summary>
        /// 現在実行している技ツリーデータ
        /// Currently executing skill tree data
        /// </summary>
        public Data.SkillChain currentSkillChain { get; protected set; }
        /// <summary>
        /// 現在実行している技モーションデータ
        /// Currently executing technique motion data 
        /// </summary>
        public Data.SkillMotion currentSkillMotion { get; protected set; }

        /// <summary>
        /// 移動モーションの配列と数
        /// アリーナ専用機能
        /// </summary>
        public List<Data.MoveMotion> moveMotions { get; protected set; }

        /// <summary>
        /// 先手の移動モーション
        /// </summary>
        public Data.MoveMotion moveMotionFirst { get { return moveMotions.IsNull() || moveMotions.Count <= 0 ? null : moveMotions[0]; } }

        /// <summary>
        /// カメラ補正時に向く座標
        /// アリーナ専用機能
        /// </summary>
        public Vector3? targetPos { get; protected set; }

        /// <summary>
        ///  targetPosの半径
        /// アリーナ専用機能
        /// </summary>
        public float targetRadius { get; protected set; }

        /// <summary>
        /// カメラ・距離補正の使用可否
        /// </summary>
        public bool isUseAutoAdjust { get; protected set; }

        /// <summary>
        /// ステートの使用制限の有無
        /// </summary>
        public bool isLimitedState { get; protected set; }

        /// <summary>
        /// 発動スピード
        /// </summary>
        public float invokeSpeedWhenSkillStart { get; protected set; }

        /// <summary>
        /// 詠唱スピード
        /// </summary>
        public float castSpeedWhenSkillStart { get; protected set; }

        /// <summary>
        /// スキル発動ログ
        /// </summary>
        public List<SkillInvokeInfo> skillChainLog { get; protected set; }

        /// <summary>
        /// 最後に発動したスキルチェインの情報
        /// </summary>
        protected SkillInvokeInfo skillChainLogLast { get { return skillChainLog.Count <= 0 ? null : skillChainLog[skillChainLog.Count - 1]; } }

        /// <summary>
        /// 発動待ちスキル情報
        /// </summary>
        public SkillInvokeInfo reserveSkill { get; protected set; }

        /// <summary>
        /// スキルコントローラーの初期化
        /// </summary>
        /// <param name="isUseAdjust">自動補正の使用可否</param>
        /// <param name="isLimitState">ステートの使用可否</param>
        public virtual void SetupSkillController(bool isUseAdjust, bool isLimitState)
        {
            isLimitedState = isLimitState;
            // isUseAutoAdjust decides in CheckStartReserveSkill whether the first skill of a
            // sequence begins in Approach or in Cast.
            isUseAutoAdjust = isUseAdjust;
        }

        /// <summary>
        /// 全オブジェクトのイベント削除
        /// Remove all object events
        /// </summary>
        public virtual void RemoveAllEvents()
        {
            // Delegates to each instance, which clears the listeners on all six of its
            // notification events.
            foreach (SkillInstance instance in skillInstances)
            {
                instance.RemoveAllEvents();
            }
        }

        /// <summary>
        /// 発動したスキルが無敵スキルかどうか
        /// Whether the invoked skill is an invincible skill
        /// </summary>
        /// <returns>スキルが存在しないまたは無敵対応スキルでない場合はfalse、ありの場合はtrue</returns>
        public bool IsUsingNoCollisionSkill()
        {
            // False while no chain is running; otherwise the running chain's is_ignore_collision
            // flag.
            return this.currentSkillChain.IsNull() ? false : currentSkillChain.is_ignore_collision;
        }

        /// <summary>
        /// 指定スキルがチャージ可能かどうか
        /// </summary>
        /// <param name="index">スキル番号</param>
        /// <returns>最大チャージ段階が1以上の場合はtrue</returns>
        public bool IsChargeableSkill(int index)
        {
            // maxChargeLv is the chain count minus one, so a skill with a single skill_chains
            // entry is not chargeable.
            return this.skillInstances[index].maxChargeLv > 0;
        }

        /// <summary>
        /// 保持スキルの使用条件取得
        /// スキル番号はスキルリストのインデックスを使用する
        /// </summary>
        /// <param name="skillIndex">スキル番号</param>
        /// <returns>スキル使用条件</returns>
        public Data.SkillUseType GetSkillUseType(int skillIndex)
        {
            // skillIndex is a position in skillInstances, not a skill id.
            return this.skillInstances[skillIndex].element.use_type;
        }

        /// <summary>
        /// キャラクターが使用するスキルチェインの情報を取得
        /// Get skill chain information used by a character 
        /// </summary>
        /// <returns>使用するスキルチェインの情報リスト</returns>
        protected List<Data.SkillChain> GetAllSkillChains()
        {
            var allChains = new List<Data.SkillChain>();
            // Concatenates every instance's chains in instance order, including the derived chains
            // that each instance finds by following derive_skill_id.
            foreach (SkillInstance instance in skillInstances)
            {
                allChains.AddRange(instance.allChains);
            }
            return allChains;
        }

        /// <summary>
        /// チェインに保持するすべてのモーションIDを取得
        /// モーションはスキル動作、祈り動作、出現動作
        /// </summary>
        /// <returns>モーションIDのリスト</returns>
        public virtual List<int> GetAllMotionIds()
        {
            var ids = new List<int>();

            // Only the first motion of each chain is inspected, which is the same entry StartSkill
            // uses as currentSkillMotion.
            foreach (Data.SkillChain chain in skillChains)
            {
                if (chain.skill_motions.Length <= 0)
                    continue;

                var motion = master.skillMotion.Find(chain.skill_motions[0]);
                if (!motion.IsNull())
                {
                    var id1 = motion.correct_motion.motion_id;
                    // A motion_id of 0 means no motion of that kind and is left out; the same id
                    // can be added more than once when chains share motions.
                    if (id1 != 0)
                        ids.Add(id1);

                    var id2 = motion.pray_motion.motion_id;
                    if (id2 != 0)
                        ids.Add(id2);

                    var id3 = motion.spown_motion.motion_id;
                    if (id3 != 0)
                        ids.Add(id3);
                }
            }

            return ids;
        }

        /// <summary>
        /// スキル予約からスキルの発動開始状態にする
        /// </summary>
        /// <param name="isGrounded">地上にいるかどうかの判定</param>
        /// <param name="currentSp">現在のSP</param>
        /// <param name="castSpeed">詠唱スピード</param>
        /// <param name="invokeSpeed">詠唱開始から発動までの時間</param>
        /// <returns>スキル発動開始時のステート情報</returns>
        public virtual SkillState CheckStartReserveSkill(bool isGrounded, int currentSp, float castSpeed, float invokeSpeed)
        {
            // Forbid is the result for every case that starts nothing: no reservation, still
            // waiting to land, a missing chain, or too little SP.
            SkillState result = SkillState.Forbid;

            // Nothing reserved: nothing to start.
            if (reserveSkill.IsNull())
                return result;

            Data.SkillChain skillData = null;
            // An AfterLand reservation stays pending across calls while the unit is airborne; once
            // grounded, it resolves to the grounded chain for its stored charge level.
            if (reserveSkill.type == SkillInvokeInfo.InvokeType.AfterLand)
            {
                if (isGrounded)
                    skillData = skillInstances[this.reserveSkill.index].GetChain(this.reserveSkill.chargeLv, true);
                else
                    return result;
            }
            else if (reserveSkill.chainId > 0)
            {
                // Rush, Combo and Counter reservations carry the derived chain id and bypass the
                // charge-level lookup.
                skillData = master.skillChain.Find(reserveSkill.chainId);
            }
            else
            {
                // Normal and Chain reservations resolve through the charge level recorded when
                // reserving, using the grounded or airborne variant chosen by the current
                // isGrounded.
                skillData = skillInstances[this.reserveSkill.index].GetChain(this.reserveSkill.chargeLv, isGrounded);
            }

            // Example: a chain cost of 30 with currentSp 20 fails here; the reserved skill's
            // charge is cancelled and the reservation is dropped, so the input is not retried.
            if (skillData.IsNull() || skillData.cost > currentSp)
            {
                CancelCharge(reserveSkill.index);
                this.reserveSkill = null;
                return result;
            }

            // A derived chain keeps the current targetPos, so correction continues toward the same
            // point.
            if (reserveSkill.chainId > 0)
            {
                result = SkillState.Approach;
            }
            else if (this.skillChainLog.Count > 0)
            {
                // A follow-up within a sequence clears the facing point but keeps targetRadius,
                // and always passes through Approach.
                this.targetPos = null;
                result = SkillState.Approach;
            }
            else {
                // For the first skill of a sequence both correction values are reset, and it
                // passes through Approach only when auto adjust is enabled.
                this.targetPos = null;
                this.targetRadius = 0;
                if (isUseAutoAdjust)
                {
                    result = SkillState.Approach;
                }
                else
                {
                    result = SkillState.Cast;
                }
            }

            // The chain becomes current first; the next two lines still read reserveSkill, so the
            // reservation is cleared only after the cooldown starts and the entry is logged.
            StartSkill(skillData, castSpeed, invokeSpeed);
            // The cooldown uses the resolved chain's reload_duration and is applied to the
            // instance at the reservation's index, including for derived chains.
            skillInstances[this.reserveSkill.index].StartCoolTimer((float)skillData.reload_duration);
            skillChainLog.Add(this.reserveSkill);

            this.reserveSkill = null;

            // state itself is not changed here; the caller receives the state to enter.
            return result;
        }

        /// <summary>
        /// スキルを発動する
        /// コールしたら、必ずスキルモーションがあるものとして扱う
        /// </summary>
        /// <param name="skill">使用するスキル</param>
        /// <param name="castSpeed">詠唱スピード</param>
        /// <param name="invokeSpeed">詠唱終了から発動までの時間</param>
        public virtual void StartSkill(Data.SkillChain skill, float castSpeed, float invokeSpeed)
        {
            // Callers must pass a chain with at least one entry in skill_motions, because index 0
            // is read without a check.
            currentSkillChain = skill;
            currentSkillMotion = master.skillMotion.Find(skill.skill_motions[0]);
            // Both speeds are snapshots taken when the skill starts.
            castSpeedWhenSkillStart = castSpeed;
            invokeSpeedWhenSkillStart = invokeSpeed;
        }

        /// <summary>
        /// スキルを中断する
        /// </summary>
        public virtual void StopSkill()
        {
            // Returning to Ready and clearing the log means the next ReserveSkill is treated as a
            // fresh first skill, and ReserveChainSkill accepts any index again.
            state = SkillState.Ready;

            currentSkillChain = null;
            currentSkillMotion = null;
            reserveSkill = null;
            moveMotions.Clear();
            skillChainLog.Clear();
        }

        /// <summary>
        /// スキルを次に発動するスキルとして予約する。
        /// チャージ完了していないスキルは予約できずfalseが返却される。
        /// スキル発動予約処理
        /// ここで行うのは予約のみ。実際に使うのはCheckStartReserveSkill
        /// </summary>
        /// <param name="index">スキル番号</param>
        /// <param name="isGrounded">地上にいるか否か</param>
        /// <returns>予約できない場合はfalse、予約できた場合はtrue</returns>
        public virtual bool ReserveSkill(int index, bool isGrounded)
        {
            // Only a ChargeDone instance can be reserved; a skill that is still charging, cooling
            // or idle returns false with no side effects.
            if (this.skillInstances[index].state != SkillInstance.InstanceState.ChargeDone)
                return false;

            Data.SkillChain skillData;

            // 発動スキルなし→予約なしかつスキル発動準備状態
            if (!SkillState.Using.CheckFlag(state))
            {
                // This is the branch for no skill in use (Using is Approach, Cast, Rigid and
                // Appears); the chain is chosen from the instance's current charge level.
                skillData = this.skillInstances[index].GetNowChain(isGrounded);  // 使用スキルを取得
                if (skillData.IsNull())       //  スキル使用不可ならfalse
                    return false;

                // While airborne, a chain flagged is_fall_wait is stored as AfterLand and waits
                // until CheckStartReserveSkill sees the unit grounded.
                if (!isGrounded && skillData.is_fall_wait)
                {   // 落下待機時間スキルなら
                    // The charge level is captured now, so later changes to the instance's timer
                    // do not alter the chain that will start.
                    this.reserveSkill = new SkillInvokeInfo(index, this.skillInstances[index].currentChargeLv, 0, SkillInvokeInfo.InvokeType.AfterLand);
                }
                else {   //  スキル使用可能
                    this.reserveSkill = new SkillInvokeInfo(index, this.skillInstances[index].currentChargeLv, 0, SkillInvokeInfo.InvokeType.Normal);
                }
            }
            else if (!SkillState.Derivation.CheckFlag(state))
            {   // スキルキャンセル受付無し
                // A skill in use but outside Derivation (Rigid or Appears) cannot be cancelled
                // into, so the pressed skill's charge is discarded.
                this.skillInstances[index].CancelChargeTimer();
                return false;
            }
            else {
                // In the Derivation branch, the kind of follow-up depends on the last logged skill
                // and on the running chain's derive type.
                SkillInvokeInfo skillfinallog = this.skillChainLogLast;
                if (skillfinallog.IsNull())
                {   // 最後のスキル発動情報がない
                    this.skillInstances[index].CancelChargeTimer();
                    return false;
                }
                else if (skillfinallog.index == index && this.currentSkillChain.skill_derive_type == Data.SkillDeriveType.Rush)
                {   // 連射スキル
                    // Pressing the same skill again while its chain is a Rush type continues the
                    // rush instead of chaining.
                    return ReserveRushSkill(index);
                }
                else {      // 移動キャンセル、連鎖スキル
                    // Any other press, including the same skill on a non-Rush chain, goes through
                    // the chain rules.
                    return ReserveChainSkill(index);
                }
            }
            // Reached only from the first branch, after a reservation has been stored.
            return true;
        }

        /// <summary>
        /// 連鎖スキル・移動キャンセルスキルの予約
        /// </summary>
        /// <param name="index">指定スキル番号</param>
        /// <returns>予約に失敗した場合はfalse</returns>
        public virtual bool ReserveChainSkill(int index)
        {
            // 同じスキルチェーンが存在する
            if (this.skillChainLog.Contains(info => info.index == index))
            {
                // Each skill index can appear only once per sequence; for example, with log
                // indices [0, 2], pressing 2 fails and cancels its charge, while pressing 1
                // reserves a Chain.
                this.skillInstances[index].CancelChargeTimer();
                return false;
            }
            else {
                // chainId 0 makes CheckStartReserveSkill resolve this reservation through the
                // recorded charge level.
                this.reserveSkill = new SkillInvokeInfo(index, this.skillInstances[index].currentChargeLv, 0, SkillInvokeInfo.InvokeType.Chain);
            }
            return true;
        }

        /// <summary>
        /// 連射スキルの予約
        /// 現在実行しているスキルと挿入されたスキルは同じか判定を行い、
        /// 同じ場合は派生先の技ツリーを予約する
        /// </summary>
        /// <param name="index">挿入スキル番号</param>
        /// <returns>予約に失敗した場合はfalse</returns>
        public virtual bool ReserveRushSkill(int index)
        {
            // 最後に発動しているスキルと同じでなければ予約しない
            if (this.skillChainLog[this.skillChainLog.Count - 1].index != index)
            {
                // Only the most recently logged skill may continue the rush; its charge is not
                // cancelled on rejection.
                return false;
            }
            // Charge level 0 plus the running chain's derive_skill_id, so CheckStartReserveSkill
            // looks up the derived chain directly.
            this.reserveSkill = new SkillInvokeInfo(index, 0, this.currentSkillChain.derive_skill_id, SkillInvokeInfo.InvokeType.Rush);
            return true;
        }

        /// <summary>
        /// スキルの派生情報が連撃・コンボスキルの場合の予約動作
        /// </summary>
        public virtual void ReserveComboSkill()
        {
            // Called from Update every frame, so while the Derivation check passes on a Combo
            // chain, the reservation is rewritten each frame and replaces any other reservation.
            if (SkillState.Derivation.CheckFlag(this.state) && !this.currentSkillChain.IsNull() && this.currentSkillChain.skill_derive_type == Data.SkillDeriveType.Combo)
            {
                // The combo continues under the index of the last logged skill, and
                // CheckStartReserveSkill uses that index for the cooldown.
                this.reserveSkill = new SkillInvokeInfo(this.skillChainLogLast.index, 0, this.currentSkillChain.derive_skill_id, SkillInvokeInfo.InvokeType.Combo);
            }
        }

        /// <summary>
        /// 反撃スキルの予約
        /// </summary>
        public virtual void ReserveCounterSkill()
        {
            // Reserves only when the running chain names a derived chain; otherwise the current
            // reservation is left as it is.
            if (this.currentSkillChain.derive_skill_id > 0)
            {   // 反撃スキル
                this.reserveSkill = new SkillInvokeInfo(this.skillChainLogLast.index, 0, this.currentSkillChain.derive_skill_id, SkillInvokeInfo.InvokeType.Counter);
            }
        }

        /// <summary>
        /// モーションデータから移動モーションのデータをまとめる
        /// アリーナ専用機能
        /// </summary>
        /// <param name="baseMotion">基本モーション</param>
        /// <returns>移動モーションを保持しているか</returns>
        public virtual bool SetupMoveMotion(Data.Motion baseMotion)
        {
            // Cleared first, so a motion without move motions leaves moveMotions empty and
            // moveMotionFirst null.
            moveMotions.Clear();

            if (baseMotion.move_motion.IsNull() || baseMotion.move_motion.Length == 0)
            {
                return false;
            }

            bool hasMoveMotion = false;
            for (int i = 0; baseMotion.move_motion.Length > i; i++)
            {
                // Lookups are appended in id order, so moveMotionFirst is the record for
                // move_motion[0].
                moveMotions.Add(master.moveMotion.Find(baseMotion.move_motion[i]));
                hasMoveMotion = true;
            }

            // True exactly when move_motion has at least one id, whether or not every lookup found
            // a record.
            return hasMoveMotion;
        }

        /// <summary>
        /// 指定スキルのチャージ開始
        /// </summary>
        /// <param name="index">スキル番号</param>
        public virtual void StartCharge(int index)
        {
            // Each charge method forwards to the instance at that position in skillInstances.
            skillInstances[index].StartChargeTimer();
        }

        /// <summary>
        /// 指定スキルのチャージ中の処理
        /// </summary>
        /// <param name="index">スキル番号</param>
        public virtual void UpdateCharge(int index)
        {
            skillInstances[index].UpdateChargeTimer();
        }

        /// <summary>
        /// 指定スキルのチャージ停止
        /// </summary>
        /// <param name="index">スキル番号</param>
        public virtual void StopCharge(int index)
        {
            skillInstances[index].StopChargeTimer();
        }

        /// <summary>
        /// 指定スキルのチャージキャンセル
        /// </summary>
        /// <param name="index">スキル番号</param>
        public virtual void CancelCharge(int index)
        {
            skillInstances[index].CancelChargeTimer();
        }

        /// <summary>
        /// すべてのスキルのチャージをキャンセルする
        /// </summary>
        public virtual void CancelAllCharge()
        {
            // Cancels by position, which resets every instance's charge timer and returns charging
            // or charged ones to Ready.
            for (int i = 0; i < skillInstances.Length; i++)
            {
                CancelCharge(i);
            }
        }

        /// <summary>
        /// 補正の向き座標をセットする
        /// </summary>
        /// <param name="targetPos">向き座標</param>
        public virtual void SetTargetPos(Vector3? targetPos)
        {
            this.targetPos = targetPos;
        }

        /// <summary>
        /// 自動補正のターゲットと向き座標をセットする
        /// ターゲットが指定されていない場合は自動で探す
        /// </summary>
        /// <param name="currentTarget">現在のターゲットユニット</param>
        /// <param name="ownerUnit">自動補正をかけるユニット（現在実行中のスキルも扱っているキャラクター）</param>
        /// <returns>新しいターゲットユニット</returns>
        public virtual UnitModule SetAdjustMoveTarget(UnitModule currentTarget, UnitModule ownerUnit)
        {
            // None disables correction entirely: both values are cleared and no target is
            // returned.
            if (this.currentSkillChain.camera_correct_type == Data.SkillCameraCorrectType.None)
            {
                this.targetPos = null;
                this.targetRadius = 0f;
                return null;
            }

            // ターゲットがなければ自動で探す
            UnitModule target;
            if (currentTarget.IsNull())
            {
                // Without a target, searches for the nearest candidate using the chain's
                // move_correct_type and range.
                target = UnitContext.GetNearestAdjustMoveTarget(this.currentSkillChain.move_correct_type, ownerUnit, this.currentSkillChain.range, currentTarget);
            }
            else {
                target = currentTarget;
            }

            // ターゲットに向かって補正かける
            if (!target.IsNull())
            {
                // Offset from the owner to where the target is forecast to be, then converted to
                // distance, horizontal angle and elevation.
                Vector3 targetPos = target.forecastPosition - ownerUnit.transform.position;
                Vector3 targetPos_turnpolar = InternalContext.CartesianCoord2polarCoord(targetPos.x, targetPos.y, targetPos.z);

                // Shortens the distance by the target's collision radius so the point lies on the
                // target's surface rather than at its centre; for example, 5 units away with
                // radius 1.5 gives a point 3.5 units along the same direction, and a distance at
                // or below the radius gives the owner's own position.
                if (targetPos_turnpolar.x > target.modelHitCollision.radius)
                {
                    targetPos_turnpolar.x = targetPos_turnpolar.x - target.modelHitCollision.radius;
                }
                else {
                    targetPos_turnpolar.x = 0;
                }
                targetPos = InternalContext.PolarCoord2cartesianCoord(targetPos_turnpolar.x, targetPos_turnpolar.y, targetPos_turnpolar.z);

                // Stored as a world position, with targetRadius keeping the radius removed above.
                this.targetPos = ownerUnit.transform.position + targetPos;
                this.targetRadius = target.modelHitCollision.radius;

                // Returns the target used, which is currentTarget itself when one was passed in.
                return target;
            }
            else if (this.currentSkillChain.camera_correct_type == Data.SkillCameraCorrectType.ShortRange)
            {   // 敵ユニットがいないが短距離専用スキルのカメラ補正型
                // With no target but a ShortRange type, aims a quarter of the chain's range
                // straight ahead; range 8 gives a point 2 units in front of the owner.
                this.targetPos = ownerUnit.transform.position + (ownerUnit.transform.forward * (this.currentSkillChain.range * 0.25f));
                this.targetRadius = 0f;
            }
            else {   // 敵ユニットもいない
                // Any other correction type without a target clears both values.
                this.targetPos = null;
                this.targetRadius = 0f;
            }
            return null;
        }

        /// <summary>
        /// SP足りているかを算出する
        /// </summary>
        /// <param name="currentSp">所持SP</param>
        public virtual void UpdateSp(int currentSp)
        {
            // Each instance compares its grounded level-0 chain's cost with currentSp, notifies
            // its listeners, and cancels its charge when SP is short.
            foreach (SkillInstance instance in skillInstances)
            {
                instance.CalcCostAndInvoke(currentSp);
            }
        }

        /// <summary>
        /// 指定スキルの封印状態を設定する
        /// 指定スキルより前のスキルは封印解除
        /// </summary>
        /// <param name="skillNo">スキル番号</param>
        /// <param name="isForbid">封印するかどうか</param>
        /// <returns>成功したらtrue、失敗したらfalse</returns>
        public virtual bool SetSkillForbid(int skillNo, bool isForbid)
        {
            // Scans in order: instances before the matching id are unsealed, the match receives
            // isForbid, and later instances are left unchanged; ids [10, 20, 30] with skillNo 20
            // unseal 10, set 20 and leave 30 alone.
            foreach (SkillInstance instance in skillInstances)
            {
                if (instance.element.id == skillNo)
                {
                    instance.SetSealedSkill(isForbid);
                    return true;
                }

                instance.SetSealedSkill(false);
            }

            // With no match, every instance has been unsealed and false is returned.
            return false;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public virtual void Update()
        {
            // The combo reservation is refreshed before the instances advance their cooldowns.
            this.ReserveComboSkill();

            foreach (SkillInstance instance in skillInstances)
            {
                // Each instance advances its cooldown timer while it is cooling.
                instance.Update();
            }
        }

        /// <summary>
        /// スキル発動情報
        /// </summary>
        public class SkillInvokeInfo
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SkillInvokeInfo(int index, int chargeLv, int chainId, InvokeType type)
            {
                // Properties have protected setters and are filled only here; index is a position
                // in skillInstances, and chainId 0 means the chain is resolved from chargeLv.
                this.index = index;
                this.chargeLv = chargeLv;
                this.chainId = chainId;
                this.type = type;
            }
            /// <summary>
            /// 発動したスキル番号
            /// </summary>
            public int index { get; protected set; }
            /// <summary>
            /// スキルのチャージで到達した段階
            /// </summary>
            public int chargeLv { get; protected set; }
            /// <summary>
            /// スキルチェインにおいて新たに呼び出したいスキルのキー情報
            /// </summary>
            public int chainId { get; protected set; }
            /// <summary>
            /// スキル発動した際の種類
            /// </summary>
            public InvokeType type { get; protected set; }

            /// <summary>
            /// スキル発動の種類定義
            /// </summary>
            public enum InvokeType
            {
                /// <summary>
                /// 通常発動
                /// </summary>
                Normal,
                /// <summary>
                /// 連鎖スキル
                /// </summary>
                Chain,
                /// <summary>
                /// 連射スキル
                /// </summary>
                Rush,
                /// <summary>
                /// 連撃スキル
                /// </summary>
                Combo,
                /// <summary>
                /// 反撃スキル
                /// </summary>
                Counter,
                /// <summary>
                /// 落下後発動スキル
                /// </summary>
                AfterLand,
            }
        }

        /// <summary>
        /// 座標変換用の内部コンテキスト
        /// </summary>
        protected abstract class InternalContext : BattleContextAbstract
        {
            /// <summary>
            /// 極座標を直交座標に変換する
            /// </summary>
            /// <param name="length">距離</param>
            /// <param name="theta">水平角</param>
            /// <param name="phi">仰角</param>
            /// <returns>直交座標</returns>
            public static Vector3 PolarCoord2cartesianCoord(float length, float theta, float phi)
            {
                // Inverse of CartesianCoord2polarCoord: theta is the angle in the XZ plane from +X
                // toward +Z, and phi is the angle above that plane, both in radians.
                return new Vector3(
                    length * Mathf.Cos(theta) * Mathf.Cos(phi),
                    length * Mathf.Sin(phi),
                    length * Mathf.Sin(theta) * Mathf.Cos(phi));
            }

            /// <summary>
            /// 直交座標を極座標（距離、水平角、仰角）に変換する
            /// </summary>
            /// <returns>極座標</returns>
            public static Vector3 CartesianCoord2polarCoord(float x, float y, float z)
            {
                float length = Mathf.Sqrt(x * x + y * y + z * z);
                // Example: (3, 4, 0) gives length 5, theta 0 and phi Asin(0.8); converting back
                // yields (5·0.6, 5·0.8, 0) = (3, 4, 0).
                return new Vector3(length, Mathf.Atan2(z, x), Mathf.Asin(y / length));
            }
        }

        /// <summary>
        /// スキルのステート定義
        /// </summary>
        [Flags]
        public enum SkillState
        {
            /// <summary>
            /// 発動禁止中
            /// </summary>
            Forbid = 0b0001,
            /// <summary>
            /// 発動可能
            /// </summary>
            Ready = 0b0010,
            /// <summary>
            /// 発動準備中
            /// </summary>
            Approach = 0b0100,
            /// <summary>
            /// 発動中のキャスト詠唱
            /// </summary>
            Cast = 0b1000,
            /// <summary>
            /// 発動中の出現待機
            /// </summary>
            Appears = 0b1_0000,
            /// <summary>
            /// 発動後の硬直
            /// </summary>
            Rigid = 0b10_0000,

            /// <summary>
            /// 攻撃中
            /// </summary>
            Attacking = Approach | Cast | Appears,
            /// <summary>
            /// いずれかのスキルを使用している
            /// </summary>
            Using = Approach | Cast | Rigid | Appears,
            /// <summary>
            /// スキル発動終了後に次のスキルに派生できる状態
            /// </summary>
            Derivation = Rigid | Appears,
            /// <summary>
            /// キャンセル入力可能な状態
            /// </summary>
            Inputtable = Rigid | Appears,
        }
    }
}

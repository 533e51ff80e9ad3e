/*
 * Holds the runtime state of one skill: its master record, the charge and cooldown timers, and the
 * cost and seal flags, all driving a Ready, Charge, ChargeDone, Cool cycle. Charging begins with
 * StartChargeTimer, advances each frame through UpdateChargeTimer, and ends with StopChargeTimer
 * or CancelChargeTimer; skills with a single chain entry go straight to ChargeDone. The charge
 * level is derived by comparing accumulated chargeTimer against the cumulative charge_time of the
 * skill_chains entries. StartCoolTimer enters Cool and Update counts it back to Ready. Every
 * change is pushed through UnityEvent callbacks, and chains are looked up in master data by charge
 * level and by grounded or airborne variant.
 */
using Solnemex;
using UnityEngine;
using Solnemex.Extension.Standard;
using MasterData = ZENVITEC.MasterDataManager;
using UnityEngine.Events;

namespace ZENVITEC.Unit
{
    /// <summary>
    /// スキルのクラス
    /// </summary>
    public class SkillInstance
    {
        /// <summary>
        /// The events are created by these initializers before the constructor body runs, so the
        /// state assignment there can already invoke onStateUpdate.
        /// </summary>
        private InstanceState _state = InstanceState.Ready;
        private StateUpdate _onStateUpdate = new StateUpdate();
        private CoolTimeUpdate _onCoolTimeUpdate = new CoolTimeUpdate();
        private ChargeTimeUpdate _onChargeTimeUpdate = new ChargeTimeUpdate();
        private ChargeLevelUpdate _onChargeLevelUpdate = new ChargeLevelUpdate();
        private EnoughCostUpdate _onEnoughCostUpdate = new EnoughCostUpdate();
        private SealedUpdate _onSealedUpdate = new SealedUpdate();

        public SkillInstance(Data.Skill element)
        {
            // パラメータの初期化
            this.element = element;
            // Goes through the state setter, which fires onStateUpdate before any outside listener
            // can have been attached.
            state = InstanceState.Ready;
            // Cost is treated as sufficient until CalcCostAndInvoke is first called.
            isEnoughCost = true;
            isSealed = false;
        }

        /// <summary>
        /// システム管理クラス
        /// </summary>
        protected SystemManager sysytemManager
        {
            get
            {
                return SystemManager.instance;
            }
        }

        /// <summary>
        /// マスターデータ管理クラス
        /// </summary>
        protected MasterData master
        {
            get
            {
                return sysytemManager.masterDataManager;
            }
        }

        // =================== プロパティ ===================

        /// <summary>
        /// スキルのマスターデータ情報取得
        /// </summary>
        public Data.Skill element { get; protected set; }

        /// <summary>
        /// チャージ技なら初段の技ツリー
        /// コンボ型なら最初の技ツリー
        /// 普通に使われる技ツリー
        /// </summary>
        protected Data.SkillChain normalChain { get { return GetChain(0, true); } }

        /// <summary>
        /// このスキルで使うすべてのスキルチェインの使用する情報
        /// </summary>
        protected System.Collections.Generic.List<Data.SkillChain> allChainList { get; set; }

        /// <summary>
        /// このスキルで使うすべてのスキルチェインの使用する情報配列
        /// </summary>
        public Data.SkillChain[] allChains
        {
            get
            {
                // Built on first access and then cached; each call returns a new array copy of
                // that list.
                if (this.allChainList.IsNull())
                {
                    allChainList = this.GetAllChain();
                }

                return allChainList.ToArray();
            }
        }

        /// <summary>
        /// スキルの状態と表示されているUIの切り替えを行う
        /// </summary>
        public InstanceState state
        {
            get
            {
                return _state;
            }

            protected set
            {
                // Assigned before notifying, and the event fires on every assignment even when the
                // value is unchanged.
                this._state = value;
                this.onStateUpdate.Invoke(this._state);
            }
        }


        // =================== コールバック ===================
        /// <summary>
        /// スキルの使用状態に変化があったときにコールバック
        /// </summary>
        public virtual StateUpdate onStateUpdate
        {
            // Each getter returns the same event object every time, so listeners added through it
            // persist until RemoveAllEvents.
            get { return _onStateUpdate; }
        }
        /// <summary>
        /// クールタイムの進行具合が変化したときにコールバック
        /// </summary>
        public virtual CoolTimeUpdate onCoolTimeUpdate
        {
            get { return _onCoolTimeUpdate; }
        }
        /// <summary>
        /// 未チャージ状態のスキルのチャージの進行具合が変化したときにコールバック
        /// </summary>
        public virtual ChargeTimeUpdate onChargeTimeUpdate
        {
            get { return _onChargeTimeUpdate; }
        }

        /// <summary>
        /// チャージレベルが変化したときにコールバック
        /// </summary>
        public virtual ChargeLevelUpdate onChargeLevelUpdate
        {
            get { return _onChargeLevelUpdate; }
        }

        /// <summary>
        /// スキルの使用に必要なコストが足りているかが算出されたときにコールバック
        /// </summary>
        public virtual EnoughCostUpdate onEnoughCostUpdate
        {
            get { return _onEnoughCostUpdate; }
        }

        /// <summary>
        /// スキルが封印されているかどうか
        /// </summary>
        public virtual SealedUpdate onSealedUpdate
        {
            get { return _onSealedUpdate; }
        }

        /// <summary>
        /// 各スキルのイベントを削除する
        /// </summary>
        public virtual void RemoveAllEvents()
        {
            // Clears the listeners added from code on all six events.
            onStateUpdate.RemoveAllListeners();
            onCoolTimeUpdate.RemoveAllListeners();
            onChargeTimeUpdate.RemoveAllListeners();
            onChargeLevelUpdate.RemoveAllListeners();
            onEnoughCostUpdate.RemoveAllListeners();
            onSealedUpdate.RemoveAllListeners();
        }


        /// <summary>
        /// チャージ用タイマー
        /// </summary>
        public float chargeTimer { get; protected set; }

        /// <summary>
        /// クールタイムの設定用タイマー
        /// </summary>
        public float coolTimer { get; protected set; }
        /// <summary>
        /// StartCoolTimerで設定したクールタイム
        /// </summary>
        protected float coolTimeEnd { get; set; }
        /// <summary>
        /// スキルを使用するリソースがあるか否か
        /// </summary>
        public bool isEnoughCost { get; protected set; }

        /// <summary>
        /// スキルが封印されているか否か
        /// </summary>
        public bool isSealed { get; protected set; }

        /// <summary>
        /// チャージ可能なスキルの場合の最大チャージレベル
        /// スキルチェインの数-1
        /// </summary>
        public int maxChargeLv
        {
            get
            {
                // Chain count minus one: 3 entries give levels 0 to 2, and one entry gives 0,
                // which IsChargeableSkill treats as not chargeable.
                return element.skill_chains.Length - 1;
            }
        }

        /// <summary>
        /// チャージ段階を上がったことを管理するため
        /// </summary>
        protected int prevChargeLv { get; set; }
        /// <summary>
        /// スキルの現在のチャージレベル
        /// </summary>
        public int currentChargeLv
        {
            get
            {
                // Walks the cumulative charge times and returns the last level fully reached, or
                // -1 if none; with charge_time [0.5, 1, 2], chargeTimer 0.7 breaks at level 1 (sum
                // 1.5) and returns 0, chargeTimer 0 returns -1, and 3.6 exceeds every sum so the
                // loop ends at 3 and returns 2.
                var sumNeedChargeTime = 0f;
                var curChargeLv = 0;
                for (; curChargeLv <= maxChargeLv; curChargeLv++)
                {
                    sumNeedChargeTime += GetNeedChargeTime(curChargeLv);

                    if (chargeTimer < sumNeedChargeTime)
                    {
                        break;
                    }
                }

                // The comparison above is strict, so a timer exactly equal to a cumulative sum
                // counts as having reached that level.
                return curChargeLv - 1;
            }
        }

        // =================== ディフォルトメソッド ===================

        /// <summary>
        /// 指定チャージレベルに必要なチャージ時間
        /// </summary>
        /// <param name="chargeLv">チャージレベル</param>
        /// <returns>指定チャージレベルに必要なチャージ時間</returns>
        public float GetNeedChargeTime(int chargeLv)
        {
            // 指定がチャージ限界を超えていたら、最大チャージレベルでチャージ
            if (chargeLv > maxChargeLv)
            {
                // Clamps only upward, so levels above the maximum reuse the last entry's charge
                // time.
                chargeLv = maxChargeLv;
            }

            return element.skill_chains[chargeLv].charge_time;
        }

        /// <summary>
        /// 指定チャージレベルに必要な累計チャージ時間
        /// </summary>
        /// <param name="chargeLv">チャージレベル</param>
        /// <returns>指定チャージレベルに必要な累計チャージ時間</returns>
        public float GetSumNeedChargeTime(int chargeLv)
        {
            var result = 0f;

            // Includes chargeLv itself: with [0.5, 1, 2], level 1 gives 1.5, and a negative level
            // gives 0 because the loop does not run.
            for (var i = 0; i <= chargeLv; i++)
            {
                result += GetNeedChargeTime(i);
            }

            return result;
        }

        /// <summary>
        /// チャージ状態などで切り替わる現在のスキル取得
        /// Acquires the current skill that switches depending on the charge state, etc.
        /// </summary>
        /// <param name="isGrounded">地上にいるか否か</param>
        /// <returns>現在のスキルツリー</returns>
        public Data.SkillChain GetNowChain(bool isGrounded)
        {
            // Returns null while no charge level has been reached (-1).
            return GetChain(currentChargeLv, isGrounded);
        }

        /// <summary>
        /// 現在のチャージ段階でのスキル使用条件取得
        /// </summary>
        /// <returns>スキル使用条件</returns>
        public Data.SkillItem GetNowSkillItem()
        {
            // Clamps -1 up to 0, so before any level is reached the first entry is returned.
            return element.skill_chains[Mathf.Max(currentChargeLv, 0)];
        }

        /// <summary>
        /// 特定チャージレベルでのスキルチェインの情報を取得
        /// 地上にいるなら地面状態のスキル、飛行中なら宙に浮いた状態のスキル
        /// </summary>
        /// <param name="chargeLv">指定チャージレベル</param>
        /// <param name="isGrounded">使用者が地上に存在するか</param>
        /// <returns>取得したスキルチェイン</returns>
        public Data.SkillChain GetChain(int chargeLv, bool isGrounded)
        {
            // A negative level (nothing charged yet) or an empty skill_chains yields null, which
            // callers treat as unusable.
            if (chargeLv < 0)
            {
                return null;
            }
            if (element.skill_chains.Length <= 0)
            {
                return null;
            }

            if (isGrounded)
            {
                // Grounded users get the entry's skill_id chain; airborne users get its
                // jump_skill_id chain.
                return master.skillChain.Find(element.skill_chains[chargeLv].skill_id);
            }
            return master.skillChain.Find(element.skill_chains[chargeLv].jump_skill_id);
        }

        /// <summary>
        /// スキルが使用するすべてのスキルチェインの情報を取得
        /// </summary>
        /// <returns>すべてのスキルチェインの情報リスト</returns>
        protected System.Collections.Generic.List<Data.SkillChain> GetAllChain()
        {
            var chainList = new System.Collections.Generic.List<Data.SkillChain>();

            for (var i = 0; i < element.skill_chains.Length; i++)
            {
                // Ids of 0 or less are skipped; for each charge level, the grounded chain's
                // derivation path is added before the airborne one.
                if (element.skill_chains[i].skill_id > 0)
                {
                    this.FindSkillChains(chainList, element.skill_chains[i].skill_id);
                }
                if (element.skill_chains[i].jump_skill_id > 0)
                {
                    this.FindSkillChains(chainList, element.skill_chains[i].jump_skill_id);
                }
            }

            return chainList;
        }

        /// <summary>
        /// スキルチェインのIDから派生先のスキルチェインを探す
        /// </summary>
        /// <param name="chainList">検索情報のリスト</param>
        /// <param name="id">検索対象のスキルチェインID</param>
        protected void FindSkillChains(System.Collections.Generic.List<Data.SkillChain> chainList, int id)
        {
            var chain = master.skillChain.Find(id);

            if (chain.IsNull())
            {
                // A missing chain ends that derivation path.
                return;
            }

            chainList.Add(chain);

            if (chain.derive_skill_id > 0)
            {
                // Follows derive_skill_id depth-first, so each chain is followed by every chain
                // reached from it; ids already in the list are not checked, so shared derivations
                // appear more than once.
                this.FindSkillChains(chainList, chain.derive_skill_id);
            }
        }

        /// <summary>
        /// スキルのチャージを開始する
        /// </summary>
        public virtual void StartChargeTimer()
        {
            // 使用可能状態でないかスキルを使用するリソースが足りないなら実行しない
            if (this.state != InstanceState.Ready || !this.isEnoughCost || this.isSealed)
            {
                // Sealing and lack of SP prevent charging through the sealed, state and cost
                // checks here.
                return;
            }

            // Reset before the state changes, so the level reported below is the level at timer 0.
            this.chargeTimer = 0;

            // Single-entry skills skip charging and become ChargeDone immediately.
            if (this.maxChargeLv > 0)
            {   // チャージが必要
                this.state = InstanceState.Charge;
                // Reports the starting level, which is -1 unless the first entry's charge_time is
                // 0, and seeds prevChargeLv so that only later increases are reported.
                this.onChargeLevelUpdate.Invoke(this, this.currentChargeLv);
                this.prevChargeLv = this.currentChargeLv;
            }
            else
            {   // チャージ不要
                this.state = InstanceState.ChargeDone;
            }
        }

        /// <summary>
        /// スキルののチャージ中の処理
        /// </summary>
        public virtual void UpdateChargeTimer()
        {
            // Does nothing outside Charge, so calls after StopChargeTimer or a cancellation leave
            // the timer untouched.
            if (this.state != InstanceState.Charge)
            {
                return;
            }
            // deltaTimeはUpdate関数のタイミングから次のタイミングまでに経過した秒数なので積算を行う
            this.chargeTimer += Time.deltaTime;

            // チャージ段階が変わったら通知する
            var currentCL = this.currentChargeLv;
            // Notifies only when the level rises; several levels passed in one frame produce a
            // single notification carrying the newest level.
            if (prevChargeLv < currentCL)
            {
                this.onChargeLevelUpdate.Invoke(this, currentCL);
            }

            this.prevChargeLv = currentCL;

            // 最大チャージ段階なら
            if (currentCL == this.maxChargeLv)
            {
                // At the maximum level, reports (0, 0) and stops advancing because the state
                // leaves Charge.
                this.onChargeTimeUpdate.Invoke(0, 0);
                this.state = InstanceState.ChargeDone;
            }
            else
            {
                // Reports progress within the current step and the length of the next step; with
                // [0.5, 1, 2], timer 0.7 reports (0.2, 1), and timer 0.3 (level -1) reports (0.3,
                // 0.5).
                this.onChargeTimeUpdate.Invoke(
                this.chargeTimer - this.GetSumNeedChargeTime(currentCL),
                this.GetNeedChargeTime(currentCL + 1));
            }
        }

        /// <summary>
        /// スキルのチャージを完了する
        /// </summary>
        public virtual void StopChargeTimer()
        {
            // The null level is sent before the state check, so listeners are told that charging
            // ended even if the skill was not charging.
            this.onChargeLevelUpdate.Invoke(this, null);

            if (state != InstanceState.Charge)
            {
                return;
            }

            // chargeTimer is kept, so currentChargeLv stays at the level reached on release;
            // releasing before the first level leaves -1, and GetNowChain then returns null.
            this.state = InstanceState.ChargeDone;
            this.onChargeTimeUpdate.Invoke(1, 1);
        }

        /// <summary>
        /// スキルのチャージをキャンセルする
        /// </summary>
        public virtual void CancelChargeTimer()
        {
            // Only Charge and ChargeDone return to Ready; Cool and Forbid keep their state, but
            // the timer reset and the null level notification happen in every case.
            if (this.state == InstanceState.Charge || this.state == InstanceState.ChargeDone)
            {
                this.onChargeTimeUpdate.Invoke(1, 1);
                this.state = InstanceState.Ready;
            }
            this.chargeTimer = 0;
            this.onChargeLevelUpdate.Invoke(this, null);
        }

        /// <summary>
        /// 指定したクールダウンを開始する[直接指定してます]
        /// </summary>
        /// <param name="coolTimeValue">秒数</param>
        public virtual void StartCoolTimer(float coolTimeValue)
        {
            // クールタイムがゼロなら、通常スキル以外はレディ
            if (coolTimeValue == 0)
            {
                // With a zero cooldown, non-Normal use types return to Ready at once, while a
                // Normal skill keeps its current state and no timer starts.
                if (element.use_type != Data.SkillUseType.Normal)
                    state = InstanceState.Ready;
                return;
            }
            // coolTimer counts up from 0 toward coolTimeEnd in UpdateCoolTimer.
            this.coolTimer = 0;

            this.state = InstanceState.Cool;
            this.coolTimeEnd = coolTimeValue;
        }

        /// <summary>
        /// 指定秒数遅らせてクールダウンを開始する
        /// </summary>
        /// <param name="delay">遅延時間</param>
        /// <param name="coolTimeValue">秒数</param>
        public virtual void StartCoolTimer(float delay, float coolTimeValue)
        {
            // Runs on the shared coroutine manager, so the delay proceeds independently of this
            // instance's Update.
            sysytemManager.coroutineManager.StartCoroutine(StartCoolTimerDelay(delay, coolTimeValue));
        }

        /// <summary>
        /// 指定したクールダウンを開始する（遅延あり）
        /// </summary>
        /// <param name="delay">遅延秒数</param>
        /// <param name="coolTimeValue">秒数</param>
        /// <returns>コルーチンの制御に使われるオブジェクト</returns>
        protected virtual System.Collections.IEnumerator StartCoolTimerDelay(float delay, float coolTimeValue)
        {
            // Holds ChargeDone during the delay, then sets Cool and starts the timer; with a
            // nonzero value, onStateUpdate reports Cool twice.
            this.state = InstanceState.ChargeDone;
            yield return new WaitForSeconds(delay);
            this.state = InstanceState.Cool;
            this.StartCoolTimer(coolTimeValue);
        }

        /// <summary>
        /// スキルのタイマーを進める
        /// </summary>
        public virtual void UpdateCoolTimer()
        {
            this.coolTimer += Time.deltaTime;

            // Strict comparison followed by a clamp: with an end of 3, a timer of 2.98 plus a 0.05
            // frame becomes 3.03, is clamped to 3, and the skill becomes Ready, so the final
            // report is (3, 3).
            if (this.coolTimer > this.coolTimeEnd)
            {
                this.coolTimer = this.coolTimeEnd;
                this.state = InstanceState.Ready;
            }
            this.onCoolTimeUpdate.Invoke(this.coolTimer, this.coolTimeEnd);
        }

        /// <summary>
        /// スキルの使用条件を算出する
        /// コストが足りない場合はチャージをキャンセルする
        /// </summary>
        /// <param name="currentSp">所有しているSP</param>
        public virtual void CalcCostAndInvoke(int currentSp)
        {
            // Without chain entries, the cost flag and its listeners are left untouched.
            if (element.skill_chains.IsNull() || element.skill_chains.Length == 0)
            {
                return;
            }
            // Uses the grounded level-0 chain's cost, and a missing chain counts as affordable; a
            // cost of 50 with 40 SP is not enough.
            this.isEnoughCost = normalChain.IsNull() || !(normalChain.cost > currentSp);

            // Notified on every call, even when the value is unchanged.
            this.onEnoughCostUpdate.Invoke(this.isEnoughCost);

            if (!this.isEnoughCost)
            {
                // A lack of SP drops any charge that is in progress or completed.
                this.CancelChargeTimer();
            }
        }

        /// <summary>
        /// 指定したスキルを封印する
        /// </summary>
        /// <param name="isSealed">封印するかどうか</param>
        public virtual void SetSealedSkill(bool isSealed)
        {
            this.isSealed = isSealed;
            this.onSealedUpdate.Invoke(isSealed);

            // Sealing cancels the charge; unsealing only clears the flag and does not restore a
            // charge.
            if (isSealed)
            {
                this.CancelChargeTimer();
            }
        }

        /// <summary>
        /// スキルのタイマーを進める
        /// </summary>
        public virtual void Update()
        {
            // Only Cool needs per-frame work here; charging is advanced separately through
            // UpdateChargeTimer.
            switch (state)
            {
                case InstanceState.Cool:
                    UpdateCoolTimer();
                    break;
            }
        }

        // =================== 以下、通知に使うenum・クラス定義 ===================

        /// <summary>
        /// スキルの使用状態
        /// </summary>
        public enum InstanceState
        {
            /// <summary>
            /// スキルが習得されていないなどで使用不可能
            /// </summary>
            Forbid = 0,
            /// <summary>
            /// チャージすればスキルが使用できる状態
            /// </summary>
            Ready,
            /// <summary>
            /// チャージ待機中
            /// </summary>
            Charge,
            /// <summary>
            /// チャージ完了・スキルを使用できる状態
            /// </summary>
            ChargeDone,
            /// <summary>
            /// クールタイム中
            /// </summary>
            Cool,
        }
        /// <summary>
        /// スキルの状態が変化したときにコールバックを呼ぶ
        /// </summary>
        public class StateUpdate : UnityEvent<InstanceState> { }
        /// <summary>
        /// クールダウンの待機状態を通知するクラス
        /// </summary>
        public class CoolTimeUpdate : UnityEvent<float, float> { }
        /// <summary>
        /// スキルのチャージ状態を通知するクラス
        /// </summary>
        public class ChargeTimeUpdate : UnityEvent<float, float> { }
        /// <summary>
        /// スキルのチャージ段階が上がったことを通知するクラス
        /// </summary>
        public class ChargeLevelUpdate : UnityEvent<SkillInstance, int?> { }
        /// <summary>
        /// スキルの使用に必要なコストがあることを通知するクラス
        /// </summary>
        public class EnoughCostUpdate : UnityEvent<bool> { }

        /// <summary>
        /// スキルが封印されていることを通知する
        /// </summary>
        public class SealedUpdate : UnityEvent<bool> { }
    }
}

/*
 * Keeps the changeable battle state of one magic card apart from its master data: the cool-down
 * timer, the uses left and a MagicState, each raising its own event when assigned. Cool duration
 * and use limit come from the level master. A card built from a lock state has no masters, so its
 * id, coolDuration and availableNum read as 0. Listeners subscribe through the events and are all
 * dropped at once by RemoveAllEvent.
 */
using System;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    /// <summary>
    /// バトル中の魔法の情報 マスターDataでは同じ物を使用するとロジックがおかしくなってしまうことがある為
    /// </summary>
    public class MagicCardData
    {
        public MagicCardData(Data.MagicCard master, Data.MagicCardLevel levelMaster)
        {
            masterData = master;
            levelMasterData = levelMaster;
            // Starts with the timer at the full cool duration and every use available. The events
            // fire here, but only the empty default handlers exist yet.
            coolTimer = coolDuration;
            remainNum = availableNum;

            state = MagicState.Ready;
        }

        public MagicCardData(MagicState lockState)
        {
            state = lockState;
            // No masters are set here, so the timer and the remaining count both start at 0.
            coolTimer = coolDuration;
            remainNum = availableNum;
        }

        /// <summary>
        /// マスター情報
        /// </summary>
        public Data.MagicCard masterData { get; protected set; }

        /// <summary>
        /// マスター情報
        /// </summary>
        public Data.MagicCardLevel levelMasterData { get; protected set; }

        /// <summary>
        /// 使用可能な魔法
        /// </summary>
        public int id { get { return !masterData.IsNull() ? masterData.id : 0; } }

        //魔法のクールダウン
        private Action<float> _onUpdateCoolTime = a => { };
        //魔法のクールダウン値
        private float _coolTimer;

        public virtual float coolTimer
        {
            get
            {
                return _coolTimer;
            }
            set
            {
                _coolTimer = value;
                // Listeners receive the timer as a fraction of the cool duration. Example: 2.5 s
                // left of a 5 s duration gives 0.5.
                _onUpdateCoolTime(_coolTimer / coolDuration);
            }
        }

        /// <summary>
        /// クールタイム
        /// </summary>
        public float coolDuration { get { return !levelMasterData.IsNull() ? levelMasterData.reload_duration : 0f; } }

        /// <summary>
        /// クールダウン値更新イベント
        /// </summary>
        public event Action<float> onUpdateCoolTime
        {
            // Custom accessors combine handlers into a private delegate that starts as an empty
            // lambda, so the setters can invoke it without a null check.
            add { _onUpdateCoolTime += value; }
            remove { _onUpdateCoolTime -= value; }
        }

        public enum MagicState
        {
            Forbid,
            Ready,
            Appear,
            Cool,
            EmptySlot,
            Locked,
        }

        private MagicState _state;
        public virtual MagicState state
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                // Fires on every assignment, even when the state does not change.
                _onUpdateState(_state);
            }
        }

        private Action<MagicState> _onUpdateState = a => { };
        public event Action<MagicState> onUpdateState
        {
            add { _onUpdateState += value; }
            remove { _onUpdateState -= value; }
        }

        //使用できる魔法の数
        private int _remainNum;
        public virtual int remainNum
        {
            get
            {
                return _remainNum;
            }
            set
            {
                _remainNum = value;
                _onUpdateRemainingNum(_remainNum);
            }
        }

        //魔法の使用限界数
        public int availableNum { get { return !levelMasterData.IsNull() ? levelMasterData.available_num : 0; } }

        //使用限界数更新イベント
        private Action<int> _onUpdateRemainingNum = a => { };
        public event Action<int> onUpdateRemainingNum
        {
            add { _onUpdateRemainingNum += value; }
            remove { _onUpdateRemainingNum -= value; }
        }

        /// <summary>
        /// 保持しているイベントを削除
        /// </summary>
        public void RemoveAllEvent()
        {
            // Reset to empty lambdas rather than null, so the setters keep working after all
            // listeners are dropped.
            _onUpdateCoolTime = a => { };
            _onUpdateRemainingNum = a => { };
            _onUpdateState = a => { };
        }
    }
}

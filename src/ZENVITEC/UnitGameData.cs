/*
 * Abstract per-unit battle state: master data, current hp, sp and status condition, action and
 * jump state flags, buffs, and a set of timers that concrete units drive. The hp, sp and
 * buff-condition setters notify listeners before they store the new value. The constructor writes
 * the backing fields directly, so the starting values raise no events. Buff values go through
 * buffStatusData, which caches derived speed ratios and clears the cache on every change. Changing
 * the skill target raises onTargetUpdate and resets the release timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine.Events;
using Data;
using Environment = ZENVITEC.Environment;

namespace ZENVITEC
{
    public abstract class UnitGameData
    {
        #region Event
        #region IF

        /// <summary>
        /// The hp setter passes the old value, the new value and max hp, in that order.
        /// </summary>
        public event Action<int, int, int> onHpChanged
        {
            add => _onHpChanged += value;
            remove => _onHpChanged -= value;
        }

        public event Action<int, int, int> onSpChanged
        {
            add => _onSpChanged += value;
            remove => _onSpChanged -= value;
        }

        /// <summary>
        /// The arguments are the previous condition followed by the new one.
        /// </summary>
        public event Action<BuffDefine.BUFF_TYPE, BuffDefine.BUFF_TYPE> onBuffConditionChanged
        {
            add => _onBuffConditionChanged += value;
            remove => _onBuffConditionChanged -= value;
        }
        #endregion

        #region Unit class
        public TargetUpdateEvent onTargetUpdate => _onTargetUpdate;

        #endregion
        #endregion
        #region Enums
        /// <summary>
        /// Each basic state has its own bit, and the last three members are composite masks. Idle
        /// is Standby | Run = 1 | 2 = 3; NoCollision is Roll | KnockDown | Dead = 4 + 64 + 128 =
        /// 196; AnyAction adds KnockBack and Attack for 4 + 32 + 64 + 128 + 256 = 484.
        /// </summary>
        [Flags]
        public enum UnitState
        {
            Standby = 1 << 0,
            Run = 1 << 1,
            Roll = 1 << 2,
            Jump = 1 << 3,
            Dash = 1 << 4,
            KnockBack = 1 << 5,
            KnockDown = 1 << 6,
            Dead = 1 << 7,
            Attack = 1 << 8,
            Idle = Standby | Run,
            NoCollision = Roll | KnockDown | Dead,
            AnyAction = Roll | KnockBack | KnockDown | Dead | Attack,
        }

        /// <summary>
        /// OnAir is JumpRise | JumpFall = 2 | 4 = 6, and Jumping adds JumpLanding (8) for 14.
        /// NoGravity is bit 16 and belongs to neither mask.
        /// </summary>
        [Flags]
        public enum JumpState
        {
            Ready = 1 << 0,
            JumpRise = 1 << 1,
            JumpFall = 1 << 2,
            JumpLanding = 1 << 3,
            NoGravity = 1 << 4,
            Jumping = JumpRise | JumpFall | JumpLanding,
            OnAir = JumpRise | JumpFall,
        }

        #endregion

        #region Definition of status

        private int _hp;
        public int hp
        {
            get => _hp;
            // The event fires before the store, so a listener that reads hp still sees the old
            // value. Max hp is read from unitInfo at the moment of the change.
            set
            {
                _onHpChanged.Invoke(_hp, value, unitInfo.Status.MaxHp);
                _hp = value;
            }
        }

        private int _sp;
        public int sp
        {
            get => _sp;
            // Uses the same order as hp: listeners see the old sp through the getter, with MaxSp
            // as the third argument.
            set
            {
                _onSpChanged.Invoke(_sp, value, unitInfo.Status.MaxSp);
                _sp = value;
            }
        }

        private BuffDefine.BUFF_TYPE _buffCondition;
        public BuffDefine.BUFF_TYPE buffCondition
        {
            get => _buffCondition;
            // Listeners receive the old condition and then the new one, and the getter still
            // returns the old condition while they run.
            set
            {
                _onBuffConditionChanged.Invoke(_buffCondition, value);
                _buffCondition = value;
            }
        }
        public buffStatusData buffStatus { get; protected set; }

        protected float rollInvincibleAdd { get; set; }
        protected float rollCoolAdd { get; set; }

        public SoftFallInfo softFallInfo { get; protected set; }
        #endregion
        #region Definition of condition

        protected float invokeAnimTime { get; set; }
        protected float autoApproachTimeout { get; set; }

        #endregion

        #region Unit class
        private ZENVITEC.Unit.UnitModule _skillTargetUnit;
        public virtual ZENVITEC.Unit.UnitModule skillTargetUnit
        {
            get => _skillTargetUnit;
            // In the base version, the setter stores the target and then raises onTargetUpdate
            // with it, even when the target is null or unchanged. It then sets releaseTimer to
            // zero.
            set
            {
                _skillTargetUnit = value;
                onTargetUpdate.Invoke(_skillTargetUnit);
                releaseTimer = 0f;
            }
        }
        #endregion

        /// <summary>
        /// Each starts with a no-op handler that the remove accessors cannot take off, so the
        /// setters can call Invoke even with no subscribers.
        /// </summary>
        private Action<int, int, int> _onHpChanged = (a, b, c) => { };
        private Action<int, int, int> _onSpChanged = (a, b, c) => { };
        private Action<BuffDefine.BUFF_TYPE, BuffDefine.BUFF_TYPE> _onBuffConditionChanged = (a, b) => { };

        private TargetUpdateEvent _onTargetUpdate = new TargetUpdateEvent();

        /// <summary>
        /// Starts with full hp and sp, no condition, Standby and Ready, and every listed timer at
        /// zero except hitStopTimer, which starts as null. The backing fields are set directly, so
        /// no change events fire. respawnDuration stays 0, and isInitalized and the other bool
        /// properties stay false.
        /// </summary>
        public UnitGameData(CharacterInfoStruct info,  Data.Unit master, UnitLevel levelMaster)
        {
            unitInfo = info;
            unitMasterData = master;
            unitLevelMasterData = levelMaster;
            state = UnitState.Standby;
            jumpState = JumpState.Ready;
            _hp = unitInfo.Status.MaxHp;
            _sp = unitInfo.Status.MaxSp;
            _buffCondition = BuffDefine.BUFF_TYPE.BUFF_TYPE_NONE;
            buffStatus = new buffStatusData();
            rollCoolAdd = 0f;
            rollInvincibleAdd = 0f;
            invincibleTimer = 0f;
            respawnInvincibleTimer = 0f;
            jumpTimer = 0f;
            landingTimer = 0f;
            rollingTimer = 0f;
            hitStopTimer = null;
            knockBackTimer = 0f;
            blowOffTimer = 0f;
            respawnTimer = 0f;
            superArmorTimer = 0f;
            releaseTimer = 0f;
            approachTimer = 0f;
            castTimer = 0f;
            invokeTimer = 0f;
            rigidTimer = 0f;
            moveMotionTimer = 0f;
        }

        #region Property
        #region masterData
        public Data.Unit unitMasterData { get; protected set; }
        public UnitLevel unitLevelMasterData { get; protected set; }
        #endregion

        public CharacterInfoStruct unitInfo { get; protected set; }
        public CharacterStatusStruct unitStatus => unitInfo.Status;
        public int unitNo => unitInfo.UnitNo;
        public int masterNo => unitInfo.MasterNo;
        public int teamType => unitInfo.TeamType;

        public UnitState state { get; protected set; }
        public JumpState jumpState { get; protected set; }

        /// <summary>
        /// Chooses Jump when the jump state passes the OnAir check, and Standby otherwise.
        /// </summary>
        protected UnitState idleState => JumpState.OnAir.CheckFlag(jumpState) ? UnitState.Jump : UnitState.Standby;
        public bool isSkillUsable => UnitState.Idle.CheckFlag(state) || JumpState.OnAir.CheckFlag(jumpState);
        /// <summary>
        /// JumpLanding is compared by equality, so it counts only when jumpState is exactly that
        /// value.
        /// </summary>
        public bool isAnyAction => UnitState.AnyAction.CheckFlag(state) || jumpState == JumpState.JumpLanding;

        public Vector3? finishPos { get; protected set; }
        protected float finishPosAdjustRatio { get; set; }
        protected Vector2 moveInput { get; set; }
        protected float blowOffDuration { get; set; }
        #endregion

        #region Definition of timer

        protected float jumpTimer { get; set; }
        protected float landingTimer { get; set; }
        protected float rollingTimer { get; set; }
        protected float invincibleTimer { get; set; }
        protected float? hitStopTimer { get; set; }
        protected float knockBackTimer { get; set; }
        protected float blowOffTimer { get; set; }

        public float respawnDuration { get; protected set; }
        public float respawnTimer { get; protected set; }
        protected float respawnInvincibleTimer { get; set; }

        protected float superArmorTimer { get; set; }
        protected float releaseTimer { get; set; }
        protected float approachTimer { get; set; }
        protected float castTimer { get; set; }
        protected float invokeTimer { get; set; }
        protected float rigidTimer { get; set; }
        protected float moveMotionTimer { get; set; }

        #endregion

        #region Definition of condition
        public bool isInitalized { get; protected set; }
        public bool isSystemHide { get; protected set; }

        /// <summary>
        /// Needs all three: the unit is not system-hidden, not held in standby, and not asleep or
        /// stunned.
        /// </summary>
        public bool isMoveOk => !isSystemHide && !isStandby && !isConditionRigid;

        public bool isStandby { get; set; }

        /// <summary>
        /// These flags read true only while their timer is above zero; for example, invincibleTimer
        /// at 0.1 reads true and at 0 reads false.
        /// </summary>
        public bool isRollInvincible => invincibleTimer > 0f;
        public bool isRespawnInvincible => respawnInvincibleTimer > 0f;
        public bool isSuperArmor => superArmorTimer > 0f;
        public bool isSkillCharging { get; protected set; }

        /// <summary>
        /// Only sleep and stun count here; any other condition leaves this false.
        /// </summary>
        protected bool isConditionRigid => buffCondition == BuffDefine.BUFF_TYPE.BUFF_TYPE_SLEEP || buffCondition == BuffDefine.BUFF_TYPE.BUFF_TYPE_STUN;

        #endregion

        #region Class

        #region summary headline

        /// <summary>
        /// Maps each active status type to its value and derives cached values from that map. Each
        /// derived property is computed on its first read after a ResetCache and reused until the
        /// next reset. For the cache to stay correct, the dictionary should change only through
        /// SetBuffStatus.
        /// </summary>
        public class buffStatusData
        {
            public buffStatusData()
            {
                buffs = new Dictionary<BuffDefine.STATUS_TYPE, float>();
                ResetCache();
            }

            protected Dictionary<BuffDefine.STATUS_TYPE, float> buffs { get; set; }

            private bool? _isHidding;
            public bool isHiding
            {
                get
                {
                    if (_isHidding is null)
                    {
                        _isHidding = buffs.ContainsKey(BuffDefine.STATUS_TYPE.STATUS_TYPE_HIDE);
                    }

                    return (bool)_isHidding;
                }
            }

            public float? _moveSpeedRatio;
            public float moveSpeedRatio
            {
                get
                {
                    if (_moveSpeedRatio is null)
                    {
                        float ratio = 0;
                        buffs.TryGetValue(BuffDefine.STATUS_TYPE.STATUS_TYPE_MOVE_SPEED, out ratio);
                        // The stored value is a percentage: no entry gives 1, 20 gives 1.2 and -50
                        // gives 0.5.
                        _moveSpeedRatio = 1f + ratio / 100f;
                    }

                    return (float)_moveSpeedRatio;
                }
            }

            public float? _castSpeedRatio;
            public float castSpeedRatio
            {
                get
                {
                    if (_castSpeedRatio is null)
                    {
                        float ratio = 0;
                        buffs.TryGetValue(BuffDefine.STATUS_TYPE.STATUS_TYPE_CAST_SPEED, out ratio);
                        // Same percentage formula as moveSpeedRatio, read from the cast speed
                        // entry.
                        _castSpeedRatio = 1f + ratio / 100f;
                    }

                    return (float)_castSpeedRatio;
                }
            }

            public float? _invokeSpeedRatio;
            public float invokeSpeedRatio
            {
                get
                {
                    if (_invokeSpeedRatio is null)
                    {
                        float ratio = 0;
                        // Reads the attack speed entry with the same formula; for example, 30
                        // gives 1.3.
                        buffs.TryGetValue(BuffDefine.STATUS_TYPE.STATUS_TYPE_ATTACK_SPEED, out ratio);
                        _invokeSpeedRatio = 1f + ratio / 100f;
                    }

                    return (float)_invokeSpeedRatio;
                }
            }

            /// <summary>
            /// Clears only the cached values; the buffs themselves are kept.
            /// </summary>
            public void ResetCache()
            {
                _isHidding = null;
                _moveSpeedRatio = null;
                _castSpeedRatio = null;
                _invokeSpeedRatio = null;
            }

            /// <summary>
            /// Clears the caches before and after the change, so a ratio that an update listener
            /// reads from the old buffs is not kept. A value of 0 removes the buff, and setting 0 on
            /// a buff that is not present changes nothing.
            /// </summary>
            public void SetBuffStatus(BuffDefine.STATUS_TYPE type, float value)
            {
                ResetCache();
                // Fires for every call, including a 0 for a buff that is not present, and always
                // before the dictionary changes.
                onBuffStatusUpdate.Invoke(type, value);
                float bufValue = 0;
                if (buffs.TryGetValue(type, out bufValue))
                {
                    if (value != 0)
                    {
                        // Replacing an existing value with another nonzero value raises only the
                        // update event.
                        buffs[type] = value;
                        ResetCache();
                    }
                    else
                    {
                        // The removed event fires with the value 0 while the buff is still in the
                        // dictionary.
                        onBuffStatusRemoved.Invoke(type, value);
                        buffs.Remove(type);
                        ResetCache();
                    }
                    
                    return;
                }

                if (value != 0)
                {
                    // Listeners to onBuffStatusAdded run before Add, so they do not yet see the
                    // new buff.
                    onBuffStatusAdded.Invoke(type, value);
                    buffs.Add(type, value);
                    ResetCache();
                }
            }

            #region Event
            private BuffStatusEvent _onBuffStatusUpdate = new BuffStatusEvent();
            public virtual BuffStatusEvent onBuffStatusUpdate => _onBuffStatusUpdate;

            private BuffStatusEvent _onBuffStatusAdded = new BuffStatusEvent();
            public virtual BuffStatusEvent onBuffStatusAdded => _onBuffStatusAdded;

            private BuffStatusEvent _onBuffStatusRemoved = new BuffStatusEvent();
            public virtual BuffStatusEvent onBuffStatusRemoved => _onBuffStatusRemoved;

            [Serializable]
            public class BuffStatusEvent : UnityEvent<BuffDefine.STATUS_TYPE, float> { }
            #endregion
        }

        public class TargetUpdateEvent : UnityEvent<ZENVITEC.Unit.UnitModule> { }

        public class SoftFallInfo
        {
            public float duration { get; protected set; }
            public float fallValue { get; protected set; }

            public SoftFallInfo(float duration, float fallValue)
            {
                this.duration = duration;
                this.fallValue = fallValue;
            }
        }
        #endregion
        #endregion
    }
}

/*
 * Holds the clock state of one battle: the pre-start countdown, the battle length in seconds, the
 * remaining time, a TimerState, and an event for per-second updates. Nothing here advances the
 * clock; other code writes remainingTime, prevRemainingTimeSec and state, and invokes
 * onTimeUpdateSec.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC
{
    /// <summary>
    /// バトル時間の情報
    /// </summary>
    public class BattleTimeData
    {
        public class BattleSecTimeUpdate : UnityEvent<int>
        {
            public BattleSecTimeUpdate() { }
        }

        public BattleTimeData(int battleTimeSec, float beforeCountSec)
        {
            // The countdown is stored negated, so a beforeCountSec of 3 becomes -3; remaining time
            // starts at 0 and the state at BeginStart.
            battleCountDownTime = -beforeCountSec;
            battleTime = battleTimeSec;
            remainingTime = 0f;
            prevRemainingTimeSec = 0;
            state = TimerState.BeginStart;
        }

        //バトル開始時間をカウントダウンにするカウントダウン値
        public float battleCountDownTime { get; protected set; }

        //バトル開始時間(秒)
        public int battleTime { get; protected set; }

        //バトル残り時間(秒)
        public float remainingTime { get; set; }

        //前のフレームのバトル残り時間(秒)
        public int prevRemainingTimeSec { get; set; }

        //バトル残り時間(秒切り捨て)
        public int remainingTimeSec { get { return (int)remainingTime; } }

        //バトルの状況
        public enum TimerState
        {
            //バトル開始待機中
            BeginStart,    
            
            //開戦まで
            BeforeCount,         
            
            //バトル中
            Working,

            //バトル終了
            End,
        }
        //バトルの状況
        public TimerState state { get; set; }

        //一秒ごとに更新
        private BattleSecTimeUpdate _onTimeUpdateSec = new BattleSecTimeUpdate();
        public virtual BattleSecTimeUpdate onTimeUpdateSec { get { return _onTimeUpdateSec; } }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Per-frame upkeep of the battle's game data: the battle clock and the stamps on display.
    /// Every timer counts unscaled time, like the units' own timers.
    /// </summary>
    public abstract class GameData : BattleContextAbstract
    {
        protected static BattleTimeData battleTimeData => battleGameDataManager.battleTimeData;
        protected static StampData stampData => battleGameDataManager.stampData;

        /// <summary>
        /// Before the start the clock counts up from the negative count-down value to 0; during the
        /// battle it counts down from the battle time to 0. onTimeUpdateSec fires each time the
        /// whole second changes.
        /// </summary>
        public static void UpdateBattleTime()
        {
            var timeData = battleTimeData;
            switch (timeData.state)
            {
                case BattleTimeData.TimerState.BeforeCount:
                    timeData.remainingTime = Mathf.Min(0f, timeData.remainingTime + Time.unscaledDeltaTime);
                    break;
                case BattleTimeData.TimerState.Working:
                    timeData.remainingTime = Mathf.Max(0f, timeData.remainingTime - Time.unscaledDeltaTime);
                    break;
                default:
                    return;
            }

            if (timeData.remainingTimeSec != timeData.prevRemainingTimeSec)
            {
                timeData.prevRemainingTimeSec = timeData.remainingTimeSec;
                timeData.onTimeUpdateSec.Invoke(timeData.remainingTimeSec);
            }
        }

        /// <summary>
        /// A stamp whose display time has run out is cleared, which tells the listeners to hide it.
        /// </summary>
        public static void UpdateStampData()
        {
            var stamp = stampData;
            if (!stamp.playerDispStamp.IsNull() && stamp.playerDispStamp.UpdateAndCheckDestroy())
            {
                stamp.playerDispStamp = null;
            }
            if (!stamp.opponentDispStamp.IsNull() && stamp.opponentDispStamp.UpdateAndCheckDestroy())
            {
                stamp.opponentDispStamp = null;
            }
        }

        //開戦前のカウントダウン開始
        public static void StartBattleTimeCountDown()
        {
            StartTimer(battleTimeData.battleCountDownTime, BattleTimeData.TimerState.BeforeCount);
        }

        //バトル時間のカウント開始
        public static void StartBattleTimeCount()
        {
            StartTimer(battleTimeData.battleTime, BattleTimeData.TimerState.Working);
        }

        /// <summary>
        /// Sets the clock to time and tells the listeners its whole second.
        /// </summary>
        protected static void StartTimer(float time, BattleTimeData.TimerState state)
        {
            var timeData = battleTimeData;
            timeData.remainingTime = time;
            timeData.prevRemainingTimeSec = timeData.remainingTimeSec;
            timeData.state = state;
            timeData.onTimeUpdateSec.Invoke(timeData.remainingTimeSec);
        }

        //バトル時間のカウント停止
        public static void StopBattleTimeCount()
        {
            battleTimeData.state = BattleTimeData.TimerState.End;
        }

        /// <summary>
        /// Loads the icon of every unit in the battle's character list, once per master number,
        /// into the battle data; the loads run side by side and this waits for all of them.
        /// </summary>
        public static Coroutine LoadUnitIcons()
        {
            return StartCoroutine(LoadUnitIconsInternal());
        }

        protected static IEnumerator LoadUnitIconsInternal()
        {
            var masterNos = new List<int>();
            foreach (var chara in battleGameDataManager.packetBattleStartCharacterList.CharacterList)
            {
                masterNos.AddUnique(chara.MasterNo);
            }

            var loads = new List<Coroutine>();
            foreach (var masterNo in masterNos)
            {
                var no = masterNo;
                loads.Add(UtilUI.LoadUnitIcon(spr => battleGameDataManager.AddUnitIconData(no, spr), no));
            }
            foreach (var load in loads)
            {
                yield return load;
            }
        }
    }
}

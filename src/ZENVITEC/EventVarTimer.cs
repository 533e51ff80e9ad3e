/*
 * Adds a timed override to the event-raising value. SetValueWithTimer stores a value and a
 * duration, and Update, called once per frame through IUpdate, counts the duration down. When it
 * runs out, Update restores the constructor's default value, raising the usual change events.
 */
using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// タイマー込みの値情報
    /// </summary>
    public class EventVarTimer<T> : EventVar<T>, IUpdate where T : struct
    {
        public EventVarTimer(T defaultVal) : base(defaultVal)
        {
            defaultValue = defaultVal;
            timer = 0;
            isUseUnscaledTime = false;
        }

        /// <summary>
        /// ゲーム速度に影響されない経過時間を使うか
        /// </summary>
        private bool isUseUnscaledTime { get; set; }

        /// <summary>
        /// 経過してdefaultValueに戻る時間
        /// </summary>
        private float timer { get; set; }

        /// <summary>
        /// defaultValueというパラメータにリセットされる時のデフォルト値  
        /// </summary>
        protected T defaultValue { get; set; }

        public void Update()
        {
            // A timer of 0 or less means no reset is pending, so values set without a timer stay.
            // Example: a timer of 2 with 0.5 s frames resets the value on the fourth update.
            if(timer > 0)
            {
                if(isUseUnscaledTime)
                {
                    timer -= Time.unscaledDeltaTime;
                }
                else
                {
                    timer -= Time.deltaTime;
                }

                if(timer <= 0)
                {
                    value = defaultValue;
                }
            }
        }

        /// <summary>
        /// 時間付で値を設定
        /// </summary>
        /// <param name="value">設定する値</param>
        /// <param name="timer">値を保持する時間</param>
        /// <param name="isUseUnscaledTime">ゲーム速度が変動しても経過時間を一定にするか</param>
        public void SetValueWithTimer(T value, float timer, bool isUseUnscaledTime = true)
        {
            // Assigning value here raises the change events at once. Setting value directly
            // afterwards does not clear a running timer, so the default is still restored when
            // that timer expires.
            this.value = value;
            this.timer = timer;
            this.isUseUnscaledTime = isUseUnscaledTime;
        }
    }
}

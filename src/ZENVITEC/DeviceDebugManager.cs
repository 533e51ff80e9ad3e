/*
 * Creates an on-device debug window from a resource and forwards every Unity log message into it.
 * When instantiation yields nothing, Initialize returns before subscribing, so no messages are
 * forwarded.
 */
using System;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// デバイス上でデバッグするためのデバッグウィンドウ
    /// </summary>
    public class DeviceDebugManager : AppManagerAbstract
    {
        public DeviceDebugManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
        }

        protected virtual DeviceDebugWindow logWindow { get; set; }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public virtual void Initialize()
        {
            logWindow = Util.InstantiateGameObject<DeviceDebugWindow>(Environment.Resource.debugLogCanvas);
            // デバイス以外では不要なのでスタブを作っておく
            if (logWindow.IsNull())
            {
                return;
            }
            GameObject.DontDestroyOnLoad(logWindow.gameObject);
            // The log handler is subscribed only after the window exists. ReceiveLog checks the
            // window again before each message and skips the message when the window tests as
            // null.
            Application.logMessageReceived += ReceiveLog;
        }

        protected virtual void ReceiveLog(string condition, string stackTrace, LogType type)
        {
            if (logWindow.IsNull())
            {
                return;
            }
            logWindow.AddText(condition, stackTrace, type);
        }
    }
}

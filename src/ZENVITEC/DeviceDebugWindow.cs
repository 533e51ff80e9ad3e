/*
 * Keeps a rolling list of formatted log lines and shows them as one newline-joined string in a UI
 * Text. Each AddText call appends a line, trims the oldest lines beyond showLines, and rewrites
 * the whole text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    /// <summary>
    /// デバイスデバッグウインドウ
    /// </summary>
    public class DeviceDebugWindow : MonoBehaviour
    {
        [SerializeField]
        private Text _textComponent;

        public Text textComponent
        {
            get { return _textComponent; }
        }

        public virtual int showLines { get; protected set; }

        protected virtual List<string> logTextLines
        {
            get { return _logTextLines; }
        }

        protected virtual void Awake()
        {
            // The line limit is set in Awake, so it is in place before messages arrive after
            // instantiation.
            showLines = 100;
        }

        /// <summary>
        /// ログ表示用に種別情報を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected virtual string GetLogTypeName(LogType type)
        {
            // A log type without a case keeps the empty label, which produces lines like "[]
            // message".
            string result = string.Empty;
            switch (type)
            {
                case LogType.Log:
                    result = "情報";
                    break;
                case LogType.Warning:
                    result = "警告";
                    break;
                case LogType.Error:
                    result = "エラー";
                    break;
                case LogType.Exception:
                    result = "例外";
                    break;
                case LogType.Assert:
                    result = "告知";
                    break;
            }
            return result;
        }


        public virtual void AddText(string condition, string stackTrace, LogType type)
        {
            // The message is passed as a format argument and not as the format itself, so braces
            // in the log text are not read as placeholders.
            AddText("[{0}] {1}", GetLogTypeName(type), condition);
        }

        private List<string> _logTextLines = new List<string>();

        /// <summary>
        /// ログに文字を追加する
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public virtual void AddText(string format, params object[] args)
        {
            var text = string.Format(format, args);

            logTextLines.Add(text);

            UpdateLog();
        }

        protected virtual void UpdateLog()
        {
            if (textComponent.IsNull())
            {
                return;
            }

            if (logTextLines.Count > showLines)
            {
                // The oldest lines are dropped first. With showLines at 100 and 103 lines stored,
                // the first 3 are removed.
                logTextLines.RemoveRange(0, logTextLines.Count - showLines);
            }
            // The displayed text is rebuilt from the full list on every addition.
            textComponent.text = string.Join("\n", logTextLines.ToArray());
        }
    }
}

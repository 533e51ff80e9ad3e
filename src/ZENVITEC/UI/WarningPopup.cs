/*
 * Creates an OK-only warning popup from Environment.Resource.warningPopup through CreateInternal.
 * It fills the title and body text and adds the action as a listener on onSelectResult. The popup
 * is returned so callers can configure it further.
 */
using UnityEngine.Events;

using ZENVITEC.UI;

using Solnemex.Extension.Standard;
using Data;

namespace ZENVITEC.UI
{
    /// <summary>
    /// Ok専用警告ポップアップ.
    /// </summary>
    public class WarningPopup : OkPopupView, DesignScriptEditor.IDesignScript
    {
        /// <summary>
        /// Ok専用警告ポップアップを生成します.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="body"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static WarningPopup Create(string title, string body, UnityAction action)
        {
            WarningPopup popup = CreateInternal<WarningPopup>(Environment.Resource.warningPopup);
            popup.popupTitleText.text   = title;
            popup.contentText.text      = body;
            popup.onSelectResult.AddListener(action);
            return popup;
        }
    }
}

/*
 * A popup with only a title and body and no button, so it closes only when other code invokes
 * onSelectResult. Create instantiates the prefab and fills in the texts. Execute creates one and
 * hands it to GeneralPopupView's parameterless Execute, which shows it, waits for the event and
 * then destroys it.
 */
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    /// <summary>
    /// OKボタンなしのポップビュー
    /// </summary>
    /// <remarks>
    /// コルーチンを最後まで回さなければビューが残るので注意！
    /// </remarks>
    public class NonButtonPopupView : GeneralPopupView, GeneralPopupView.IPopupExecute
    {
        #region events
        /// <summary>
        /// UnityEvent を継承した専用イベントクラス
        /// Inspector に公開するために使用する
        /// </summary>
        [System.Serializable]
        public class OnSelectResult : UnityEvent { }
        #endregion

        #region field
        /// <summary>
        /// タイトルテキスト
        /// </summary>
        [SerializeField]
        private Text _popupTitleText;

        /// <summary>
        /// タイトルテキストのプロパティ
        /// </summary>
        public virtual Text popupTitleText
        {
            get { return _popupTitleText; }
            set { _popupTitleText = value; }
        }

        /// <summary>
        /// 本文テキスト
        /// </summary>
        [SerializeField]
        private Text _contentText;

        /// <summary>
        /// 本文テキストのプロパティ
        /// </summary>
        public virtual Text contentText
        {
            get { return _contentText; }
            set { _contentText = value; }
        }

        /// <summary>
        /// 結果通知イベント
        /// </summary>
        [SerializeField]
        private OnSelectResult _onSelectResult = new OnSelectResult();
        #endregion

        #region methods
        /// <summary>
        /// インスタンスを生成する
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="action">イベント</param>
        public static NonButtonPopupView Create(string title, string body, UnityAction action)
        {
            // インスタンスを生成する
            var popup = CreateInternal<NonButtonPopupView>(Environment.Resource.nonButtonPopupView);

            popup.popupTitleText.text = title;
            popup.contentText.text = body;

            // The action is added straight to onSelectResult. Execute passes null here and lets
            // the base Execute register the action instead, so it is not added twice.
            if (!action.IsNull())
            {
                // イベントを登録する
                popup.onSelectResult.AddListener(action);
            }

            return popup;
        }

        /// <summary>
        /// OKボタン押下時のアクション
        /// </summary>
        public virtual UnityEvent onSelectResult
        {
            get { return _onSelectResult; }
        }

        /// <summary>
        /// ポップアップビュー実行
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="action">イベント</param>
        public static IEnumerator Execute(string title, string body, UnityAction action)
        {
            // This method is not an iterator, so the popup is instantiated as soon as Execute is
            // called. Showing it and registering listeners happen only once the returned
            // enumerator is run, for example by StartCoroutine.
            var popup = Create(title, body, null);

            // ポップアップビューの実行
            return Execute(popup, action, isDestory: true, isBlock: false);
        }
        #endregion
    }
}

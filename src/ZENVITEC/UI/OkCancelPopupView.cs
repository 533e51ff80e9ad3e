/*
 * A confirmation popup with OK and Cancel buttons that reports the choice as a bool through
 * onSelectResult. Create instantiates the prefab and fills in the title, the body and both button
 * captions. Start wires OK to raise the event with true and Cancel to raise it with false. Execute
 * builds one and passes it to the one-argument GeneralPopupView.Execute, which shows it,
 * optionally behind an input blocker, waits for either button, destroys it and then calls the
 * caller's action with the choice.
 */
using System.Collections;
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    /// <summary>
    /// 決定と取り消しボタン付きのポップアップビュー
    /// </summary>
    /// <remarks>
    /// コルーチンを最後まで回さなければビューが残るので注意！
    /// </remarks>
    public class OkCancelPopupView : GeneralPopupView, GeneralPopupView.IPopupExecute<bool>
    {
        #region events

        /// <summary>
        /// UnityEvent を継承した専用イベントクラス
        /// Inspector に公開するために使用する
        /// </summary>
        [System.Serializable]
        public class OnSelectResult : UnityEvent<bool> { }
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
        /// OKボタン押下時のアクセスを有効にします
        /// </summary>
        [SerializeField]
        private Button _okButton;

        /// <summary>
        /// okButtonのプロパティ
        /// </summary>
        public virtual Button okButton
        {
            get { return _okButton; }
            set { _okButton = value; }
        }

        /// <summary>
        /// okButtonのテキスト
        /// </summary>
        [SerializeField]
        private Text _okButtonText  ;

        /// <summary>
        /// okButtonのテキスト
        /// </summary>
        public virtual Text okButtonText
        {
            get { return _okButtonText  ; }
            set { _okButtonText   = value; }
        }

        /// <summary>
        /// キャンセルボタン押下時のアクセスを有効にします
        /// </summary>
        [SerializeField]
        private Button _cancelButton;

        /// <summary>
        /// cancelButtonのプロパティ
        /// </summary>
        public virtual Button cancelButton
        {
            get { return _cancelButton; }
            set { _cancelButton = value; }
        }

        /// <summary>
        /// cancelButtonのテキスト
        /// </summary>
        [SerializeField]
        private Text _cancelButtonText;

        /// <summary>
        /// cancelButtonのプロパティ
        /// </summary>
        public virtual Text cancelButtonText
        {
            get { return _cancelButtonText; }
            set { _cancelButtonText = value; }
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
        /// <param name="okName">OKボタンのテキスト</param>
        /// <param name="cancelName">キャンセルボタンのテキスト</param>
        /// <param name="action">アクション</param>
        public static OkCancelPopupView Create(
                                        string title,
                                        string body,
                                        string okName,
                                        string cancelName,
                                        UnityAction<bool> action)
        {
            // The prefab must provide all four Text references, because each one is written below
            // without a check.
            var popup = CreateInternal<OkCancelPopupView>(Environment.Resource.okCancelPopupView);

            popup.popupTitleText.text = title;
            popup.contentText.text = body;
            popup.okButtonText.text = okName;
            popup.cancelButtonText.text = cancelName;
            
            // An action given here is called directly on every click. Execute instead passes null
            // and receives the result only after the popup closes.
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
        /// <remarks>
        /// value1 が OKボタン押下で true
        /// value1 が キャンセルボタン押下で false
        /// </remarks>
        public virtual UnityEvent<bool> onSelectResult
        {
            get { return _onSelectResult; }
        }

        /// <summary>
        /// ビューの起床直後に呼ばれるイベント
        /// </summary>
        protected virtual void Start()
        {
            // OK
            okButton.onClick.AddListener(() =>
            {
                // The listeners are added in Start, which Unity calls once the object is active
                // and before its first Update. Execute activates the popup before it starts
                // waiting.
                onSelectResult.Invoke(true);
            });

            // キャンセル
            cancelButton.onClick.AddListener(() =>
            {
                // Cancel reports false through the same event, so the Execute wait ends and the
                // popup is cleaned up exactly as for OK.
                onSelectResult.Invoke(false);
            });
        }

        /// <summary>
        /// ポップアップビュー実行
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="okName">OKボタンのテキスト</param>
        /// <param name="cancelName">キャンセルボタンのテキスト</param>
        /// <param name="action">イベント</param>
        public static IEnumerator Execute(
                                        string title,
                                        string body,
                                        string okName,
                                        string cancelName,
                                        UnityAction<bool> action,
                                        bool isBlocker = false)
        {
            // The popup is instantiated now, and the returned enumerator must run to its end for
            // the popup to be shown, awaited and destroyed. For example, with isBlocker true the
            // blocker stays up until either button is pressed, and action(true) or action(false)
            // runs after cleanup.
            var popup = Create(title, body, okName, cancelName, null);

            // ポップアップビューの実行
            return Execute(popup, action, isDestory: true, isBlock: isBlocker);
        }
        #endregion
    }
}

/*
 * A message popup with a single OK button that raises a parameterless onSelectResult when pressed.
 * Create instantiates the prefab and sets the title, body and button caption, optionally attaching
 * an action. Start connects the button to the event. Execute builds one without an action and
 * hands it to GeneralPopupView's parameterless Execute, which adds the action, shows the popup,
 * waits for OK and then destroys it.
 */
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    /// <summary>
    /// OKボタン付きのポップビュー
    /// </summary>
    /// <remarks>
    /// コルーチンを最後まで回さなければビューが残るので注意！
    /// </remarks>
    public class OkPopupView : GeneralPopupView, GeneralPopupView.IPopupExecute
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
        private Text _popupTitleText  ;

        /// <summary>
        /// タイトルテキストのプロパティ
        /// </summary>
        public virtual Text popupTitleText 
        {
            get { return _popupTitleText  ; }
            set { _popupTitleText   = value; }
        }

        /// <summary>
        /// 本文テキスト
        /// </summary>
        [SerializeField]
        private Text _contentText     ;

        /// <summary>
        /// 本文テキストのプロパティ
        /// </summary>
        public virtual Text contentText    
        {
            get { return _contentText     ; }
            set { _contentText    = value; }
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
        private Text   _okButtonText;

        /// <summary>
        /// okButtonのテキスト
        /// </summary>
        public virtual Text okButtonText 
        {
            get { return _okButtonText; }
            set { _okButtonText = value; }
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
        /// <param name="action">OK押下時のアクション</param>
        public static OkPopupView Create(string title, string body, string okName, UnityAction action)
        {
			// The prefab must provide the title, body and button-caption Text references, because
			// each one is written below without a check.
			var popup = CreateInternal<OkPopupView>(Environment.Resource.okPopupView);

            popup.popupTitleText.text = title;
            popup.contentText.text = body;
            popup.okButtonText.text = okName;

			// An action passed here stays registered on the event for the popup's lifetime.
			// Execute instead passes null, adds the action itself and removes it once the popup
			// closes.
			if(!action.IsNull())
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
        /// ビューの起床直後に呼ばれるイベント
        /// </summary>
        protected virtual void Start()
        {
            // イベント
            okButton.onClick.AddListener(() =>
            {
                // The button is wired in Start, which runs once the popup is active and before its
                // first Update, so presses before then are not reported.
                onSelectResult.Invoke();
            });
        }

        /// <summary>
        /// ポップアップビュー実行
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="okName">OKボタンのテキスト</param>
        /// <param name="action">OK押下時のアクション</param>
        public static IEnumerator Execute(string title, string body, string okName, UnityAction action, bool isBlocker = false)
        {
            // The popup exists from this call, but it is shown, awaited and destroyed only when
            // the returned enumerator is run to its end.
            var popup = Create(title, body, okName, null);

            // ポップアップビューの実行
            return Execute(popup, action, isDestory: true, isBlock: isBlocker);
        }
        #endregion
    }
}

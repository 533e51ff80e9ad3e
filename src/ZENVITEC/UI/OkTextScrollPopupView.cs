/*
 * An OK popup whose body text sits in a scroll view, keeping the text scrolled to the top while
 * the popup grows in. It reuses OkPopupView's fields, OK wiring and event, and loads its own
 * prefab through a Create with the same parameters. Awake sets a flag, and each Update pins the
 * scrollbar at 1 while both scale axes are below 1. The flag is cleared for good once the scale
 * reaches full size.
 */
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    /// <summary>
    /// OKボタン付きのポップビュー ＋ スクロールバー用
    /// </summary>
    /// <remarks>
    /// コルーチンを最後まで回さなければビューが残るので注意！
    /// </remarks>
    public class OkTextScrollPopupView : OkPopupView
    {
        #region field
        /// <summary>
        /// テキストを動かすスクロールバーのコンポーネント
        /// </summary>
        [SerializeField]
        private Scrollbar _scrollbar;

        /// <summary>
        /// 拡大アニメーション中か
        /// </summary>
        private bool isScaleIn;

        /// <summary>
        /// テキストを動かすスクロールバーのプロパティ
        /// </summary>
        public virtual Scrollbar Scrollbar
        {
            get { return _scrollbar; }
            set { _scrollbar = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// インスタンスを生成する
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="okName">OKボタンのテキスト</param>
        /// <param name="action">OK押下時のアクション</param>
        public static OkTextScrollPopupView Create(string title, string body, string okName, UnityAction action)
        {
            var popup = CreateInternal<OkTextScrollPopupView>(Environment.Resource.okTextScrollPopupView);

            popup.popupTitleText.text = title;
            popup.contentText.text = body;
            popup.okButtonText.text = okName;

            if (!action.IsNull())
            {
                // イベントを登録する
                popup.onSelectResult.AddListener(action);
            }

            return popup;
        }

        /// <summary>
        /// ポップアップビュー実行
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="okName">OKボタンのテキスト</param>
        /// <param name="action">OK押下時のアクション</param>
        public static IEnumerator Execute(string title, string body, string okName, UnityAction action)
        {
            // This call goes to this class's Create, so the scrolling prefab is used, and then to
            // the parameterless GeneralPopupView.Execute. Unlike OkPopupView.Execute, this
            // overload has no blocker option.
            var popup = Create(title, body, okName, null);

            // ポップアップビューの実行
            return Execute(popup, action, isDestory: true, isBlock: false);
        }
        #endregion

        #region Override

        /// <summary>
        /// 起床後に呼ばれるイベント
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            isScaleIn = true;
        }

        /// <summary>
        /// フレームごとに呼ばれるイベント
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // スクロールビューあれば
            if(!Scrollbar.IsNull() && isScaleIn)
            {
                // サイズが変わるのを検知してスクロールバーの位置を変える
                var scale = this.transform.localScale;

                // 上限なら上にスクロールバーさせる
                // この時だけ比較ではなく一定値で行わないと計算誤差で、
                // ビューが移らない瞬間が出るからここだけハードコーディングで行う
                if(scale.x < 1 && scale.y < 1)
                {
                    // The value is pinned to 1, which the existing comment treats as the top. At a
                    // scale of 0.8 on both axes it is reset every frame, and as soon as either
                    // axis reaches 1 the else branch runs instead.
                    Scrollbar.value = 1;
                }
                else
                {
                    // The flag is cleared once and never set again, so later scale changes leave
                    // the scrollbar to the user.
                    isScaleIn = false;
                }
            }
        }
        #endregion
    }
}

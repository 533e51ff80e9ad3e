/*
 * Base for modal popups that are shown, awaited as a coroutine and then torn down. A concrete
 * popup implements one of the IPopupExecute interfaces to expose an onSelectResult event with zero
 * to three arguments. The matching static Execute overload activates the popup, sets the input
 * blocker, starts the scale-in animation and registers a cleanup listener on that event. The
 * coroutine then yields once per frame until the event fires, and the listener hides the blocker,
 * optionally destroys the popup and ends the wait. Everything depends on onSelectResult being
 * invoked: a popup that never raises it keeps the coroutine looping.
 */
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC.UI
{
    /// <summary>
    /// 汎用のポップアップビューのテンプレート
    /// </summary>
    public abstract class GeneralPopupView : UIPanel, DesignScriptEditor.IDesignScript
    {
        #region public interface

        /// <summary>
        /// 何の引数もとらないポップアップの契約インターフェース
        /// </summary>
        public interface IPopupExecute
        {
            UnityEvent onSelectResult { get; }
        }

        /// <summary>
        /// 一つの引数を取るポップアップの契約インターフェース
        /// </summary>
        public interface IPopupExecute<T1>
        {
            /// <summary>
            /// The type arguments fix the argument list of onSelectResult and, through the where
            /// clauses, decide which Execute overload a popup can be passed to.
            /// </summary>
            UnityEvent<T1> onSelectResult { get; }
        }

        /// <summary>
        /// 二つの引数を取るポップアップの契約インターフェース
        /// </summary>
        public interface IPopupExecute<T1, T2>
        {
            UnityEvent<T1, T2> onSelectResult { get; }
        }

        /// <summary>
        /// 三つの引数を取るポップアップの契約インターフェース
        /// </summary>
        public interface IPopupExecute<T1, T2, T3>
        {
            UnityEvent<T1, T2, T3> onSelectResult { get; }
        }
        #endregion

        #region field
        /// <summary>
        /// 入力ブロッカー
        /// A panel behind the popup that catches touches meant for the screen below; shown only
        /// while a popup run with isBlock is open.
        /// </summary>
        [SerializeField]
        private GameObject _blocker;

        /// <summary>
        /// 入力ブロッカーのプロパティ
        /// </summary>
        public virtual GameObject blocker
        {
            get { return _blocker; }
            set { _blocker = value; }
        }
        #endregion

        #region transit behavior

        /// <summary>
        /// ポップアップキャンバスPrefabのパスを取得する
        /// </summary>
        static string popupCanvasPrefab
        {
            get { return "UI/Popup/PopupCanvas"; }
        }

        /// <summary>
        /// 管理クラス
        /// </summary>
        protected static AnimationManager animationManager
        {
            // The singleton is read on every access rather than cached, so Execute uses whatever
            // instance exists at the moment it runs.
            get { return AnimationManager.instance; }
        }

        /// <summary>
        /// ポップアップビューのインスタンスを生成する
        /// </summary>
        /// <param name="prefab">ポップアップビュープレファブID</param>
        protected static T CreateInternal<T>(string prefab)
                    where T : GeneralPopupView
        {
            // Resources.Load takes a path relative to a Resources folder and returns null when
            // nothing is found there. That null is passed on unchanged to the GameObject overload.
            var prefabObj = Resources.Load<GameObject>(prefab);

            return CreateInternal<T>(prefabObj);
        }

        /// <summary>
        /// ポップアップビューのインスタンスを生成する
        /// </summary>
        /// <param name="prefab">ポップアップビュープレファブ</param>
        protected static T CreateInternal<T>(GameObject prefab)
                    where T : GeneralPopupView
        {
            return Util.InstantiateUI<T>(prefab);
        }

        /// <summary>
        /// ポップアップビューを実行する
        /// </summary>
        /// <param name="popup">ポップアップビューのインスタンスを設定する</param>
        /// <param name="action">OK実行イベント</param>
        /// <param name="isBlock">入力をブロックするフラグ</param>
        public static IEnumerator Execute<pT>(
                                        pT popup,
                                        UnityAction action,
                                        bool isDestory = true,
                                        bool isBlock = false)
                        where pT : GeneralPopupView, IPopupExecute
        {
            // 表示
            popup.gameObject.SetActive(true);

            // 初期化
            var handlingFinished = false;

            if (action != null)
            {
                // The action is added before the cleanup listener below. When the event fires, the
                // caller's action therefore runs before the blocker is hidden and the popup is
                // destroyed.
                popup.onSelectResult.AddListener(action);
            }

            // ブロック明る
            popup.blocker.SetActive(isBlock);

            // アニメーション
            animationManager.ScaleAnimationFromMinToMax(popup.gameObject);

            // ポップアップビューの処理が完了したら
            popup.onSelectResult.AddListener(() =>
            {
                // SetActive was already called on the blocker without a check, so any popup passed
                // to Execute needs a blocker assigned.
                if (!popup.blocker.IsNull())
                {
                    // ブロック解除
                    popup.blocker.SetActive(false);
                }

                // 削除
                if (isDestory)
                {
                    // Unity's Destroy takes effect at the end of the current frame, so the rest of
                    // this listener still runs against the object.
                    Destroy(popup.gameObject);
                }

                // ネスト型回避
                if (action != null)
                {
                    // Removing the action matters when isDestory is false and the same popup is
                    // executed again. Otherwise each run would leave another copy of the caller's
                    // action registered.
                    popup.onSelectResult.RemoveListener(action);
                }

                // コルーチン終了
                handlingFinished = true;
            });

            // 終了まで待機
            while (!handlingFinished)
                yield return null;
        }

        /// <summary>
        /// ポップアップビューを実行する
        /// </summary>
        /// <param name="popup">ポップアップビューのインスタンスを設定する</param>
        /// <param name="action">OK実行イベント</param>
        /// <param name="isBlock">入力をブロックするフラグ</param>
        public static IEnumerator Execute<pT,T1>(
                                        pT popup,
                                        UnityAction<T1> action,
                                        bool isDestory = true,
                                        bool isBlock = false)
                        where pT : GeneralPopupView, IPopupExecute<T1>
        {
            // 表示
            popup.gameObject.SetActive(true);

            // 初期化
            var handlingFinished = false;
            // This variable holds the result until the wait ends. When action is null nothing is
            // captured, and only the cleanup listener ends the wait.
            T1 value1 = default(T1);

            if (action != null)
            {
                // Unlike the parameterless overload, the caller's action is not added to the
                // event. This listener only records the value and ends the wait, and action is
                // called after the loop, once the popup has been cleaned up. For example, an
                // OK/Cancel popup raising onSelectResult(true) stores true here, and action(true)
                // runs the next time the coroutine resumes.
                popup.onSelectResult.AddListener(v1 =>
                {
                    handlingFinished = true;
                    value1 = v1;
                });
            }

            // ブロック明る
            popup.blocker.SetActive(isBlock);

            // アニメーション
            animationManager.ScaleAnimationFromMinToMax(popup.gameObject);

            // ポップアップビューの処理が完了したら
            popup.onSelectResult.AddListener(v1 =>
            {
                if (!popup.blocker.IsNull())
                {
                    // ブロック解除
                    popup.blocker.SetActive(false);
                }

                // 削除
                if (isDestory)
                {
                    Destroy(popup.gameObject);
                }

                // コルーチン終了
                handlingFinished = true;

                // ネスト地帯回避
                if (action != null)
                {
                    popup.onSelectResult.RemoveListener(action);
                }
            });

            // 終了まで待機
            while (!handlingFinished)
                yield return null;

            // This runs only after handlingFinished became true, so the caller sees the popup
            // already hidden and, with isDestory, already scheduled for destruction.
            if (action != null)
            {
                action(value1);
            }
        }

        /// <summary>
        /// ポップアップビューを実行する
        /// </summary>
        /// <param name="popup">ポップアップビューのインスタンスを設定する</param>
        /// <param name="action">OK実行イベント</param>
        /// <param name="isBlock">入力をブロックするフラグ</param>
        public static IEnumerator Execute<pT, T1, T2>(
                                        pT popup,
                                        UnityAction<T1, T2> action,
                                        bool isDestory = true,
                                        bool isBlock = false)
                        where pT : GeneralPopupView, IPopupExecute<T1, T2>
        {
            // 表示
            popup.gameObject.SetActive(true);

            // 初期化
            var handlingFinished = false;
            // Two-argument form of the same scheme: both values are captured together and passed
            // to action once the wait ends.
            T1 value1 = default(T1);
            T2 value2 = default(T2);

            if (action != null)
            {
                popup.onSelectResult.AddListener((v1, v2) =>
                {
                    handlingFinished = true;
                    value1 = v1;
                    value2 = v2;
                });
            }

            // ブロック明る
            popup.blocker.SetActive(isBlock);

            // アニメーション
            animationManager.ScaleAnimationFromMinToMax(popup.gameObject);

            // ポップアップビューの処理が完了したら
            popup.onSelectResult.AddListener((v1, v2) =>
            {
                if (!popup.blocker.IsNull())
                {
                    // ブロック解除
                    popup.blocker.SetActive(false);
                }

                // 削除
                if (isDestory)
                {
                    Destroy(popup.gameObject);
                }

                // コルーチン終了
                handlingFinished = true;

                // ネスト地帯回避
                if (action != null)
                {
                    popup.onSelectResult.RemoveListener(action);
                }
            });

            // 終了まで待機
            while (!handlingFinished)
                yield return null;

            if (action != null)
            {
                action(value1, value2);
            }
        }

        /// <summary>
        /// ポップアップビューを実行する
        /// </summary>
        /// <param name="popup">ポップアップビューのインスタンスを設定する</param>
        /// <param name="action">OK実行イベント</param>
        /// <param name="isBlock">入力をブロックするフラグ</param>
        public static IEnumerator Execute<pT, T1, T2, T3>(
                                        pT popup,
                                        UnityAction<T1, T2, T3> action,
                                        bool isDestory = true,
                                        bool isBlock = false)
                        where pT : GeneralPopupView, IPopupExecute<T1, T2, T3>
        {
            // 表示
            popup.gameObject.SetActive(true);

            // 初期化
            var handlingFinished = false;

            // Three-argument form, with the same capture-then-call order as the overloads above.
            T1 value1 = default(T1);
            T2 value2 = default(T2);
            T3 value3 = default(T3);

            if (action != null)
            {
                popup.onSelectResult.AddListener((v1, v2, v3) =>
                {
                    handlingFinished = true;
                    value1 = v1;
                    value2 = v2;
                    value3 = v3;
                });
            }

            // ブロック明る
            popup.blocker.SetActive(isBlock);

            // アニメーション
            animationManager.ScaleAnimationFromMinToMax(popup.gameObject);

            // ポップアップビューの処理が完了したら
            popup.onSelectResult.AddListener((v1, v2, v3) =>
            {
                if (!popup.blocker.IsNull())
                {
                    // ブロック解除
                    popup.blocker.SetActive(false);
                }

                // 削除
                if (isDestory)
                {
                    Destroy(popup.gameObject);
                }

                // コルーチン終了
                handlingFinished = true;

                // ネスト地帯回避
                if (action != null)
                {
                    popup.onSelectResult.RemoveListener(action);
                }
            });

            // 終了まで待機
            while (!handlingFinished)
                yield return null;

            if (action != null)
            {
                action(value1, value2, value3);
            }
        }
        #endregion
    }
}

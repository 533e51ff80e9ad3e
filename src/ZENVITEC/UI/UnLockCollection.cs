using UnityEngine;
using UnityEngine.UI;
using DesignScriptEditor;
using ZENVITEC.Context;

namespace ZENVITEC.UI
{
    /// <summary>
    /// 入手条件付きアイコン.
    /// </summary>
    public class UnLockCollection : Solnemex.SolnemexBehaviour, IDesignScript
    {
        /// <summary>ボタン.</summary>
        [SerializeField]
        private Button _button;
        [DesignScript("ボタン", "ボタン", kind = "Collection", index = 0, link = true)]
        public virtual Button button
        {
            set { _button = value; }
            get { return _button; }
        }

        /// <summary>入手条件アイコン.</summary>
        [SerializeField]
        private Image _unLockImage;
        [DesignScript("入手条件アイコン", "入手条件アイコン", kind = "Collection", index = 0, link = true)]
        public virtual Image unLockImage
        {
            set { _unLockImage = value; }
            get { return _unLockImage; }
        }

        /// <summary>
        /// 生成.
        /// </summary>
        /// <param name="parent">親要素.</param>
        public static UnLockCollection Create(Transform parent)
        {
            // The new instance has no click listener until Innitialize is called.
            return Util.InstantiateUI<UnLockCollection>(Environment.Resource.LobbyUnLockCollection, parent);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="isUnit">ユニットかの判定.</param>
        public void Innitialize(bool isUnit)
        {
            InternalContext.Initialize(this, isUnit);
        }

        /// <summary>
        /// 内部処理.
        /// </summary>
        protected abstract class InternalContext : LobbyContextAbstract
        {
            /// <summary>
            /// 初期化.
            /// </summary>
            /// <param name="panel">パネル.</param>
            public static void Initialize(UnLockCollection panel,bool isUnit)
            {
                AddEvent(panel,isUnit);
            }

            /// <summary>
            /// イベント登録.
            /// </summary>
            public static void AddEvent(UnLockCollection panel,bool isUnit)
            {
                // The argument 0 is the same for both targets; only the event raised differs
                // between the unit menu and the magic menu.
                if (isUnit)
                {
                    panel.button.onClick.AddListener(() =>
                    {
                        lobbyDataManager.onClickUnitMenu_SelectUnit.Invoke(0);
                    });
                }
                else
                {
                    panel.button.onClick.AddListener(() =>
                    {
                        lobbyDataManager.onClickMagicMenu_SelectMagic.Invoke(0);
                    });
                }
            }
        }
    }
}

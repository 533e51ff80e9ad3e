/*
 * Builds a clickable banner from a prefab, stores its image address, link address and in-app flag,
 * and fetches the banner picture from a remote address once the object starts. The static Create
 * overloads instantiate the prefab and then set imageUrl, linkUrl and isOpenInApp. Awake hides the
 * image and forwards button clicks to onClickBanner, and Start begins the download only when
 * linkUrl is non-empty. The download runs as a coroutine whose callback hands the sprite to
 * SetBannerImage, which shows it and sizes the layout element to fit inside the parent while
 * keeping the sprite's aspect ratio.
 */
using System;
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC
{
    /// <summary>
    /// バナーボタンクラス
    /// </summary>
    public class BannerButton : Solnemex.SolnemexBehaviour
    {
        #region event
        /// <summary>
        /// ボタンを押した時に呼ばれるイベントハンドラ
        /// </summary>
        public event Action<BannerButton> onClickBanner;
        #endregion

        #region ビルダー
        /// <summary>
        /// 生成
        /// </summary>
        public static BannerButton Create()
        {
            return Util.InstantiateUI<BannerButton>(Environment.Resource.BannerButton);
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static BannerButton Create(Data.WebLinkInfo info)
        {
            return Create(info.banner_url, info.address, info.isOpenInApp);
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static BannerButton Create(string imageUrl, string linkUrl, bool isOpenInApp)
        {
            // The properties are assigned right after instantiation, and Start, which reads
            // linkUrl and imageUrl, runs later. The values set here are therefore the ones the
            // load uses.
            var view = Create();
            view.imageUrl = imageUrl;
            view.linkUrl = linkUrl;
            view.isOpenInApp = isOpenInApp;
            return view;
        }
        #endregion

        #region field
        /// <summary>
        /// ボタンコンポーネント
        /// </summary>
        [SerializeField]
        private Button _button;

        /// <summary>
        /// ボタンコンポーネント
        /// </summary>
        protected virtual Button button
        {
            get { return _button; }
            set { _button = value; }
        }

        /// <summary>
        /// 画像コンポーネント
        /// </summary>
        [SerializeField]
        private Image _image;

        /// <summary>
        /// 画像コンポーネント
        /// </summary>
        protected virtual Image image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// レイアウトコンポーネント
        /// </summary>
        [SerializeField]
        private LayoutElement _layoutElement;

        /// <summary>
        /// レイアウトコンポーネント
        /// </summary>
        protected virtual LayoutElement layoutElement
        {
            get { return _layoutElement; }
            set { _layoutElement = value; }
        }

        /// <summary>
        /// 取得URL
        /// </summary>
        public virtual string imageUrl { get; protected set; }

        /// <summary>
        /// 遷移先URL
        /// </summary>
        public virtual string linkUrl { get; protected set; }

        /// <summary>
        /// アプリ内で開くか
        /// </summary>
        public virtual bool isOpenInApp{get;protected set;}

        /// <summary>
        /// 読み込みコルーチン
        /// </summary>
        protected virtual Coroutine loadingCoroutine { get; set; }
        #endregion

        #region method
        /// <summary>
        /// 起床後に呼ばれる
        /// </summary>
        protected virtual void Awake()
        {
            // The image stays hidden until a sprite arrives, so nothing is drawn while loading or
            // when the download returns nothing.
            image.enabled = false;

            // ボタン設定
            if(!button.IsNull())
            {
                button.onClick.AddListener(() => 
                {
                    // The event field is null while nobody is subscribed, so in that case the
                    // click is dropped.
                    if(onClickBanner.IsNull())return;
                    onClickBanner(this);
                });
            }
        }

        /// <summary>
        /// リンク先がある場合画像取得
        /// </summary>
        protected virtual void Start()
        {
            // リンク先が空文字かチェック
            if(!linkUrl.IsNullOrEmpty())
            {
                // Only linkUrl is checked here, but the picture is fetched from imageUrl.
                LoadBannerImage(imageUrl);
            }
        }

        /// <summary>
        /// 画像をバナーにセットする
        /// </summary>
        public virtual void SetBannerImage(Sprite sprite)
        {
            image.enabled = true;
            image.sprite = sprite;

            // レイアウトコンポーネントがなければ、参照しない
            if(layoutElement.IsNull()) return;

            // 親のRectTransformがなければ、以下を実施しない
            var rect = Util.GetComponentTry<RectTransform>(transform.parent);
            if(rect.IsNull())return;

            // 自身のRectTransformがなければ、参照しない
            var thisRect = Util.GetComponentTry<RectTransform>(this);
            if(thisRect.IsNull())return;

            // 画像を親の長方形に収まるようにアスペクト比を保持して 大きさをリサイズする
            var size = sprite.rect.size;
            // Each scale is the factor that makes one side of the sprite match the parent, and
            // taking the smaller one keeps both sides inside. For a 600x200 parent and a 1200x300
            // sprite, heightScale is 0.667 and widthScale is 0.5, so the preferred size becomes
            // 600x150.
            var heightScale =  rect.sizeDelta.y / size.y;
            var widthScale =  rect.sizeDelta.x / size.x;
            var scale = Mathf.Min(heightScale,widthScale);
            var spriteWidth = size.x * scale;
            var spriteHeight = size.y * scale;
            layoutElement.preferredWidth = spriteWidth;
            layoutElement.preferredHeight = spriteHeight;
        }

        /// <summary>
        /// バナー画像を読み込む
        /// </summary>
        public virtual void LoadBannerImage(string imageUrl)
        {
            // 読み込み
            StartCoroutine(LoadBannerImageInternal(imageUrl));
        }

        /// <summary>
        /// バナー画像を読み込む
        /// </summary>
        protected virtual IEnumerator LoadBannerImageInternal(string imageUrl)
        {
            // The loader's coroutine is kept in loadingCoroutine and yielded, so this coroutine
            // ends when the download does. A null sprite returns early and leaves the banner
            // hidden.
            loadingCoroutine = Context.Load.LoadSpriteFromRemote(res => 
            {
                // nullチェック
                if(res.IsNull())return;
                
                // バナーリサイズ
                SetBannerImage(res);

            }, imageUrl);

            // コルーチンの終了待ち
            yield return loadingCoroutine;
        }
        #endregion
    }
}

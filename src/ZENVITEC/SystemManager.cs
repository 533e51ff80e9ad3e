using UnityEngine;

using Solnemex;

namespace ZENVITEC
{
    /// <summary>
    /// アプリケーション全体の管理
    /// The managers that live for the whole run of the application. SceneInit fills them in order;
    /// the host object survives scene loads, and StartWork hands the managers their per-frame work.
    /// </summary>
    public class SystemManager : SolnemexSingletonBehaviour<SystemManager>
    {
        public CoroutineManager coroutineManager { get; set; }
        public CanvasManager canvasManager { get; set; }
        public UI.ScreenFade screenFade { get; set; }
        public TouchEffectCtrl touchEffect { get; set; }
        public GameObject titleLogo { get; set; }
        public DownloadManager downloadManager { get; set; }
        public AppDataManager appDataManager { get; set; }
        public LocalizeManager localizeManager { get; set; }
        public LoadingManager loadingManager { get; set; }
        public BgmManager bgmManager { get; set; }
        public AssetBundleManager assetBundleManager { get; set; }
        public SoundManager soundManager { get; set; }
        public MasterDataManager masterDataManager { get; set; }
        public DeviceDebugManager logManager { get; set; }
        public UI.Load.MatchingBackControl matchingBack { get; set; }

        /// <summary>
        /// 通信の暗号化情報
        /// </summary>
        public Packet.CryptInfo cryptInfo { get; set; } = new Packet.CryptInfo();

        /// <summary>
        /// True once StartWork has run: from then on the managers' Update runs every frame.
        /// </summary>
        protected virtual bool isWorking { get; set; }

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// 各マネージャーの毎フレーム処理を開始する
        /// </summary>
        public virtual void StartWork()
        {
            isWorking = true;
        }

        protected virtual void Update()
        {
            if (!isWorking)
            {
                return;
            }

            AppManagerAbstract[] managers = { assetBundleManager, soundManager };
            foreach (var manager in managers)
            {
                if (manager != null)
                {
                    manager.Update();
                }
            }
        }
    }
}

using System.Collections;

using Solnemex;

namespace ZENVITEC
{
    /// <summary>
    /// ロビーシーン管理
    /// Holds the lobby's connection and managers. It is made by the first lobby access (the
    /// connect at start-up, before the lobby's map scene loads), so it survives scene loads until
    /// SceneLobby.ExitSceneExec releases it. The application-wide managers are SystemManager's.
    /// </summary>
    public class LobbySceneManager : SolnemexSingletonBehaviour<LobbySceneManager>
    {
        protected virtual SystemManager systemManager { get { return SystemManager.instance; } }

        public CoroutineManager coroutineManager { get { return systemManager.coroutineManager; } }
        public CanvasManager canvasManager { get { return systemManager.canvasManager; } }
        public DownloadManager downloadManager { get { return systemManager.downloadManager; } }
        public AssetBundleManager assetBundleManager { get { return systemManager.assetBundleManager; } }
        public MasterDataManager masterDataManager { get { return systemManager.masterDataManager; } }
        public SoundManager soundManager { get { return systemManager.soundManager; } }

        /// <summary>
        /// ロビーサーバーとの接続
        /// </summary>
        public ConnectionManager lobbyConnectionManager { get; set; }
        public LobbyCanvasManager lobbyCanvasManager { get; protected set; }
        public LobbyDataManager lobbyDataManager { get; protected set; }

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// ロビーのマネージャーを生成する
        /// The data manager comes first: the canvas manager's panels read it.
        /// </summary>
        public virtual IEnumerator Initialize()
        {
            lobbyDataManager = new LobbyDataManager(this);
            lobbyCanvasManager = new LobbyCanvasManager(this);
            yield break;
        }

        /// <summary>
        /// Received packets are read here, once a frame.
        /// </summary>
        protected virtual void Update()
        {
            if (lobbyConnectionManager != null)
            {
                lobbyConnectionManager.Update();
            }
        }
    }
}

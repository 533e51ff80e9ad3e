using System.Collections;

using Solnemex;

namespace ZENVITEC
{
    /// <summary>
    /// バトルシーン管理
    /// Holds the battle's connection and managers for one battle; SceneBattle.ExitSceneExec
    /// releases it. The application-wide managers are SystemManager's.
    /// </summary>
    public class BattleSceneManager : SolnemexSingletonBehaviour<BattleSceneManager>
    {
        protected virtual SystemManager systemManager { get { return SystemManager.instance; } }

        public CoroutineManager coroutineManager { get { return systemManager.coroutineManager; } }
        public CanvasManager canvasManager { get { return systemManager.canvasManager; } }
        public DownloadManager downloadManager { get { return systemManager.downloadManager; } }
        public AssetBundleManager assetBundleManager { get { return systemManager.assetBundleManager; } }
        public MasterDataManager masterDataManager { get { return systemManager.masterDataManager; } }
        public SoundManager soundManager { get { return systemManager.soundManager; } }

        /// <summary>
        /// バトルサーバーとの接続
        /// </summary>
        public ConnectionManager battleConnectionManager { get; protected set; }
        public EffectManager effectManager { get; protected set; }
        public MagicCardManager magicCardManager { get; protected set; }
        public SkillCollisionManager skillCollisionManager { get; protected set; }
        public UnitControllerManager unitControllerManager { get; protected set; }
        public MapManager mapManager { get; protected set; }
        public BattleCanvasManager battleCanvasManager { get; protected set; }
        public BattleGameDataManager battleGameDataManager { get; protected set; }

        /// <summary>
        /// バトルのマネージャーを生成する
        /// The battle time comes from the match; the count down before the start is the master
        /// data's BattleReadyWaitTime.
        /// </summary>
        public virtual IEnumerator Initialize(SceneBattle.ImatchingData matchingData)
        {
            battleConnectionManager = new ConnectionManager(this);
            effectManager = new EffectManager(this);
            magicCardManager = new MagicCardManager(this);
            skillCollisionManager = new SkillCollisionManager(this);
            unitControllerManager = new UnitControllerManager(this);
            mapManager = new MapManager(this);
            battleCanvasManager = new BattleCanvasManager(this);
            battleGameDataManager = new BattleGameDataManager(this, matchingData.battleTime, masterDataManager.constData.BattleReadyWaitTime);
            yield break;
        }

        /// <summary>
        /// Received packets are read here, once a frame, with the managers' own per-frame work.
        /// </summary>
        protected virtual void Update()
        {
            AppManagerAbstract[] managers = { battleConnectionManager, effectManager, skillCollisionManager };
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

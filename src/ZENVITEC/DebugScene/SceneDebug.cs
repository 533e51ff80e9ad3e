/*
 * Start shows the version text, wires up cache clearing and names the rows of the game server and
 * resource server tables from debugSetting. OnStartButton then writes the toggle states, the
 * counter values and the chosen servers into Environment before loading the Init scene. Table
 * selections are used directly as indexes into the same arrays that named the rows, so those
 * arrays must stay as they were between the two calls.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    /// <summary>
    /// Holds inspector-assigned references to the menu items (their own behaviour lives in the item
    /// classes) and fills the server tables from the debug settings. OnStartButton, called by the
    /// scene's start button, copies the chosen values into Environment and loads the Init scene.
    /// </summary>
    public class SceneDebug : SolnemexBehaviour, IDesignScript
    {
        //アプリケーションバージョン
        [SerializeField]
        private SceneDebugInfo _appVersionInfo;
        public virtual SceneDebugInfo appVersionInfo
        {
            get { return this._appVersionInfo; }
            set { this._appVersionInfo = value; }
        }

        //フォントリスト
        [SerializeField]
        private SceneDebugPageTable _fontListTable;
        public virtual SceneDebugPageTable fontListTable
        {
            get { return this._fontListTable; }
            set { this._fontListTable = value; }
        }

        //アカウント
        [SerializeField]
        private SceneDebugTable _garnorexIdTable;
        public virtual SceneDebugTable garnorexIdTable
        {
            get { return this._garnorexIdTable; }
            set { this._garnorexIdTable = value; }
        }

        //言語コード
        [SerializeField]
        private SceneDebugTable _langCodeTable;
        public virtual SceneDebugTable langCodeTable
        {
            get { return this._langCodeTable; }
            set { this._langCodeTable = value; }
        }

        //ゲームサーバー
        [SerializeField]
        private SceneDebugTable _gameSeverTable;
        public virtual SceneDebugTable gameSeverTable
        {
            get { return this._gameSeverTable; }
            set { this._gameSeverTable = value; }
        }

        //デバッグマップ
        [SerializeField]
        private SceneDebugCount _debugMapNo;
        public virtual SceneDebugCount debugMapNo
        {
            get { return this._debugMapNo; }
            set { this._debugMapNo = value; }
        }

        //攻撃判定表示トグル
        [SerializeField]
        private SceneDebugToggle _hitShapeVisibleToggle;
        public virtual SceneDebugToggle hitShapeVisibleToggle
        {
            get { return this._hitShapeVisibleToggle; }
            set { this._hitShapeVisibleToggle = value; }
        }

        //デバイスログトグル
        [SerializeField]
        private SceneDebugToggle _deviceLogWindowToggle;
        public virtual SceneDebugToggle deviceLogWindowToggle
        {
            get { return this._deviceLogWindowToggle; }
            set { this._deviceLogWindowToggle = value; }
        }

        //キャッシュ削除
        [SerializeField]
        private SceneDebugButton _cacheClearButton;
        /// <summary>
        /// Start attaches the cache clear (Caching.CleanCache) to its button.
        /// </summary>
        public virtual SceneDebugButton cacheClearButton
        {
            get { return this._cacheClearButton; }
            set { this._cacheClearButton = value; }
        }

        //リソースサーバー
        [SerializeField]
        private SceneDebugTable _resourceServerTable;
        public virtual SceneDebugTable resourceServerTable
        {
            get { return this._resourceServerTable; }
            set { this._resourceServerTable = value; }
        }

        //AIトグル
        [SerializeField]
        private SceneDebugToggle _enableAIToggle;
        public virtual SceneDebugToggle enableAIToggle
        {
            get { return this._enableAIToggle; }
            set { this._enableAIToggle = value; }
        }

        //デッキ枚数
        [SerializeField]
        private SceneDebugCount _deckUnitCount;
        /// <summary>
        /// The serialized field is _deckUnitCount, but it is exposed as battleUnitCount;
        /// OnStartButton copies its value into Environment.battleUnitCount.
        /// </summary>
        public virtual SceneDebugCount battleUnitCount
        {
            get { return this._deckUnitCount; }
            set { this._deckUnitCount = value; }
        }

        //プレイヤーAIトグル
        [SerializeField]
        private SceneDebugToggle _playerAiToggle;
        public virtual SceneDebugToggle playerAIToggle
        {
            get { return this._playerAiToggle; }
            set { this._playerAiToggle = value; }
        }

        //デバッグ設定（サーバー・アカウント・言語のリスト）
        [SerializeField]
        private DebugSettingScriptableObject _debugSetting;
        /// <summary>
        /// Start and OnStartButton both read the server arrays from this object, so it must be
        /// assigned in the scene.
        /// </summary>
        public virtual DebugSettingScriptableObject debugSetting
        {
            get { return this._debugSetting; }
            set { this._debugSetting = value; }
        }

        /// <summary>
        /// Each server table gets one row per array entry, ten rows per page, with row 0 selected.
        /// Each row's text is the serverName found at the row's overall index.
        /// </summary>
        protected virtual void Start()
        {
            this.appVersionInfo.infoText.text = Environment.appVersion;
            // Caching.CleanCache clears Unity's downloaded asset bundle cache; its bool result is
            // ignored.
            this.cacheClearButton.button.onClick.AddListener(() => Caching.CleanCache());
            this.gameSeverTable.SetListElements<SceneDebugTableCell>((index, cell) => cell.text = this.debugSetting.gameServerAddressList[index].serverName, this.debugSetting.gameServerAddressList.Length);
            this.resourceServerTable.SetListElements<SceneDebugTableCell>((index, cell) => cell.text = this.debugSetting.resServerAddressList[index].serverName, this.debugSetting.resServerAddressList.Length);
        }

        //ゲーム開始ボタン押した時の処理：選んだ設定を反映してInitシーンへ
        public virtual void OnStartButton()
        {
            Environment.Debug.isEnableAI = this.enableAIToggle.isOn;
            Environment.Debug.isPlayerAI = this.playerAIToggle.isOn;
            Environment.Debug.isShowHitCollision = this.hitShapeVisibleToggle.isOn;
            Environment.Debug.isDeviceLogWindow = this.deviceLogWindowToggle.isOn;
            // The counters hold floats and these casts truncate them, so 2.9 would become 2; with
            // the default step of 1 they hold whole numbers anyway.
            Environment.Debug.forceLoadMapNo = (int)this.debugMapNo.value;
            Environment.battleUnitCount = (int)this.battleUnitCount.value;
            // selectIndex is an overall row index kept within the page currently shown, so it
            // indexes directly into the array that built the rows.
            var gameServer = this.debugSetting.gameServerAddressList[this.gameSeverTable.selectIndex];
            Environment.lobbyIp = gameServer.ipAddress;
            Environment.lobbyPort = gameServer.portNo;
            // Uses the same kind of lookup for the resource server, but only its address is used.
            Environment.Path.resourceServerAddress = this.debugSetting.resServerAddressList[this.resourceServerTable.selectIndex].ipAddress;
            // Called last, so the Init scene is requested only after every value above has been
            // written.
            SceneInit.ChangeToInit();
        }
    }
}

/*
 * Holds the landscape and portrait variants of the battle control HUD and passes the player input
 * setter to both. Each BattleMainPanel initializes its controller pad and unit info list, and
 * keeps the camera rotation lock toggle in step with the saved game config.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle.Hud
{
    // ユニット操作系コントローラ
    public class BattleMainControl : UIVariablePanel
    {
        // 取得はlandscapeUi,portraitUiから行う
        public BattleMainPanel landscapeUi { get; protected set; } = null;
        public BattleMainPanel portraitUi { get; protected set; } = null;

        // 戦場生成後に各opne/間接呼び出し初期化
        public virtual void Initialize(PlayerInputSetter setter)
        {
            // landscapeUi and portraitUi stay null until this runs, and both variants are
            // initialized, not only the one on screen.
            landscapeUi = Util.FindReference<BattleMainPanel>(landscapePrefabObject);
            portraitUi = Util.FindReference<BattleMainPanel>(portraitPrefabObject);
            landscapeUi.Initialize(setter);
            portraitUi.Initialize(setter);
        }
    }

    public class BattleMainPanel : UIPanel
    {
        // 左下のユニット操作系コントローラ
        [SerializeField]
        private ControllerPad _controllerPad = null;
        // 右上の操作ユニット情報
        [SerializeField]
        private UnitInfoList _unitInfoList = null;
        // カメラ回転ロック
        [SerializeField]
        private Toggle _rotateLockToggle = null;

        public ControllerPad controllerPad { get { return _controllerPad; } }
        public UnitInfoList unitInfoList { get { return _unitInfoList; } }
        public virtual Toggle rotateLockToggle { get { return _rotateLockToggle; } }

        // 戦場生成後に各opne/間接呼び出し初期化
        public virtual void Initialize(PlayerInputSetter setter)
        {
            controllerPad.Initialize(setter);
            unitInfoList.Initialize();
        }

        protected override void Awake()
        {
            _rotateLockToggle.onValueChanged.AddListener(OnClickRotateLock);
        }

        protected override void OnEnable()
        {
            // Re-read from config each time the panel is enabled. If this changes isOn, the Awake
            // listener fires and saves the same value back.
            rotateLockToggle.isOn = Environment.GameConfig.isRotateEasyLock;
        }

        protected virtual void OnClickRotateLock(bool value)
        {
            Environment.GameConfig.isRotateEasyLock = value;
            Environment.GameConfig.SaveConfig();
        }
    }
}

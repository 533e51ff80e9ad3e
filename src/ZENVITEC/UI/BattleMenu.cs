using System;
using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Design-side view holding the lobby battle screen's widgets. One instance exists per screen
  /// orientation, and the controller fills both.
  /// </summary>
  public class BattleMenu :
    SolnemexBehaviour,
    IDesignScript
  {
    [SerializeField] private Button _startButton;
    [SerializeField] private Button _killChestButton;
    [SerializeField] private Button _freeChestButton;
    [SerializeField] private Button _achievementButton;
    [SerializeField] private Button _mailButton;
    [SerializeField] private Button _playInfoButton;
    [SerializeField] private Button _settingButton;
    [SerializeField] private Button _rankingButton;
    [SerializeField] private Toggle _recToggle;
    [SerializeField] private RectTransform[] _chestSlot;
    [SerializeField] private GameObject _characterImageAnchor;
    [SerializeField] private BattleUserInfoControl _battleUserInfo;
    [SerializeField] private Text _arenaText;
    [SerializeField] private RectTransform _bannderArea;
    [SerializeField] private Button _webFaqButton;
    [SerializeField] private Button _webInfoButton;
    [SerializeField] private Button _dbg_userIdShowButton;
    [SerializeField] private Button _gameOptionButton;
    /// <summary>
    /// Backs the screen-rotation lock setting. Awake wires it, and OnEnable syncs it from the saved
    /// config.
    /// </summary>
    [SerializeField] private Toggle _rotateLockToggle;

    /// <summary>
    /// Plain pass-through accessors for the serialized widgets. The controller reads them to wire
    /// events and fill text.
    /// </summary>
    public virtual Button startButton
    {
      get { return _startButton; }
      set { _startButton = value; }
    }

    public virtual Button killChestButton
    {
      get { return _killChestButton; }
      set { _killChestButton = value; }
    }

    public virtual Button freeChestButton
    {
      get { return _freeChestButton; }
      set { _freeChestButton = value; }
    }

    public virtual Button achievementButton
    {
      get { return _achievementButton; }
      set { _achievementButton = value; }
    }

    public virtual Button mailButton
    {
      get { return _mailButton; }
      set { _mailButton = value; }
    }

    public virtual Button playInfoButton
    {
      get { return _playInfoButton; }
      set { _playInfoButton = value; }
    }

    public virtual Button settingButton
    {
      get { return _settingButton; }
      set { _settingButton = value; }
    }

    public virtual Button rankingButton
    {
      get { return _rankingButton; }
      set { _rankingButton = value; }
    }

    public virtual Toggle recToggle
    {
      get { return _recToggle; }
      set { _recToggle = value; }
    }

    public virtual RectTransform[] chestSlot
    {
      get { return _chestSlot; }
      set { _chestSlot = value; }
    }

    public virtual GameObject characterImageAnchor
    {
      get { return _characterImageAnchor; }
      set { _characterImageAnchor = value; }
    }

    public virtual BattleUserInfoControl battleUserInfo
    {
      get { return _battleUserInfo; }
      set { _battleUserInfo = value; }
    }

    public virtual Text arenaText
    {
      get { return _arenaText; }
      set { _arenaText = value; }
    }

    public virtual RectTransform bannderArea
    {
      get { return _bannderArea; }
      set { _bannderArea = value; }
    }

    public virtual Button webFaqButton
    {
      get { return _webFaqButton; }
      set { _webFaqButton = value; }
    }

    public virtual Button webInfoButton
    {
      get { return _webInfoButton; }
      set { _webInfoButton = value; }
    }

    public virtual Button dbg_userIdShowButton
    {
      get { return _dbg_userIdShowButton; }
      set { _dbg_userIdShowButton = value; }
    }

    /// <summary>
    /// Read-only, unlike the other accessors: the option button and the rotation toggle can only be
    /// assigned in the inspector.
    /// </summary>
    public virtual Button gameOptionButton { get { return _gameOptionButton; } }
    public virtual Toggle rotateLockToggle { get { return _rotateLockToggle; } }

    /// <summary>
    /// Registers the listener once per object lifetime. Registering in OnEnable instead would add a
    /// duplicate listener each time the menu is re-enabled.
    /// </summary>
    protected virtual void Awake()
    {
      _rotateLockToggle.onValueChanged.AddListener(OnClickRotateLock);
    }

    /// <summary>
    /// Runs on every enable, so the toggle reflects the saved value even if it changed while this
    /// menu was hidden. Assigning isOn fires onValueChanged when the value differs, which calls
    /// OnClickRotateLock and saves the same value back.
    /// </summary>
    protected virtual void OnEnable()
    {
      rotateLockToggle.isOn = Environment.GameConfig.isRotateEasyLock;
    }

    /// <summary>
    /// Each change is written to the config and saved at once, so the setting outlives the session.
    /// </summary>
    protected virtual void OnClickRotateLock(bool value)
    {
      Environment.GameConfig.isRotateEasyLock = value;
      Environment.GameConfig.SaveConfig();
    }
  }
}

/*
 * Tracks whether the screen is landscape or portrait by comparing its width and height, raises an
 * event when that shape changes, and lets callers freeze the reported orientation. Static members
 * forward to the singleton instance, and the virtual instance members let subclasses replace each
 * piece. Awake keeps the object across scene loads and takes a first reading, and LateUpdate polls
 * again every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class DeviceRotateProvider : Solnemex.SolnemexSingletonBehaviour<DeviceRotateProvider>
{

    public class RotateDeviceEvent : UnityEvent<DeviceRotateType>
    {

    }


    [SerializeField]
    RotateDeviceEvent __onRotateDevice = new RotateDeviceEvent();
    DeviceRotateType __lockRotateType;
    bool __isLockRotate;

    DeviceRotateType __lastRotateType;



    public virtual DeviceRotateType _lockRotateType
    {
        get => __lockRotateType;
        protected set => __lockRotateType = value;
    }

    public static DeviceRotateType lockRotateType
    {
        get => instance._lockRotateType;
        protected set => instance._lockRotateType = value;
    }

    public virtual bool _isLockRotate
    {
        get => __isLockRotate;
        set
        {
            __isLockRotate = value;
            // Locking captures the orientation at that moment. Unlocking keeps the old locked
            // value, which has no effect because _activeRotateType checks the flag first.
            _lockRotateType = !__isLockRotate ? _lockRotateType : _currentRotateType;

            if (__isLockRotate)
                Screen.orientation = Screen.orientation;
            else
                Screen.orientation = ScreenOrientation.AutoRotation;
        }
    }

    public static bool isLockRotate
    {
        get => instance._isLockRotate;
        set => instance._isLockRotate = value;
    }

    protected virtual DeviceRotateType _lastRotateType
    {
        get => __lastRotateType;
        set => __lastRotateType = value;
    }

    /// <summary>
    /// Only a screen strictly wider than tall is Landscape, so 1920 wide by 1080 high gives
    /// Landscape and a square screen gives Portrait.
    /// </summary>
    public virtual DeviceRotateType _currentRotateType => Screen.height < Screen.width ? DeviceRotateType.Landscape : DeviceRotateType.Portrait;

    public static DeviceRotateType currentRotateType => instance._currentRotateType;

    public virtual DeviceRotateType _activeRotateType => !_isLockRotate ? _currentRotateType : _lockRotateType;

    public static DeviceRotateType activeRotateType => instance._activeRotateType;

    public virtual bool _isActivePortrait => _activeRotateType == DeviceRotateType.Portrait;

    public static bool isActivePortrait => instance._isActivePortrait;

    public virtual bool _isActiveLandscape => _activeRotateType == DeviceRotateType.Landscape;

    public static bool isActiveLandscape => instance._isActiveLandscape;

    public virtual RotateDeviceEvent _onRotateDevice => __onRotateDevice;

    public static RotateDeviceEvent onRotateDevice => instance._onRotateDevice;


    protected virtual void UpdateRotate()
    {
        // Fires only on a change. The first call, from Awake, compares against the field's default
        // value, so listeners may get one event at startup.
        if (_lastRotateType != _currentRotateType)
        {
            _onRotateDevice.Invoke(_currentRotateType);

            _lastRotateType = _currentRotateType;
        }
    }



    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);

        UpdateRotate();
    }

    protected virtual void LateUpdate()
    {
        UpdateRotate();
    }
}

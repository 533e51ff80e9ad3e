/*
 * Panel with one child object per screen orientation that shows whichever one matches
 * DeviceRotateProvider. Awake subscribes to the rotation event and applies the current orientation
 * at once. OnDestroy unsubscribes and destroys both objects. The generic subclass finds a
 * component of type T on each object on first access and returns the one for the current
 * orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
	/// <summary>
	/// Anserの基底ベースPanel.
	/// </summary>
	public class UIVariablePanel : UIPanel
	{
        /// <summary>
        /// Both fields may point to the same object; OnChangeOrientation handles that case
        /// separately.
        /// </summary>
        [SerializeField] private GameObject _portraitPrefabObject;
        [SerializeField] private GameObject _landscapePrefabObject;
        
        /// <summary>
        /// Portrait表示用のプレハブ.
        /// </summary>
        public virtual GameObject portraitPrefabObject { get { return _portraitPrefabObject; } }
        
        /// <summary>
        /// Landscape表示用のプレハブ.
        /// </summary>
        public virtual GameObject landscapePrefabObject { get { return _landscapePrefabObject; } }

        /// <summary>
        /// 現在方向のプレハブ.
        /// </summary>
        public virtual GameObject currentPrefabObject { get { return isActivePortrait ? portraitPrefabObject : landscapePrefabObject; } }

        /// <summary>
        /// 縦かどうかの判定.
        /// </summary>
        public virtual bool isActivePortrait { get { return DeviceRotateProvider.isActivePortrait; } }
        
        /// <summary>
        /// 横かどうかの判定
        /// </summary>
        public virtual bool isActiveLandscape { get { return DeviceRotateProvider.isActiveLandscape; } }

        /// <summary>
        /// Lets callers reapply the layout without waiting for a rotation event. The rotate type
        /// passed here is not read by the base OnChangeOrientation.
        /// </summary>
        public virtual void OptimizeForCurrentOrientation()
        {
            OnChangeOrientation(DeviceRotateProvider.activeRotateType);
        }

        /// <summary>
        /// Visibility comes from the provider's isActivePortrait and isActiveLandscape, not from
        /// rotateType.
        /// </summary>
        protected virtual void OnChangeOrientation(DeviceRotateType rotateType)
        {
            // 同じ場合の対応.
            if(portraitPrefabObject == landscapePrefabObject)
            {
                // When one object serves both orientations it is always kept active. Without this
                // early return, the two SetActive calls would fight: in portrait, true is set and
                // then false, which would hide it.
                portraitPrefabObject.SetActive(true);
                return;
            }
            
            // 方向制御.
            portraitPrefabObject.SetActive(isActivePortrait);
            // If the provider reports neither orientation, both objects end up hidden.
            landscapePrefabObject.SetActive(isActiveLandscape);
        }
		
        /// <summary>
		/// 処理が開始される前に一度だけ実行される.
		/// </summary>
		protected override void Awake()
		{
			// base.Awake runs first, so back-button auto-binding is done before the orientation is
			// applied.
			base.Awake();

            // The listener is removed in OnDestroy, so the provider does not keep a reference to this
            // panel after it is destroyed.
            DeviceRotateProvider.onRotateDevice.AddListener(OnChangeOrientation);
            // Applying the orientation right away shows the correct object before any rotation
            // event arrives.
            OptimizeForCurrentOrientation();
        }
		/// <summary>
		/// 破棄.
		/// </summary>
		protected override void OnDestroy()
		{
			DeviceRotateProvider.onRotateDevice.RemoveListener(OnChangeOrientation);
			// The backing fields are used directly, so overrides of the prefab properties do not
			// change what gets destroyed.
			if (_portraitPrefabObject.IsNotNull())
			{
				Util.DestroyUnityObject(_portraitPrefabObject);
			}
			if (_landscapePrefabObject.IsNotNull())
			{
				Util.DestroyUnityObject(_landscapePrefabObject);
			}

			base.OnDestroy();
		}
    }
    /// <summary>
    /// Anserの基底Panel.
    /// </summary>
    public class UIVariablePanel<T> : UIVariablePanel where T : UnityEngine.Component
    {
        /// <summary>
        /// Each cache stays null until the matching property is first read.
        /// </summary>
        private T _portraitPanel;
        private T _landscapePanel;
        
        /// <summary>
        /// Portrait表示用のPanel.
        /// </summary>
        public virtual T portraitPanel
        {
            get
            {
                if (_portraitPanel.IsNull())
                {
                    // The result is cached only when the lookup finds something. If nothing is
                    // found, the lookup is tried again on every access.
                    return _portraitPanel = Util.GetComponentTry<T>(portraitPrefabObject);
                }
                return _portraitPanel;
            }
        }
        
        /// <summary>
        /// Landscape表示用のPanel.
        /// </summary>
        public virtual T landscapePanel
        {
            get
            {
                if (_landscapePanel.IsNull())
                {
                    return _landscapePanel = Util.GetComponentTry<T>(landscapePrefabObject);
                }
                return _landscapePanel;
            }
        }

        /// <summary>
        /// 現在方向のPanel.
        /// </summary>
        public virtual T currentPanel { get { return isActivePortrait ? portraitPanel : landscapePanel; } }
    }
}

/*
 * Base panel behaviour. If auto-binding is on and no back button is assigned, Awake looks up a
 * Button by the child name in cmdButtonName_Back. LateUpdate turns an Escape key release into a
 * call to OnCancel and then a click on that button. The other Unity messages are empty virtual
 * hooks. UiPanel<T> adds an abstract entry point for typed data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Solnemex;
using Solnemex.Extension.Standard;


namespace ZENVITEC.UI
{
    /// <summary>
    /// Anserの基底パネル.
    /// </summary>
    public abstract class UIPanel : SolnemexBehaviour
    {
        /// <summary>
        /// 共通ボタンセットのまとめOPbject名.
        /// </summary>
        private readonly string _cmdButtonName_Back = "#BackButton";
        
        /// <summary>
        /// ボタンセット.
        /// </summary>
        [SerializeField]
        private CommandButtonGroup _cmdButtonGroup = new CommandButtonGroup();

        /// <summary>
        /// 共通ボタンセットのまとめOPbject名.
        /// </summary>
        public virtual string cmdButtonName_Back { get { return _cmdButtonName_Back; } }

        /// <summary>
        /// 戻るボタン.
        /// </summary>
        public virtual CommandButtonGroup cmdButtonGroup { get { return _cmdButtonGroup; } }

        /// <summary>
        /// Serializable, so the auto-bind flag and the cancel button can be set in the inspector
        /// for each panel.
        /// </summary>
        [Serializable]
        public class CommandButtonGroup
        {
            /// <summary>
            /// cmdButtonの自動Bind.
            /// </summary>
            [SerializeField] private bool _autoBindCmdButton = false;
            /// <summary>
            /// 戻るボタン.
            /// </summary>
            [SerializeField] private Button _cancelButton;
            
            /// <summary>
            /// cmdButtonの自動Bind.
            /// </summary>
            public virtual bool autoBindCmdButton { get { return this._autoBindCmdButton; } set { this._autoBindCmdButton = value; } }
            /// <summary>
            /// 戻るボタン.
            /// </summary>
            public virtual Button cancelButton { get { return this._cancelButton; } set { this._cancelButton = value; } }
        }

        /// <summary>
        /// 戻るボタンおした.
        /// </summary>
        protected virtual void OnCancel() { }

        /// <summary>
        /// 処理が開始される前に一度だけ実行される.
        /// </summary>
        protected virtual void Awake()
        {
            // The name search runs only when auto-binding is on and no button is assigned, so a
            // button set in the inspector is never replaced. Subclasses that override Awake must
            // call base to keep this step.
            if (cmdButtonGroup.autoBindCmdButton && cmdButtonGroup.cancelButton.IsNull())
            {
                cmdButtonGroup.cancelButton = Util.GetComponentInChildrenTry<Button>(this, cmdButtonName_Back);
            }
        }
        
        /// <summary>
        /// 破棄.
        /// </summary>
        protected virtual void OnDestroy() { }

        /// <summary>
        /// 無効状態になった時.
        /// </summary>
        protected virtual void OnDisable() { }
        
        /// <summary>
        /// 有効になった時.
        /// </summary>
        protected virtual void OnEnable() { }

        /// <summary>
		/// Update.
		/// </summary>
		protected virtual void Update() { }

        /// <summary>
        /// FixedUpdate.
        /// </summary>
        protected virtual void FixedUpdate() { }
        
        /// <summary>
        /// LateUpdate.
        /// </summary>
        protected virtual void LateUpdate()
		{
			// GetKeyUp is true only in the frame the key is released, so one press cancels once.
			// OnCancel runs even when no button exists. The click is sent only if the button is
			// present, active and enabled, so a hidden back button does not fire. Overrides must
			// call base.LateUpdate to keep Escape handling.
			if(this.gameObject.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape))
			{
				OnCancel();
				
				if (!cmdButtonGroup.cancelButton.IsNull() && cmdButtonGroup.cancelButton.isActiveAndEnabled)
				    cmdButtonGroup.cancelButton.onClick.Invoke ();
			}
		}
    }

    /// <summary>
    /// Anserの基底Panel.
    /// </summary>
	public abstract class UiPanel<T> : UIPanel
	{
		/// <summary>
		/// Subclasses receive their typed data here; this base class never calls it.
		/// </summary>
		public abstract void SetData(T data);
	}
}

using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// タッチしている間イベントを発生させるボタン
    /// </summary>
	[AddComponentMenu("UI/ChargeButton")]
	public class ChargeButton : Selectable
    {
        /// <summary>
        /// マルチタッチを有効にするか
        /// </summary>
		[SerializeField] 
        private bool _enableMultiTouch;

        /// <summary>
        /// マルチタッチを有効にするか
        /// </summary>
		public virtual bool enableMultiTouch
        {
			get { return _enableMultiTouch; }
			set { _enableMultiTouch = value; }
		}

        /// <summary>
        /// 最初にタッチを初めたPointerのIDを格納
        /// </summary>
		[SerializeField] 
        private int? _enableTouchId;

        /// <summary>
        /// 最初にタッチを初めたPointerのIDを格納
        /// </summary>
		protected virtual int? enableTouchId
		{
			get { return _enableTouchId; }
			set { _enableTouchId = value; }
		}
    //---------------------------------------------------------------------------------------------
    #region ClickDownEvent
        [Serializable]
        /// <summary>
        /// ボタン押下時のイベント
        /// </summary>
		public class ClickDownEvent : UnityEvent<int>{}

        /// <summary>
        /// ボタン押下時のイベントハンドラ
        /// </summary>
		[SerializeField] 
        private ClickDownEvent _onClickDown = new ClickDownEvent();

        /// <summary>
        /// ボタン押下時のイベントハンドラ
        /// </summary>
		public virtual ClickDownEvent onClickDown
        {
			get { return _onClickDown; }
			set { _onClickDown = value; }
		}
    #endregion
    //---------------------------------------------------------------------------------------------
    #region ClickUpEvent
        [Serializable]
        /// <summary>
        /// ボタン解放時のイベント
        /// </summary>
		public class ClickUpEvent : UnityEvent<int>{}

        /// <summary>
        /// ボタン解放時のイベントハンドラ
        /// </summary>
		[SerializeField] 
        private ClickUpEvent _onClickUp = new ClickUpEvent();

        /// <summary>
        /// ボタン解放時のイベントハンドラ
        /// </summary>
		public virtual ClickUpEvent onClickUp
        {
			get { return _onClickUp; }
			set { _onClickUp = value; }
		}
    #endregion
    //---------------------------------------------------------------------------------------------
    #region override methods
        /// <summary>
        /// ボタンを解放した時の処理
        /// </summary>
        /// <param name="eventData">上下左右やタッチの状態</param>
		public override void OnPointerUp(PointerEventData eventData)
		{
			// Releases raise no event while not interactable, but the stored id of the releasing
			// pointer is still cleared so later single-touch presses are accepted.
			if (!this.interactable)
			{
				if (enableTouchId.HasValue && enableTouchId.Value == eventData.pointerId) enableTouchId = null;
				return;
			}

			// With multi-touch on, every pointer raises an up event; otherwise only the pointer
			// that started the press does, and the stored id is then cleared.
			if (enableMultiTouch || (enableTouchId.HasValue && enableTouchId.Value == eventData.pointerId))
			{
				onClickUp.Invoke(eventData.pointerId);
				enableTouchId = null;
			}
		}
	
        /// <summary>
        /// ボタンを押した時の処理
        /// </summary>
        /// <param name="eventData">上下左右やタッチの状態</param>
		public override void OnPointerDown(PointerEventData eventData)
		{
			// Presses are ignored entirely while the button is not interactable.
			if (!this.interactable)return;

			// In single-touch mode a new press is ignored until the first pointer is released,
			// because the id stays set until a matching up event.
			if (enableMultiTouch || enableTouchId == null)
			{
				onClickDown.Invoke(eventData.pointerId);
				// The id is also written in multi-touch mode, so turning multi-touch off mid-press
				// makes the last pressed pointer the one that must release.
				enableTouchId = eventData.pointerId;
			}
		}
	#endregion
    }
}

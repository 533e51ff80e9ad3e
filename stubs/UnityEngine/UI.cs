// Stand-in for the Unity engine's UI components: plain holders of their values; a click, a toggle, a slider or a scroll only changes values and raises events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)this.transform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return this.value; } set { this.value = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get { return this.fill; } set { this.fill = Mathf.Clamp01(value); } }
		float fill = 1f;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
	{
		protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

		bool interactableValue = true;
		bool isPointerInside;
		bool isPointerDown;

		public bool interactable
		{
			get { return this.interactableValue; }
			set { this.interactableValue = value; this.DoStateTransition(this.currentSelectionState, false); }
		}
		public Graphic targetGraphic { get; set; }
		public Image image { get { return this.targetGraphic as Image; } set { this.targetGraphic = value; } }
		protected SelectionState currentSelectionState
		{
			get
			{
				if(!this.IsInteractable()) { return SelectionState.Disabled; }
				if(this.isPointerDown) { return SelectionState.Pressed; }
				return this.isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;
			}
		}

		public virtual bool IsInteractable()
		{
			if(!this.interactableValue) { return false; }
			foreach(CanvasGroup g in this.GetComponentsInParent<CanvasGroup>())
			{
				if(!g.interactable) { return false; }
				if(g.ignoreParentGroups) { break; }
			}
			return true;
		}
		/// <summary>
		/// This does nothing, so the target graphic never follows the state, where Unity's
		/// Selectable tints or swaps it.
		/// </summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant) { }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left) { return; }
			this.isPointerDown = true;
			this.DoStateTransition(this.currentSelectionState, false);
		}
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left) { return; }
			this.isPointerDown = false;
			this.DoStateTransition(this.currentSelectionState, false);
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { this.isPointerInside = true; this.DoStateTransition(this.currentSelectionState, false); }
		public virtual void OnPointerExit(PointerEventData eventData) { this.isPointerInside = false; this.DoStateTransition(this.currentSelectionState, false); }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
		public virtual void OnMove(AxisEventData eventData) { }
	}

	public class Button : Selectable, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return this.clicked; } set { this.clicked = value; } }

		void Press()
		{
			if(!this.IsActive() || !this.IsInteractable()) { return; }
			this.clicked.Invoke();
		}
		/// <summary>
		/// Only a submit event presses the button, as there is no pointer-click handler, unlike
		/// Unity, where a left click also invokes onClick.
		/// </summary>
		public virtual void OnSubmit(BaseEventData eventData) { this.Press(); }
	}

	public class Toggle : Selectable, ISubmitHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		ToggleGroup toggleGroup;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn
		{
			get { return this.on; }
			set
			{
				if(this.on == value) { return; }
				this.on = value;
				if(value) { this.toggleGroup?.NotifyToggleOn(this); }
				this.onValueChanged.Invoke(value);
			}
		}
		void Flip() { if(this.IsActive() && this.IsInteractable()) { this.isOn = !this.isOn; } }
		public virtual void OnSubmit(BaseEventData eventData) { this.Flip(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();
		/// <summary>
		/// The list is never filled in this stub, so turning one toggle on leaves the others on,
		/// unlike Unity.
		/// </summary>
		internal void NotifyToggleOn(Toggle t) { foreach(Toggle other in this.toggles.ToArray()) { if(other != t) { other.isOn = false; } } }
	}

	public class Slider : Selectable, IDragHandler
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float current;
		float pressed;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		public float value
		{
			get { return this.current; }
			set
			{
				float v = Mathf.Clamp(value, this.minValue, this.maxValue);
				if(this.wholeNumbers) { v = Mathf.Round(v); }
				if(this.current == v) { return; }
				this.current = v;
				this.onValueChanged.Invoke(v);
			}
		}
		// A press holds the slider's handle; a drag moves the value by the pointer's move along the slider's width.
		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);
			this.pressed = this.current;
		}
		public virtual void OnDrag(PointerEventData eventData)
		{
			if(!this.IsActive() || !this.IsInteractable() || eventData.button != PointerEventData.InputButton.Left) { return; }
			float width = this.transform is RectTransform rect ? rect.rect.width : 0f;
			if(width <= 0f) { return; }
			this.value = this.pressed + (eventData.position.x - eventData.pressPosition.x) / width * (this.maxValue - this.minValue);
		}
	}

	public class Scrollbar : Selectable, IDragHandler
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		float current;
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float value
		{
			get { return this.current; }
			set
			{
				float v = Mathf.Clamp01(value);
				if(this.current == v) { return; }
				this.current = v;
				this.onValueChanged.Invoke(v);
			}
		}
		/// <summary>
		/// Dragging leaves the value alone here, where in Unity it moves the handle and the value.
		/// </summary>
		public virtual void OnDrag(PointerEventData eventData) { }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		Vector2 normalized;

		public RectTransform content { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public Vector2 normalizedPosition
		{
			get { return this.normalized; }
			set
			{
				var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if(this.normalized == v) { return; }
				this.normalized = v;
				this.onValueChanged.Invoke(v);
			}
		}
		public float horizontalNormalizedPosition { get { return this.normalized.x; } set { this.normalizedPosition = new Vector2(value, this.normalized.y); } }
		public float verticalNormalizedPosition { get { return this.normalized.y; } set { this.normalizedPosition = new Vector2(this.normalized.x, value); } }
		/// <summary>
		/// Drag and scroll events move nothing here, while Unity's ScrollRect moves its content.
		/// </summary>
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public int characterLimit { get; set; }
		public string text
		{
			get { return this.value; }
			set
			{
				string v = value ?? "";
				if(this.characterLimit > 0 && v.Length > this.characterLimit) { v = v.Substring(0, this.characterLimit); }
				if(this.value == v) { return; }
				this.value = v;
				if(this.textComponent != null) { this.textComponent.text = v; }
				this.onValueChanged.Invoke(v);
			}
		}
	}

	public interface ILayoutElement
	{
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
	}

	public interface ILayoutIgnorer { bool ignoreLayout { get; } }

	public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
	{
		float min_Width = -1f, min_Height = -1f, preferred_Width = -1f, preferred_Height = -1f, flexible_Width = -1f, flexible_Height = -1f;
		public virtual bool ignoreLayout { get; set; }
		public virtual float minWidth { get { return this.min_Width; } set { this.min_Width = value; this.SetDirty(); } }
		public virtual float minHeight { get { return this.min_Height; } set { this.min_Height = value; this.SetDirty(); } }
		public virtual float preferredWidth { get { return this.preferred_Width; } set { this.preferred_Width = value; this.SetDirty(); } }
		public virtual float preferredHeight { get { return this.preferred_Height; } set { this.preferred_Height = value; this.SetDirty(); } }
		public virtual float flexibleWidth { get { return this.flexible_Width; } set { this.flexible_Width = value; this.SetDirty(); } }
		public virtual float flexibleHeight { get { return this.flexible_Height; } set { this.flexible_Height = value; this.SetDirty(); } }
		public virtual int layoutPriority { get; set; } = 1;
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		protected void SetDirty() { }
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
	}
}

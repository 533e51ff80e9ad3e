// Stand-in for the Unity engine's UI components: plain holders of their values; a click, a toggle, a slider or a scroll
// only changes values and raises the component's events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }
		public virtual bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return (RectTransform)this.transform; } }
		public Canvas canvas { get { return this.GetComponentInParent<Canvas>(); } }
		public CanvasRenderer canvasRenderer { get { return this.GetComponent<CanvasRenderer>() ?? this.gameObject.AddComponent<CanvasRenderer>(); } }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetNativeSize() { }
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = this.color; c.a = alpha; this.color = c; }
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { this.color = targetColor; }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return this.value; } set { this.value = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public float lineSpacing { get; set; } = 1f;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		public float preferredWidth { get { return this.value.Length * this.fontSize * 0.6f; } }
		public float preferredHeight { get { return (this.value.Split('\n').Length) * this.fontSize * this.lineSpacing; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return this.overrideValue ?? this.sprite; } set { this.overrideValue = value; } }
		Sprite overrideValue;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public float fillAmount { get { return this.fill; } set { this.fill = Mathf.Clamp01(value); } }
		float fill = 1f;
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public Texture mainTexture { get { return this.sprite != null ? this.sprite.texture : null; } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
		public float fadeDuration;
		public static ColorBlock defaultColorBlock
		{
			get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1f, fadeDuration = 0.1f }; }
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
	{
		protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		bool interactableValue = true;
		bool isPointerInside;
		bool isPointerDown;

		public bool interactable
		{
			get { return this.interactableValue; }
			set { this.interactableValue = value; this.DoStateTransition(this.currentSelectionState, false); }
		}
		public Graphic targetGraphic { get; set; }
		public Transition transition { get; set; } = Transition.ColorTint;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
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
		protected virtual void DoStateTransition(SelectionState state, bool instant) { }
		public virtual void Select() { EventSystem.current?.SetSelectedGameObject(this.gameObject); }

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

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return this.clicked; } set { this.clicked = value; } }

		void Press()
		{
			if(!this.IsActive() || !this.IsInteractable()) { return; }
			this.clicked.Invoke();
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left) { return; }
			this.Press();
		}
		public virtual void OnSubmit(BaseEventData eventData) { this.Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		ToggleGroup toggleGroup;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public Graphic graphic { get; set; }
		public ToggleGroup group
		{
			get { return this.toggleGroup; }
			set { this.toggleGroup?.Unregister(this); this.toggleGroup = value; value?.Register(this); }
		}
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
		public virtual void OnPointerClick(PointerEventData eventData) { if(eventData.button == PointerEventData.InputButton.Left) { this.Flip(); } }
		public virtual void OnSubmit(BaseEventData eventData) { this.Flip(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();
		public bool allowSwitchOff { get; set; }
		internal void Register(Toggle t) { if(!this.toggles.Contains(t)) { this.toggles.Add(t); } }
		internal void Unregister(Toggle t) { this.toggles.Remove(t); }
		internal void NotifyToggleOn(Toggle t) { foreach(Toggle other in this.toggles.ToArray()) { if(other != t) { other.isOn = false; } } }
		public bool AnyTogglesOn() { return this.toggles.Exists(t => t.isOn); }
		public void SetAllTogglesOff() { foreach(Toggle t in this.toggles.ToArray()) { t.isOn = false; } }
	}

	public class Slider : Selectable, IDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float current;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		public Direction direction { get; set; }
		public RectTransform fillRect { get; set; }
		public RectTransform handleRect { get; set; }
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
		public float normalizedValue
		{
			get { return Mathf.Approximately(this.minValue, this.maxValue) ? 0f : Mathf.InverseLerp(this.minValue, this.maxValue, this.value); }
			set { this.value = Mathf.Lerp(this.minValue, this.maxValue, value); }
		}
		public void SetValueWithoutNotify(float input) { this.current = Mathf.Clamp(input, this.minValue, this.maxValue); }
		public virtual void OnDrag(PointerEventData eventData) { }
	}

	public class Scrollbar : Selectable, IDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		float current;
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float size { get; set; } = 0.2f;
		public int numberOfSteps { get; set; }
		public Direction direction { get; set; }
		public RectTransform handleRect { get; set; }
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
		public virtual void OnDrag(PointerEventData eventData) { }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		Vector2 normalized;

		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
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
		public void StopMovement() { this.velocity = Vector2.zero; }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { this.velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }
		protected virtual void SetContentAnchoredPosition(Vector2 position) { if(this.content != null) { this.content.anchoredPosition = position; } }
		protected virtual void LateUpdate() { }
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
		public ContentType contentType { get; set; }
		public LineType lineType { get; set; }
		public bool isFocused { get; private set; }
		public bool readOnly { get; set; }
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
		public void ActivateInputField() { this.isFocused = true; }
		public void DeactivateInputField() { if(this.isFocused) { this.isFocused = false; this.onEndEdit.Invoke(this.value); } }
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

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return this.left + this.right; } }
		public int vertical { get { return this.top + this.bottom; } }
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
		public enum Axis { Horizontal, Vertical }
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Corner startCorner { get; set; }
		public Axis startAxis { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}

using Solnemex.Extension.Standard;
using UnityEngine;

namespace Solnemex.Tween.RectTransform
{
    [AddComponentMenu("Solnemex/Tween/RectTransform/Offset2")]
    public class OffsetVector2 : ComponentTween<UnityEngine.RectTransform, Vector2>
    {
        protected override void Awake()
        {
            // Stored values become offsets added to the position at Awake; this runs before
            // base.Awake applies the start point. Example: position (100, 0) with start (10, 0)
            // gives (110, 0).
            startValue = this.RectTransform().anchoredPosition + startValue;
            endValue = this.RectTransform().anchoredPosition + endValue;

            base.Awake();
        }

        protected override Vector2 CalculateCurrentValue(Vector2 start, Vector2 end, float factor)
        {
            // Vector2.Lerp clamps the factor to the range 0 to 1, so the tween does not overshoot.
            return Vector2.Lerp(start, end, factor);
        }

        protected override void UpdateValue(Vector2 value)
        {
            Vector2 temp = targetComponent.anchoredPosition;
            temp.x = value.x;
            temp.y = value.y;

            targetComponent.anchoredPosition = temp;
        }
    }
}

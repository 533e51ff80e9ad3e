using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle
{
    /// <summary>
    /// ダメージ表示
    /// Shows a damage or heal number at a unit's position on the overlay canvas. Each number is a
    /// copy of the prefab's hidden template text; it rises and fades out, then is destroyed.
    /// </summary>
    public class DamageIndicatorManager : Solnemex.SolnemexBehaviour
    {
        /// <summary>
        /// 表示の種類: 回復, 自分が受けたダメージ, それ以外のダメージ
        /// </summary>
        public enum Attribute
        {
            Heal,
            Owner,
            Enemy,
        }

        [SerializeField]
        Text _indicatorTemplate;
        [SerializeField]
        Color _healColor = Color.green;
        [SerializeField]
        Color _ownerColor = Color.red;
        [SerializeField]
        Color _enemyColor = Color.white;
        [SerializeField]
        float _criticalScale = 1.5f;
        [SerializeField]
        float _dispTimeSec = 1.0f;
        [SerializeField]
        float _riseDistance = 60f;

        /// <summary>
        /// Kept inactive in the prefab; every number is a copy of it.
        /// </summary>
        public Text indicatorTemplate
        {
            get { return _indicatorTemplate; }
        }

        /// <summary>
        /// ダメージ表示の生成
        /// </summary>
        public static DamageIndicatorManager CreateUI(Transform parent)
        {
            return Util.InstantiateUI<DamageIndicatorManager>(Environment.Resource.DamageIndicator, parent);
        }

        /// <summary>
        /// ダメージ表示
        /// Nothing is shown for a position that is not on screen. A critical hit is drawn larger,
        /// by criticalScale on top of scale.
        /// </summary>
        public void DamageView(int value, Vector3 worldPos, Attribute attr, bool isCritical, float scale, int targetUnitNo, int attackUnitNo)
        {
            Vector2? visualPos = Context.CameraContext.WorldToOverlayCanvasPos(worldPos);
            if (visualPos == null)
            {
                return;
            }

            Text indicator = Instantiate(indicatorTemplate, transform);
            indicator.name = string.Format("Damage_{0}_{1}", attackUnitNo, targetUnitNo);
            indicator.text = value.ToString();
            indicator.color = GetColor(attr);
            indicator.rectTransform.localScale = Vector3.one * (isCritical ? scale * _criticalScale : scale);
            indicator.rectTransform.localPosition = visualPos.Value;
            indicator.gameObject.SetActive(true);

            StartCoroutine(DispIndicator(indicator, visualPos.Value));
        }

        protected Color GetColor(Attribute attr)
        {
            switch (attr)
            {
                case Attribute.Heal:
                    return _healColor;
                case Attribute.Owner:
                    return _ownerColor;
                default:
                    return _enemyColor;
            }
        }

        /// <summary>
        /// Uses unscaled time, so the numbers still clear while the game time is slowed or paused.
        /// </summary>
        protected IEnumerator DispIndicator(Text indicator, Vector2 startPos)
        {
            Color baseColor = indicator.color;
            float elapsed = 0f;

            while (elapsed < _dispTimeSec && !indicator.IsNull())
            {
                float rate = elapsed / _dispTimeSec;
                indicator.rectTransform.localPosition = startPos + new Vector2(0f, _riseDistance * rate);
                indicator.color = new Color(baseColor.r, baseColor.g, baseColor.b, baseColor.a * (1f - rate));

                elapsed += Time.unscaledDeltaTime;
                yield return null;
            }

            if (!indicator.IsNull())
            {
                Util.DestroyUnityObject(indicator.gameObject);
            }
        }
    }
}

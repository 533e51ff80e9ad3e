/*
 * Covers a parent with a full-size white Image and fades it in and out through coroutines run on
 * an owner MonoBehaviour. The state field holds Close (opaque and covering), Open (transparent and
 * hidden) or Fading, and it starts as Close. A fade asked for in the wrong state does nothing
 * unless forced. A forced fade first waits for a running fade to finish.
 */
namespace ZENVITEC.UI
{
    using System.Collections;
    using Solnemex;
    using UnityEngine;
    using UnityEngine.Events;

    public class ScreenFade
    {
        /// <summary>
        /// This Constructor use MonoBehaviour CoroutineFunction.
        /// </summary>
        public ScreenFade(MonoBehaviour owner, Transform parent)
        {
            // The coroutines run on this owner, so disabling or destroying it stops any fade in
            // progress.
            this.ownerObject = owner;
            this.CreateInstance(parent);
        }

        protected UtilAbstract Util { get { return UtilAbstract.instance; } }

        /// <summary>
        /// Fade uGui
        /// </summary>
        public virtual GameObject fadeUi { get; protected set; }

        protected virtual UnityEngine.UI.Image imageComponent { get; set; }

        protected MonoBehaviour ownerObject { get; set; }

        protected FadeState state { get; set; }

        protected virtual void CreateInstance(Transform parent)
        {
            this.fadeUi = new GameObject(nameof(ScreenFade));
            this.fadeUi.transform.parent = parent;

            var rectTransform = this.fadeUi.AddComponent<RectTransform>();
            // Anchors at 0 and 1 with a zero sizeDelta stretch the image to fill the parent's rect
            // exactly.
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;

            this.imageComponent = this.fadeUi.AddComponent<UnityEngine.UI.Image>();

            // The overlay starts opaque, which matches the initial Close state.
            this.imageComponent.color = Color.white;

            this.state = FadeState.Close;
        }

        /// <summary>
        /// Fade to opaque
        /// </summary>
        public virtual Coroutine FadeOut(bool isForce = false, float fadeTime = 1f)
        {
            return this.ownerObject.StartCoroutine(FadeOutTask(isForce, fadeTime));
        }

        /// <summary>
        /// Fade to transparent
        /// </summary>
        public virtual Coroutine FadeIn(bool isForce = false, float fadeTime = 1f)
        {
            return this.ownerObject.StartCoroutine(FadeInTask(isForce, fadeTime));
        }

        protected virtual IEnumerator FadeInTask(bool isForce, float fadeTime)
        {
            // FadeIn normally runs only from Close. A forced call from Open runs anyway, starting
            // again from an alpha of 1.
            if (this.state != FadeState.Close)
            {
                if (!isForce)
                    yield break;

                if( this.state == FadeState.Fading)
                    yield return new WaitWhile(() => this.state == FadeState.Fading);
            }

            this.state = FadeState.Fading;

            this.fadeUi.SetActive(true);
            var alpha = 1f;
            while (alpha > 0f)
            {
                yield return null;

                // Uses unscaled time, so the fade still runs when Time.timeScale is 0. A fadeTime
                // of 1 at 60 fps takes about 60 frames, and the last alpha written can dip
                // slightly below 0.
                alpha -= Time.unscaledDeltaTime / fadeTime;
                this.SetAlpha(alpha);
            }
            // Deactivates the overlay once it is transparent, so it no longer covers the UI
            // beneath it.
            this.fadeUi.SetActive(false);

            this.state = FadeState.Open;
        }

        protected virtual IEnumerator FadeOutTask(bool isForce, float fadeTime)
        {
            if (this.state != FadeState.Open)
            {
                if (!isForce)
                    yield break;

                if (this.state == FadeState.Fading)
                    yield return new WaitWhile(() => this.state == FadeState.Fading);
            }

            this.state = FadeState.Fading;

            // The overlay is switched on before fading to opaque and stays on afterwards while in
            // Close.
            this.fadeUi.SetActive(true);
            var alpha = 0f;
            while (alpha < 1f)
            {
                yield return null;

                // A fadeTime of 0 makes each step infinite, so alpha reaches 1 on the first frame.
                alpha += Time.unscaledDeltaTime / fadeTime;
                this.SetAlpha(alpha);
            }

            this.state = FadeState.Close;
        }

        protected virtual void SetAlpha(float alpha)
        {
            var color = this.imageComponent.color;
            color.a = alpha;
            this.imageComponent.color = color;
        }

        protected enum FadeState
        {
            Close,
            Open,
            Fading,
        }
    }
}

/*
 * Times one effect object using unscaled frame time. The object is hidden on Init, shown once the
 * elapsed time reaches startTime, and destroyed after its visible window ends when auto-destroy is
 * on. UpdateEffect has to be called once per frame from outside, as EffectManager.Update does for
 * registered players.
 */
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC
{
    public class EffectController : MonoBehaviour
    {
        public virtual bool isFinish
        {
            get
            {
                // Strictly greater, so at exactly startTime + durationTime the effect still counts
                // as running.
                return progressTime > enableTime;
            }
        }

        public virtual float startTime { get; protected set; }
        public virtual float durationTime { get; protected set; }
        public virtual float enableTime
        {
            get
            {
                return startTime + durationTime;
            }
        }
        public virtual float progressTime { get; protected set; }
        public virtual bool isAutoDestory { get; protected set; }

        public static Solnemex.UtilAbstract Util { get { return Solnemex.UtilAbstract.instance; } }

        /// <summary>
        /// Sets the window and hides the object. progressTime is not reset here, so it keeps
        /// counting from any earlier updates.
        /// </summary>
        public void Init(float startTime = 0, float durationTime = 0f, bool isAutoDestory = true)
        {
            this.startTime = startTime;
            this.durationTime = durationTime;
            this.isAutoDestory = isAutoDestory;

            if (!gameObject.IsNull())
            {
                gameObject.SetActive(false);
            }
        }

        public virtual void UpdateEffect()
        {
            // Unscaled time keeps effects on schedule while the game time scale is changed or
            // paused. Example: startTime 1 and durationTime 2 keep the object hidden until 1 s,
            // show it up to 3 s, and close it on the first update after 3 s.
            progressTime += Time.unscaledDeltaTime;
            if (progressTime < startTime)
            {
                return;
            }

            if (progressTime <= enableTime)
            {
                if (!gameObject.IsNull())
                {
                    if (!gameObject.activeSelf)
                    {
                        gameObject.SetActive(true);
                    }
                }
            }

            if (isFinish && isAutoDestory)
            {
                Close();
            }
        }

        public void Close()
        {
            if (gameObject.IsNull())
            {
                return;
            }
            Util.DestroyUnityObject(gameObject);
        }
    }

}

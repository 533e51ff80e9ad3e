using UnityEngine;

namespace ZENVITEC.Unit
{
    public class UnitModelShaker : ShakerAbstract
    {

        protected Vector3 frameEndPos
        {
            get;
            set;
        }

        protected Transform cameraTransform
        {
            get { return Solnemex.SolnemexSingletonBehaviour<BattleSceneManager>.instance.unitControllerManager.unitCameraTra; }
        }

        public override void RevertShake(Transform hipsTransform)
        {
            if (this.enableFrameEnd)
            {
                // Puts the hips back where UpdateShake found them, so the offset never accumulates
                // across frames.
                hipsTransform.localPosition = frameEndPos;
            }
        }

        /// <summary>
        /// 更新処理.
        /// </summary>
        /// <param name="hipsTransform">Hips transform.</param>
        public virtual void UpdateShake(Transform hipsTransform) {
            // The offset uses camera axes, so the shake reads the same on screen whatever the
            // unit's facing. It adds a world-direction vector to localPosition, so a rotated
            // parent skews it.
            if (this.shake.isShaking) {
                //==Update更新前に実施==
                //フレーム終了時に元の位置に戻すために現在の値を現在値を保存しておく。
                frameEndPos = hipsTransform.localPosition;

                //振動する位置を計算
                hipsTransform.localPosition += cameraTransform.up * this.shake.verticalVal;
                hipsTransform.localPosition += cameraTransform.right * this.shake.horizontalVal;
            }
            // RevertShake runs only for frames where an offset was applied.
            this.enableFrameEnd = this.shake.isShaking;
        }

        /// <summary>
        /// 振動を停止する.
        /// </summary>
		public virtual void StopShake() {
			this.shake.isShaking = false;
			// The restore flag stays as it is, so the next RevertShake still takes off an offset
			// applied this frame; UpdateShake then clears it.
        }
    }
}

/*
 * Applies a shake to a camera after it has been placed each frame and stores the unshaken
 * rotation, so the next frame's RevertShake restores that rotation before new movement is
 * computed.
 */
using UnityEngine;

namespace ZENVITEC
{
	public class UnitCameraShaker : ShakerAbstract
	{
		protected Quaternion frameEndQuat
		{
			get;
			set;
		}

		public override void RevertShake(Transform cameraTransform)
		{
			if (enableFrameEnd)
			{
				cameraTransform.rotation = frameEndQuat;
			}
		}

		public virtual void UpdateShake(Transform cameraTransform, Vector3 camLookAt, float distance)
		{
			if (shake.isShaking)
			{
				frameEndQuat = cameraTransform.rotation;
				cameraTransform.Rotate(shake.verticalVal, shake.horizontalVal, 0f);
				cameraTransform.position = camLookAt;
				cameraTransform.Translate(Vector3.back * distance);
			}

			enableFrameEnd = shake.isShaking;
		}
	}
}

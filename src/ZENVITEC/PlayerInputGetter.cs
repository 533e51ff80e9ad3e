/*
 * Adds magic-button edge queries and camera axis, zoom and reset reads to the virtual input
 * contract.
 */
using UnityEngine;

namespace ZENVITEC
{
    public abstract class PlayerInputGetter : VirtualInputGetter
    {
        public abstract bool IsMagicOn(int inNo);
        public abstract bool IsMagicOff(int inNo);
        public abstract bool IsMagicPress(int inNo);

        public abstract Vector2 GetCameraAxis();
        public abstract float GetCameraZoom();
        public abstract bool GetCameraReset();
    }
}

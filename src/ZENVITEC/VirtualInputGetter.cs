/*
 * Defines the query contract for a frame-stepped input source: skill edge and hold states, move
 * axes, and the per-frame InputUpdate step.
 */
using UnityEngine;

namespace ZENVITEC
{
    public abstract class VirtualInputGetter
    {
        public abstract bool IsSkillOn(int inNo);
        public abstract bool IsSkillOff(int inNo);
        public abstract bool IsSkillPress(int inNo);

        public abstract Vector2 GetMoveAxis();
        public abstract Vector2 GetCameraConvertingMoveAxis();

        public abstract void InputUpdate();
    }
}

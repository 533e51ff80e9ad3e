/*
 * Wraps one VirtualInputSetter. The writer obtains it through GetInputSetter, the getter methods
 * read from it, and InputUpdate advances its frame. The constructor resets the buffer before first
 * use.
 */
using UnityEngine;

namespace ZENVITEC
{
    public class VirtualInputter : VirtualInputGetter
    {
        private VirtualInputSetter inputBuffer;

        public VirtualInputter()
        {
            inputBuffer = new VirtualInputSetter();

            Reset();
        }

        public VirtualInputSetter GetInputSetter()
        {
            return inputBuffer;
        }

        public override bool IsSkillOn(int inNo)
        {
            return inputBuffer.IsSkillOn(inNo);
        }

        public override bool IsSkillOff(int inNo)
        {
            return inputBuffer.IsSkillOff(inNo);
        }

        public override bool IsSkillPress(int inNo)
        {
            return inputBuffer.IsSkillPress(inNo);
        }

        public override Vector2 GetMoveAxis()
        {
            return inputBuffer.GetMoveAxis();
        }

        public override Vector2 GetCameraConvertingMoveAxis()
        {
            // Always returns zero, whatever the buffer holds.
            return Vector2.zero;
        }

        public virtual void Reset()
        {
            inputBuffer.Reset();
        }

        public override void InputUpdate()
        {
            inputBuffer.InputUpdate();
        }
    }
}

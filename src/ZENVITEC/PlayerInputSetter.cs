/*
 * Buffers one input source. Skill bits go through the base class, magic buttons are a bitmask kept
 * for the current and previous frame, and camera axis, pinch zoom and double-tap reset are held as
 * plain values. Every skill or magic setter raises isAnyInput, which PlayerInputter uses to pick
 * its primary device. InputUpdate copies the current magic bits to the previous frame and clears
 * the flag, so edge queries compare two consecutive frames. Camera values are not cleared by
 * InputUpdate; they keep their last value until set again or Reset.
 */
using UnityEngine;

namespace ZENVITEC
{
    public class PlayerInputSetter : VirtualInputSetter
    {
        public bool isUseCameraConvert { get; private set; }
        public bool isAnyInput { get; protected set; }
        protected float zoom { get; set; }
        protected bool camReset { get; set; }
        protected uint magicNow { get; set; }
        protected uint magicBefore { get; set; }
        protected Vector2 cameraAxis { get; set; }

        public PlayerInputSetter(bool isUseCameraConvert)
        {
            this.isUseCameraConvert = isUseCameraConvert;
        }

        public virtual void SetPinch(float val)
        {
            zoom = val;
        }

        public virtual void SetCameraAxis(Vector2 axis)
        {
            cameraAxis = axis;
        }

        public virtual void SetDoubleTap(bool isOn)
        {
            camReset = isOn;
        }

        public virtual void SetMagicOn(int inNo)
        {
            // ORs the button's bit from the base class ButtonBitMask into the current mask; inNo
            // indexes that table.
            magicNow |= ButtonBitMask[inNo];
            isAnyInput = true;
        }

        public virtual void SetMagicOff(int inNo)
        {
            // Subtracts only when the bit is set. Subtracting a clear bit would borrow from other
            // bits or wrap the unsigned mask.
            if ((magicNow & ButtonBitMask[inNo]) > 0)
                magicNow -= ButtonBitMask[inNo];

            isAnyInput = true;
        }

        public override void SetSkillOn(int inNo)
        {
            base.SetSkillOn(inNo);
            isAnyInput = true;
        }

        public override void SetSkillOff(int inNo)
        {
            base.SetSkillOff(inNo);
            isAnyInput = true;
        }

        public bool IsMagicOn(int inNo)
        {
            // True only on the frame the bit goes from 0 to 1.
            return (((magicNow & ButtonBitMask[inNo]) != 0) && ((magicBefore & ButtonBitMask[inNo]) == 0));
        }

        public bool IsMagicOff(int inNo)
        {
            return (((magicNow & ButtonBitMask[inNo]) == 0) && ((magicBefore & ButtonBitMask[inNo]) > 0));
        }

        public bool IsMagicPress(int inNo)
        {
            // True only while the bit is held on both frames, so it is false on the first frame of
            // a press.
            return (((magicNow & ButtonBitMask[inNo]) > 0) && ((magicBefore & ButtonBitMask[inNo]) > 0));
        }

        public Vector2 GetCameraAxis()
        {
            return cameraAxis;
        }

        public float GetCameraZoom()
        {
            return zoom;
        }

        public bool GetCameraReset()
        {
            return camReset;
        }

        public override void InputUpdate()
        {
            // The base frame step runs first, then the magic mask is rolled over so next frame's
            // IsMagicOn/Off compare against this frame.
            base.InputUpdate();

            magicBefore = magicNow;
            isAnyInput = false;
        }

        public override void Reset()
        {
            // Clears every buffered value, including isAnyInput, so a reset setter stops counting
            // as active.
            base.Reset();

            magicNow = 0;
            magicBefore = 0;
            zoom = 0f;
            camReset = false;
            isAnyInput = false;
            cameraAxis = Vector2.zero;
        }
    }
}

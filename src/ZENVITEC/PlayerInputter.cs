/*
 * Merges several PlayerInputSetter buffers into one PlayerInputGetter. Callers create a setter per
 * input source with CreateSetter, feed it, and call InputUpdate once per frame. Skill and magic
 * queries answer only from one primary setter, chosen on the first such query of each frame from
 * the setters that received input. Axis, zoom and reset queries instead scan all setters in
 * creation order and take the first non-zero value. Move axes can pass through a converter that
 * can only be set once.
 */
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC
{
    public class PlayerInputter : PlayerInputGetter
    {
        /// <summary>
        /// The list order is the priority for the axis, zoom and reset queries, because each of
        /// them returns the first match.
        /// </summary>
        protected List<PlayerInputSetter> inputBuffers { get; set; }
        protected PlayerInputSetter primaryInput { get; set; }
        protected bool isPrimaryChecked { get; set; }
        protected System.Func<Vector2, Vector2> converter { get; set; }

        public PlayerInputter()
        {
            converter = null;
            inputBuffers = new List<PlayerInputSetter>();
            primaryInput = null;
        }

        public override bool IsSkillOn(int inNo)
        {
            // Picks the primary setter before reading. Until some setter has received input,
            // primaryInput is null and every button query returns false.
            CheckPrimaryDevice();
            return !primaryInput.IsNull() && primaryInput.IsSkillOn(inNo);
        }

        public override bool IsSkillOff(int inNo)
        {
            CheckPrimaryDevice();
            return !primaryInput.IsNull() && primaryInput.IsSkillOff(inNo);
        }

        public override bool IsSkillPress(int inNo)
        {
            CheckPrimaryDevice();
            return !primaryInput.IsNull() && primaryInput.IsSkillPress(inNo);
        }

        public override bool IsMagicOn(int inNo)
        {
            CheckPrimaryDevice();
            return !primaryInput.IsNull() && primaryInput.IsMagicOn(inNo);
        }

        public override bool IsMagicOff(int inNo)
        {
            CheckPrimaryDevice();
            return !primaryInput.IsNull() && primaryInput.IsMagicOff(inNo);
        }

        public override bool IsMagicPress(int inNo)
        {
            CheckPrimaryDevice();
            return !primaryInput.IsNull() && primaryInput.IsMagicPress(inNo);
        }

        public override Vector2 GetMoveAxis()
        {
            foreach (var input in inputBuffers) 
            {
                // The first setter with a non-zero move axis wins. The converter is applied only
                // when that setter asked for conversion and a converter is set.
                if (input.GetMoveAxis().sqrMagnitude > 0f)
                {
                    if (input.isUseCameraConvert && !converter.IsNull())
                        return converter(input.GetMoveAxis());
                    else
                        return input.GetMoveAxis();
                }
            }

            return Vector2.zero;
        }

        public override Vector2 GetCameraConvertingMoveAxis()
        {
            foreach (var input in inputBuffers)
            {
                // Setters created with isUseCameraConvert false are ignored here even if they have
                // movement.
                if (!input.isUseCameraConvert)
                    continue;

                if (input.GetMoveAxis().sqrMagnitude > 0f)
                    return !converter.IsNull() ? converter(input.GetMoveAxis()) : input.GetMoveAxis();
            }

            return Vector2.zero;
        }

        public override Vector2 GetCameraAxis()
        {
            foreach (var input in inputBuffers) 
            {
                if (input.GetCameraAxis().sqrMagnitude > 0f)
                    return input.GetCameraAxis();
            }

            return Vector2.zero;
        }

        public override float GetCameraZoom()
        {
            foreach (var input in inputBuffers) 
            {
                if (Mathf.Abs(input.GetCameraZoom()) > 0f)
                    return input.GetCameraZoom();
            }

            return 0f;
        }

        public override bool GetCameraReset()
        {
            // Any one setter with its reset flag set is enough to return true.
            foreach (var input in inputBuffers) 
            {
                if (input.GetCameraReset())
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Only the first converter is kept; later calls are ignored while one is set.
        /// </summary>
        public void SetConverter(System.Func<Vector2, Vector2> converter)
        {
            if (this.converter.IsNull())
                this.converter = converter;
        }

        public virtual void Reset()
        {
            // Resets each setter but leaves primaryInput as it is.
            foreach (var input in inputBuffers)
            {
                input.Reset();
            }
        }

        /// <summary>
        /// The new setter goes to the end of the list, so it has the lowest priority for axis
        /// queries.
        /// </summary>
        public PlayerInputSetter CreateSetter(bool isUseCameraConvert = true)
        {
            PlayerInputSetter setter = new PlayerInputSetter(isUseCameraConvert);
            inputBuffers.Add(setter);
            return setter;
        }

        public void DeleteSetter(PlayerInputSetter target)
        {
            inputBuffers.Remove(target);
        }

        public override void InputUpdate()
        {
            for (int i = 0; i < inputBuffers.Count; i++) 
            {
                inputBuffers[i].InputUpdate();
            }

            // Clearing the flag makes the next button query choose the primary setter again from
            // this frame's input.
            isPrimaryChecked = false;
        }

        protected virtual void CheckPrimaryDevice()
        {
            if (isPrimaryChecked)
                return;

            // The loop does not stop at a match, so a later index replaces an earlier one, and
            // each replacement resets the primary it replaces. Example: primary is setter 1 and
            // setters 0 and 2 have input. At i=0 setter 1 is reset and 0 is chosen; at i=2 setter
            // 0 is reset and 2 is chosen. Reset clears isAnyInput, so an old primary reset earlier
            // in the pass is skipped when the loop reaches it. If no setter has input, the
            // previous primary stays.
            for (int i = 0; i < inputBuffers.Count; i++) 
            {
                if (inputBuffers[i].isAnyInput) 
                {
                    if (!primaryInput.IsNull() && inputBuffers.IndexOf(primaryInput) != i)
                        primaryInput.Reset();

                    primaryInput = inputBuffers[i];
                }
            }

            isPrimaryChecked = true;
        }
    }
}

/*
 * One shortcut button on the battle screen, which forwards its presses as a slot index and exposes
 * setters for its fill, charge, lock and text visuals. ControllerPad assigns index and subscribes
 * to onButtonDown and onButtonUp; the ChargeButton's touch id is dropped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Solnemex;

namespace ZENVITEC.UI.Battle
{
    public class ShortCutController : SolnemexBehaviour
    {
        [SerializeField] private ChargeButton _button;
        [SerializeField] private Image  _skillImage;
        [SerializeField] private Image  _disableImage;
        [SerializeField] private Image  _chargeImage;
        [SerializeField] private Image  _lockedImage;
        [SerializeField] private Text   _centerText;
        [HideInInspector] public int index;

        [Serializable] public class OnButtonUp: UnityEvent<int>{}
        [Serializable] public class OnButtonDown: UnityEvent<int>{}
        [SerializeField] private OnButtonUp   _onButtonUp   = new OnButtonUp();
        [SerializeField] private OnButtonDown _onButtonDown = new OnButtonDown();
        
        protected   virtual ChargeButton button       => _button;
        public      virtual Image skillImage     => _skillImage;
        public      virtual Image disableImage   => _disableImage;
        public      virtual Image chargeImage    => _chargeImage;
        public      virtual Image lockedImage    => _lockedImage;
        public      virtual Text centerText     => _centerText;
    
        public      virtual OnButtonUp   onButtonUp   => _onButtonUp;
        public      virtual OnButtonDown onButtonDown => _onButtonDown;
    
        protected virtual void Awake()
        {
            // The listeners read index when they fire, so a value assigned after Awake is the one
            // reported.
            button.onClickDown  .AddListener((int touchId) => onButtonDown.Invoke(index));
            button.onClickUp    .AddListener((int touchId) => onButtonUp  .Invoke(index));
        }

        public virtual void SetCoolProgress01(float progress01)
        {
            // Clamped to 0..1, so 1.3 fills fully and -0.2 empties.
            if(progress01 > 1)
            {
                progress01 = 1;
            }
            else if(progress01 < 0)
            {
                progress01 = 0;
            }

            skillImage.fillAmount = progress01;
        }

        public virtual void SetCenterText(string text)
        {
            centerText.text = text;
        }

        /// <summary>
        /// Passed through without the clamp used for cool progress.
        /// </summary>
        public virtual void SetChargeProgress01(float progres01)
        {
            chargeImage.fillAmount = progres01;
        }
        public virtual void SetLock(bool isLocked)
        {
            lockedImage.enabled = isLocked;
        }
        public virtual void SetUsable(bool isUseable)
        {
            skillImage.enabled = isUseable;
            // Unusable also hides the charge image. Making the button usable again leaves the
            // charge image as it was, for SetCurrentSkillState to set.
            if(!isUseable)
            {
                chargeImage.enabled = false;
            }
        }
    }
}

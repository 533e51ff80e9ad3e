/*
 * Connects the battle screen's on-screen controls to player input and keeps the skill and magic
 * shortcut buttons in step with game state. Initialize is the entry point. It forwards camera
 * gestures and joystick axes to a PlayerInputSetter, pairs each skill and magic button with the
 * data at the same index, and wires the move-AI toggle. Each pairing has an Event method that
 * routes presses to the setter by index, and a UI method that subscribes the button to the data's
 * change events and applies the current state once. When the player unit rebinds its module, the
 * skill buttons are bound again to the new skill list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.Unit;
using ZENVITEC.Context;


namespace ZENVITEC.UI.Battle
{
    public class ControllerPad : SolnemexBehaviour
    {
        [SerializeField] private List<ShortCutController> _buttonList;
        [SerializeField] private List<ShortCutController> _magicButtons;
        [SerializeField] private JoystickController _joystick;
        [SerializeField] private UnitCameraScroller _scroller;
        [SerializeField] private SwitchMoveAI _switchAi;
        /// <summary>
        /// skillButtons and magicButtons copy their list into a new array on every read, so each
        /// loop test and each icon callback builds a fresh array.
        /// </summary>
        protected    virtual ShortCutController[] skillButtons => _buttonList.ToArray();
        protected    virtual ShortCutController[] magicButtons => _magicButtons.ToArray();
        protected    virtual JoystickController joystick => _joystick;
        protected    virtual UnitCameraScroller scroller => _scroller;
        protected    virtual SwitchMoveAI switchAi => _switchAi;
        public       virtual void Initialize(PlayerInputSetter setter)
        {
            scroller.onDranging.AddListener(setter.SetCameraAxis);
            scroller.onPinch.AddListener(setter.SetPinch);
            scroller.onDoubleTap.AddListener(setter.SetDoubleTap);
            joystick.updateJoystick.AddListener(setter.SetMoveAxis);
            var playerUnitNow    = BattleSceneManager.instance.unitControllerManager.playerUnitNow;
            playerUnitNow.onRebindModule.AddListener(BindSkillButtonUI);
            playerUnitNow.unitModule.skillController.CancelAllCharge();
            var skills           = playerUnitNow.unitModule.skillController.skillInstances;
            var magics           = BattleSceneManager.instance.battleGameDataManager.magicDataArray;
            for (var i = 0; i < skillButtons.Length; i++)
            {
                // BindSkillButtonEvent must run before BindSkillButtonUI, because it sets
                // buttonUI.index, and the icon callback in BindSkillButtonUI uses that index to
                // find the button.
                BindSkillButtonEvent(i, skillButtons[i], setter);
                // Buttons past the end of the skill list get null. For example, 4 buttons and 3
                // skills leave button 3 unbound, with its lock image hidden. Magic buttons past
                // the data array get null too, but show the lock image instead.
                BindSkillButtonUI   (i, i >= skills.Length ? null : skills[i] , skillButtons[i]);
            }

            for (var i = 0; i < magicButtons.Length; i++)
            {
                BindMagicButtonEvent(i, magicButtons [i], setter);
                BindMagicButtonUI   (i, i >= magics  .Length ? null : magics[i] , magicButtons[i]);
            }

            var player = BattleSceneManager.instance.unitControllerManager.playerUnitController;
            // Without a player controller or a SwitchMoveAI view, the move-AI toggle is left
            // unwired, while the skill and magic bindings above stay in place.
            if (player.IsNull() || switchAi.IsNull())
            {
                return;
            }

            player.onSwitchMoveAI.AddListener((bool isEnable) =>{
                if (switchAi.IsNull())
                {
                    return;
                }

                switchAi.enableImage.enabled  = isEnable;
                switchAi.disableImage.enabled = !isEnable;
            });
            // The images are set from the current flag here because the listener only reacts to
            // later raises of onSwitchMoveAI.
            switchAi.enableImage.enabled  = player.isEnableMoveAI;
            switchAi.disableImage.enabled = !player.isEnableMoveAI;
            switchAi.button.onClick.AddListener(() =>
            {
                // The click only flips the flag; the images change through the onSwitchMoveAI
                // listener above.
                player.isEnableMoveAI = !player.isEnableMoveAI;
            });
        }

        /// <summary>
        /// Listener for onRebindModule that binds every skill button to the rebound unit's skills
        /// by index, using the same null rule for buttons past the end. Press routing is not bound
        /// again, since it carries only the index.
        /// </summary>
        public virtual void BindSkillButtonUI(UnitControllerAbstract unit)
        {
            var skills = unit.unitModule.skillController.skillInstances;
            for (var i = 0; i < skillButtons.Length; i++)
            {
                BindSkillButtonUI(i, i >= skills.Length ? null : skills[i], skillButtons[i]);
            }
        }

        /// <summary>
        /// Subscribes one button to the charge, cool, state, seal and cost changes of one skill,
        /// then applies the skill's current values so the button is right before any event fires. A
        /// null skill returns early after hiding the lock image.
        /// </summary>
        protected void BindSkillButtonUI(int index, SkillInstance skill, ShortCutController buttonUI)
        {
            if (skill.IsNull())
            {
                buttonUI.SetLock(false);
                return;
            }

            skill.onChargeTimeUpdate.AddListener((current, max) =>
            {
                // Charge and cool both report elapsed time against total, so current 1.5 of max 2
                // gives 0.75.
                var progress01 = current / max;
                buttonUI.SetChargeProgress01(progress01);
            });

            skill.onCoolTimeUpdate.AddListener((current, max) =>
            {
                var progress01 = current / max;
                buttonUI.SetCoolProgress01(progress01);
                // The percent text truncates, so 0.756 shows 75%. It uses the raw ratio, while
                // SetCoolProgress01 clamps the fill to 0..1.
                buttonUI.SetCenterText(((int)(progress01 * 100)).ToString() + "%");
            });

            skill.onStateUpdate.AddListener((state) =>
            {
                SetCurrentSkillState(state, buttonUI);
                
            });
            skill.onSealedUpdate.AddListener(buttonUI.SetLock);
            skill.onEnoughCostUpdate.AddListener(buttonUI.SetUsable);
            SetCurrentSkillState(skill.state, buttonUI);
            buttonUI.SetLock(skill.isSealed);
            buttonUI.SetUsable(skill.isEnoughCost);

            if(string.IsNullOrEmpty(skill.element.icon))
            {
                return;
            }

            UtilUI.LoadSkillIcon(spr =>
            {
                if(!buttonUI.IsNull() && !spr.IsNull())
                {
                    // The sprite is set on the entry in skillButtons found through buttonUI.index,
                    // so that index must match this button's slot.
                    skillButtons[buttonUI.index].skillImage.sprite   = spr;
                    skillButtons[buttonUI.index].disableImage.sprite = spr;
                }
                
            }, skill.element.icon);
        }
        /// <summary>
        /// Maps a skill state onto the charge image, fill and percent text, while Forbid leaves the
        /// button as it is. Cool empties the fill so onCoolTimeUpdate can refill it.
        /// </summary>
        protected virtual void SetCurrentSkillState(SkillInstance.InstanceState state, ShortCutController buttonUI)
        {
            switch (state)
            {
                case SkillInstance.InstanceState.Charge:
                    buttonUI.chargeImage.enabled = true;
                    break;
                case SkillInstance.InstanceState.ChargeDone:
                    buttonUI.chargeImage.enabled = false;
                    break;
                case SkillInstance.InstanceState.Cool:
                    buttonUI.chargeImage.enabled = false;
                    buttonUI.skillImage .fillAmount = 0;
                    buttonUI.centerText.enabled = true;
                    break;
                case SkillInstance.InstanceState.Ready:
                    buttonUI.chargeImage.enabled = false;
                    buttonUI.skillImage .fillAmount = 1;
                    buttonUI.centerText.enabled = false;
                    break;
                case SkillInstance.InstanceState.Forbid:
                    break;
            }
        }
        /// <summary>
        /// Magic counterpart of BindSkillButtonUI, which subscribes to C# events on MagicCardData
        /// rather than UnityEvents. A null card shows the lock image.
        /// </summary>
        protected void BindMagicButtonUI(int index, MagicCardData magic, ShortCutController buttonUI)
        {
            if(magic.IsNull())
            {
                buttonUI.SetLock(true);
                return;
            }

            magic.onUpdateCoolTime      += buttonUI.SetCoolProgress01;
            magic.onUpdateState         += (MagicCardData.MagicState state) =>
            {
                SetCurrentMagicState(state, buttonUI);
            };
            magic.onUpdateRemainingNum  += (int num) => 
            {
                // A remaining count of 3 shows the text 3, and 0 or below hides the center text.
                if(0 < num)
                {
                    buttonUI.SetCenterText(num.ToString());
                }
                else
                {
                    buttonUI.centerText.enabled = false;
                }
            };
            
            SetCurrentMagicState(magic.state, buttonUI);

            // The icon load is skipped when there is no master data or icon name, or when the slot
            // is empty or locked at bind time. A later state change does not load it.
            if 
            (
                magic.masterData.IsNull() || 
                string.IsNullOrEmpty(magic.masterData.icon) || 
                magic.state == MagicCardData.MagicState.EmptySlot ||
                magic.state == MagicCardData.MagicState.Locked
            ){
                return;
            }


            UtilUI.LoadMagicIcon(spr =>
            {
                if(!buttonUI.IsNull() && !spr.IsNull())
                {
                    buttonUI.skillImage.sprite   = spr;
                    buttonUI.disableImage.sprite = spr;
                }
            }, magic.masterData.icon);
        }
        /// <summary>
        /// Ready and Cool both leave the button usable and unlocked, differing only in fill (1 or
        /// 0). Locked is the only state that shows the lock image.
        /// </summary>
        protected virtual void SetCurrentMagicState(MagicCardData.MagicState state, ShortCutController buttonUI)
        {
            switch (state)
            {
                case MagicCardData.MagicState.EmptySlot:
                    buttonUI.SetUsable(false);
                    buttonUI.SetLock(false);
                    break;

                case MagicCardData.MagicState.Locked:
                    buttonUI.SetUsable(false);
                    buttonUI.SetLock(true);
                    break;
                
                case MagicCardData.MagicState.Ready:
                    buttonUI.skillImage.fillAmount      = 1;
                    buttonUI.SetUsable(true);
                    buttonUI.SetLock(false);
                    break;

                case MagicCardData.MagicState.Cool:
                    buttonUI.skillImage.fillAmount      = 0;
                    buttonUI.SetUsable(true);
                    buttonUI.SetLock(false);
                    break;

                case MagicCardData.MagicState.Forbid:
                    buttonUI.SetUsable(false);
                    buttonUI.SetLock(false);
                    break;
            }
        }
        /// <summary>
        /// Sets the slot index the button reports on press and release, and sends presses to the
        /// setter's skill input. Magic buttons use the same 0-based indexes but reach SetMagicOn
        /// and SetMagicOff.
        /// </summary>
        protected virtual void BindSkillButtonEvent(int index, ShortCutController buttonUI, PlayerInputSetter setter)
        {
            buttonUI.index = index;
            buttonUI.onButtonDown.AddListener(setter.SetSkillOn);
            buttonUI.onButtonUp.AddListener(setter.SetSkillOff);
        }
        protected virtual void BindMagicButtonEvent(int index, ShortCutController buttonUI, PlayerInputSetter setter)
        {
            buttonUI.index = index;
            buttonUI.onButtonDown.AddListener(setter.SetMagicOn);
            buttonUI.onButtonUp.AddListener(setter.SetMagicOff);
        }
    }
}

/*
 * Plays a treasure-box opening sequence for portrait and landscape layouts at once. The model's
 * cameras render into one screen-sized texture that both layouts display. PlayAnimation writes the
 * reward details to the reward panels, then runs stage A or B, then stage C, and finally invokes a
 * callback. Stages A and B end on a tap or when their duration runs out, while stage C waits only
 * for a tap. Update adds each frame's time to progressTime, which each timed stage resets to zero
 * and compares with its duration. Taps on either layout's button raise inputAction, which each
 * stage listens to while it runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Solnemex.Extension;
using Solnemex.Extension.Standard;
using static Solnemex.Extension.Standard.UnityObjectExtension_Standard;
using ZENVITEC.UI;
using ZENVITEC.Context;
namespace ZENVITEC { namespace UI {
    public class TreasureBoxVariablePanel : UIVariablePanel<TreasureBoxPanel>
    {

        // PrivateInstanceValues
        RenderTexture _renderTexture;

        // None([SerializeField]) Values
        protected virtual TreasureBox treasureBox
        {
            // Set by SetTreasureBoxModel. Start calls OptimizeCamera, which dereferences it, so a
            // model must be set before Start runs.
            get;set;
        }

        private InputActionEvent inputAction {get{ return _inputAction;}}
        /// <summary>
        /// Raised by either layout's input button. Each stage adds a listener that sets a local
        /// flag, and stages A and B clear all listeners when they end.
        /// </summary>
        private InputActionEvent _inputAction = new InputActionEvent();

        // ChangedValues
        protected virtual bool isStarted
        {
            // False means the next sequence starts with stage A. Passing isFirst to PlayAnimation
            // resets it, and stage A sets it to true once it ends.
            get;set;
        }
        protected virtual PacketTreasureBoxOpenResult.RewardType rewardType
        {
            get;set;
        }
        protected virtual string rareText
        {
            set
            {
                portraitPanel.uiPanelUnit.rareText.text = value;
                landscapePanel.uiPanelUnit.rareText.text = value;
            }
        }
        protected virtual Sprite cardIamage
        {
            set
            {
                // Writes to the shared material, so every renderer using that material shows the
                // new texture.
                treasureBox.cardRender.sharedMaterial.mainTexture = value.texture;
            }
        }
        protected virtual string cardName
        {
            set
            {
                portraitPanel.uiPanelUnit.cardNameText.text = value;
                landscapePanel.uiPanelUnit.cardNameText.text = value;
                portraitPanel.uiPanelGold.cardNameText.text = value;
                landscapePanel.uiPanelGold.cardNameText.text = value;
            }
        }
        protected virtual int appendCount
        {
            set
            {
                // The count is prefixed with a plus sign; for example, 3 shows as "+3".
                portraitPanel.uiPanelUnit.appendCountText.text = string.Format("+{0}", value.ToString());
                landscapePanel.uiPanelUnit.appendCountText.text = string.Format("+{0}", value.ToString());
                portraitPanel.uiPanelGold.appendCountText.text = string.Format("+{0}", value.ToString());
                landscapePanel.uiPanelGold.appendCountText.text = string.Format("+{0}", value.ToString());
            }
        }
        protected virtual int level
        {
            set
            {
                portraitPanel.uiPanelUnit.levelText.text = value.ToString();
                landscapePanel.uiPanelUnit.levelText.text = value.ToString();
            }
        }
        protected virtual int currentCount
        {
            set
            {
                portraitPanel.uiPanelUnit.currentCountText.text = value.ToString();
                landscapePanel.uiPanelUnit.currentCountText.text = value.ToString();
                portraitPanel.uiPanelGold.currentCountText.text = value.ToString();
                landscapePanel.uiPanelGold.currentCountText.text = value.ToString();
            }
        }
        protected virtual int nextCount
        {
            set
            {
                portraitPanel.uiPanelUnit.nextCountText.text = value.ToString();
                landscapePanel.uiPanelUnit.nextCountText.text = value.ToString();
            }
        }
        protected virtual bool isNew
        {
            set
            {
                portraitPanel.uiPanelUnit.isNewMarkObject.SetActive(value);
                landscapePanel.uiPanelUnit.isNewMarkObject.SetActive(value);
            }
        }
        protected virtual bool showUI
        {
            set
            {
                portraitPanel.uiPanelUnit.uiRootObject.SetActive(value);
                landscapePanel.uiPanelUnit.uiRootObject.SetActive(value);
                portraitPanel.uiPanelGold.uiRootObject.SetActive(value);
                landscapePanel.uiPanelGold.uiRootObject.SetActive(value);
            }
        }
        /// <summary>
        /// Shows the unit panels and hides the gold ones, or the reverse when false.
        /// </summary>
        protected virtual bool showUIUnit
        {
            set
            {
                portraitPanel.uiPanelUnit.uiRootObject.SetActive(value);
                landscapePanel.uiPanelUnit.uiRootObject.SetActive(value);
                portraitPanel.uiPanelGold.uiRootObject.SetActive(!value);
                landscapePanel.uiPanelGold.uiRootObject.SetActive(!value);
            }
        }
        protected virtual bool showUIGold
        {
            set
            {
                portraitPanel.uiPanelUnit.uiRootObject.SetActive(!value);
                landscapePanel.uiPanelUnit.uiRootObject.SetActive(!value);
                portraitPanel.uiPanelGold.uiRootObject.SetActive(value);
                landscapePanel.uiPanelGold.uiRootObject.SetActive(value);
            }
        }
        protected virtual float progressTime
        {
            // Seconds since the current timed stage began. Update accumulates it, and stages A and
            // B reset it to 0.
            get;set;
        }
        protected virtual RenderTexture renderTexture
        {
            get{ return _renderTexture;}set{ _renderTexture = value;}
        }

        // UnityDefaultFunction
        protected override void Awake()
        {
            base.Awake();
            // No model is set yet, so only the two RawImages are bound here. SetTreasureBoxModel
            // binds the model's cameras later.
            RecreateTexture();
            portraitPanel.inputButton.onClick.AddListener(()=>
            {
                inputAction.Invoke();
            });
            landscapePanel.inputButton.onClick.AddListener(()=>
            {
                inputAction.Invoke();
            });
        }

        protected virtual void Start()
        {
            OptimizeCamera();
        }

        protected void RecreateTexture()
        {
            if(!IsNull(renderTexture))
            {
                portraitPanel.rawImage.texture = null;
                landscapePanel.rawImage.texture = null;
                if(!IsNull(treasureBox))
                {
                    treasureBox.portraitCamera.targetTexture = null;
                    treasureBox.landscapeCamera.targetTexture = null;
                }

                renderTexture.Release();
            }

            // Sized to the current screen; for example, a 1080×1920 portrait screen gives a
            // texture of that size. OnChangeOrientation recreates it after rotation.
            renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
            renderTexture.Create();

            portraitPanel.rawImage.texture = renderTexture;
            landscapePanel.rawImage.texture = renderTexture;

            if(!IsNull(treasureBox))
            {
                treasureBox.portraitCamera.targetTexture = renderTexture;
                treasureBox.landscapeCamera.targetTexture = renderTexture;
            }
        }

        protected override void Update()
        {
            base.Update();

            //更新
            progressTime += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            if(!IsNull(renderTexture))
            {
                renderTexture.Release();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Activates only the portrait camera's object and leaves the landscape camera's object as
        /// it is.
        /// </summary>
        protected virtual void OptimizeCamera()
        {
            treasureBox.portraitCamera.gameObject.SetActive(true);
        }

        protected override void OnChangeOrientation(DeviceRotateType rotateType)
        {
            base.OnChangeOrientation(rotateType);
            // Returns early if there is no texture; otherwise the portrait camera is activated and
            // the texture is rebuilt at the new screen size.
            if(IsNull(renderTexture))
            {
                return;
            }

            OptimizeCamera();
            RecreateTexture();
        }

        /// <summary>
        /// Looks up the TreasureBox component on the model and hands it to the overload below.
        /// </summary>
        public virtual void SetTreasureBoxModel(GameObject model)
        {
            SetTreasureBoxModel(model.GetComponentTry<TreasureBox>());
        }
        /// <summary>
        /// Replaces any earlier model, which is destroyed, with this one. All three animation
        /// objects are hidden, both cameras are bound to the current texture, and the reward UI is
        /// hidden until stage C.
        /// </summary>
        public virtual void SetTreasureBoxModel(TreasureBox component)
        {
            if(!IsNull(treasureBox))
            {
                treasureBox.DestroyGameObject();
            }
            // The position is set before parenting. SetParent keeps world position by default, so
            // the model stays at y = 100000.
            component.transform.position = new Vector3(0, 100000, 0);
            treasureBox = component;
            treasureBox.animationA.SetActive(false);
            treasureBox.animationB.SetActive(false);
            treasureBox.animationC.SetActive(false);
            treasureBox.portraitCamera.targetTexture = renderTexture;
            treasureBox.landscapeCamera.targetTexture = renderTexture;
            treasureBox.transform.SetParent(transform);

            showUI = false;
        }
        /// <summary>
        /// A null callback becomes a no-op so that the final Invoke has a target. All reward text
        /// is written before the sequence starts, and the reward UI stays hidden until stage C.
        /// </summary>
        public virtual Coroutine PlayAnimation(System.Action dest, PacketTreasureBoxOpenResult.RewardType rewardType, string rareText, Sprite cardIamage, string cardName, int appendCount, int level, int currentCount, int nextCount, bool isNew, bool isFirst)
        {
            if(dest.IsNull())
            {
                dest = ()=>{};
            }

            this.rewardType = rewardType;
            showUI = false;
            this.rareText = rareText;
            this.cardIamage = cardIamage;
            this.cardName = cardName;
            this.appendCount = appendCount;
            this.level = level;
            this.currentCount = currentCount;
            this.nextCount = nextCount;
            this.isNew = isNew;
            if(isFirst)
            {
                isStarted = false;
            }

            // Runs on this component, so disabling or destroying the panel stops the sequence
            // before the callback is invoked.
            return StartCoroutine(PlayAnimationInternal(dest));
        }
        /// <summary>
        /// All animations are hidden first. The callback runs only after stage C has received its
        /// tap.
        /// </summary>
        protected virtual IEnumerator PlayAnimationInternal(System.Action dest)
        {
            showUI = false;
            treasureBox.animationA.SetActive(false);
            treasureBox.animationB.SetActive(false);
            treasureBox.animationC.SetActive(false);
            if(!isStarted)
            {
                yield return StartCoroutine(PlayAnimationA());
                isStarted = true;
            } else
            {
                yield return StartCoroutine(PlayAnimationB());
            }
            dest.Invoke();
        }
        protected virtual IEnumerator PlayAnimationA()
        {
            progressTime = 0.0f;
            bool isInput = false;
            inputAction.AddListener(()=>
            {
                isInput = true;
            });
            treasureBox.animationA.SetActive(true);
            // Ends on a tap or on timeout; for example, with a 2-second duration and no tap, it
            // ends on the first frame where progressTime reaches 2.
            yield return new WaitUntil(()=>isInput || progressTime >= treasureBox.animationADuration);
            treasureBox.animationA.SetActive(false);
            inputAction.RemoveAllListeners();
            // A tap during stage A skips stage B and goes straight to stage C. A timeout plays
            // stage B.
            if(isInput)
            {
                yield return StartCoroutine(PlayAnimationSkip());
            } else
            {
                yield return StartCoroutine(PlayAnimationB());
            }
        }
        protected virtual IEnumerator PlayAnimationB()
        {
            progressTime = 0.0f;
            bool isInput = false;
            inputAction.AddListener(()=>
            {
                isInput = true;
            });
            treasureBox.animationB.SetActive(true);
            // Stage B has the same tap-or-timeout rule, and either way it continues to stage C.
            yield return new WaitUntil(()=>isInput || progressTime >= treasureBox.animationBDuration);
            treasureBox.animationB.SetActive(false);
            inputAction.RemoveAllListeners();
            yield return StartCoroutine(PlayAnimationC());
        }
        protected virtual IEnumerator PlayAnimationSkip()
        {
            yield return StartCoroutine(PlayAnimationC());
        }
        protected virtual IEnumerator PlayAnimationC()
        {
            // Gold rewards use the gold panels, while unit and magic rewards both use the unit
            // panels. Any other reward type leaves the UI hidden.
            switch(rewardType)
            {
                case PacketTreasureBoxOpenResult.RewardType.GOLD:
                showUIGold = true;
                break;
                case PacketTreasureBoxOpenResult.RewardType.UNIT:
                showUIUnit = true;
                break;
                case PacketTreasureBoxOpenResult.RewardType.MAGIC:
                showUIUnit = true;
                break;
            }
            treasureBox.animationC.SetActive(true);
            bool isInput = false;
            inputAction.AddListener(()=>
            {
                isInput = true;
            });
            // No timeout here: the sequence stays on stage C until a tap.
            yield return new WaitUntil(()=>isInput);

            yield break;
        }

        // Definitions InheritedInClass
        private class InputActionEvent : UnityEvent
        {
            /// <summary>
            /// A parameterless event that both input buttons raise and the stages listen to.
            /// </summary>
            public InputActionEvent()
            {
            }
        }
    }
}}

/*
 * Shows one treasure-box slot as a UI icon: a 3D ring, plus one of three box models, is rendered
 * by a camera into a 256×256 render texture that the panel's RawImage displays. A Create overload
 * instantiates the prefab, calls Initialize, and then sets the first state. Initialize creates a
 * scene root object, binds the texture and starts AssetCaching on the shared coroutine manager.
 * ChangeState and ChangeStateEmpty start ChangeStateInternal, which first waits for that load and
 * then shows the model and text that match the status. A change of box type goes through
 * ReloadAssets, which stops both coroutines, destroys the models and loads them again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZENVITEC.Context;
using Solnemex;
using Solnemex.Extension;
using Solnemex.Extension.Standard;
using static Solnemex.Extension.Standard.UnityObjectExtension_Standard;
using ZENVITEC.UI;
namespace ZENVITEC { namespace UI {
    public class TreasureBoxIconPanel : UiPagePanel
    {

        /// <summary>
        /// Displays renderTexture. AssetCachingInternal hides it while the ring model loads.
        /// </summary>
        [SerializeField]
        RawImage _rawImage;

        [SerializeField]
        Button _button;

        [SerializeField]
        Text _arenaText;

        [SerializeField]
        Text _unlockTimeText;

        // UnityEvent
        [SerializeField]
        OnBoxClickEvent _onBoxClickEvent = new OnBoxClickEvent();

        // ProtectedInternalFunctionDefinitions
        protected static TreasureBoxIconPanel CreateInternal()
        {
            // Instantiates the icon prefab held in Environment.Resource. Both Create overloads go
            // through here and then call Initialize.
            return Util.InstantiateUI<TreasureBoxIconPanel>(Environment.Resource.treasureBoxIcon);
        }

        /// <summary>
        /// Builds an empty slot. Initialize with a null type loads only the ring, and
        /// ChangeStateEmpty then hides every box model and text once that load ends.
        /// </summary>
        public static TreasureBoxIconPanel Create(int boxIndex, int allIndex)
        {
            var panel = CreateInternal();

            panel.Initialize(boxIndex, null);
            panel.ChangeStateEmpty();
            panel.allIndex = allIndex;

            return panel;
        }

        /// <summary>
        /// Builds a slot that shows a box. Initialize stores boxType before ChangeState runs, so
        /// ChangeState sees the same type and does not start a second load.
        /// </summary>
        public static TreasureBoxIconPanel Create(int boxIndex, int allIndex, int boxType, TreasureBoxStruct.Status state)
        {
            var panel = CreateInternal();

            panel.Initialize(boxIndex, boxType);
            panel.ChangeState(boxType, state);
            panel.allIndex = allIndex;

            return panel;
        }

        // Properties
        protected virtual RawImage rawImage
        {
            get{ return _rawImage;}set{ _rawImage = value;}
        }
        protected virtual Button button
        {
            get{ return _button;}set{ _button = value;}
        }
        protected virtual Text arenaText
        {
            get{ return _arenaText;}
        }
        protected virtual Text unlockTimeText
        {
            get{ return _unlockTimeText;}
        }
        /// <summary>
        /// Set from the loaded ring's children. It is null before the ring loads and again after
        /// DestroyModels.
        /// </summary>
        protected virtual Camera renderCamera
        {
            get;set;
        }

        // UnityEvent
        public virtual OnBoxClickEvent onBoxClickEvent
        {
            get{ return _onBoxClickEvent;}
        }

        // ChangedValues
        protected virtual int allIndex
        {
            get;set;
        }

        // NonRelationValues
        public virtual int boxIndex
        {
            get;protected set;
        }
        /// <summary>
        /// Null marks an empty slot. AssetCachingInternal then loads only the ring, and ChangeState
        /// treats any new type as a change that needs a reload.
        /// </summary>
        public virtual int? boxType
        {
            get;protected set;
        }
        /// <summary>
        /// Scene-level parent of every model this icon loads. Destroying it in OnDestroy takes all
        /// the models with it.
        /// </summary>
        protected virtual GameObject rootObj
        {
            get;set;
        }
        protected virtual GameObject baseRingObject
        {
            get;set;
        }
        protected virtual GameObject shakeBoxObject
        {
            get;set;
        }
        protected virtual GameObject waitBoxObject
        {
            get;set;
        }
        protected virtual GameObject openBoxObject
        {
            get;set;
        }
        protected virtual RenderTexture renderTexture
        {
            get;set;
        }
        /// <summary>
        /// Handle to the running ChangeStateInternal on the coroutine manager. ChangeStateInternal
        /// sets it back to null when it finishes, so a non-null value means a state change is still
        /// pending.
        /// </summary>
        protected virtual Coroutine changeStateCoroutine
        {
            get;set;
        }
        /// <summary>
        /// Handle to the running AssetCachingInternal. ChangeStateInternal waits on it so that the
        /// models exist before it toggles them.
        /// </summary>
        protected virtual Coroutine assetLoadCoroutine
        {
            get;set;
        }
        /// <summary>
        /// Gate for clicks: while it is false the button listener does not raise onBoxClickEvent.
        /// Both state methods set it to true.
        /// </summary>
        public virtual bool isEnable
        {
            get;set;
        }

        /// <summary>
        /// Replaces the render texture. The old texture is first unbound from the image and the
        /// camera so that neither refers to it after Release. The new one is then bound to
        /// whichever of the two exist.
        /// </summary>
        protected virtual void RecreateTexture()
        {
            if(!IsNull(renderTexture))
            {
                if(!IsNull(rawImage))
                {
                    rawImage.texture = null;
                }
                if(!IsNull(renderCamera))
                {
                    renderCamera.targetTexture = null;
                }

                renderTexture.Release();
            }

            // 256×256 pixels with a 24-bit depth buffer, so the ring and box render with depth
            // testing.
            renderTexture = new RenderTexture(256, 256, 24, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
            renderTexture.Create();

            if(!IsNull(rawImage))
            {
                rawImage.texture = renderTexture;
            }
            if(!IsNull(renderCamera))
            {
                renderCamera.targetTexture = renderTexture;
            }
        }

        /// <summary>
        /// Must run once per instance, because each call adds another click listener and creates
        /// another root object.
        /// </summary>
        protected virtual void Initialize(int boxIndex, int? boxType)
        {
            // Created at scene root, outside the UI hierarchy; for example, index 2 gives
            // "Treasurebox_2".
            rootObj = new GameObject("Treasurebox_" + boxIndex);

            this.boxIndex = boxIndex;
            this.boxType = boxType;

            // The lambda captures the boxIndex parameter, so clicks report the index given here.
            button.onClick.AddListener(()=>
            {
                if(isEnable)
                {
                    onBoxClickEvent.Invoke(boxIndex);
                }
            });

            // The camera is not loaded yet, so at this point only the RawImage receives the
            // texture. The ring callback recreates it once the camera exists.
            RecreateTexture();

            AssetCaching();
        }
        /// <summary>
        /// Runs on the shared coroutine manager, not on this component, so disabling this object
        /// does not stop it. OnDestroy and ReloadAssets stop it explicitly.
        /// </summary>
        protected virtual Coroutine AssetCaching()
        {
            var coroutine = SystemManager.instance.coroutineManager.StartCoroutine(AssetCachingInternal());
            assetLoadCoroutine = coroutine;
            return coroutine;
        }

        protected virtual IEnumerator AssetCachingInternal()
        {
            // Kept hidden until the ring has loaded, so the empty texture is not shown in the
            // meantime.
            rawImage.gameObject.SetActive(false);
            yield return Context.Load.LoadManagedAssetBundle((res)=>
            {
                if(IsNull(res))
                {
                    return;
                }

                baseRingObject = res.MainAsset().InstantiateGameObject();
                // Each slot's models sit 1000 units apart on the y axis; for example, boxIndex 0
                // is at y = 1000 and boxIndex 2 at y = 3000.
                baseRingObject.transform.position = new Vector3(0, (boxIndex +1)*1000, 0);
                baseRingObject.SetActive(true);
                baseRingObject.transform.SetParent(rootObj.transform, true);

                // If the ring has no camera, the callback returns before rebinding, and nothing is
                // rendered into the texture.
                renderCamera = baseRingObject.GetComponentInChildrenTry<Camera>();

                if(IsNull(renderCamera))
                {
                    return;
                }

                // Recreated here so that the fresh texture is bound to both the RawImage and the
                // newly found camera.
                RecreateTexture();

                renderCamera.targetTexture = renderTexture;
            }, "object/tbox_ringa", true);

            // Shown again after the ring load whether or not it succeeded.
            rawImage.gameObject.SetActive(true);

            // An empty slot stops after the ring. The three box models are loaded only when a type
            // is set.
            if(boxType == null)
            {
                yield break;
            }
            // The master-data record for this type supplies the asset names of the shake, wait and
            // open models.
            var treasureBox = SystemManager.instance.masterDataManager.treasureBoxType.Find(boxType.Value);
            yield return Context.Load.LoadManagedAssetBundle((res)=>
            {
                if(IsNull(res))
                {
                    return;
                }

                shakeBoxObject = res.MainAsset().InstantiateGameObject();
                // Box models are spaced by boxIndex like the ring, so they sit in front of its
                // camera. allIndex is only assigned after Create has already started this load, so
                // it can still be 0 when a callback runs.
                shakeBoxObject.transform.position = new Vector3(0, (boxIndex+1)*1000, 0);
                // Loaded inactive. ChangeStateInternal activates the one that matches the status.
                shakeBoxObject.SetActive(false);
                shakeBoxObject.transform.SetParent(rootObj.transform, true);
            }, treasureBox.icon_shake, true);
            // Same pattern for the waiting model, which is shown while the unlock is in progress.
            yield return Context.Load.LoadManagedAssetBundle((res)=>
            {
                if(IsNull(res))
                {
                    return;
                }

                waitBoxObject = res.MainAsset().InstantiateGameObject();
                waitBoxObject.transform.position = new Vector3(0, (boxIndex+1)*1000, 0);
                waitBoxObject.SetActive(false);
                waitBoxObject.transform.SetParent(rootObj.transform, true);
            }, treasureBox.icon_wait, true);
            // Same pattern for the opened model.
            yield return Context.Load.LoadManagedAssetBundle((res)=>
            {
                if(IsNull(res))
                {
                    return;
                }

                openBoxObject = res.MainAsset().InstantiateGameObject();
                openBoxObject.transform.position = new Vector3(0, (boxIndex+1)*1000, 0);
                openBoxObject.SetActive(false);
                openBoxObject.transform.SetParent(rootObj.transform, true);
            }, treasureBox.icon_open, true);
        }

        /// <summary>
        /// Destroys only the four loaded models. rootObj and renderTexture are kept for the next
        /// load, and renderCamera is cleared because it lived under the destroyed ring.
        /// </summary>
        private void DestroyModels()
        {
            if(!IsNull(baseRingObject)) { baseRingObject.DestroyGameObject(); }
            if(!IsNull(shakeBoxObject)) { shakeBoxObject.DestroyGameObject(); }
            if(!IsNull(waitBoxObject)) { waitBoxObject.DestroyGameObject(); }
            if(!IsNull(openBoxObject)) { openBoxObject.DestroyGameObject(); }
            baseRingObject = null;
            shakeBoxObject = null;
            waitBoxObject = null;
            openBoxObject = null;
            renderCamera = null;
        }
        /// <summary>
        /// Runs on the coroutine manager. Its body runs up to AssetCaching's first yield before
        /// this call returns, so assetLoadCoroutine already points at the new load when ChangeState
        /// starts its state coroutine.
        /// </summary>
        protected virtual Coroutine ReloadAssets()
        {
            return SystemManager.instance.coroutineManager.StartCoroutine(ReloadAssetsInternal());
        }
        protected virtual IEnumerator ReloadAssetsInternal()
        {
            // Stops a pending state change first, since it may be waiting on models that are about
            // to be destroyed.
            if(!changeStateCoroutine.IsNull())
            {
                // These coroutines were started on the coroutine manager, so they are stopped
                // there.
                SystemManager.instance.coroutineManager.StopCoroutine(changeStateCoroutine);
                changeStateCoroutine = null;
            }
            if(!assetLoadCoroutine.IsNull())
            {
                SystemManager.instance.coroutineManager.StopCoroutine(assetLoadCoroutine);
                assetLoadCoroutine = null;
            }
            DestroyModels();

            // Loads the ring again, and the box models again if boxType is set, for the current
            // boxType.
            yield return AssetCaching();
        }

        /// <summary>
        /// Stops both manager coroutines, because they would otherwise keep running after this
        /// panel is destroyed. It then releases the texture and destroys the scene root that holds
        /// the models.
        /// </summary>
        protected override void OnDestroy()
        {
            if(!changeStateCoroutine.IsNull())
            {
                SystemManager.instance.coroutineManager.StopCoroutine(changeStateCoroutine);
                changeStateCoroutine = null;
            }
            if(!assetLoadCoroutine.IsNull())
            {
                SystemManager.instance.coroutineManager.StopCoroutine(assetLoadCoroutine);
                assetLoadCoroutine = null;
            }
            // The camera and image are unbound before Release so that neither keeps the released
            // texture.
            if(!IsNull(renderTexture))
            {
                if(!IsNull(renderCamera))
                {
                    renderCamera.targetTexture = null;
                }
                if(!IsNull(rawImage))
                {
                    rawImage.texture = null;
                }
                renderTexture.Release();
            }
            if(!IsNull(rootObj))
            {
                rootObj.DestroyGameObject();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Turns the slot into an empty box: the models and both texts are hidden after any pending
        /// load, and clicks are enabled.
        /// </summary>
        public virtual void ChangeStateEmpty()
        {
            // Clearing the type means the next ChangeState always counts as a type change and
            // reloads the models. The models already loaded stay in place until then.
            boxType = null;
            if(!changeStateCoroutine.IsNull())
            {
                SystemManager.instance.coroutineManager.StopCoroutine(changeStateCoroutine);
                changeStateCoroutine = null;
            }
            changeStateCoroutine = SystemManager.instance.coroutineManager.StartCoroutine(ChangeStateInternal(null));
            isEnable = true;
        }
        /// <summary>
        /// Applies a type and status. A type change reloads the models, and the status is always
        /// applied again by a fresh ChangeStateInternal.
        /// </summary>
        public virtual void ChangeState(int boxType, TreasureBoxStruct.Status state)
        {
            // For example, a slot showing type 3 that gets ChangeState(5, …) reloads. Calling it
            // again with type 3 only restarts the state coroutine.
            if(this.boxType != boxType || this.boxType == null)
            {
                this.boxType = boxType;
                // Called before the new state coroutine starts, so that coroutine waits on the
                // replacement load rather than on the stopped one.
                ReloadAssets();
            }

            if(!changeStateCoroutine.IsNull())
            {
                SystemManager.instance.coroutineManager.StopCoroutine(changeStateCoroutine);
                changeStateCoroutine = null;
            }
            changeStateCoroutine = SystemManager.instance.coroutineManager.StartCoroutine(ChangeStateInternal(state));
            isEnable = true; //宝箱の状態が変わった時に有効になるので、trueにして良い
        }
        /// <summary>
        /// First hides all three models and both texts, then re-enables the ones that match the
        /// status. A null state, or a status not listed in the switch, leaves everything hidden.
        /// </summary>
        protected virtual IEnumerator ChangeStateInternal(TreasureBoxStruct.Status? state)
        {
            // Waiting here makes sure the models for the current type exist before they are
            // toggled.
            if(!assetLoadCoroutine.IsNull())
            {
                yield return assetLoadCoroutine;
            }

            if(!IsNull(shakeBoxObject))
            {
                shakeBoxObject.SetActive(false);
            }
            if(!IsNull(waitBoxObject))
            {
                waitBoxObject.SetActive(false);
            }
            if(!IsNull(openBoxObject))
            {
                openBoxObject.SetActive(false);
            }
            arenaText.enabled = false;
            unlockTimeText.enabled = false;

            if(state != null)
            switch(state.Value)
            {
                // Locked: the shaking model and the arena text are shown.
                case TreasureBoxStruct.Status.STATUS_LOCKED:
                shakeBoxObject.SetActive(true);
                arenaText.enabled = true;
                break;

                case TreasureBoxStruct.Status.STATUS_OPENED:
                openBoxObject.SetActive(true);
                break;

                // Unlocking: the waiting model and the countdown text are shown.
                case TreasureBoxStruct.Status.STATUS_UNLOCK_PROCESSING:
                waitBoxObject.SetActive(true);
                unlockTimeText.enabled = true;
                break;
            }

            // Marks the state change as finished for the checks in the other methods.
            changeStateCoroutine = null;
        }
        /// <summary>
        /// Only sets the text. Whether it is visible depends on the last status applied.
        /// </summary>
        public virtual void SetRemainTimeText(int remainSec)
        {
            unlockTimeText.text = UtilUI.GetTimeStringFromSeconds(remainSec);
        }
        public virtual void SetRemainTimeTextEmpty()
        {
            unlockTimeText.text = string.Empty;
        }
        /// <summary>
        /// Two lines: the arena rank on the first, and needSec formatted as a time string on the
        /// second.
        /// </summary>
        public virtual void SetArenaText(int arenaRank, int needSec)
        {
            arenaText.text = string.Format("アリーナ{0}\n{1}", arenaRank, UtilUI.GetTimeStringFromSeconds(needSec));
        }
        public virtual void SetArenaTextEmpty()
        {
            arenaText.text = string.Empty;
        }

        // UnityEvent
        [System.SerializableAttribute]
        public class OnBoxClickEvent : UnityEvent<int>{};
    }
}}

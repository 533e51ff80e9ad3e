/*
 * Shows the deck owner's standing character art behind the matching screen, in both the portrait
 * and landscape layouts. Initialize finds the two MatchingBackPanel instances in the layout
 * prefabs and starts a coroutine. The coroutine looks up the owner's unit master record and builds
 * a bundle name from its image path. It then loads the portrait bundle and the landscape bundle
 * one after the other. Each sprite is assigned only after its load has yielded back.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZENVITEC.Context;

namespace ZENVITEC.UI.Load
{
    public class MatchingBackControl : UIVariablePanel
    {
        /// <summary>
        /// Both panel references must be set before the coroutine starts, because each load
        /// callback checks them.
        /// </summary>
        protected MatchingBackPanel landscapeUi { get; set; }

        protected MatchingBackPanel portraiuUi { get; set; }

        public virtual void Initialize()
        {
            landscapeUi = Util.FindReference<MatchingBackPanel>(landscapePrefabObject);
            portraiuUi = Util.FindReference<MatchingBackPanel>(portraitPrefabObject);
            StartCoroutine(InternalContext.LoadImage(this));
        }

        protected abstract class InternalContext : LobbyContextAbstract
        {
            public static IEnumerator LoadImage(MatchingBackControl instance)
            {
                var deckOwnerUnitMasterNo = LobbyDataContext.GetDeckDataOwner().UnitMasterNo;
                var unitMaster = SolnemexSingletonBehaviour<LobbySceneManager>.instance.masterDataManager.unit.Find(deckOwnerUnitMasterNo);
                // Drops the folder and extension from the image path, so "chara/unit01.png" gives
                // "unit01" and then the asset name "unit01-portrait".
                var bundleName = System.IO.Path.GetFileNameWithoutExtension(unitMaster.image);
                var portraitAssetName = $"{bundleName}-portrait";
                var portraitPath = PathExtension.CombineUri("chara_image_standup", portraitAssetName);
                Sprite portraitSprite = null;
                // The callback only stores the sprite in a local, and the yield holds the
                // coroutine until the load completes, so the assignment below sees the result.
                yield return ZENVITEC.Context.Load.LoadManagedAssetBundle(res =>
                {
                    // If the bundle failed to load or the panel was destroyed meanwhile, the
                    // sprite stays null.
                    if (res.IsNull() || instance.portraiuUi.IsNull())
                    {
                        return;
                    }
                    portraitSprite = res.LoadAsset<Sprite>(portraitAssetName);
                }, portraitPath, true);
                // Assigned even when null, so a failed load clears the image; skipped when
                // the portrait panel no longer exists.
                if (!instance.portraiuUi.IsNull()) instance.portraiuUi.charaImage.sprite = portraitSprite;

                var landscapeAssetName = $"{bundleName}-landscape";
                var landscapePath = PathExtension.CombineUri("chara_image_standup", landscapeAssetName);
                Sprite landscapeSprite = null;
                // Starts only after the portrait load has finished, so the two bundles are never
                // loaded at the same time.
                yield return ZENVITEC.Context.Load.LoadManagedAssetBundle(res =>
                {
                    if (res.IsNull() || instance.landscapeUi.IsNull())
                    {
                        return;
                    }
                    landscapeSprite = res.LoadAsset<Sprite>(landscapeAssetName);
                }, landscapePath, true);
                if (!instance.landscapeUi.IsNull()) instance.landscapeUi.charaImage.sprite = landscapeSprite;
            }
        }
    }

    /// <summary>
    /// Holds the Image that receives the loaded sprite, for one layout.
    /// </summary>
    public class MatchingBackPanel : SolnemexBehaviour
    {
        /// <summary>
        /// キャラクター画像
        /// </summary>
        [SerializeField]
        Image _charaImage = default;
        /// <summary>
        /// キャラクター画像
        /// </summary>
        public Image charaImage => _charaImage;
    }
}

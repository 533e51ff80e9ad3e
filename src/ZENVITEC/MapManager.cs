/*
 * Loads the battle map and records facts about it. Initialize runs as a coroutine: it waits for
 * the asset bundle, instantiates the bundle's main asset, takes the minimap texture reference from
 * it and removes the camera found inside the map. It then scans the hierarchy for water.
 * isInitialized becomes true only after all of these steps, so callers can poll it while the
 * coroutine is still running.
 */
using System;
using System.IO;
using UnityEngine;

using Solnemex.Extension.Standard;

using ZENVITEC.Context;
using ZENVITEC.Unit;
using Environment = ZENVITEC.Environment;

namespace ZENVITEC
{

    public class MapManager : BattleManagerAbstract
    {
        public GameObject mapObj { get; protected set; }
        public MiniMapTexture textureObj { get; protected set; }
        protected GameObject mapEffectCacheRoot { get; set; }

        public bool isInitialized { get; protected set; }
        public bool HasWater { get; protected set; }

        public MapManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            isInitialized = false;
        }

        /// <summary>
        /// Coroutine. The arena entry is always looked up with id 1, and the map comes from the
        /// asset bundle at that entry's path, as SceneBattle.LoadMap reads it.
        /// </summary>
        public virtual System.Collections.IEnumerator Initialize(PacketBattleStartCharacterList packet)
        {
            var map = masterDataManager.arena.Find(1);

            // Filled in by the load callback and read only after the yield has returned.
            UnityEngine.Object asset = null;

            yield return Load.LoadManagedAssetBundle((b) =>
            {
                asset = b.MainAsset();
            }, map.map, true);

            mapObj = UnityEngine.Object.Instantiate(asset as GameObject);
            textureObj = AppManagerAbstract.Util.FindReference<MiniMapTexture>(mapObj);
            // Destroys the whole GameObject of the first camera found under the map, not just the
            // Camera component.
            UnityEngine.Object.Destroy(AppManagerAbstract.Util.GetComponentInChildren<Camera>(mapObj).gameObject);

            // The mask has only the Water layer's bit set; for example, if Water were layer 4 the
            // mask would be 1 << 4 = 16.
            HasWater = HasLayer(mapObj, 1 << LayerMask.NameToLayer(Environment.LayerNames.Water));

            isInitialized = true;
        }

        /// <summary>
        /// Depth-first search of every descendant that stops at the first one whose layer bit is in
        /// the mask; the root itself is never tested. For example, a child on layer 4 gives 1
        /// &lt;&lt; 4 = 16, and 16 &amp; 16 != 0 returns true.
        /// </summary>
        protected virtual bool HasLayer(GameObject rootObj, int layer)
        {
            for (int i = 0; i < rootObj.transform.childCount; i++)
            {
                GameObject childObj = rootObj.transform.GetChild(i).gameObject;
                if (((1 << childObj.layer) & layer) != 0)
                    return true;

                if (HasLayer(childObj, layer))
                    return true;
            }

            return false;
        }
    }
}

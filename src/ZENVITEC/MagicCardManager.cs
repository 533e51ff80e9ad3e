/*
 * Holds the battle's magic instances and one shared effect object. Instances are kept in the order
 * they are added and are looked up by their master data id. The effect is parked, inactive, under
 * a pool root that is created on the first call that sets it.
 */
using ZENVITEC;
using ZENVITEC.Unit;
using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    public class MagicCardManager : BattleManagerAbstract
    {
        public GameObject magicEffect { get; protected set; }
        protected GameObject effectCacheRoot { get; set; }
        /// <summary>
        /// Only the first call has any effect: once the pool root exists, later effects are ignored
        /// and the first one stays parented and hidden.
        /// </summary>
        public void SetmagicEffect(GameObject effect)
        {
            if (effectCacheRoot.IsNull() is false)
            {
                return;
            }

            effectCacheRoot = new GameObject("MagicEffectPool");
            magicEffect = effect;
            magicEffect.transform.SetParent(effectCacheRoot.transform);
            magicEffect.SetActive(false);
        }

        protected List<MagicInstance> instanceList { get; set; }
        public void AddMagicInstance(MagicInstance instance)
        {
            instanceList.Add(instance);
        }
        /// <summary>
        /// Returns a new array on each read, so callers cannot add to or reorder the stored list
        /// through it.
        /// </summary>
        public MagicInstance[] magicInstances => instanceList.ToArray();
        public MagicInstance GetMagic(int id)
        {
            // Entries without master data are skipped; the first match in insertion order is
            // returned, or null when none matches.
            return instanceList.Find(inst => inst.masterData != null && inst.masterData.id == id);
        }
        public MagicCardManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            instanceList = new List<MagicInstance>();
        }

    }

}

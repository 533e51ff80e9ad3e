/*
 * Loads effect prefabs from asset bundles, caches them, and spawns and drives effect players. Each
 * path is built from the effect directory plus the file name and serves as the cache key.
 * EffectLoad waits out any load already running for that key, loads the bundle, and registers its
 * main asset under a cache root object. CreatePlayer never waits: it spawns from the cache or a
 * dummy object, starts a load, then attaches and registers an EffectController. CreateEffect
 * instead waits for the load and hands a bare instance to a callback, and Update removes null
 * players and advances the rest.
 */
using Solnemex.Extension.Standard;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVITEC
{
    public class EffectManager : BattleManagerAbstract
    {
        public EffectManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            // Two roots are created: cached prefabs go under EffectCache and spawned players under
            // Effect.
            cacheRootObject = AppManagerAbstract.Util.CreateGameObject("EffectCache", false);
            spownRootObject = AppManagerAbstract.Util.CreateGameObject("Effect", false);
        }

        /// <summary>
        /// エフェクト生成時にAssetBundleを読み込んでいるか  インスタンスは前もって保存しているが, AssetBundleのLoadが間に合うか考慮
        /// </summary>
        protected virtual Dictionary<string, GameObject> effectCache
        {
            // A key mapped to null marks a load in progress, and a key mapped to an object is a
            // loaded prefab. An absent key means the effect was never loaded or its load failed.
            get { return _effectCache; }
        }

        protected virtual void RegistCache(string name, GameObject effect)
        {
            // Called only after FinishLoad has removed the loading marker, so the key is free when
            // the prefab is stored.
            effect.transform.parent = cacheRootObject.transform;
            effectCache.TryAddValue(name, effect);
        }

        protected virtual GameObject FindCache(string name)
        {
            return effectCache.TryGetValue(name);
        }

        protected virtual void StartLoad(string name)
        {
            effectCache.TryAddValue(name, null);
        }

        protected virtual void FinishLoad(string name)
        {
            effectCache.Remove(name);
        }

        protected virtual void FinishLoad(string name, GameObject effect)
        {
            effectCache.TryAddValue(name, effect);
        }

        protected virtual bool IsLoading(string name)
        {
            // True only while a StartLoad marker exists; EffectLoadInternal polls this each frame
            // before deciding whether to load.
            return effectCache.ContainsKey(name) && effectCache[name].IsNull();
        }

        /// <summary>
        /// エフェクトプレイヤー一覧
        /// </summary>
        protected List<EffectController> effectPlayers
        {
            get { return _effectPlayers; }
        }

        protected EffectController[] effectPlayerArray
        {
            get { return effectPlayers.ToArray(); }
        }

        public virtual void RegistPlayer(EffectController player)
        {
            effectPlayers.AddUnique(player);
        }

        public virtual void Unregist(EffectController player)
        {
            effectPlayers.Remove(player);
        }

        public virtual Coroutine CreateEffect(Action<GameObject> dst, string effectFile)
        {
            return StartCoroutine(CreateEffectInternal(dst, effectFile));
        }

        protected virtual IEnumerator CreateEffectInternal(Action<GameObject> dst, string effectFile)
        {
            var effectPath = PathExtension.CombineUri(Environment.Path.effectDirectory, effectFile);

            GameObject effectObject = null;
            var effectObjectPrefab = FindCache(effectPath);
            if (effectObjectPrefab.IsNull())
            {
                // Waits for the load. The callback runs only when a prefab is found, so after a
                // failed load effectObjectPrefab stays null and the next check reports null to
                // dst.
                yield return EffectLoad(effectPath, res => effectObjectPrefab = res);
            }
            
            if(effectObjectPrefab.IsNull())
            {
                dst(null);
                yield break;
            }

            // This instance is not parented or registered as a player; the callback receives it
            // and manages it from there.
            effectObject = AppManagerAbstract.Util.InstantiateGameObject(effectObjectPrefab);

            if (!dst.IsNull())
            {
                dst(effectObject);
            }
        }

        /// <summary>
        /// エフェクトプレイヤー生成
        /// </summary>
        /// <param name="effectFile">エフェクトのファイル</param>
        /// <param name="startTime">エフェクト生成時からの再生されるまでの時間</param>
        /// <param name="durationTime">エフェクトの再生時間</param>
        /// <returns>エフェクトプレイヤー</returns>
        public virtual EffectController CreatePlayer(string effectFile, float startTime = 0f, float durationTime = 0f, bool isAutoDestory = true)
        {
            //指定されたエフェクトが生成されていれば生成し, 生成されていなければ空のエフェクトを代役とする
            var effectPath = PathExtension.CombineUri(Environment.Path.effectDirectory, effectFile);

            GameObject effectObject = null;
            var effectObjectPrefab = FindCache(effectPath);
            if (!effectObjectPrefab.IsNull())
            {
                //生成済みのキャッシュからエフェクトを生成
                effectObject = AppManagerAbstract.Util.InstantiateGameObject(effectObjectPrefab);
            }

            // Either nothing is cached or the load is still running, so a dummy stands in for this
            // player and the load starts without waiting. Later calls for the same file can spawn
            // the real prefab, but this player keeps the dummy.
            if (effectObject.IsNull())
            {
                //エフェクト用のAsset読み込みをし, ダミーのエフェクトを生成
                if (dummyGameObject.IsNull())
                {
                    // Created once and reused as the template for every dummy instance.
                    dummyGameObject = new GameObject();
                }

                effectObject = AppManagerAbstract.Util.InstantiateGameObject(dummyGameObject,"DummyEffect");
                EffectLoad(effectPath);
            }

            // Parenting, the controller, Init (which hides the object until startTime) and
            // registration apply to dummy and real effects alike.
            effectObject.transform.SetParent(spownRootObject.transform);
            var effectPlayer = AppManagerAbstract.Util.AddComponent<EffectController>(effectObject);
            effectPlayer.Init(startTime, durationTime, isAutoDestory);
            RegistPlayer(effectPlayer);

            return effectPlayer;
        }

        public Coroutine PreLoadEffect(string effectFile)
        {
            var effectPath = PathExtension.CombineUri(Environment.Path.effectDirectory, effectFile);

            // Returns the load coroutine, so callers can yield on it to have the prefab cached
            // before CreatePlayer runs.
            return EffectLoad(effectPath);
        }

        //エフェクトLoad
        private Coroutine EffectLoad(string name, Action<GameObject> dst = null)
        {
            return StartCoroutine(EffectLoadInternal(name, dst));
        }

        private IEnumerator EffectLoadInternal(string name, Action<GameObject> dst = null)
        {
            // Another coroutine is loading the same path. Polling each frame until its marker is
            // gone lets the code below reuse that result, or retry if the load failed.
            while (IsLoading(name))
            {
                yield return null;
            }

            //既にエフェクトはロード済み
            if (!FindCache(name).IsNull())
            {
                if (!dst.IsNull())
                {
                    dst(FindCache(name));
                }
                yield break;
            }

            // The path is marked as loading before the first yield, so concurrent calls wait
            // instead of loading the bundle a second time.
            StartLoad(name);

            AssetBundle assetBundle = null;

            yield return Context.Load.LoadManagedAssetBundle(res => assetBundle = res, name);

            // The marker is removed whether or not the bundle loaded, so a failed path is retried
            // by the next request instead of leaving waiters polling.
            FinishLoad(name);

            if (assetBundle.IsNull())
            {
                yield break;
            }

            var prefab = (GameObject)assetBundle.MainAsset();
            if(prefab.IsNull())
            {
                yield break;
            }

            // The cache-hit early return above also calls dst, so CreateEffectInternal receives the
            // prefab either way.
            RegistCache(name, prefab);

            if (!dst.IsNull())
            {
                dst(prefab);
            }
        }

        public override void Update()
        {
            // Drops the entries IsNull reports before calling UpdateEffect on the remaining
            // players.
            effectPlayers.RemoveAll(item => item.IsNull());

            foreach(var player in effectPlayers)
            {
                player.UpdateEffect();
            }
        }

        private GameObject dummyGameObject { get; set; }

        private GameObject spownRootObject { get; set; }

        private GameObject cacheRootObject { get; set; }

        //エフェクト一覧
        private List<EffectController> _effectPlayers = new List<EffectController>();
        //生成 ・ロード中のエフェクト
        private Dictionary<string, GameObject> _effectCache = new Dictionary<string, GameObject>();
    }
}

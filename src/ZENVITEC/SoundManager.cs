/*
 * Loads audio prefabs from local asset bundles, keeps one template AudioSource per bundle name in
 * a cache, and plays clones of those templates. A name-based PlaySound finds the template in the
 * cache or starts a LoadAudio coroutine, and the protected PlaySound clones the template when
 * count and distance limits allow. Each playing clone is tracked in playAudios until Update
 * destroys it after it stops. A cache key missing means not loaded, a key holding a null reference
 * means a load is in progress, and a key holding an object means the template is ready.
 */
using Solnemex.Extension.Standard;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace ZENVITEC {
    public class SoundManager : AppManagerAbstract {
        private GameObject _cacheRootObject;
        private GameObject _spownRootObject;

        public SoundManager(MonoBehaviour ownerBhaviour) : base(ownerBhaviour) {
        }
        /// <summary>
        /// Created on first access and then reused, so all cached templates share one parent
        /// object.
        /// </summary>
        protected virtual GameObject cacheRootObject {
            get {
                return _cacheRootObject.IsNull()
                    ? (_cacheRootObject = Util.CreateGameObject("SoundCache", false))
                    : _cacheRootObject;
            }
        }
        protected virtual GameObject spownRootObject {
            get {
                return _spownRootObject.IsNull()
                    ? (_spownRootObject = Util.CreateGameObject("Sound", false))
                    : _spownRootObject;
            }
        }

        private Dictionary<string, AudioSource> _audioCache = new Dictionary<string, AudioSource>();
        protected virtual Dictionary<string, AudioSource> audioCache {
            get {
                return _audioCache;
            }
        }
        /// <summary>
        /// Reparents the template under the cache root, away from the root that holds playing
        /// clones.
        /// </summary>
        protected virtual void RegistCache(string name, AudioSource audio) {
            audio.transform.parent = cacheRootObject.transform;
            audioCache.TryAddValue(name, audio);
        }

        protected virtual AudioSource FindCache(string name) {
            return audioCache.TryGetValue(name);
        }

        protected virtual void StartLoad(string name) {
            audioCache.TryAddValue(name, null);
        }
        protected virtual void FinishLoad(string name) {
            FinishLoad(name, null);
        }
        /// <summary>
        /// With a null audio the loading marker is dropped, so a later call can try the load again.
        /// </summary>
        protected virtual void FinishLoad(string name, AudioSource audio) {
            if (audio.IsNull()) {
                audioCache.Remove(name);
            }
            else {
                audioCache.TryAddValue(name, audio);
                RegistCache(name, audio);
            }
        }
        /// <summary>
        /// True only while StartLoad's null marker is in place; this keeps concurrent loads of the
        /// same name waiting.
        /// </summary>
        protected virtual bool IsLoading(string name) {
            return audioCache.ContainsKey(name) && audioCache[name].IsNull();
        }

        private List<AudioSource> _playAudios = new List<AudioSource>();
        protected virtual List<AudioSource> playAudios {
            get {
                return _playAudios;
            }
        }
        protected virtual int PlayCount(AudioSource audioSource) {
            if (audioSource.IsNull()) return 0;
            return PlayCount(audioSource.clip);
        }
        protected virtual int PlayCount(AudioClip audioClip) {
            if (audioClip.IsNull()) return 0;
            return PlayCount(audioClip.name);
        }
        /// <summary>
        /// Matches clips by name, so sources whose clips share a name count toward the same limit.
        /// </summary>
        protected virtual int PlayCount(string audioName) {
            int count = 0;
            foreach (AudioSource source in playAudios) {
                if (source.IsNull()) continue;
                if (source.clip.IsNull()) continue;
                if (source.clip.name != audioName) continue;
                count++;
            }
            return count;
        }


        public void Initialize() {
        }

        public Coroutine PlaySound(System.Action<AudioSource> dst, string bundleName, Vector3 playPosition, Vector3 listenerPosition, float delay) {
            return StartCoroutine(PlaySoundInternal(dst, bundleName, playPosition, listenerPosition, delay));
        }
        public IEnumerator PlaySoundInternal(System.Action<AudioSource> dst, string bundleName, Vector3 playPosition, Vector3 listenerPosition, float delay) {
            if (dst.IsNull()) {
                // A no-op callback lets the rest of the coroutine call dst without null checks.
                dst = (res) => { };
            }
            AudioSource audioSource = FindCache(bundleName);
            if (audioSource.IsNull()) {
                // Waits for the load to finish; the callback writes the loaded template into the
                // local variable.
                yield return LoadAudio((res) => audioSource = res, bundleName);
            }
            if (audioSource.IsNull() || audioSource.clip.IsNull()) {
                dst(null);
                yield break;
            }
            else {
                audioSource = PlaySound(audioSource, playPosition, listenerPosition, delay);
                dst(audioSource);
                yield break;
            }
        }

        /// <summary>
        /// Returns null whenever the template is not cached yet; a sound requested before loading
        /// only plays later if isPlayAfterLoad is set.
        /// </summary>
        public AudioSource PlaySound(string bundleName, Vector3 playPosition, Vector3 listenerPosition, float delay, bool isPlayAfterLoad = false) {
            AudioSource audioSource = FindCache(bundleName);
            if (audioSource.IsNull()) {
                if (isPlayAfterLoad) {
                    // Starts the coroutine overload, which loads the template and then plays it;
                    // its result is not passed back to this caller.
                    PlaySound(null, bundleName, playPosition, listenerPosition, delay);
                }
                else {
                    LoadAudio(null, bundleName);
                }
                return null;
            }

            return PlaySound(audioSource, playPosition, listenerPosition, delay);
        }
        /// <summary>
        /// If any limit fails, the cached template comes back unchanged and no clone plays.
        /// </summary>
        protected virtual AudioSource PlaySound(AudioSource audioSource, Vector3 playPosition, Vector3 listenerPosition, float delay) {
            // For example, with maxAllSoundPlay at 8, a ninth call while 8 tracked sources remain
            // is refused.
            bool isUnderSourceLimit = playAudios.Count < Environment.Sound.maxAllSoundPlay;
            bool isUnderClipLimit = PlayCount(audioSource.clip) < Environment.Sound.maxSameSoundPlay;
            // Compares squared distances, so maxSoundDistanceSqr must be the square of the allowed
            // range.
            bool isPlayPositionInRange = Vector3.SqrMagnitude(listenerPosition - playPosition) <= Environment.Sound.maxSoundDistanceSqr;
            if (isUnderSourceLimit && isUnderClipLimit && isPlayPositionInRange) {
                // Playing a clone leaves the cached template untouched and gives each play its own
                // position and lifetime.
                audioSource = Util.InstantiateGameObject<AudioSource>(audioSource.gameObject, null, false);
                if (audioSource.IsNull()) return null;
                audioSource.transform.SetParent(spownRootObject.transform);
                audioSource.maxDistance = Environment.Sound.maxSoundDistance;
                audioSource.priority = Environment.Sound.soundPlayPriority;
                audioSource.volume = Environment.GameConfig.seVolume;
                audioSource.mute = Environment.GameConfig.isMuteSe;
                audioSource.transform.position = playPosition;
                audioSource.transform.rotation = Quaternion.identity;
                audioSource.PlayDelayed(delay);
                // Tracking the clone lets the limits count it and lets Update destroy it later.
                playAudios.Add(audioSource);
            }
            return audioSource;
        }

        public Coroutine PreLoadSound(string bundleName) {
            return LoadAudio(null, bundleName);
        }
        protected Coroutine LoadAudio(System.Action<AudioSource> dst, string bundleName) {
            return StartCoroutine(LoadAudioInternal(dst, bundleName));
        }
        protected IEnumerator LoadAudioInternal(System.Action<AudioSource> dst, string bundleName) {
            if (dst.IsNull()) {
                dst = (res) => { };
            }
            // Another coroutine is loading this name, so this one waits each frame rather than
            // loading the bundle a second time.
            while (IsLoading(bundleName)) {
                yield return null;
            }
            // Once the wait ends, a ready template is returned at once.
            if (audioCache.ContainsKey(bundleName)) {
                AudioSource cacheSournce = FindCache(bundleName);
                if (cacheSournce.NotNull()){
                    dst(cacheSournce);
                    yield break;
                }
            }

            // Puts the loading marker in place before the first yield so that concurrent callers
            // wait.
            StartLoad(bundleName);

            AssetBundle bundle = null;
            yield return Context.Load.LoadAssetBundleFromLocal((res) => bundle = res, bundleName, null, true);
            if (bundle.NotNull()) {
                GameObject mainAsset = bundle.MainAsset();
                if (mainAsset.NotNull()) {
                    AudioSource audioSource = Util.GetComponent<AudioSource>(mainAsset, null);
                    if (audioSource.NotNull()) {
                        // Only a template with a clip is cached; every other outcome ends in the
                        // failure path below.
                        if (audioSource.clip.NotNull()) {
                            FinishLoad(bundleName, audioSource);
                            dst(audioSource);
                            yield break;
                        }
                    }
                }
            }
            // Clears the marker on failure, so IsLoading turns false and waiting coroutines load
            // the bundle again.
            FinishLoad(bundleName);
            dst(null);
            yield break;
        }

        public override void Update() {
            // Removes null entries and destroys clones that have stopped playing, which frees room
            // under both play limits.
            playAudios.RemoveAll((item) => {
                if (item.IsNull()) return true;
                if (item.isPlaying) return false;
                Util.DestroyGameObject(item, null);
                return true;
            });
            List<string> removeKeys = new List<string>();
            foreach (var cache in audioCache) {
                // Loaded templates stay. A reference-null value is a loading marker and also
                // stays, so only values that NotNull rejects while still holding a reference are
                // removed.
                if (cache.Value.NotNull()) continue;
                if (object.ReferenceEquals(cache.Value, null)) continue;
                removeKeys.Add(cache.Key);
            }
            // Keys are removed after the loop because the dictionary cannot change while it is
            // being enumerated.
            foreach (string key in removeKeys) {
                audioCache.Remove(key);
            }
        }
    }
}

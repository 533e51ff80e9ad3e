/*
 * Tracks asset bundles by name so that each one is loaded once and reused, and decides when each
 * is unloaded. InitializeFromUrl must finish first: it reads a zipped JSON manifest into
 * bundleInfoCollection. LoadManagedBundle looks a bundle up in that manifest, loads its
 * dependencies, then calls LoadBundle. LoadBundle waits for any load of the same name already in
 * progress, serves a cached entry if there is one, and otherwise adds a placeholder entry. It then
 * loads from Resources, the server or streaming assets and records the result. Update unloads
 * entries marked Unload. Begin/EndUnloadBlock defer that unloading by marking entries Blocked
 * until the enclosing block ends.
 */
using UnityEngine;
using UnityEngine.Networking;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Solnemex;
using Solnemex.Extension;
using Solnemex.Extension.Standard;

using ICSharpCode.SharpZipLib.Zip;
using File = System.IO.File;
using ZENVITEC.Context;

namespace ZENVITEC
{
    /// <summary>
    /// AssetBundle管理クラス
    /// </summary>
    public class AssetBundleManager : LoadManagerAbstract
    {
        /// <summary>
        /// One entry per normalized bundle name. An entry whose bundle is still null is a load in
        /// progress. Entries leave the list through Update, through EndUnloadBlock, or through a
        /// failed load in SetLoadFinishBundle.
        /// </summary>
        private List<LoadAssetBundleInfo> _loadBundleInfos = new List<LoadAssetBundleInfo>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ownerBehaviour">オーナー</param>
        public AssetBundleManager(MonoBehaviour ownerBehaviour)
            : base(ownerBehaviour)
        {
        }

        protected virtual List<LoadAssetBundleInfo> loadBundleInfos
        {
            get { return this._loadBundleInfos; }
        }

        /// <summary>
        /// True only while a placeholder exists, meaning an entry whose bundle is not set yet. With
        /// no entry at all it returns false, so callers go on to check the cache.
        /// </summary>
        protected virtual bool IsDownloading(string bundleName)
        {
            LoadAssetBundleInfo info = this.loadBundleInfos.Find(item => item.bundleName == bundleName);
            if(info.IsNull() == true)
            {
                return false;
            }
            return info.bundle.IsNull();
        }

        /// <summary>
        /// キャッシュ情報があるかを検索する
        /// </summary>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <returns>キャッシュの情報、もしくはnull（キャッシュがない）</returns>
        protected virtual LoadAssetBundleInfo FindBundleFromCache(string bundleName)
        {
            // This can return a placeholder whose bundle is null. LoadBundleInternal calls it only
            // after the IsDownloading wait, so there any entry it finds already holds a bundle.
            LoadAssetBundleInfo info = this.loadBundleInfos.Find(item => item.bundleName == bundleName);
            if (info.IsNull() == true)
            {
                return null;
            }
            return info;
        }
        
        /// <summary>
        /// 読み込み中の管理情報を登録
        /// </summary>
        /// <param name="bundleName">アセットバンドル名</param>
        protected virtual void SetLoadingBundle(string bundleName)
        {
            // An existing entry, loaded or still loading, is left untouched. This keeps at most
            // one entry per name.
            LoadAssetBundleInfo info = this.loadBundleInfos.Find(item => item.bundleName == bundleName);
            if (info.IsNull() == false)
            {
                // 既に読み込んでいる
                return;
            }
            info = new LoadAssetBundleInfo();
            // Non keeps the placeholder out of Update's removal while its load is still running.
            info.unloadType = BundleUnloadType.Non;
            info.bundleName = bundleName;
            this.loadBundleInfos.Add(info);
        }

        /// <summary>
        /// Called once a load ends. A null bundle removes the placeholder so that coroutines
        /// waiting in IsDownloading stop waiting and try the load themselves. A loaded bundle is
        /// attached to its entry and given an unload mode. If no entry exists, the bundle is not
        /// recorded.
        /// </summary>
        protected virtual void SetLoadFinishBundle(string bundleName, AssetBundle bundle, bool isUnload)
        {
            if(bundle.IsNull() == true)
            {
                this.loadBundleInfos.RemoveAll(item => item.bundleName == bundleName);
                return;
            }

            LoadAssetBundleInfo info = this.loadBundleInfos.Find(item => item.bundleName == bundleName);
            if (info.IsNull() == true)
            {
                return;
            }

            info.bundle = bundle;
            SetUseBundle(info, isUnload);
        }

        /// <summary>
        /// 利用後に破棄する設定にする
        /// </summary>
        /// <param name="info">情報</param>
        /// <param name="isUnload">破棄</param>
        protected virtual void SetUseBundle(LoadAssetBundleInfo info, bool isUnload)
        {
            // The starting Unload is overwritten in both branches. If isUnload is false the result
            // is always Non, so the bundle is kept. If isUnload is true, the result is Blocked
            // while any block is open and Unload otherwise.
            BundleUnloadType type = BundleUnloadType.Unload;
            if(this.isUnloadBlock == true)
            {
                type = (isUnload == true) ? BundleUnloadType.Blocked : BundleUnloadType.Non; 
            }
            else 
            {
                type = (isUnload == true) ? BundleUnloadType.Unload : BundleUnloadType.Non;
            }
            info.unloadType = type;
            // The current block depth is stored so EndUnloadBlock can tell which block owns the
            // entry. For example, Begin brings the depth to 1 and A is used (phase 1); Begin again
            // brings it to 2 and B is used (phase 2). The first End unloads only B (2 ≥ 2), then
            // the next End unloads A.
            info.blockPahse = this.unloadBlockCount;
        }

        /// <summary>
        /// 破棄ブロックの数
        /// </summary>
        protected virtual int unloadBlockCount { get; set; }

        /// <summary>
        /// 破棄ブロック中であるか
        /// </summary>
        public virtual bool isUnloadBlock
        {
            // Any count above zero counts as blocked, so nested Begin calls stack up.
            get { return this.unloadBlockCount > 0; }
        }

        /// <summary>
        /// 破棄ブロックを開始する
        /// </summary>
        public virtual void BeginUnloadBlock()
        {
            // Each Begin must be paired with an End. Until the count falls back to zero, bundles
            // marked isUnload are tagged Blocked rather than Unload.
            ++this.unloadBlockCount;
        }

        /// <summary>
        /// 破棄ブロックを終了する
        /// </summary>
        public virtual void EndUnloadBlock()
        {
            // With no open block this returns without changing anything, so an extra End cannot
            // push the count below zero.
            if(this.unloadBlockCount <= 0)
            {
                return;
            }
            // Only Blocked entries recorded at the depth being closed or deeper are unloaded and
            // removed. Entries from outer blocks wait for their own End call.
            this.loadBundleInfos.RemoveAll(info => 
            {
                if(info.unloadType != BundleUnloadType.Blocked)
                {
                    return false;
                }
                if(info.blockPahse < this.unloadBlockCount)
                {
                    return false;
                }

                if(!info.bundle.IsNull())
                {
                    // Unload(false) frees the bundle while keeping any assets already loaded from
                    // it.
                    info.bundle.Unload(false);
                }

                return true;
            });
            // The decrement comes after the filter, so the phase comparison above uses the depth
            // of the block that is being closed.
            --this.unloadBlockCount;
        }
        
        /// <summary>
        /// Filled by InitializeFromUrlTask. Until then FindInfo finds nothing, and
        /// LoadManagedBundle reports null for every name.
        /// </summary>
        private BundleInfoCollection _bundleInfoCollection = new BundleInfoCollection();

        /// <summary>
        /// バンドル情報クラス
        /// </summary>
        protected virtual BundleInfoCollection bundleInfoCollection
        {
            get { return this._bundleInfoCollection; }
        }

        /// <summary>
        /// 指定したURLから情報取得する
        /// </summary>
        /// <param name="filePath">URL</param>
        /// <returns>コルーチン</returns>
        public virtual Coroutine InitializeFromUrl(string filePath)
        {
            // Runs on systemManager's coroutine host, while the loaders below use this manager's
            // own StartCoroutine.
            return this.systemManager.StartCoroutine(InitializeFromUrlTask(filePath));
        }

        /// <summary>
        /// データURLから取得
        /// </summary>
        /// <param name="filePath">URL</param>
        /// <returns>コルーチン</returns>
        protected virtual IEnumerator InitializeFromUrlTask(string filePath)
        {
            byte[] zipBytes = null;
            // The callback stores the downloaded bytes. A null or empty result ends the task
            // silently and leaves the previous manifest in place.
            yield return Load.LoadBytesFromRemote((res) => { zipBytes = res; }, filePath);
            if (zipBytes.IsNullOrEmpty())
            {
                yield break;
            }

            // The archive is read entirely in memory. If the manifest entry is missing or its text
            // is empty, the task ends without touching the collection.
            using (var zip = new ZipFile(new MemoryStream(zipBytes)))
            {
                ZipEntry entry = zip.GetEntry(Environment.Path.singleManifestFile);
                if (entry.IsNull())
                {
                    yield break;
                }
                using (Stream zipStream = zip.GetInputStream(entry))
                using (var reader = new StreamReader(zipStream, Encoding.UTF8))
                {
                    string jsonText = reader.ReadToEnd();
                    if (jsonText.IsNullOrEmpty())
                    {
                        yield break;
                    }

                    // ImportFromJson replaces the whole list. MarkAsUsedAllBundles then refreshes
                    // the cache entries of bundles flagged isDontDelete.
                    this.bundleInfoCollection.ImportFromJson(jsonText);
                    this.bundleInfoCollection.MarkAsUsedAllBundles();
                }
            }
        }


        #region LoadManagerAbstract実装

        /// <summary>
        /// 更新処理
        /// Updateで実行する事に加え、コルーチン停止時にも実行されます。
        /// </summary>
        public override void Update()
        {
            // Removes every entry marked Unload and unloads its bundle, while Non and Blocked
            // entries stay. A bundle loaded with isUnload true outside a block therefore lasts
            // only until the next Update, so callers should take its assets in the dst callback.
            // Placeholders are Non and are never removed here.
            this.loadBundleInfos.RemoveAll((info) =>
            {
                var unloadBundle = info.unloadType == BundleUnloadType.Unload;
                if (unloadBundle == true && info.bundle.IsNull() == false)
                {
                    info.bundle.Unload(false);
                }
                return unloadBundle;
            });
        }

        #endregion

        #region アセットバンドル読み込み(Resources内)
        /// <summary>
        /// アセットバンドルをResourcesから読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        protected virtual Coroutine LoadBundleFromResources(Action<AssetBundle, bool> dst, string bundleName,
            int? retryCount = null, float? timeout = null)
        {
            // Runs on this manager's coroutine host. The returned Coroutine can be yielded on to
            // wait for dst.
            return StartCoroutine(LoadBundleFromResourcesInternal(dst, bundleName, retryCount, timeout));
        }

        /// <summary>
        /// アセットバンドルをResourcesから読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        IEnumerator LoadBundleFromResourcesInternal(Action<AssetBundle, bool> dst, string bundleName,
            int? retryCount = null, float? timeout = null)
        {
            if (retryCount.HasValue == false)
            {
                retryCount = this.defaultRetryCount;
            }
            if (timeout.HasValue == false)
            {
                timeout = this.defaultTimeout;
            }

            // The bundle is stored as a TextAsset whose bytes are the raw bundle. It is loaded
            // asynchronously and then built with LoadFromMemoryAsync. This path never reports a
            // timeout, so the flag passed to dst is always false.
            ResourceRequest loadRequest = UnityEngine.Resources.LoadAsync<TextAsset>(bundleName);
            yield return loadRequest;

            if (loadRequest.asset.IsNull() == true)
            {
                // A missing asset reports null with no timeout, and SetLoadFinishBundle then
                // removes the placeholder.
                dst(null, false);
                yield break;
            }

            TextAsset rawBundle = loadRequest.asset as TextAsset;
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromMemoryAsync(rawBundle.bytes);

            yield return bundleRequest;

            if (dst.IsNull() == false)
            {
                dst(bundleRequest.assetBundle, false);
            }
        }

        /// <summary>
        /// Synchronous form of the same Resources path. It returns null when no TextAsset exists
        /// under that name.
        /// </summary>
        AssetBundle LoadBundleFromResources(string bundleName)
        {
            TextAsset asset = UnityEngine.Resources.Load<TextAsset>(bundleName);
            if (asset.IsNull())
            {
                return null;
            }
            return AssetBundle.LoadFromMemory(asset.bytes);
        }
        #endregion //アセットバンドル読み込み(Resources内)

        #region アセットバンドル読み込み(サーバー上)
        /// <summary>
        /// アセットバンドルをサーバー上から読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="crc">CRCチェックの値</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        protected virtual Coroutine LoadBundleFromServer(Action<AssetBundle, bool> dst, string bundleName,
            uint? crc = null, int? retryCount = null, float? timeout = null)
        {
            return StartCoroutine(LoadBundleFromServerInternal(dst, bundleName, crc, retryCount, timeout));
        }

        /// <summary>
        /// アセットバンドルをサーバー上から読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="crc">CRCチェックの値</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        IEnumerator LoadBundleFromServerInternal(Action<AssetBundle, bool> dst, string bundleName,
            uint? crc = null, int? retryCount = null, float? timeout = null)
        {
            if (retryCount.HasValue == false)
            {
                retryCount = this.defaultRetryCount;
            }
            if (timeout.HasValue == false)
            {
                timeout = this.defaultTimeout;
            }

            // The name is turned into a server URL. LoadByWWW handles the retry count, timeout and
            // optional CRC check.
            var bundleUrl = Environment.Path.ToServerResourceUrl(bundleName);

            yield return LoadByWWW((res, isTimeout) =>
            {
                // A timeout or an error gives null. The timeout flag is passed on, so callers can
                // tell a timeout apart from other failures.
                bool isLoaded = isTimeout == false && res.IsError() == false;
                dst(isLoaded == false ? null : res.assetBundle, isTimeout);
            }, bundleUrl, crc, retryCount, timeout);
        }
        #endregion //アセットバンドル読み込み(サーバー上)

        #region アセットバンドル読み込み(アプリ内)
        /// <summary>
        /// アセットバンドルをアプリ内から読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="crc">CRCチェックの値</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        protected virtual Coroutine LoadBundleFromStreaming(Action<AssetBundle, bool> dst, string bundleName,
            uint? crc = null, int? retryCount = null, float? timeout = null)
        {
            return StartCoroutine(LoadBundleFromStreamingInternal(dst, bundleName, crc, retryCount, timeout));
        }

        /// <summary>
        /// アセットバンドルをアプリ内から読み込み
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="crc">CRCチェックの値</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        IEnumerator LoadBundleFromStreamingInternal(Action<AssetBundle, bool> dst, string bundleName,
            uint? crc = null, int? retryCount = null, float? timeout = null)
        {
            if (retryCount.HasValue == false)
            {
                retryCount = this.defaultRetryCount;
            }
            if (timeout.HasValue == false)
            {
                timeout = this.defaultTimeout;
            }

            // Same as the server path except that the URL comes from ToLocalResourceUrl, inside
            // the app.
            var bundleUrl = Environment.Path.ToLocalResourceUrl(bundleName);

            yield return LoadByWWW((res, isTimeout) =>
            {
                // As on the server path, a timeout or an error gives a null bundle along with the
                // timeout flag.
                bool isLoaded = isTimeout == false && res.IsError() == false;
                dst(isLoaded == false ? null : res.assetBundle, isTimeout);
            }, bundleUrl, crc, retryCount, timeout);
        }

        #endregion //アセットバンドル読み込み(アプリ内)

        /// <summary>
        /// AssetBundle管理クラスでロードしているAssetBundleを取得します。
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アッセトバンドル名</param>
        /// <param name="isUnload">未使用時にアンロードするか</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        /// <remarks>必要に応じて依存関係を解決してから、指定したバンドルを読み込む</remarks>
        public virtual Coroutine LoadManagedBundle(Action<AssetBundle, bool> dst, string bundleName,
            bool isUnload = true, int? retryCount = null, float? timeout = null)
        {
            // Entry point for manifest-driven loads. Yield on the returned Coroutine to wait until
            // the dependencies and the bundle itself have been delivered to dst.
            return StartCoroutine(LoadManagedBundleInternal(dst, bundleName, isUnload, retryCount, timeout));
        }

        /// <summary>
        /// AssetBundle管理クラスでロードしているAssetBundleを取得します。
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アッセトバンドル名</param>
        /// <param name="isUnload">未使用時にアンロードするか</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        /// <remarks>必要に応じて依存関係を解決してから、指定したバンドルを読み込む</remarks>
        IEnumerator LoadManagedBundleInternal(Action<AssetBundle, bool> dst, string bundleName,
            bool isUnload = true, int? retryCount = null, float? timeout = null)
        {
            if (retryCount.HasValue == false)
            {
                retryCount = this.defaultRetryCount;
            }
            if (timeout.HasValue == false)
            {
                timeout = this.defaultTimeout;
            }

            // 二重拡張子対策
            bundleName = bundleName.ToUnixPathStyle();
            // Names are normalized so that they match manifest keys. For example,
            // "ui/Title.prefab" becomes "ui/Title.unity3d", "x.unity3d" stays the same and "x"
            // becomes "x.unity3d".
            bundleName = Path.ChangeExtension(bundleName, "unity3d");

            // A name missing from the manifest, or any name before InitializeFromUrl has finished,
            // reports null and starts no load.
            BundleInfo info = this.bundleInfoCollection.FindInfo(bundleName);
            if (info.IsNull() == true)
            {
                dst(null, false);
                yield break;
            }


            // 依存関係を解決して読み込む
            var dependeciesPaths = this.bundleInfoCollection.AllDependencies(bundleName);
            // Dependencies are loaded in manifest order, each one awaited, with isUnload false so
            // they are kept (Non). A failed dependency does not stop the main bundle from loading.
            // Each one goes back through LoadManagedBundle, which resolves its own dependencies
            // again, and names already cached return at once.
            for (int i = 0; i < dependeciesPaths.Length; i++)
            {
                string dependeciesPath = dependeciesPaths[i];
                yield return LoadManagedBundle(null, dependeciesPath, false, retryCount, timeout);
            }

            // The manifest supplies the location and CRC, so callers of LoadManagedBundle pass
            // only the name and the unload choice.
            yield return LoadBundle(dst, info.assetBundleName, info.locate, info.crc, isUnload, retryCount, timeout);
        }

        /// <summary>
        /// 指定したバンドルを読み込む（依存関係の解決は行われません）
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="bundleLocation">アセットバンドル位置</param>
        /// <param name="crc">CRCチェックの値</param>
        /// <param name="isUnload">未使用時にアンロードするか</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        public virtual Coroutine LoadBundle(Action<AssetBundle, bool> dst, string bundleName,
            AssetBundleLocation bundleLocation = AssetBundleLocation.Server, uint? crc = null,
            bool isUnload = true, int? retryCount = null, float? timeout = null)
        {
            // Skips dependency resolution. The caller picks the location, which defaults to
            // Server, and the CRC.
            return StartCoroutine(LoadBundleInternal(dst, bundleName, bundleLocation, crc, isUnload, retryCount, timeout));
        }

        /// <summary>
        /// 指定したバンドルを読み込む（依存関係の解決は行われません）
        /// </summary>
        /// <param name="dst">結果格納先</param>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <param name="bundleLocation">アセットバンドル位置</param>
        /// <param name="crc">CRCチェックの値</param>
        /// <param name="isUnload">未使用時にアンロードするか</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>コルーチン</returns>
        IEnumerator LoadBundleInternal(Action<AssetBundle, bool> dst, string bundleName,
            AssetBundleLocation bundleLocation = AssetBundleLocation.Server, uint? crc = null,
            bool isUnload = true, int? retryCount = null, float? timeout = null)
        {
            if (retryCount.HasValue == false)
            {
                retryCount = this.defaultRetryCount;
            }
            if (timeout.HasValue == false)
            {
                timeout = this.defaultTimeout;
            }

            // 二重拡張子対策
            bundleName = bundleName.ToUnixPathStyle();
            // The same normalization as in LoadManagedBundleInternal, so direct callers and
            // managed callers share one cache key.
            bundleName = Path.ChangeExtension(bundleName, "unity3d");

            // 先にスキャンしているか？
            while (IsDownloading(bundleName) == true)
            {
                // Checks once per frame while another coroutine's placeholder exists. If that load
                // fails, its placeholder is removed and this coroutine then finds no cache and
                // loads the bundle itself.
                yield return null;
            }

            // 読み込み済みかを調べる
            LoadAssetBundleInfo cache = FindBundleFromCache(bundleName);
            // On a cache hit the unload mode and block phase are reset to this caller's choice. A
            // later isUnload false therefore keeps a bundle that an earlier caller had marked to
            // unload.
            if (cache.IsNull() == false)
            {
                // キャッシュから利用する。
                SetUseBundle(cache, isUnload);
                if (dst.IsNull() == false)
                {
                    dst(cache.bundle, false);
                }
                yield break;
            }
            SetLoadingBundle(bundleName);

            // キャッシュがなかった。
            AssetBundle loadBundle = null;
            bool isTimeout = false;
            // Resources ignores the CRC, retry and timeout values. ServerOnly uses the server path
            // with no CRC check. Streaming loads from inside the app. Any other value leaves
            // loadBundle null, which is handled as a failed load.
            switch (bundleLocation)
            {
                case AssetBundleLocation.Resources:
                    yield return LoadBundleFromResources((res, isTout) => 
                    { 
                        loadBundle = res; 
                        isTimeout = isTout; 
                    }, bundleName);
                    break;
                case AssetBundleLocation.Server:
                    yield return LoadBundleFromServer((res, isTout) =>
                    {
                        loadBundle = res;
                        isTimeout = isTout;
                    }, bundleName, crc, retryCount, timeout);
                    break;
                case AssetBundleLocation.ServerOnly:
                    yield return LoadBundleFromServer((res, isTout) =>
                    {
                        loadBundle = res;
                        isTimeout = isTout;
                    }, bundleName, null, retryCount, timeout);
                    break;
                case AssetBundleLocation.Streaming:
                    yield return LoadBundleFromStreaming((res, isTout) =>
                    {
                        loadBundle = res;
                        isTimeout = isTout;
                    }, bundleName, crc, retryCount, timeout);
                    break;
            }

            // This must run before dst so that the cache entry is complete, or removed on failure,
            // when the callback sees the result.
            SetLoadFinishBundle(bundleName, loadBundle, isUnload);
            if (dst.IsNull() == false)
            {
                // dst can receive null. The timeout flag tells a timeout apart from other
                // failures.
                dst(loadBundle, isTimeout);
            }
        }

        /// <summary>
        /// Because of Conditional, calls to this method are left out of builds where DEBUG_LOG is
        /// not defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        protected static void DebugShowDownloadResult(AssetBundle loadBundle, string bundleName)
        {
            if (loadBundle.IsNull() == true)
            {
            }
        }
    }
}

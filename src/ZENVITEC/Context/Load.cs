/*
 * Static loaders fetch bytes, text, textures, sprites, zipped text, asset bundles and config
 * documents, hand the result to a callback, and return the Coroutine that drives the work. Most
 * public methods come in pairs: one takes a DownloadManager or AssetBundleManager, and the other
 * forwards the shared downloadManager or assetBundleManager. Downloads report a WWW plus a timeout
 * flag. The private LoadFrom* helpers turn an error or timeout into a null result and otherwise
 * convert the WWW with a supplied function. The *FromAny paths try sources in order and stop at
 * the first result AnyLoadedAction accepts, reporting null if none is accepted.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using Solnemex.Extension.Standard;
using Data;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Networking;

namespace ZENVITEC.Context
{
    public abstract class Load : ContextAbstract
    {
        protected Load() { }

        /// <summary>
        /// Starts the retrying, stall-timed download loop below. wwwCreater is called again for
        /// each attempt, so it must build a fresh request every time.
        /// </summary>
        public static Coroutine LoadByWWW(Action<WWW, bool> dst, Func<WWW> wwwCreater, int? retryCount = null, float? timeout = null)
            => StartCoroutine(LoadByWWWInternal(dst, wwwCreater, retryCount, timeout));

        /// <summary>
        /// Polls the request once per frame until it is done, reports an error or stalls. On an
        /// error or stall with retries left, it disposes this request and waits on a nested run
        /// with one fewer retry. That nested run delivers the callback, so this run ends without
        /// calling dst. With retryCount 2 this allows up to three attempts. Once retries are used
        /// up, dst still receives the failed WWW and the timeout flag.
        /// </summary>
        private static IEnumerator LoadByWWWInternal(Action<WWW, bool> dst, Func<WWW> wwwCreater, int? retryCount = null, float? timeout = null)
        {
            // The request is created inside using, so each attempt's WWW is disposed when its run
            // ends.
            using (var www = wwwCreater())
            {
                // Defaults apply only on the first call. Retries pass explicit values down, so the
                // count keeps decreasing instead of resetting to the default.
                retryCount = retryCount ?? Environment.defaultRetryCount;
                timeout = timeout ?? Environment.defaultTimeout;

                int currentRetryCount = (int)retryCount;
                float progressTime = 0f;
                float lastProgress = 0f;

                bool isTimeout = false;
                do
                {
                    // Progress is sampled before the frame yield and compared after it, so any
                    // change during the frame resets the stall clock. A slow but advancing
                    // download therefore never times out.
                    lastProgress = www.progress;

                    yield return null;

                    progressTime += Time.unscaledDeltaTime;
                    if (lastProgress != www.progress)
                    {
                        progressTime = 0f;
                    }

                    // Example: with timeout 10 and progress stuck, progressTime passes 10 after
                    // about ten seconds of unscaled frame time, and the loop exits with isTimeout
                    // set.
                    isTimeout = progressTime > (float)timeout;
                }
                while (!www.isDone && !www.IsError() && !isTimeout);

                if (www.IsError() || isTimeout)
                {
                    // A retry count of zero or less skips the retry and falls through to the
                    // callback.
                    if (currentRetryCount > 0)
                    {
                        www.Dispose();

                        yield return StartCoroutine(LoadByWWWInternal(dst, wwwCreater, currentRetryCount - 1, timeout));

                        yield break;
                    }
                }

                // A null callback is allowed here; the request is still awaited and disposed.
                if (!dst.IsNull())
                {
                    dst(www, isTimeout);
                }
            }
        }

        /// <summary>
        /// Adapts the manager's (WWW, timeout) callback to a single value. wwwToRes runs only for a
        /// request without error or timeout, and any failure is passed to dst as null. dst is
        /// invoked without a null check, so callers must pass a callback.
        /// </summary>
        private static Coroutine LoadFromRemote<T>(Action<T> dst, DownloadManager downloadManager,
                                                   string resPath, Func<WWW, T> wwwToRes) where T : class
            => downloadManager.LoadFromRemote(
                (res, isTimeout) => dst(!res.IsError() && !isTimeout ? wwwToRes(res) : null),
                resPath);

        private static Coroutine LoadFromRemote<T>(Action<T> dst, string resPath, Func<WWW, T> wwwToRes) where T : class
            => LoadFromRemote(dst, downloadManager, resPath, wwwToRes);

        /// <summary>
        /// Same conversion as LoadFromRemote, but through the manager's LoadFromLocal path.
        /// </summary>
        private static Coroutine LoadFromLocal<T>(Action<T> dst, DownloadManager downloadManager,
                                                  string resPath, Func<WWW, T> wwwToRes) where T : class
            => downloadManager.LoadFromLocal(
                (res, isTimeout) => dst(!res.IsError() && !isTimeout ? wwwToRes(res) : null),
                resPath);

        private static Coroutine LoadFromLocal<T>(Action<T> dst, string resPath, Func<WWW, T> wwwToRes) where T : class
            => LoadFromLocal(dst, downloadManager, resPath, wwwToRes);

        /// <summary>
        /// The resource object is passed through unconverted and is checked only against the
        /// timeout flag.
        /// </summary>
        private static Coroutine LoadFromLocalResource<T>(Action<T> dst, DownloadManager downloadManager,
                                                          string resPath) where T : UnityEngine.Object
            => downloadManager.LoadFromResource<T>(
                (res, isTimeout) => dst(!isTimeout ? res : null),
                resPath);

        private static Coroutine LoadFromLocalResource<T>(Action<T> dst, string resPath) where T : UnityEngine.Object
            => LoadFromLocalResource(dst, downloadManager, resPath);

        /// <summary>
        /// Wraps LoadFromAnyInternal in its own coroutine so callers can yield on the whole
        /// fallback sequence.
        /// </summary>
        private static Coroutine LoadFromAny<ResT, AssetT>(Action<ResT> dst, DownloadManager downloadManager,
                                                           string resPath, Func<AssetT, ResT> assetToRes, Func<WWW, ResT> wwwToRes)
                                                           where ResT : class where AssetT : UnityEngine.Object
            => StartCoroutine(LoadFromAnyInternal(dst, downloadManager, resPath, assetToRes, wwwToRes));

        private static Coroutine LoadFromAny<ResT, AssetT>(Action<ResT> dst, string resPath,
                                                           Func<AssetT, ResT> assetToRes, Func<WWW, ResT> wwwToRes)
                                                           where ResT : class where AssetT : UnityEngine.Object
            => LoadFromAny(dst, downloadManager, resPath, assetToRes, wwwToRes);

        /// <summary>
        /// Tries the packaged resource first, converted with assetToRes, and then the manager's
        /// LoadFromAny download, converted with wwwToRes. Each callback stores AnyLoadedAction's
        /// verdict in isFinish, and the sequence stops at the first accepted result, so dst gets a
        /// value from at most one source. If neither source is accepted, dst receives null.
        /// </summary>
        private static IEnumerator LoadFromAnyInternal<ResT, AssetT>(Action<ResT> dst, DownloadManager downloadManager,
                                                                     string resPath, Func<AssetT, ResT> assetToRes, Func<WWW, ResT> wwwToRes)
                                                                     where ResT : class where AssetT : UnityEngine.Object
        {
            bool isFinish = false;

            // Resources are asked first, so a packaged copy wins over any download.
            yield return downloadManager.LoadFromResource<AssetT>(
                (res, isTimeout) => isFinish = AnyLoadedAction(dst, res, assetToRes, isTimeout),
                resPath);

            if (isFinish) { yield break; }

            // The lambda's WWW parameter selects the WWW overload of AnyLoadedAction.
            yield return downloadManager.LoadFromAny(
                (res, isTimeout) => isFinish = AnyLoadedAction(dst, res, wwwToRes, isTimeout),
                resPath);

            if (isFinish) { yield break; }

            // Reached only when both sources failed, so that failure is still reported to dst.
            if (!isFinish)
            {
                dst(null);
            }
        }

        /// <summary>
        /// A result counts as finished only when there is no timeout and the asset is non-null;
        /// only then is it converted and sent to dst. The returned flag is what makes the caller
        /// skip the remaining sources, and it is returned even when dst is null.
        /// </summary>
        private static bool AnyLoadedAction<ResT, AssetT>(Action<ResT> dst, AssetT res,
                                                          Func<AssetT, ResT> assetToRes, bool isTimeout)
        {
            var isFinish = !isTimeout && !res.IsNull();

            if (!dst.IsNull())
            {
                if (isFinish) { dst(assetToRes(res)); }
            }

            return isFinish;
        }

        private static bool AnyLoadedAction<ResT>(Action<ResT> dst, WWW res,
                                                  Func<WWW, ResT> wwwToRes, bool isTimeout)
        {
            var isFinish = !isTimeout && !res.IsNull();

            if (!dst.IsNull())
            {
                if (isFinish) { dst(wwwToRes(res)); }
            }

            return isFinish;
        }

        /// <summary>
        /// Pass-through variant for results that already have the callback's type; the asset-bundle
        /// fallback chain uses it.
        /// </summary>
        private static bool AnyLoadedAction<ResT>(Action<ResT> dst, ResT res, bool isTimeout)
        {
            var isFinish = !isTimeout && !res.IsNull();

            if (!dst.IsNull())
            {
                if (isFinish) { dst(res); }
            }

            return isFinish;
        }

        /// <summary>
        /// Passes the raw response bytes on success, or null on an error or timeout.
        /// </summary>
        public static Coroutine LoadBytesFromRemote(Action<byte[]> dst, DownloadManager downloadManager, string resPath)
            => LoadFromRemote(dst, downloadManager, resPath, res => res.bytes);

        public static Coroutine LoadBytesFromRemote(Action<byte[]> dst, string resPath)
            => LoadBytesFromRemote(dst, downloadManager, resPath);

        public static Coroutine LoadBytesFromLocal(Action<byte[]> dst, DownloadManager downloadManager, string resPath)
            => LoadFromLocal(dst, downloadManager, resPath, res => res.bytes);

        public static Coroutine LoadBytesFromLocal(Action<byte[]> dst, string resPath)
            => LoadBytesFromLocal(dst, downloadManager, resPath);

        /// <summary>
        /// A resource hit is read as TextAsset bytes; a download hit uses the WWW body bytes.
        /// </summary>
        public static Coroutine LoadBytesFromAny(Action<byte[]> dst, DownloadManager downloadManager, string resPath)
            => LoadFromAny<byte[], TextAsset>(dst, downloadManager, resPath, res => res.bytes, res => res.bytes);

        public static Coroutine LoadBytesFromAny(Action<byte[]> dst, string resPath)
            => LoadBytesFromAny(dst, downloadManager, resPath);

        /// <summary>
        /// The lambda captures the caller's encoding and applies it only to a successful response.
        /// </summary>
        public static Coroutine LoadTextFromRemote(Action<string> dst, DownloadManager downloadManager,
                                                   string resPath, Encoding encoding)
            => LoadFromRemote(dst, downloadManager, resPath, res => encoding.GetString(res.bytes));

        public static Coroutine LoadTextFromRemote(Action<string> dst, string resPath, Encoding encoding)
            => LoadTextFromRemote(dst, downloadManager, resPath, encoding);

        public static Coroutine LoadTextFromLocal(Action<string> dst, DownloadManager downloadManager,
                                                  string resPath, Encoding encoding)
        => LoadFromLocal(dst, downloadManager, resPath, res => encoding.GetString(res.bytes));

        public static Coroutine LoadTextFromLocal(Action<string> dst, string resPath, Encoding encoding)
            => LoadTextFromLocal(dst, downloadManager, resPath, encoding);

        /// <summary>
        /// Both the TextAsset path and the WWW path decode the bytes with the same given encoding.
        /// </summary>
        public static Coroutine LoadTextFromAny(Action<string> dst, DownloadManager downloadManager,
                                                string resPath, Encoding encoding)
                                                => LoadFromAny<string, TextAsset>(dst, downloadManager, resPath,
                                                                                  res => encoding.GetString(res.bytes),
                                                                                  res => encoding.GetString(res.bytes));

        public static Coroutine LoadTextFromAny(Action<string> dst, string resPath, Encoding encoding)
            => LoadTextFromAny(dst, downloadManager, resPath, encoding);

        public static Coroutine LoadTextureFromRemote(Action<Texture2D> dst, DownloadManager downloadManager,
                                                      string resPath)
            => LoadFromRemote(dst, downloadManager, resPath, res => res.texture);

        public static Coroutine LoadTextureFromRemote(Action<Texture2D> dst, string resPath)
            => LoadTextureFromRemote(dst, downloadManager, resPath);

        public static Coroutine LoadTextureFromLocal(Action<Texture2D> dst, DownloadManager downloadManager,
                                                     string resPath)
            => LoadFromLocal(dst, downloadManager, resPath, res => res.texture);

        public static Coroutine LoadTextureFromLocal(Action<Texture2D> dst, string resPath)
            => LoadTextureFromLocal(dst, downloadManager, resPath);

        /// <summary>
        /// Loads a Texture2D resource directly. No WWW is involved, so only a timeout turns the
        /// result into null.
        /// </summary>
        public static Coroutine LoadTextureFromLocalResource(Action<Texture2D> dst, DownloadManager downloadManager,
                                                             string resPath)
            => LoadFromLocalResource<Texture2D>(dst, downloadManager, resPath);

        public static Coroutine LoadTextureFromLocalResource(Action<Texture2D> dst, string resPath)
            => LoadTextureFromLocalResource(dst, downloadManager, resPath);

        /// <summary>
        /// Builds a sprite covering the whole texture with a centered pivot. For a 256x128 texture
        /// the rect is (0, 0, 256, 128) and the pivot is (0.5, 0.5). A null WWW yields null.
        /// </summary>
        protected static Sprite CreateSpriteFromWWW(WWW www)
        {
            if (www.IsNull()) { return null; }

            var texture = www.texture;

            return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public static Coroutine LoadSpriteFromRemote(Action<Sprite> dst, DownloadManager downloadManager,
                                                     string resPath)
            => LoadFromRemote(dst, downloadManager, resPath, res => CreateSpriteFromWWW(res));

        public static Coroutine LoadSpriteFromRemote(Action<Sprite> dst, string resPath)
            => LoadSpriteFromRemote(dst, downloadManager, resPath);

        /// <summary>
        /// Unlike the remote variant, this conversion uses Vector2.zero as the pivot, which places
        /// it at the sprite's bottom-left corner.
        /// </summary>
        public static Coroutine LoadSpriteFromLocal(Action<Sprite> dst, DownloadManager downloadManager,
                                                    string resPath)
            => LoadFromLocal(dst, downloadManager, resPath, res => { var texture = res.texture; return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero); });

        public static Coroutine LoadSpriteFromLocal(Action<Sprite> dst, string resPath)
            => LoadSpriteFromLocal(dst, downloadManager, resPath);

        /// <summary>
        /// Loads a Sprite resource as it is, without building it from a texture.
        /// </summary>
        public static Coroutine LoadSpriteFromLocalResource(Action<Sprite> dst, DownloadManager downloadManager,
                                                            string resPath)
            => LoadFromLocalResource<Sprite>(dst, downloadManager, resPath);

        public static Coroutine LoadSpriteFromLocalResource(Action<Sprite> dst, string resPath)
            => LoadSpriteFromLocalResource(dst, downloadManager, resPath);

        public static Coroutine LoadZipTextFromRemote(Action<string> dst, DownloadManager downloadManager, string zipPath, string fileEntry)
            => StartCoroutine(LoadZipTextFromRemoteInternal(dst, downloadManager, zipPath, fileEntry));

        /// <summary>
        /// Downloads a zip archive into memory, opens the named entry and reads it as UTF-8 text.
        /// dst is called only with non-empty text. A failed download, a missing entry or an empty
        /// entry ends the coroutine with no callback at all. The using blocks close the reader, the
        /// entry stream and the archive on every exit, including those early yield breaks.
        /// </summary>
        public static IEnumerator LoadZipTextFromRemoteInternal(Action<string> dst, DownloadManager downloadManager, string zipPath, string fileEntry)
        {
            // A no-op replaces a null callback, so the final call needs no check.
            if (dst.IsNull())
            {
                dst = (res) => { };
            }

            byte[] zipBytes = null;

            // This goes through the downloadManager parameter.
            yield return LoadBytesFromRemote((res) =>
                                             {
                                                 zipBytes = res;
                                             },
                                             downloadManager,
                                             zipPath);

            // LoadBytesFromRemote reports a failure as null, and this check stops on null as well
            // as on an empty array.
            if (zipBytes.IsNullOrEmpty()) { yield break; }

            using (var zip = new ZipFile(new MemoryStream(zipBytes)))
            {
                var entry = zip.GetEntry(fileEntry);
                if (entry.IsNull()) { yield break; }

                using (var zipStream = zip.GetInputStream(entry))
                {
                    using (var reader = new StreamReader(zipStream, Encoding.UTF8))
                    {
                        var jsonText = reader.ReadToEnd();
                        if (jsonText.IsNullOrEmpty()) { yield break; }

                        dst(jsonText);
                    }
                }
            }
        }

        /// <summary>
        /// A timeout or a null bundle reaches dst as null. isUnload is forwarded to the manager
        /// unchanged.
        /// </summary>
        public static Coroutine LoadManagedAssetBundle(Action<AssetBundle> dst,
                                                       AssetBundleManager assetBundleManager, string bundleName, bool isUnload = true)
            => assetBundleManager.LoadManagedBundle(
                (res, isTout) => dst(!res.IsNull() && !isTout ? res : null),
                bundleName, isUnload);

        public static Coroutine LoadManagedAssetBundle(Action<AssetBundle> dst, string bundleName, bool isUnload = true)
            => LoadManagedAssetBundle(dst, assetBundleManager, bundleName, isUnload);

        /// <summary>
        /// Requests the Server location; crc is optional and forwarded as given.
        /// </summary>
        public static Coroutine LoadAssetBundleFromRemote(Action<AssetBundle> dst, AssetBundleManager assetBundleManager,
                                                          string bundleName, uint? crc = null, bool isUnload = true)
            => assetBundleManager.LoadBundle(
                (res, isTimeout) => dst(!isTimeout ? res : null),
                bundleName, AssetBundleLocation.Server, crc, isUnload);

        public static Coroutine LoadAssetBundleFromRemote(Action<AssetBundle> dst, string bundleName, uint? crc = null, bool isUnload = true)
            => LoadAssetBundleFromRemote(dst, assetBundleManager, bundleName, crc, isUnload);

        /// <summary>
        /// Same as the remote loader, but with AssetBundleLocation.Streaming.
        /// </summary>
        public static Coroutine LoadAssetBundleFromLocal(Action<AssetBundle> dst, AssetBundleManager assetBundleManager,
                                                         string bundleName, uint? crc = null, bool isUnload = true)
            => assetBundleManager.LoadBundle(
                (res, isTimeout) => dst(!isTimeout ? res : null),
                bundleName, AssetBundleLocation.Streaming, crc, isUnload);

        public static Coroutine LoadAssetBundleFromLocal(Action<AssetBundle> dst, string bundleName, uint? crc = null, bool isUnload = true)
            => LoadAssetBundleFromLocal(dst, assetBundleManager, bundleName, crc, isUnload);

        /// <summary>
        /// The Resources location is always requested with a null crc.
        /// </summary>
        public static Coroutine LoadAssetBundleFromResources(Action<AssetBundle> dst, AssetBundleManager assetBundleManager,
                                                             string bundleName, bool isUnload = true)
            => assetBundleManager.LoadBundle(
                (res, isTimeout) => dst(!isTimeout ? res : null),
                bundleName, AssetBundleLocation.Resources, null, isUnload);

        public static Coroutine LoadAssetBundleFromResources(Action<AssetBundle> dst, string bundleName, bool isUnload = true)
            => LoadAssetBundleFromResources(dst, assetBundleManager, bundleName, isUnload);

        public static Coroutine LoadAssetBundleFromAny(Action<AssetBundle> dst, AssetBundleManager assetBundleManager, string bundleName, uint? crc = null, bool isUnload = true)
            => StartCoroutine(LoadAssetBundleFromAnyInternal(dst, assetBundleManager, bundleName, crc, isUnload));

        /// <summary>
        /// Calls the internal coroutine directly with the shared assetBundleManager instead of
        /// going through the overload above; the effect is the same.
        /// </summary>
        public static Coroutine LoadAssetBundleFromAny(Action<AssetBundle> dst, string bundleName, uint? crc = null, bool isUnload = true)
            => StartCoroutine(LoadAssetBundleFromAnyInternal(dst, assetBundleManager, bundleName, crc, isUnload));

        /// <summary>
        /// Tries Resources, then Streaming, then Server, and stops at the first non-null bundle
        /// that arrived without a timeout. The crc is forwarded to all three locations, including
        /// Resources. Example: a bundle missing from Resources but present in Streaming is
        /// delivered from Streaming, and the server is never asked. If all three fail, dst receives
        /// null.
        /// </summary>
        public static IEnumerator LoadAssetBundleFromAnyInternal(Action<AssetBundle> dst, AssetBundleManager assetBundleManager, string bundleName, uint? crc = null, bool isUnload = true)
        {
            bool isFinish = false;

            yield return assetBundleManager.LoadBundle(
                (res, isTout) => isFinish = AnyLoadedAction(dst, res, isTout),
                bundleName, AssetBundleLocation.Resources, crc, isUnload);

            if (isFinish) { yield break; }

            yield return assetBundleManager.LoadBundle(
                (res, isTout) => isFinish = AnyLoadedAction(dst, res, isTout),
                bundleName, AssetBundleLocation.Streaming, crc, isUnload);

            if (isFinish) { yield break; }

            yield return assetBundleManager.LoadBundle(
                (res, isTout) => isFinish = AnyLoadedAction(dst, res, isTout),
                bundleName, AssetBundleLocation.Server, crc, isUnload);

            if (isFinish) { yield break; }

            if (!isFinish)
            {
                dst(null);
            }
        }

        /// <summary>
        /// Starts the environment loader. Its coroutine does not finish until a non-empty document
        /// has been fetched.
        /// </summary>
        public static Coroutine LoadEnvironment(Action<Data.Environment> dest)
            => StartCoroutine(LoadEnvironmentInternal(dest));

        private static IEnumerator LoadEnvironmentInternal(Action<Data.Environment> dest)
        {
            // A null callback becomes a no-op, so the final call needs no null check.
            if (dest.IsNull())
            {
                dest = (res) => { };
            }

            var jsonText = string.Empty;

            // Retries with no attempt limit. A failed download sets jsonText to null, which
            // IsNullOrEmpty also catches, so the loop repeats.
            while (jsonText.IsNullOrEmpty())
            {
                yield return LoadTextFromRemote((res) => jsonText = res,
                                                Environment.Path.environmentFilePath, Encoding.UTF8);
                // The one-second WaitForSecondsRealTime also runs after a successful fetch, which
                // delays dest by that second.
                yield return new WaitForSecondsRealTime(1f);
            }

            dest(new Data.Environment(jsonText, false));
            yield break;
        }

        public static Coroutine LoadAgreement(Action<string> dest, AgreementAddress address)
            => StartCoroutine(LoadAgreementInternal(dest, address));

        /// <summary>
        /// Makes a single attempt with no retry. On an error or timeout the remote loader passes
        /// null, so dest can receive null rather than the empty initial string.
        /// </summary>
        private static IEnumerator LoadAgreementInternal(Action<string> dest, AgreementAddress address)
        {
            if (dest.IsNull())
            {
                dest = (res) => { };
            }

            var agreementText = string.Empty;
            yield return LoadTextFromRemote((res) => agreementText = res, address.address,
                                            Encoding.UTF8);

            dest(agreementText);
            yield break;
        }
    }
}

/*
 * Wraps Unity's WWW downloads and Resources loads in coroutines that fill in default retry counts
 * and timeouts, then report to a callback taking the result and a timeout flag. Remote and local
 * loads turn a resource path into a URL and share one WWW path, which routes through the response
 * cache only when a CRC is given. Resource loads poll the request each frame, treat a stall as a
 * timeout, and retry by starting a fresh coroutine. LoadFromAny tries the local URL first and
 * falls back to the remote one, forwarding only a successful response.
 */
using UnityEngine;
using System.Collections;
using System;

using static ZENVITEC.Environment;
using Solnemex;
using Solnemex.Extension.Standard;

namespace ZENVITEC {

	/// <summary>
	/// 各種ロード系処理の基底マネージャークラス.
	/// </summary>
	public abstract class LoadManagerAbstract : AppManagerAbstract {

		public LoadManagerAbstract(MonoBehaviour ownerBehaviour) : base(ownerBehaviour) {}

		/// <summary>
		/// Used when a caller passes a null retry count; in LoadFromResourceInternal it counts
		/// extra attempts, so a value of 2 allows up to three loads in all.
		/// </summary>
		public virtual int defaultRetryCount {
			get {
				return Environment.defaultRetryCount;
			}
		}

		/// <summary>
		/// Timeout in seconds used when a caller passes null; for resource loads it measures time
		/// without any progress change, not total load time.
		/// </summary>
		public virtual float defaultTimeout {
			get {
				return 10f;
			}
		}

		/// <summary>
		/// With a CRC the request goes through Unity's cache keyed by the asset bundle version, so
		/// a cached copy can be reused; without one it is a plain download.
		/// </summary>
		protected virtual WWW CreateWWWRequest(string resUrl, uint? crc = null) {
			WWW res = null;
			if (crc != null) {
				res = WWW.LoadFromCacheOrDownload(resUrl, Environment.AssetBundle.version, crc.Value);
			} else {
				res = new WWW(resUrl);
			}
			return res;
		}

		protected virtual Coroutine LoadByWWW(Action<WWW, bool> dst, string resUrl, uint? crc = null, int? retryCount = null, float? timeout = null) {
			return StartCoroutine(LoadByWWWInternal(dst, resUrl, crc, retryCount, timeout));
		}

		private IEnumerator LoadByWWWInternal(Action<WWW, bool> dst, string resUrl, uint? crc = null, int? retryCount = null, float? timeout = null) {
			if (retryCount == null) {
				retryCount = defaultRetryCount;
			}
			if (timeout == null) {
				timeout = defaultTimeout;
			}

			// The cache must be ready before LoadFromCacheOrDownload is called, so a CRC request
			// waits frame by frame while caching is enabled but not yet ready.
			while (crc != null && Caching.enabled && !Caching.ready) {
				yield return null;
			}

			// A factory is handed on rather than a built request, so CreateWWWRequest only runs
			// when the loader invokes it.
			yield return Context.Load.LoadByWWW(dst, () => CreateWWWRequest(resUrl, crc), retryCount, timeout);
		}

		protected virtual Coroutine LoadFromRemote(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			return StartCoroutine(LoadFromRemoteInternal(dst, resPath, retryCount, timeout));
		}

		private IEnumerator LoadFromRemoteInternal(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			// No CRC is passed, so remote and local loads never use the cache.
			string resUrl = Path.ToServerResourceUrl(resPath);
			yield return LoadByWWW(dst, resUrl, null, retryCount, timeout);
		}

		protected virtual Coroutine LoadFromLocal(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			return StartCoroutine(LoadFromLocalInternal(dst, resPath, retryCount, timeout));
		}

		private IEnumerator LoadFromLocalInternal(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			string resUrl = Path.ToLocalResourceUrl(resPath);
			yield return LoadByWWW(dst, resUrl, null, retryCount, timeout);
		}

		protected virtual Coroutine LoadFromResource(Action<UnityEngine.Object, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			return LoadFromResource<UnityEngine.Object>(dst, resPath, retryCount, timeout);
		}

		protected virtual Coroutine LoadFromResource<T>(Action<T, bool> dst, string resPath, int? retryCount = null, float? timeout = null) where T : UnityEngine.Object {
			return StartCoroutine(LoadFromResourceInternal<T>(dst, resPath, retryCount, timeout));
		}

		private IEnumerator LoadFromResourceInternal<T>(Action<T, bool> dst, string resPath, int? retryCount = null, float? timeout = null)  where T : UnityEngine.Object {
			if (retryCount == null) {
				retryCount = defaultRetryCount;
			}
			if (timeout == null) {
				timeout = defaultTimeout;
			}

			// The retry count and timeout are already resolved here, so a retry passes concrete
			// values down.
			ResourceRequest loadRequest = Resources.LoadAsync<T>(resPath);

			int currentRetryCount = retryCount.Value;

			float progressTime = 0;
			float lastProgress = 0;
			bool isTimeout = false;
			// Progress is sampled before each frame and compared after it; any change resets the
			// timer, so with a 10 second timeout a load stuck at 0.5 for over 10 seconds times out
			// while a slow but moving one does not.
			do {
				lastProgress = loadRequest.progress;
				yield return null;
				progressTime += Time.unscaledDeltaTime;

				if (lastProgress != loadRequest.progress) {
					progressTime = 0;
				}

				isTimeout = progressTime > timeout.Value;
			} while (loadRequest.isDone == false && !isTimeout);

			// On a null asset or a timeout with retries left, a new coroutine runs with the count
			// reduced by one and is awaited, then this one stops so the callback fires only once,
			// from the last attempt; with a count of 2 that is the third load.
			if (loadRequest.asset.IsNull() || isTimeout) {
				if (currentRetryCount > 0) {
					yield return LoadFromResource<T>(dst, resPath, --currentRetryCount, timeout);
					yield break;
				}
			}

			if (dst.IsNull() == false) {
				// A missing asset or failed cast reaches the callback as null, together with the
				// timeout flag.
				dst(loadRequest.asset.IsNull() == false ? loadRequest.asset as T : null, isTimeout);
			}
		}

		protected virtual UnityEngine.Object LoadFromResource(string resPath, int? retryCount = null, float? timeout = null) {
			return LoadFromResource<UnityEngine.Object>(resPath, retryCount, timeout);
		}

		protected virtual T LoadFromResource<T>(string resPath, int? retryCount = null, float? timeout = null) where T : UnityEngine.Object {
			// Loads synchronously through Resources.Load and returns its result directly.
			return Resources.Load<T>(resPath);
		}

		protected virtual Coroutine LoadFromAny(Action<UnityEngine.WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			return StartCoroutine(LoadFromAnyInternal(dst, resPath, retryCount, timeout));
		}

		/// <summary>
		/// Each callback stores whether that source delivered a usable response, so the remote load
		/// runs only when the local one failed.
		/// </summary>
		private IEnumerator LoadFromAnyInternal(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null) {
			bool isFinish = false;

			if (isFinish == false) {
				//ローカルから
				yield return LoadFromLocal((WWW res, bool isTimeout) => {
					isFinish = AnyLoadResultAction(dst, res, isTimeout);
				}, resPath, retryCount, timeout);
			}

			if (isFinish == false) {
				//リモートから
				yield return LoadFromRemote((WWW res, bool isTimeout) => {
					isFinish = AnyLoadResultAction(dst, res, isTimeout);
				}, resPath, retryCount, timeout);
			}

			if (isFinish == false) {
				// Reached when neither source succeeded, so the callback gets null and false here
				// instead of a failing response.
				dst(null, false);
			}
		}

		private bool AnyLoadResultAction(Action<UnityEngine.WWW, bool> dst, UnityEngine.WWW response, bool isTimeout) {
			// A response counts as usable only when it reports no error and did not time out;
			// failing responses are not forwarded, so the caller sees at most one result.
			bool hasRes = response.IsError() == false && isTimeout == false;
			if (dst.IsNull() == false) {
				if (hasRes) {
					dst(response, isTimeout);
				}
			}
			return hasRes;
		}

	}

}

/*
 * Serves as a base for app-level managers. It reaches the shared managers through the
 * SystemManager singleton, sends every coroutine to the CoroutineManager, and wraps a
 * request/response packet exchange in a coroutine. ExchangePacket starts ExchangePacketInternal.
 * That method sends the request and registers a receive handler for the request's packet type. It
 * then polls once per frame on unscaled time until a response arrives or the timeout passes. After
 * that it either retries by calling itself or passes the result, which may be null, to the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC
{
    public class AppManagerAbstract
    {
        public static Solnemex.UtilAbstract Util { get { return Solnemex.UtilAbstract.instance; } }

        protected AppManagerAbstract() { }

        public AppManagerAbstract(MonoBehaviour ownerBehaviour)
        {
            this.ownerBehaviour = ownerBehaviour;
        }

        /// <summary>
        /// Only the public constructor sets this; the protected constructor leaves it unset. The
        /// coroutine helpers below do not use it.
        /// </summary>
        protected virtual MonoBehaviour ownerBehaviour { get; set; }

        /// <summary>
        /// Each manager property looks up SystemManager.instance again on every access. They are
        /// virtual so a subclass can substitute its own manager.
        /// </summary>
        protected virtual SystemManager systemManager { get { return SystemManager.instance; } }

        protected virtual CoroutineManager coroutineManager { get { return systemManager.coroutineManager; } }
        protected virtual DownloadManager downloadManager { get { return systemManager.downloadManager; } }
        protected virtual AssetBundleManager assetBundleManager { get { return systemManager.assetBundleManager; } }
        protected virtual MasterDataManager masterDataManager { get { return systemManager.masterDataManager; } }
        protected virtual SoundManager soundManager { get { return systemManager.soundManager; } }

        /// <summary>
        /// Coroutines run on the shared CoroutineManager, not on ownerBehaviour.
        /// </summary>
        protected virtual Coroutine StartCoroutine(IEnumerator routine) =>
            coroutineManager.StartCoroutine(routine);
        protected virtual Coroutine StartCoroutine(string methodName) =>
            coroutineManager.StartCoroutine(methodName);
        protected virtual Coroutine StartCoroutine(string methodName, object value) =>
            coroutineManager.StartCoroutine(methodName, value);
        protected virtual void StopCoroutine(Coroutine routine) =>
            coroutineManager.StopCoroutine(routine);
        protected virtual void StopCoroutine(string methodName) =>
            coroutineManager.StopCoroutine(methodName);

        protected virtual void SendPacket(ConnectionManager connection, RequestPacket packet)
        {
            connection.SendPacket(packet);
        }

        protected virtual Coroutine ExchangePacket(ConnectionManager connectionManager, System.Action<ExchangePacket> dst, RequestPacket request, int? retryCount = null, float? timeout = null)
        {
            return StartCoroutine(ExchangePacketInternal(connectionManager, dst, request, retryCount, timeout));
        }

        protected virtual IEnumerator ExchangePacketInternal(ConnectionManager connectionManager, Action<ExchangePacket> dst, RequestPacket request, int? retryCount = null, float? timeout = null)
        {
            // With no arguments the defaults are zero retries and a 10 second timeout per attempt.
            retryCount ??= 0;
            timeout ??= 10;

            // A missing callback or request ends the coroutine without sending anything and
            // without invoking the callback.
            if (dst.IsNull() || request.IsNull())
                yield break;

            SendPacket(connectionManager, request);

            ExchangePacket responsePacket = null;

            // The handler writes into the captured local, which the polling loop below watches.
            connectionManager.RegistReceivePacketEvent(request.packetType, (res) => responsePacket = res);

            // Waits one frame before the timeout clock starts.
            yield return null;

            float progressTime = 0;
            while (true)
            {
                // Unscaled time keeps the timeout independent of Time.timeScale. At 60 fps the
                // default 10 s timeout is about 600 frames.
                progressTime += Time.unscaledDeltaTime;
                if (!responsePacket.IsNull() || (timeout != null && progressTime >= timeout))
                    break;
                yield return null;
            }

            if(responsePacket.IsNull())
            {
                if(retryCount != null && retryCount > 0)
                {
                    // Retries by nesting a new exchange with the count reduced by one. With
                    // retryCount 2 there are up to three sends, which is 30 s with the default
                    // timeout. The nested call invokes dst itself, so yield break prevents a
                    // second invoke.
                    yield return StartCoroutine(ExchangePacketInternal(connectionManager, dst, request, retryCount -= 1, timeout));
                    yield break;
                }
            }

            // When the retries run out without a response, dst is called with null, so callbacks
            // must handle a null packet.
            dst.Invoke(responsePacket);
        }

        /// <summary>
        /// Empty hooks for subclasses to override.
        /// </summary>
        public virtual void ReceivePacket(ExchangePacket packet) { }

        public virtual void Update() { }
    }
}

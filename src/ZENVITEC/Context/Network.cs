/*
 * Wraps a ConnectionManager in Unity coroutines that send request packets and wait for responses.
 * Each public entry point starts a private iterator with StartCoroutine and returns the Coroutine,
 * so callers can yield on it. Results come back through a callback rather than a return value, and
 * a null packet means nothing arrived before the timeout or a disconnect. Typed overloads sit on
 * top of the untyped ones and convert with GetReceivePacket<T>. The exchange methods add sending
 * and retries around the same register, wait and unregister pattern, and ServerAuthStart repeats a
 * typed exchange, reconnecting between failed attempts.
 */
using System;
using System.Collections;
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC.Context
{
    public abstract class Network : ContextAbstract
    {

		protected Network() { }


		/// <summary>
		/// When the manager is not connected the packet is dropped without any error, so callers
		/// that need delivery must check isConnected or wait for a response.
		/// </summary>
		public static void SendPacket(ConnectionManager connectionManager, RequestPacket packet)
		{
			if (!connectionManager.isConnected)
			{
				return;
			}
			connectionManager.SendPacket(packet);
		}
		/// <summary>
		/// Waits for one packet with the given id and hands it to dst, or hands dst null on timeout
		/// or disconnect; a null timeout waits for as long as the connection stays up.
		/// </summary>
		public static Coroutine WaitReceivePacket(ConnectionManager connectionManager, Action<ExchangePacket> dst, PacketId packetId, float? timeout = null)
		{
			return StartCoroutine(WaitReceivePacketInternal(connectionManager, dst, packetId, timeout));
		}
		private static IEnumerator WaitReceivePacketInternal(ConnectionManager connectionManager, Action<ExchangePacket> dst, PacketId packetId, float? timeout = null)
		{
			ExchangePacket responsePacket = null;
			// The handler only stores the latest delivered packet, and the polling loop below
			// notices it on the next frame.
			Action<ExchangePacket> internalDst = res => responsePacket = res;
			connectionManager.RegistReceivePacketEvent(packetId, internalDst);
			{
				float progressTime = 0f;
				// A disconnect ends the wait early with responsePacket still null.
				while (connectionManager.isConnected)
				{
					// Unscaled time keeps the timeout in real seconds even when Time.timeScale is
					// changed; for example, a timeout of 2 at 60 fps ends after about 120 frames.
					progressTime += Time.unscaledDeltaTime;
					if (!responsePacket.IsNull()) break;
					if (timeout != null && progressTime >= (float)timeout) break;
					yield return null;
				}
			}
			// The warning is only issued when a timeout was given, so a null result after a
			// disconnect with no timeout is not logged.
			if (responsePacket.IsNull() && timeout != null) InternalContext.LogWarning_WaitReceiveTimeout(packetId);
			// Unregistering before the callback runs keeps the handler from outliving this wait
			// and from catching later packets.
			connectionManager.UnregistReceivePacketEvent(packetId, internalDst);
			dst(responsePacket);
		}
		/// <summary>
		/// Typed form of the wait above: a received packet is converted with
		/// GetReceivePacket&lt;T&gt;, and null stays null.
		/// </summary>
		public static Coroutine WaitReceivePacket<T>(ConnectionManager connectionManager, Action<T> dst, PacketId packetId, float? timeout = null) where T : ResponsePacket, new()
		{
			return StartCoroutine(WaitReceivePacketInternal(connectionManager, dst, packetId, timeout));
		}
		private static IEnumerator WaitReceivePacketInternal<T>(ConnectionManager connectionManager, Action<T> dst, PacketId packetId, float? timeout = null) where T : ResponsePacket, new()
		{
			yield return WaitReceivePacket(connectionManager, res => dst(res.IsNull() ? null : res.GetReceivePacket<T>()), packetId, timeout);
		}

		/// <summary>
		/// Listens on ConnectionManager.allReceivePacketId and passes every packet, or null on
		/// timeout, to dst until dst returns true, so the predicate decides when the wait is over.
		/// </summary>
		public static Coroutine WaitReceivePacket(ConnectionManager connectionManager, Func<ExchangePacket, bool> dst, float? timeout = null)
		{
			return StartCoroutine(WaitReceivePacketInternal(connectionManager, dst, timeout));
		}
		private static IEnumerator WaitReceivePacketInternal(ConnectionManager connectionManager, Func<ExchangePacket, bool> dst, float? timeout = null)
		{
			var isFinish = false;
			// Each round is a separate single-packet wait with its own timeout, so the timeout
			// limits the gap between packets, not the total time.
			while (!isFinish)
			{
				yield return WaitReceivePacket(connectionManager, res => isFinish = dst(res), ConnectionManager.allReceivePacketId, timeout);
			}
		}

		/// <summary>
		/// Calls dst with the converted packet only for the packet on which trigger returns true;
		/// packets rejected by trigger, and a null on timeout that trigger rejects, are never given
		/// to dst.
		/// </summary>
		public static Coroutine WaitReceivePacket<T>(ConnectionManager connectionManager, Func<ExchangePacket, bool> trigger, Action<T> dst, float? timeout = null) where T : ResponsePacket, new()
		{
			return StartCoroutine(WaitReceivePacketInternal<T>(connectionManager, trigger, dst, timeout));
		}
		private static IEnumerator WaitReceivePacketInternal<T>(ConnectionManager connectionManager, Func<ExchangePacket, bool> trigger, Action<T> dst, float? timeout = null) where T : ResponsePacket, new()
		{
			yield return WaitReceivePacket(connectionManager, res =>
			{
				var ret = trigger(res);
				if (ret == true)
					dst(res.IsNull() ? null : res.GetReceivePacket<T>());
				return ret;
			}, timeout);
		}
		/// <summary>
		/// Sends request and waits for a packet of request.packetType, resending up to retryCount
		/// extra times when no response comes within the timeout; dst then receives the response or
		/// null.
		/// </summary>
		public static Coroutine ExchangePacket(ConnectionManager connectionManager, Action<ExchangePacket> dst, RequestPacket request, int? retryCount = null, float? timeout = null)
		{
			return StartCoroutine(ExchangePacketInternal(connectionManager, dst, request, retryCount, timeout));
		}
		private static IEnumerator ExchangePacketInternal(ConnectionManager connectionManager, Action<ExchangePacket> dst, RequestPacket request, int? retryCount = null, float? timeout = null)
		{
			// A null retryCount means one send, and a null timeout falls back to
			// Environment.networkTimeout.
			if (retryCount == null) retryCount = 0;
			if (timeout == null) timeout = Environment.networkTimeout;
			if (dst.IsNull()) dst = res => { /*Do nothing.*/};
			// When request is null the coroutine ends here and dst is never called, so callers
			// waiting on the callback get nothing.
			if (request.IsNull()) yield break;
			ExchangePacket responsePacket = null;
			Action<ExchangePacket> internalDst = res => responsePacket = res;
			// The handler is registered once, before the first send, so a response that arrives
			// quickly, or one that answers an earlier attempt, is still captured.
			connectionManager.RegistReceivePacketEvent(request.packetType, internalDst);
			while (connectionManager.isConnected)
			{
			   	// Every attempt sends the same request object again.
			   	SendPacket(connectionManager, request);
				{ 
					float progressTime = 0f;

					// Unlike the plain wait, this inner loop does not check the connection; it
					// ends only on a response or when the timeout is reached.
					while (true)
					{
						progressTime += Time.unscaledDeltaTime;
						if (!responsePacket.IsNull()) break;
						if (timeout != null && progressTime >= timeout) break;
						yield return null;
					}
				}
				// Retry trace: with retryCount 2 and no reply, attempts run with 2, then 1, then 0
				// left, giving three sends before the loop breaks.
				if(responsePacket.IsNull())
				{
					if(retryCount  != null && retryCount > 0)
					{
						--retryCount;
						continue;
					}
				}
				break;
			}
			// Logged whenever every attempt failed or the connection was already down; the method
			// is compiled out unless DEBUG_LOG is defined.
			if (responsePacket.IsNull()) InternalContext.LogWarning_ExchangeTimeout(request);
			connectionManager.UnregistReceivePacketEvent(request.packetType, internalDst);
			dst(responsePacket);

		}

		/// <summary>
		/// Typed form of ExchangePacket; a null dst is replaced so the conversion callback can
		/// always call it.
		/// </summary>
		public static Coroutine ExchangeTypePacket<T>(ConnectionManager connectionManager, Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new()
		{
			return StartCoroutine(ExchangeTypePacketInternal(connectionManager, dst, request, retryCount, timeout));
		}
		private static IEnumerator ExchangeTypePacketInternal<T>(ConnectionManager connectionManager, Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new()
		{
			if (dst.IsNull()) dst = res => { /*Do nothing.*/};
			yield return ExchangePacket(connectionManager, res => dst(res.IsNull() ? null : res.GetReceivePacket<T>()), request, retryCount, timeout);
		}

		/// <summary>
		/// Sends once with no retry, then passes every packet on the all-packets id to dst until
		/// dst returns true; the response is not matched to the request's packet type.
		/// </summary>
		public static Coroutine ExchangePacket(ConnectionManager connectionManager, Func<ExchangePacket, bool> dst, RequestPacket request, float? timeout = null)
		{
			return StartCoroutine(ExchangePacketInternal(connectionManager, dst, request, timeout));
		}
		private static IEnumerator ExchangePacketInternal(ConnectionManager connectionManager, Func<ExchangePacket, bool> dst, RequestPacket request, float? timeout = null)
		{
			SendPacket(connectionManager, request);
			yield return WaitReceivePacket(connectionManager, dst, timeout);
		}

		public static Coroutine ExchangeTypePacket<T>(ConnectionManager connectionManager, Func<ExchangePacket, bool> trigger, Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new()
		{
			return StartCoroutine(ExchangeTypePacketInternal(connectionManager, trigger, dst, request, retryCount, timeout));
		}
		private static IEnumerator ExchangeTypePacketInternal<T>(ConnectionManager connectionManager, Func<ExchangePacket, bool> trigger, Action<T> dst, RequestPacket request, int? retryCount = null, float? timeout = null) where T : ResponsePacket, new()
		{
			yield return ExchangePacket(connectionManager, res =>
			{
				var ret = trigger(res);
				if (ret == true)
					dst(res.IsNull() ? null : res.GetReceivePacket<T>());
				return ret;
			}, request, timeout);
		}

		/// <summary>
		/// サーバー認証
		/// </summary>
		/// <param name="dst"></param>
		/// <param name="garnorexId"></param>
		/// <param name="garnorexToken"></param>
		/// <param name="retryCount"></param>
		/// <returns></returns>
		public static Coroutine ServerAuthStart(ConnectionManager connectionManager, Action<PacketAuthResult> dst, string garnorexId, string garnorexToken, string appVersion, int? retryCount = null )
		{
			return StartCoroutine(ServerAuthStartInternal(connectionManager, dst, garnorexId, garnorexToken, appVersion, retryCount));
		}

		/// <summary>
		/// The number of retry rounds comes from Environment.authRetryCount when none is given; the
		/// request carries the id, token, app version and a KpiType taken from the system language.
		/// </summary>
		public static IEnumerator ServerAuthStartInternal(ConnectionManager connectionManager, Action<PacketAuthResult> dst, string garnorexId, string garnorexToken, string appVersion, int? retryCount )
		{
			if (retryCount == null) retryCount = Environment.authRetryCount;
			if (dst.IsNull()) dst = res => { /*Do nothing.*/};
			var request = new PacketAuthRequest();
			request.GarnorexId = garnorexId;
			request.GarnorexToken = garnorexToken;
			request.AppVersion = appVersion;
			request.KpiType = (int)AppUtil.CurrentSystemLanguageToDevideKpiType();

			PacketAuthResult result = null;
			// Each attempt uses the exchange defaults (one send, networkTimeout). With retryCount
			// 3, three attempts run as the count drops to 2, 1 and 0. Even a retryCount of 0
			// allows one attempt, because the condition is checked only after the first try.
			do
			{
				yield return ExchangeTypePacket<PacketAuthResult>(connectionManager, res => result = res, request);

				// Success needs both a response and an error_code of 0; a response with any other
				// code counts as a failure and is retried.
				if (!result.IsNull() && result.error_code == 0)
					break;

				// Retry
				yield return new WaitForSecondsRealTime(Environment.authRetryInterval);
				connectionManager.ReConnect();
				if (retryCount != null) --retryCount;
				// After a failed attempt the loop waits authRetryInterval and reconnects, and it
				// stops at once if the reconnect leaves the manager disconnected.
				if (!connectionManager.isConnected) break;
			} while (retryCount != null && retryCount > 0);
			// dst receives the last result, which can be null or a response that carries a nonzero
			// error_code.
			dst(result);
		}

		public static Coroutine GMFlag(ConnectionManager connectionManager, Action<PacketDebugCommandResult> dst, bool enable )
		{
			return StartCoroutine(NullCoroutine.nullEnumerator());
		}

		public static Coroutine BattleEnd(ConnectionManager connectionManager, Action<PacketDebugCommandResult> dst)
		{
			return StartCoroutine(NullCoroutine.nullEnumerator());
		}
		public static Coroutine UnitDeath(ConnectionManager connectionManager, Action<PacketDebugCommandResult> dst, int unitNo)
		{
			return StartCoroutine(NullCoroutine.nullEnumerator());
		}
		public static Coroutine UnitHeal(ConnectionManager connectionManager, Action<PacketDebugCommandResult> dst, int unitNo)
		{
			return StartCoroutine(NullCoroutine.nullEnumerator());
		}

		public static Coroutine TreasureBoxUnlockTime(ConnectionManager connectionManager, Action<PacketDebugCommandResult> dst, int restTime=0)
		{
			return StartCoroutine(NullCoroutine.nullEnumerator());
		}

		protected abstract class InternalContext : ContextAbstract
		{
			protected InternalContext() {}

			/// <summary>
			/// Because of the Conditional attribute, calls to these methods, and the evaluation of
			/// their arguments, are removed unless DEBUG_LOG is defined.
			/// </summary>
			[System.Diagnostics.Conditional("DEBUG_LOG")]
			public static void LogWarning_WaitReceiveTimeout(PacketId packetId)
			{
			}
			[System.Diagnostics.Conditional("DEBUG_LOG")]
			public static void LogWarning_ExchangeTimeout(RequestPacket packet)
			{
			}
		}
	}
}

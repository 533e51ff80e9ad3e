using System;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    /// <summary>
    /// ダウンロード処理を管理
    /// </summary>
    public class DownloadManager : LoadManagerAbstract
    {
        /// <summary>
        /// Each public method forwards to LoadManagerAbstract and adds no logic of its own.
        /// </summary>
        public DownloadManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
        }


        /// <summary>
        /// サーバーからファイルをダウンロード
        /// </summary>
        /// <param name="dst">処理結果受け取り先(成功時にW3Cクラスが渡される)</param>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ダウンロード</returns>
        public new Coroutine LoadFromRemote(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null)
        {
            // A null retry count or timeout is passed through as it is, so the base decides the
            // defaults.
            return base.LoadFromRemote(dst, resPath, retryCount, timeout);
        }

        /// <summary>
        /// ローカルからファイルを読み込む
        /// </summary>
        /// <param name="dst">処理結果受け取り先(成功時にW3Cクラスが渡される)</param>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ダウンロード</returns>
        public new Coroutine LoadFromLocal(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null)
        {
            return base.LoadFromLocal(dst, resPath, retryCount, timeout);
        }

        /// <summary>
        /// 内部リソースからファイルを読み込む
        /// </summary>
        /// <param name="dst">処理結果受け取り先(成功時にUnityObjectクラスが渡される)</param>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ダウンロード</returns>
        public Coroutine LoadFromResource(Action<UnityEngine.Object, bool> dst, string resPath, int? retryCount = null, float? timeout = null)
        {
            // The non-generic form loads the asset as UnityEngine.Object.
            return LoadFromResource<UnityEngine.Object>(dst, resPath, retryCount, timeout);
        }

        /// <summary>
        /// 内部リソースからファイルを読み込む
        /// </summary>
        /// <param name="dst">処理結果受け取り先(成功時には指定したクラスが渡される)</param>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ダウンロード</returns>
        public new Coroutine LoadFromResource<T>(Action<T, bool> dst, string resPath, int? retryCount = null, float? timeout = null) where T : UnityEngine.Object
        {
            return base.LoadFromResource<T>(dst, resPath, retryCount, timeout);
        }

        /// <summary>
        /// ローカルリソースからリソースを読み込む
        /// </summary>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ローカルリソースから読み込んだリソース</returns>
        public UnityEngine.Object LoadFromResource(string resPath, int? retryCount = null, float? timeout = null)
        {
            // This form returns the asset directly instead of through a callback.
            return LoadFromResource<UnityEngine.Object>(resPath, retryCount, timeout);
        }

        /// <summary>
        /// ローカルリソースからリソースを読み込む
        /// </summary>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ローカルリソースから読み込んだリソース</returns>
        public new T LoadFromResource<T>(string resPath, int? retryCount = null, float? timeout = null) where T : UnityEngine.Object
        {
            return base.LoadFromResource<T>(resPath, retryCount, timeout);
        }

        /// <summary>
        /// リソースからファイルを読み込む(リモート→ローカルリソースのフォールバック機能付き)
        /// </summary>
        /// <param name="dst">処理結果受け取り先</param>
        /// <param name="resPath">パス名</param>
        /// <param name="retryCount">リトライ回数</param>
        /// <param name="timeout">タイムアウト秒数</param>
        /// <returns>ダウンロード</returns>
        public new Coroutine LoadFromAny(Action<WWW, bool> dst, string resPath, int? retryCount = null, float? timeout = null)
        {
            // It tries the remote source first and falls back to local resources.
            return base.LoadFromAny(dst, resPath, retryCount, timeout);
        }
    }
}

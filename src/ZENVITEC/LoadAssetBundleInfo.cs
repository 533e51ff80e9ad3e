using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// 読み込んだアセットバンドルの管理情報. AssetBundleManager keeps one per bundle name; bundle
    /// stays null while the load is in progress.
    /// </summary>
    public class LoadAssetBundleInfo
    {
        /// <summary>
        /// アセットバンドル名
        /// </summary>
        public string bundleName;

        /// <summary>
        /// 読み込んだアセットバンドル
        /// </summary>
        public AssetBundle bundle;

        /// <summary>
        /// 破棄の設定
        /// </summary>
        public BundleUnloadType unloadType;

        /// <summary>
        /// 破棄ブロックの深さ. The unload block depth at which unloadType was set.
        /// </summary>
        public int blockPahse;
    }
}

namespace ZENVITEC
{
    /// <summary>
    /// アセットバンドル情報. One entry of AssetBundleList.json, filled by LitJson's
    /// JsonMapper.ToObject, which sets public fields by their JSON key names: e.g.
    /// {"assetBundleName":"bgm/001_BGM_TITLE.unity3d","dependenciesBundleNames":[],"crc":0,
    /// "isDontDelete":false,"locate":2}.
    /// </summary>
    public class BundleInfo
    {
        /// <summary>
        /// アセットバンドル名. Uses '/' and ends in ".unity3d".
        /// </summary>
        public string assetBundleName;

        /// <summary>
        /// 直接依存するアセットバンドル名
        /// </summary>
        public string[] dependenciesBundleNames;

        /// <summary>
        /// CRC. 0 means no check.
        /// </summary>
        public uint crc;

        /// <summary>
        /// キャッシュから消さない
        /// </summary>
        public bool isDontDelete;

        /// <summary>
        /// 読み込み元. Written in JSON as its number.
        /// </summary>
        public AssetBundleLocation locate;
    }
}

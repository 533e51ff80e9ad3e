using LitJson;

using System;
using System.Collections.Generic;
using System.Linq;

using Solnemex.Extension;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    /// <summary>
    /// データクラス
    /// </summary>
	public class BundleInfoCollection
    {
        /// <summary>
        /// Filled only by ImportFromJson, which replaces the whole list.
        /// </summary>
        private List<BundleInfo> _infoList = new List<BundleInfo>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public BundleInfoCollection()
		{
        }
        
        /// <summary>
        /// アセットバンドル情報
        /// </summary>
		public virtual BundleInfo[] infoArray
        {
            // Returns a copy, so changes to the array do not reach the collection.
            get { return infoList.ToArray(); }
        }

        protected virtual List<BundleInfo> infoList
        {
            get { return this._infoList; }
        }

        public virtual BundleInfo this[string bundleName]
        {
            get { return FindInfo(bundleName); }
        }
        

        /// <summary>
        /// Json文字列からを登録
        /// </summary>
        /// <param name="jsonTest">Json文字列</param>
		public virtual void ImportFromJson(string jsonTest)
        {
            // Clears before parsing. If the JSON fails to parse, the previous entries have already
            // been lost.
            infoList.Clear();

            var array = JsonMapper.ToObject<BundleInfo[]>(jsonTest);
            infoList.AddRange(array);
        }

        /// <summary>
        /// 指定したアセットバンドル名から情報を検索して返す
        /// </summary>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <returns>アセットバンドル情報</returns>
		public virtual BundleInfo FindInfo(string bundleName)
        {
            // Returns the first exact, case-sensitive name match, or null when none matches.
            return infoList.Find(info => info.assetBundleName == bundleName);
        }

        /// <summary>
        /// 指定したアセットバンドル名から依存フォルダを検索して返す
        /// </summary>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <returns>アセットバンドル名の配列</returns>
		public virtual string[] Dependencies(string bundleName)
        {
			var info = FindInfo(bundleName);
			// Throws on an unknown name because info is not null-checked.
			return info.dependenciesBundleNames;
        }

        /// <summary>
        /// 指定したアセットバンドル名から依存する全てのフォルダを検索して返す
        /// </summary>
        /// <param name="bundleName">アセットバンドル名</param>
        /// <returns>アセットバンドル名の配列</returns>
		public virtual string[] AllDependencies(string bundleName)
		{
			var dependencieNameList = new List<string>();
			AllDependencies(bundleName, dependencieNameList);
			return dependencieNameList.ToArray();	
		}

		protected virtual void AllDependencies(string bundleName, List<string> dependencieNameList)
		{
			// Depth-first walk. Names are added before recursing, and names already listed are
			// not walked again, so a cycle in the manifest ends. Each name appears once, in
			// first-visit order.
			var dependencies = Dependencies(bundleName);
			foreach (var item in dependencies)
			{
				if (dependencieNameList.Contains(item))
				{
					continue;
				}
				dependencieNameList.AddUnique(item);

				AllDependencies(item, dependencieNameList);
			}
		}

        public virtual uint CRC(string assetBundleName)
        {
            return FindInfo(assetBundleName).crc;
        }

        /// <summary>
        /// すべてのアセットバンドルを認識させる
        /// </summary>
        /// <remarks>
        /// 規定バージョンを書き換えた時に、一度しかダウンロードしない設定だと、
        /// 古いアセットバンドルをプレーンできずに使用してしまうためその問題の回避用です。
        /// Unity公式サイトに下記の注意書きがあります。
        /// 
        /// Webサイトが特定のAssetBundleがアクセスされるたびに新しいバージョンを制供するように設定されている可能性があります。
        /// アーしたりすることがあります。
        /// </remarks>
        public virtual void MarkAsUsedAllBundles()
		{
			// Only bundles flagged isDontDelete are marked, which keeps them in Unity's cache
			// under the current version.
			foreach(BundleInfo info in infoList)
			{
				if(info.isDontDelete == true)
				{
                    var url = Environment.Path.ToServerResourceUrl(info.assetBundleName);
					UnityEngine.Caching.MarkAsUsed(url, ZENVITEC.Environment.AssetBundle.version);
				}
			}
        }
    }
}

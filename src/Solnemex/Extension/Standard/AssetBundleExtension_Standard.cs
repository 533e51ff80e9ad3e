/*
 * Returns the first GameObject asset loaded from a bundle, or null when the bundle holds none.
 */
using UnityEngine;
using Solnemex.Extension.Standard;

namespace Solnemex.Extension.Standard {
	public static class AssetBundleExtension_Standard {
		public static GameObject MainAsset(this AssetBundle instance) {
			var assetList = instance.LoadAllAssets<GameObject>();
			if(assetList.IsNull() || !(assetList.Length > 0)) {
				return null;
			}

			return assetList[0];
		}
	}
}

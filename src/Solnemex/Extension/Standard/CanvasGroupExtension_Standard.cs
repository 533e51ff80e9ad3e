using UnityEngine;
using UnityEngine.UI;
namespace Solnemex.Extension.Standard {
	public static class CanvasGroupExtension_Standard {
		/// <summary>
		/// CanvasGroupの状態を変更する（blocksRaycasts と alpha）
		/// </summary>
		/// <param name="visible">想要设置的状态 true是显示，false是不显示</param>
		public static void Visible(this CanvasGroup instance, bool visible) {
			instance.blocksRaycasts = visible;
			// Alpha is forced to exactly 0 or 1, so a partial alpha is lost.
			instance.alpha = !visible ? 0.0f : 1.0f;
		}

		/// <summary>
		/// CanvasGroupの状態を取得する（blocksRaycasts と alpha）
		/// </summary>
		/// <returns><c>true</c>, 設置されている場合、 <c>false</c> の場合.</returns>
		public static bool Visible(this CanvasGroup instance) {
			// Visible only when the group both blocks raycasts and has non-zero alpha.
			return instance.blocksRaycasts && instance.alpha > 0.0f;
		}
	}
}

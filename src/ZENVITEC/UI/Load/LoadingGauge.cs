using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Load
{
    /// <summary>
    /// ロード中のゲージビュー
    /// </summary>
    public class LoadingGauge : UIPanel
    {
        /// <summary>
        /// ゲージのオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject _gaugeObj;

        /// <summary>
        /// ゲージの左から右までの長さ
        /// </summary>
        [SerializeField]
		private RectTransform _barRectTransform;

        /// <summary>
        /// 光の移動する長さ
        /// </summary>
        [SerializeField]
		private RectTransform _animRectTransform;

        /// <summary>
        /// 進捗をパーセントで表現
        /// </summary>
        [SerializeField]
        private Text _progressPercent;

        /// <summary>
        /// ロード中に表示するテキスト
        /// </summary>
        [SerializeField]
        private Text _progressText;

        /// <summary>
        /// ゲージのオブジェクト
        /// </summary>
        public virtual GameObject gaugeObj
        {
            get { return _gaugeObj; }
        }

        /// <summary>
        /// ゲージの左から右までの長さ
        /// </summary>
		public virtual RectTransform barRectTransform
		{
			get { return _barRectTransform; }
		}

        /// <summary>
        /// 光の走る長さ
        /// </summary>
		public virtual RectTransform animRectTransform 
		{
			get{ return _animRectTransform;}
		}

        /// <summary>
        /// 進捗をパーセントで表現
        /// </summary>
        public virtual Text progressPercent
        {
            get { return _progressPercent; }
        }

        /// <summary>
        /// ロード中に表示するテキスト
        /// </summary>
        public virtual Text progressText
        {
            get { return _progressText; }
        }
    }
}

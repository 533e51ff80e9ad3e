/*
 * Holds one status row's icon Image and value Text, which UnitStatusDetailControl fills for one
 * status index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
	/// <summary>
	/// デザイン用のスクリプトです。プロット用に作成されたObjectスクリプトファイルです。
	/// ゲーム上のボタン操作などの制御を行いません。 
	/// </summary>
    public class UnitStatusDetail : Solnemex.SolnemexBehaviour , DesignScriptEditor.IDesignScript
    {
        /// <summary>
        /// Its sprite is replaced when the icon load callback runs.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Image _statusIcon;
#pragma warning restore
		public virtual UnityEngine.UI.Image statusIcon
		{
			get{ return _statusIcon; }
			set{ _statusIcon = value; }
		}

        /// <summary>
        /// May receive a rich-text color tag around the increase.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _statusValue;
#pragma warning restore
		public virtual UnityEngine.UI.Text statusValue
		{
			get{ return _statusValue; }
			set{ _statusValue = value; }
		}
    }
}

/*
 * Holds the inspector-assigned title Text of the back screen, exposed through titleText so
 * BackControl can write the localized title into it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI.Lobby.FriendBattle
{
	/// <summary>
	/// デザイン用のスクリプトです。プロット用に作成されたObjectスクリプトファイルです。
	/// ゲーム上のボタン操作などの制御を行いません。 
	/// </summary>
    public class BackPanel : Solnemex.SolnemexBehaviour , DesignScriptEditor.IDesignScript
    {
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _titleText;
#pragma warning restore
		public virtual UnityEngine.UI.Text titleText
		{
			get{ return _titleText; }
			set{ _titleText = value; }
		}
    }
}

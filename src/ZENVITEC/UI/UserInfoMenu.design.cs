/*
 * Holds the inspector-assigned texts and gauge of the player info bar, which UserInfoMenuControl
 * fills from the lobby data manager.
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
    public class UserInfoMenu : Solnemex.SolnemexBehaviour , DesignScriptEditor.IDesignScript
    {
        /// <summary>
        /// Shows the player rank number.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _level;
#pragma warning restore
		public virtual UnityEngine.UI.Text level
		{
			get{ return _level; }
			set{ _level = value; }
		}

        /// <summary>
        /// Shows UserExp against the rank's NeedExp.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _exp;
#pragma warning restore
		public virtual UnityEngine.UI.Text exp
		{
			get{ return _exp; }
			set{ _exp = value; }
		}

        /// <summary>
        /// Its fillAmount comes from UtilUI.GetExperienceScale for the same pair.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Image _expGauge;
#pragma warning restore
		public virtual UnityEngine.UI.Image expGauge
		{
			get{ return _expGauge; }
			set{ _expGauge = value; }
		}

        /// <summary>
        /// Shows lobbyDataManager.Gold via SetUserData or SetSoul.
        /// </summary>
        [SerializeField]
#pragma warning disable  
        private UnityEngine.UI.Text _gold;
#pragma warning restore
		public virtual UnityEngine.UI.Text gold
		{
			get{ return _gold; }
			set{ _gold = value; }
		}

        /// <summary>
        /// SetUserData writes the literal 0 here.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _gem;
#pragma warning restore
		public virtual UnityEngine.UI.Text gem
		{
			get{ return _gem; }
			set{ _gem = value; }
		}
    }
}

/*
 * Holds the unit status menu's inspector-assigned widgets: level, experience and gold texts, the
 * gauge, level-up and lock objects, name and type labels, icons, the sell button and the status
 * rows, all read or toggled by UnitStatusMenuControl.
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
    public class UnitStatusMenu : Solnemex.SolnemexBehaviour , DesignScriptEditor.IDesignScript
    {
        /// <summary>
        /// Cleared on Initialize, then set from UtilUI.GetLevelText.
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
        /// Shows UtilUI.GetExperienceText of the unit's Exp against NeedExp.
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
        /// Its fillAmount doubles as the full-experience test: exactly 1 means enough.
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
        /// Active only when level-up is possible and not locked; SetLevelUpButton can also toggle
        /// it.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _levelUp;
#pragma warning restore
		public virtual UnityEngine.GameObject levelUp
		{
			get{ return _levelUp; }
			set{ _levelUp = value; }
		}

        /// <summary>
        /// Active whenever levelUp is not.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _unLevelUp;
#pragma warning restore
		public virtual UnityEngine.GameObject unLevelUp
		{
			get{ return _unLevelUp; }
			set{ _unLevelUp = value; }
		}

        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Button _levelUpButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button levelUpButton
		{
			get{ return _levelUpButton; }
			set{ _levelUpButton = value; }
		}

        /// <summary>
        /// Its GameObject follows the same rule as levelUp.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Image _levelUpTextImage;
#pragma warning restore
		public virtual UnityEngine.UI.Image levelUpTextImage
		{
			get{ return _levelUpTextImage; }
			set{ _levelUpTextImage = value; }
		}

        /// <summary>
        /// Shows the current level's NeedGold, white when affordable and red otherwise.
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
        /// Text comes from UI_unitmenu_044; its component is disabled on each experience update.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _countStopText;
#pragma warning restore
		public virtual UnityEngine.UI.Text countStopText
		{
			get{ return _countStopText; }
			set{ _countStopText = value; }
		}

        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Button _characterButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button characterButton
		{
			get{ return _characterButton; }
			set{ _characterButton = value; }
		}

        /// <summary>
        /// Gets the remote icon sprite when a different unit is shown.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Image _characterIcon;
#pragma warning restore
		public virtual UnityEngine.UI.Image characterIcon
		{
			get{ return _characterIcon; }
			set{ _characterIcon = value; }
		}

        /// <summary>
        /// Hidden on Initialize and given the same sprite as characterIcon.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Image _animationIcon;
#pragma warning restore
		public virtual UnityEngine.UI.Image animationIcon
		{
			get{ return _animationIcon; }
			set{ _animationIcon = value; }
		}

        [SerializeField]
#pragma warning disable
        private UnityEngine.Animator _levelUpAnimation;
#pragma warning restore
		public virtual UnityEngine.Animator levelUpAnimation
		{
			get{ return _levelUpAnimation; }
			set{ _levelUpAnimation = value; }
		}

        /// <summary>
        /// Its GameObject follows levelUp's rule; SetLevelUpButton toggles the Image component
        /// instead.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Image _newIcon;
#pragma warning restore
		public virtual UnityEngine.UI.Image newIcon
		{
			get{ return _newIcon; }
			set{ _newIcon = value; }
		}

        /// <summary>
        /// Bound to the unit's localized nickname on each SetUnitData.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _nickName;
#pragma warning restore
		public virtual UnityEngine.UI.Text nickName
		{
			get{ return _nickName; }
			set{ _nickName = value; }
		}

        /// <summary>
        /// Bound to the unit's localized name.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _characterName;
#pragma warning restore
		public virtual UnityEngine.UI.Text characterName
		{
			get{ return _characterName; }
			set{ _characterName = value; }
		}

        /// <summary>
        /// Bound to the localized name of the unit's rarity entry.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _rarity;
#pragma warning restore
		public virtual UnityEngine.UI.Text rarity
		{
			get{ return _rarity; }
			set{ _rarity = value; }
		}

        /// <summary>
        /// Bound to the localized name of the unit's ability type.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _type;
#pragma warning restore
		public virtual UnityEngine.UI.Text type
		{
			get{ return _type; }
			set{ _type = value; }
		}

        [SerializeField]
#pragma warning disable  
        private UnityEngine.RectTransform _statusInfoArea;
#pragma warning restore
		public virtual UnityEngine.RectTransform statusInfoArea
		{
			get{ return _statusInfoArea; }
			set{ _statusInfoArea = value; }
		}

        /// <summary>
        /// Order matters: element i becomes status index i, and the length sets how many values
        /// SetUnitStatus writes.
        /// </summary>
        [SerializeField]
#pragma warning disable  
        private UnitStatusDetail[] _unitStatusDetailList;
#pragma warning restore
		public virtual UnitStatusDetail[] unitStatusDetailList
		{
			get{ return _unitStatusDetailList; }
			set{ _unitStatusDetailList = value; }
		}

        /// <summary>
        /// Shown together with levelUp.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _levelUpButtonObject;
#pragma warning restore
		public virtual UnityEngine.GameObject levelUpButtonObject
		{
			get{ return _levelUpButtonObject; }
			set{ _levelUpButtonObject = value; }
		}

        /// <summary>
        /// Shown together with unLevelUp, including while locked.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _unLevelUpButtonObject;
#pragma warning restore
		public virtual UnityEngine.GameObject unLevelUpButtonObject
		{
			get{ return _unLevelUpButtonObject; }
			set{ _unLevelUpButtonObject = value; }
		}

        /// <summary>
        /// Hidden while the lock is visible.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _soulObject;
#pragma warning restore
		public virtual UnityEngine.GameObject soulObject
		{
			get{ return _soulObject; }
			set{ _soulObject = value; }
		}

        /// <summary>
        /// Visible when the rank cap is reached or no next level row exists.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _lockImage;
#pragma warning restore
		public virtual UnityEngine.GameObject lockImage
		{
			get{ return _lockImage; }
			set{ _lockImage = value; }
		}

        /// <summary>
        /// A GameObject rather than an Image, shown only when level-up is unavailable and the unit
        /// is not locked.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.GameObject _unLevelUpTextImage;
#pragma warning restore
		public virtual UnityEngine.GameObject unLevelUpTextImage
		{
			get{ return _unLevelUpTextImage; }
			set{ _unLevelUpTextImage = value; }
		}

        /// <summary>
        /// Interactable only when the unit's Exp is above 0.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Button _sellButton;
#pragma warning restore
		public virtual UnityEngine.UI.Button sellButton
		{
			get{ return _sellButton; }
			set{ _sellButton = value; }
		}

        /// <summary>
        /// Text comes from UI_unitmenu_043.
        /// </summary>
        [SerializeField]
#pragma warning disable
        private UnityEngine.UI.Text _sellButtonText;
#pragma warning restore
		public virtual UnityEngine.UI.Text sellButtonText
		{
			get{ return _sellButtonText; }
			set{ _sellButtonText = value; }
		}
    }
}

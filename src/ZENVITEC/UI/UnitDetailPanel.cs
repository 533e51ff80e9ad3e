/*
 * Holds the Inspector-assigned references for the unit detail screen: a status menu, an
 * introduction scroll area, a skill area, a user info menu and a cancel button. Each is a
 * serialized field exposed through a virtual property, so other code reaches these sub-panels
 * through this one component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;

using ZENVITEC.Context;

namespace ZENVITEC.UI
{
	/// <summary>
	/// <para>パネルデータを扱います</para>
	/// </summary>
	public class UnitDetailPanel : SolnemexBehaviour , IDesignScript
	{
		[SerializeField]
		private UnitStatusMenu _unitStatusMenu;
		public virtual UnitStatusMenu unitStatusMenu{ get{ return _unitStatusMenu; }set{ _unitStatusMenu = value; } }
		[SerializeField]
		private IntroductionScrollArea _introductionScrollArea;
		public virtual IntroductionScrollArea introductionScrollArea{ get{ return _introductionScrollArea; }set{ _introductionScrollArea = value; } }
		[SerializeField]
		private SkillContentArea _skillContentArea;
		public virtual SkillContentArea skillContentArea{ get{ return _skillContentArea; }set{ _skillContentArea = value; } }
		[SerializeField]
		private Button _cancelButton;
		public virtual Button cancelButton{ get{ return _cancelButton; }set{ _cancelButton = value; } }
		[SerializeField]
		private UserInfoMenu _userInfoMenu;
		public virtual UserInfoMenu userInfoMenu{ get{ return _userInfoMenu; }set{ _userInfoMenu = value; } }
	}
}

using UnityEngine;
using Solnemex;
using ZENVITEC.UI;

namespace ZENVITEC.UI
{
	/// <summary>
	/// Holds the scene references for the unit screen's menus and the position used when a unit is
	/// created; the properties expose these inspector-set fields.
	/// </summary>
	public class UnitPanel : SolnemexBehaviour, DesignScriptEditor.IDesignScript
	{
		[SerializeField] private UserInfoMenu _userInfoMenu;
		[SerializeField] private UnitBattleDeckMenu _unitBattleDeckMenu;
		[SerializeField] private UnitCollectionMenu _unitCollectionMenu;

		[SerializeField] private GameObject _createUnitStandbyPos;

		public virtual UserInfoMenu userInfoMenu
		{
			get { return _userInfoMenu; }
			set { _userInfoMenu = value; }
		}

		public virtual UnitBattleDeckMenu unitBattleDeckMenu
		{
			get { return _unitBattleDeckMenu; }
			set { _unitBattleDeckMenu = value; }
		}

		public virtual UnitCollectionMenu unitCollectionMenu
		{
			get { return _unitCollectionMenu; }
			set { _unitCollectionMenu = value; }
		}

		public virtual GameObject createUnitStandbyPos
		{
			get { return _createUnitStandbyPos; }
			set { _createUnitStandbyPos = value; }
		}
	}

}

using Solnemex.Extension.Standard;
using ZENVITEC.Application;
using ZENVITEC.Data;
using ZENVITEC.Data.DataManager;
using ZENVITEC.Item;
using ZENVITEC.UI;
using ZENVITEC.Unit;

namespace ZENVITEC.Context
{
	/// <summary>
	/// Has only a protected constructor and adds nothing to the lobby base class.
	/// </summary>
	public abstract class UnitsPanelContext : LobbyContextAbstract
	{
		protected UnitsPanelContext() { }
	}

}

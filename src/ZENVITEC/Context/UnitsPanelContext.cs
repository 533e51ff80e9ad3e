/*
 * Declares an abstract lobby context with no members beyond its protected constructor.
 */
using Solnemex.Extension.Standard;
using ZENVITEC.UI;
using ZENVITEC.Unit;

namespace ZENVITEC.Context
{
	public abstract class UnitsPanelContext : LobbyContextAbstract
	{
		protected UnitsPanelContext() { }
	}

}

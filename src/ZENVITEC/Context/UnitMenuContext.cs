/*
 * Static helpers that fill a DeckMenu from the lobby data manager; the player's gold is written as
 * text into the menu's user info.
 */
using ZENVITEC.UI;

namespace ZENVITEC.Context
{
	public class UnitMenuContext : LobbyContextAbstract
	{

        public static void SetPlayerInfo(DeckMenu unitMenu)
        {
            unitMenu.userInfoMenu.gold.text = lobbyDataManager.Gold.ToString();
        }

        public static void SetDeckData(DeckMenu unitMenu)
        {

        }

        public static void SetCollectUnitsData(DeckMenu unitMenu)
        {

        }
        public static void SetUnacquiredUnitsData(DeckMenu unitMenu)
        {

        }
    }
}

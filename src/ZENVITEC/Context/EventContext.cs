using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Handlers for requests raised by the battle HUD.
    /// </summary>
    public abstract class EventContext : BattleContextAbstract
    {
        /// <summary>
        /// Sends the stamp and shows it as the player's own. Nothing is sent once the match's uses
        /// are spent, nor while the same stamp is still on display.
        /// </summary>
        public static void StampSendExec(int stampNo)
        {
            var stampData = battleGameDataManager.stampData;
            if (stampData.remainingQuantity <= 0)
            {
                return;
            }
            if (!stampData.playerDispStamp.IsNull() && stampData.playerDispStamp.stampId == stampNo)
            {
                return;
            }

            BattleServerAPI.SendStamp(stampNo);
            stampData.SetPlayerStamp(stampNo);
        }
    }
}

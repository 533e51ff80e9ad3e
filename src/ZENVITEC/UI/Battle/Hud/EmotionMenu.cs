using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle.Hud
{
    /// <summary>
    /// エモーション選択メニュー
    /// One button per stamp of the stamp master, in the master's order. A tap asks to send that
    /// stamp through onSendStampRequest; the buttons stop taking taps once the player's stamp uses
    /// run out.
    /// </summary>
    public class EmotionMenu : Solnemex.SolnemexBehaviour
    {
        [SerializeField]
        List<Button> _stampButtons;

        public List<Button> stampButtons
        {
            get { return _stampButtons; }
        }

        /// <summary>
        /// Buttons beyond the number of stamps are hidden. Calling it twice adds each listener
        /// twice.
        /// </summary>
        public void Initialize()
        {
            BattleGameDataManager battleGameDataManager = BattleSceneManager.instance.battleGameDataManager;
            List<int> stampIds = InternalContext.GetStampIds();

            for (int i = 0; i < stampButtons.Count; i++)
            {
                Button button = stampButtons[i];
                if (i >= stampIds.Count)
                {
                    button.gameObject.SetActive(false);
                    continue;
                }

                int stampId = stampIds[i];
                EmotionViewer.LoadStampSprite(button.image, stampId);
                button.onClick.AddListener(() => battleGameDataManager.onSendStampRequest.Invoke(stampId));
            }

            // Each stamp the player sends lowers the remaining uses before this event fires.
            UpdateRemaining(battleGameDataManager.stampData);
            battleGameDataManager.stampData.onPlayerStampUpdate.AddListener((info) => UpdateRemaining(battleGameDataManager.stampData));
        }

        protected void UpdateRemaining(StampData stampData)
        {
            bool isSendable = stampData.remainingQuantity > 0;
            foreach (Button button in stampButtons)
            {
                button.interactable = isSendable;
            }
        }

        protected abstract class InternalContext : Context.BattleContextAbstract
        {
            public static List<int> GetStampIds()
            {
                var stampIds = new List<int>();
                foreach (var item in masterDataManager.chatStanp.packValue)
                {
                    stampIds.Add(item.Key);
                }
                return stampIds;
            }
        }
    }
}

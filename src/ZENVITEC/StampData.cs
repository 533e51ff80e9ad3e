/*
 * Tracks the stamp currently shown for the player and for the opponent, each with its own display
 * timer, plus the player's remaining stamp count. Setting either shown stamp raises that side's
 * update event with the new info. Sending a stamp that is already shown is ignored. Only the
 * player's sends reduce the count, which starts at 20.
 */
using ZENVITEC;
using UnityEngine;
using UnityEngine.Events;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
    public class StampData
    {
        public int currentPage { get; set; }
        public int remainingQuantity { get; set; }

        public DispStampInfo playerDispStamp
        {
            get { return _playerDispStamp; }
            set
            {
                _playerDispStamp = value;
                onPlayerStampUpdate.Invoke(_playerDispStamp);
            }
        }

        public DispStampInfo opponentDispStamp
        {
            get { return _opponentDispStamp; }
            set
            {
                _opponentDispStamp = value;
                onOpponentStampUpdate.Invoke(_opponentDispStamp);
            }
        }

        public virtual StanpUpdateEvent onPlayerStampUpdate => _onPlayerStampUpdate;
        public virtual StanpUpdateEvent onOpponentStampUpdate => _onOpponentStampUpdate;

        private DispStampInfo _playerDispStamp;
        public DispStampInfo _opponentDispStamp;

        private StanpUpdateEvent _onPlayerStampUpdate = new StanpUpdateEvent();
        private StanpUpdateEvent _onOpponentStampUpdate = new StanpUpdateEvent();

        public StampData()
        {
            remainingQuantity = 20;
        }

        public void SetPlayerStamp(int stampId)
        {
            // Re-sending the stamp already on screen neither uses up a stamp nor restarts its
            // 2-second timer.
            if (playerDispStamp.IsNull() is false && playerDispStamp.stampId == stampId)
            {
                return;
            }

            remainingQuantity--;
            // Assigning through the property raises onPlayerStampUpdate with the new info.
            playerDispStamp = new DispStampInfo(stampId, 2f);
        }

        public void SetOpponentStamp(int stampId)
        {
            if (opponentDispStamp.IsNull() is false && opponentDispStamp.stampId == stampId)
            {
                return;
            }

            // Uses the same repeat check as the player's stamp but takes nothing from the
            // remaining quantity.
            opponentDispStamp = new DispStampInfo(stampId, 2f);
        }

        public class DispStampInfo
        {
            public int stampId { get; set; }
            public float remainingTime { get; set; }
            public DispStampInfo(int id, float time)
            {
                stampId = id;
                remainingTime = time;
            }

            /// <summary>
            /// Counts down in unscaled time, so a change in Time.timeScale does not slow it. It
            /// returns true once the time drops below zero; a 2-second stamp at 60 frames per
            /// second expires after about 120 calls.
            /// </summary>
            public bool UpdateAndCheckDestroy()
            {
                remainingTime -= Time.unscaledDeltaTime;

                return remainingTime < 0f;
            }
        }

        public class StanpUpdateEvent : UnityEvent<DispStampInfo>
        {
        }
    }
}

/*
 * Plain settable properties that carry session data between managers: matching results for random
 * and friend battles, environment settings, a room code, account info and the login result after a
 * battle. No logic runs on get or set, so each value is simply the last one assigned.
 */
using UnityEngine;

using System;

using Solnemex;

namespace ZENVITEC
{
	public class AppDataManager : AppManagerAbstract
	{
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ownerBehaviour">オーナー</param>
        public AppDataManager(MonoBehaviour ownerBehaviour)
            : base(ownerBehaviour)
        {
        }

        /// <summary>
        /// マッチング情報
        /// </summary>
        public virtual PacketMatchingResult matchingInfo { get; set; }

        /// <summary>
        /// マッチング情報
        /// </summary>
        public virtual PacketFriendBattleGo friendBattleMatchingInfo { get; set; }

        /// <summary>
        /// 環境設定
        /// </summary>
        public Data.Environment environment { get; set; }

        /// <summary>
        /// Nullable, so null can stand for no room code stored. Readers must check HasValue before
        /// using it.
        /// </summary>
        public virtual int? schemeRoomCode { get; set; }

        /// <summary>
        /// アカウント情報
        /// </summary>
        public virtual PacketAccountInfo packetAccountInfo { get; set; }

        /// <summary>
        /// バトル終了後のログイン情報
        /// </summary>
        public virtual PacketAuthResult lastLobbyAuthResult { get; set; }


    }
}

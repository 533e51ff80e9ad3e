/*
 * Friend-match version of the battle scene: loading, phases and packet handling come from
 * SceneBattle, and only the entry points and the matching data differ. ChangeToFriendBattle loads
 * the map for the given arena and creates a SceneFriendBattle. Its Start feeds InitPhase from the
 * friend-battle matching packet instead of the normal matchmaking result.
 */
using Solnemex;
using System.Collections;
using UnityEngine;

namespace ZENVITEC{
    public class SceneFriendBattle : SceneBattle
    {
        protected override void Start()
        {
            initPhaseCoroutine = StartCoroutine(InitPhase(new FriendBattleMatchingData(
                SystemManager.instance.appDataManager.friendBattleMatchingInfo)));
        }

        public static Coroutine ChangeToFriendBattle(int arenaId)
        {
            // バトル中は処理落ちが起こるためフレームレートを下げておく
            Application.targetFrameRate = 30;
            return SystemManager.instance.coroutineManager.StartCoroutine(ChangeToFriendBattleInternal(arenaId));
        }

        public static IEnumerator ChangeToFriendBattleInternal(int arenaId)
        {
            /*
             *  ローディング
             */
            SystemManager.instance.loadingManager.Create();
            SystemManager.instance.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_014"));
            yield return coroutineManager.StartCoroutine(LoadMap(arenaId));

            SolnemexBehaviour.Util.InstantiateGameObject(Environment.Resource.eventSystem, null, false);
            // バトル開始
            var sceneScript = SolnemexBehaviour.Util.CreateGameObject<SceneFriendBattle>("SceneFriendBattle");
            // As in SceneBattle, progress is reset and advanced to 1 before the new object's Start
            // begins InitPhase.
            sceneScript.currentProgress = 0;
            sceneScript.UpdateProgress();
        }

        /// <summary>
        /// The map comes from the arenaId given to ChangeToFriendBattle. The arenaNo here only
        /// feeds InitPhase's arena lookup for the battle BGM, so that lookup always uses arena 1.
        /// </summary>
        private class FriendBattleMatchingData : ImatchingData
        {
            public FriendBattleMatchingData(PacketFriendBattleGo packet)
            {
                this.packet = packet;
            }

            private PacketFriendBattleGo packet { get; set; }

            public int battleTime { get { return packet.BattleTimeSecond; } }
            public string host { get { return packet.BattleServerHost; } }
            public long matchingNo { get { return packet.MatchingNo; } }
            public int port { get { return packet.BattleServerPort; } }
            //フレンド戦では常に1
            public int arenaNo { get { return 1; } }
        }
    }
}

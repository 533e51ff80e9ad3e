using System.Collections;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// The player's magic deck in battle. A press of a magic button only asks the server; the card
    /// is spent when the server's BATTLE_MAGIC_USE comes back.
    /// </summary>
    public abstract class MagicCard : BattleContextAbstract
    {
        /// <summary>
        /// 魔法使用エフェクトの表示時間
        /// </summary>
        protected const float MagicEffectDuration = 2f;

        /// <summary>
        /// Builds one card per slot of the player's team, in slot order, which is the order of the
        /// HUD's magic buttons: a slot not yet opened is Locked, an opened slot with no card is
        /// EmptySlot.
        /// </summary>
        public static void Initialize(PacketBattleStartCharacterList response)
        {
            foreach (var magicInfo in response.MagicList)
            {
                if (magicInfo.TeamType != response.YourTeamType)
                {
                    continue;
                }

                MagicInstance instance;
                if (magicInfo.OpenedFlg == 0)
                {
                    instance = new MagicInstance(MagicCardData.MagicState.Locked);
                }
                else if (magicInfo.MasterNo == 0)
                {
                    instance = new MagicInstance(MagicCardData.MagicState.EmptySlot);
                }
                else
                {
                    var master = masterDataManager.magicCard.Find(magicInfo.MasterNo);
                    var levelMaster = masterDataManager.magicCardLevel.Find(magicInfo.MasterNo, magicInfo.Level);
                    instance = new MagicInstance(master, levelMaster);
                }

                magicCardManager.AddMagicInstance(instance);
                battleGameDataManager.AddMagicData(instance);
            }
        }

        /// <summary>
        /// Loads the magic-use effect once and keeps it in the magic card manager's pool.
        /// </summary>
        public static Coroutine PreloadMagicEffects()
        {
            return StartCoroutine(PreloadMagicEffectsInternal());
        }

        protected static IEnumerator PreloadMagicEffectsInternal()
        {
            yield return Effect.CreateEffect(Environment.Unit.MagicUseEffectId, effect =>
            {
                if (!effect.IsNull())
                {
                    magicCardManager.SetmagicEffect(effect);
                }
            });
        }

        /// <summary>
        /// Each frame: advances the reload timers, then sends a use request for every magic button
        /// pressed this frame whose card is ready, once the battle has started.
        /// </summary>
        public static void UpdateMagic()
        {
            var instances = magicCardManager.magicInstances;
            for (var i = 0; i < instances.Length; i++)
            {
                var instance = instances[i];
                instance.UpdateState();

                if (!unitControllerManager.isMovable)
                {
                    continue;
                }
                if (unitControllerManager.playerInputter.IsMagicOn(i) && instance.state == MagicCardData.MagicState.Ready)
                {
                    BattleServerAPI.SendUseMagic(instance.id);
                }
            }
        }

        /// <summary>
        /// A card of the player's team is spent (one use fewer, then reload or forbidden); the use
        /// effect plays on every visible, living unit of the team that used it.
        /// </summary>
        public static void UseMagicExec(PacketBattleMagicResponse response)
        {
            if (response.TeamType == unitControllerManager.myTeamType)
            {
                var instance = magicCardManager.GetMagic(response.MasterNo);
                if (!instance.IsNull())
                {
                    instance.StartMagic();
                }
            }

            if (magicCardManager.magicEffect.IsNull())
            {
                return;
            }
            foreach (var module in unitControllerManager.allModulesNotSystemHide)
            {
                if (module.teamType != response.TeamType || module.state == UnitGameData.UnitState.Dead)
                {
                    continue;
                }
                var effectObject = Util.InstantiateGameObject(magicCardManager.magicEffect, module.transform);
                effectObject.transform.position = module.transform.position;
                var player = Util.AddComponent<EffectController>(effectObject);
                player.Init(0f, MagicEffectDuration, true);
                effectManager.RegistPlayer(player);
            }
        }
    }
}

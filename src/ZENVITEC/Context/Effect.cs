using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Context
{
    /// <summary>
    /// Effects by master data id: the id names a row of the effect table, whose file_path is the
    /// effect's asset bundle under the effect directory.
    /// </summary>
    public abstract class Effect : BattleContextAbstract
    {
        /// <summary>
        /// Starts an effect player: shown from start seconds on, for duration seconds, and
        /// destroyed afterwards when isAutoDestory is set. An effect whose bundle is not loaded yet
        /// plays as an empty stand-in while the bundle loads.
        /// </summary>
        public static EffectController PlayEffect(int effectId, float start, float duration, bool isAutoDestory)
        {
            var effect = masterDataManager.effect.Find(effectId);
            return effectManager.CreatePlayer(effect.file_path, start, duration, isAutoDestory);
        }

        /// <summary>
        /// Loads the effect if needed and hands a new instance of it to dst; dst gets null when the
        /// id has no row or the bundle cannot be loaded.
        /// </summary>
        public static Coroutine CreateEffect(int effectId, Action<GameObject> dst)
        {
            return StartCoroutine(CreateEffectInternal(effectId, dst));
        }

        protected static IEnumerator CreateEffectInternal(int effectId, Action<GameObject> dst)
        {
            var effect = masterDataManager.effect.Find(effectId);
            if (effect.IsNull())
            {
                dst(null);
                yield break;
            }
            yield return effectManager.CreateEffect(dst, effect.file_path);
        }

        /// <summary>
        /// Plays each hit's hit effect at the hit point, turned to the direction the attack came
        /// from. Hits without a hit effect are skipped, so the result may be shorter than hitResults.
        /// </summary>
        public static EffectController[] SpownHitEffect(HitTestResult[] hitResults)
        {
            var players = new List<EffectController>();
            foreach (var hit in hitResults)
            {
                if (hit.collision.hit_effect_id <= 0) continue;
                var player = PlayEffect(hit.collision.hit_effect_id, hit.collision.hit_effect_start, hit.collision.hit_effect_duration, true);
                player.transform.position = hit.hitPosition;
                if (hit.direction != Vector3.zero)
                {
                    player.transform.rotation = Quaternion.LookRotation(hit.direction);
                }
                players.Add(player);
            }
            return players.ToArray();
        }
    }
}

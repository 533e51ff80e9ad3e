/*
 * Builds two containers under the parent, enemy bars at sibling index 0 and ally bars at index 1,
 * so in UGUI order ally bars draw above enemy bars. The constructor immediately creates one bar
 * for every unit reported by unitControllerManager, filed under the ally or enemy container.
 * Destroy removes both containers, and the bars are parented under them.
 */
using System;
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC.UI.Battle
{
    public class OverheadLifebarRoot
    {
        public GameObject allyRootObj { get; protected set; }
        public GameObject enemyRootObj { get; protected set; }
        protected List<OverheadLifebarCtrl> list { get; set; }

        /// <summary>
        /// Returns a copy, so callers can't add to or remove from the internal list.
        /// </summary>
        public List<OverheadLifebarCtrl> lifeList { get { return new List<OverheadLifebarCtrl>(list); } }
        
        public OverheadLifebarRoot(Transform parent)
        {
            enemyRootObj = Solnemex.UtilAbstract.instance.CreateGameObject(parent, "EnemyOverheadLifebar");
            allyRootObj = Solnemex.UtilAbstract.instance.CreateGameObject(parent, "AllyOverheadLifebar");
            enemyRootObj.transform.SetSiblingIndex(0);
            allyRootObj.transform.SetSiblingIndex(1);

            list = new List<OverheadLifebarCtrl>();

            InternalContext.CreateAll(this);
        }

        protected void Create(Unit.UnitControllerAbstract unit, bool isAlly)
        {
            // The same isAlly flag picks both the container and the ally or enemy prefab.
            OverheadLifebarCtrl bar = OverheadLifebarCtrl.CreateInstance(isAlly ? allyRootObj.transform : enemyRootObj.transform, unit, isAlly);
            Add(bar);
        }

        public void Destroy()
        {
            if (!allyRootObj.IsNull())
            {
                Solnemex.UtilAbstract.instance.DestroyUnityObject(allyRootObj);
            }
            if (!enemyRootObj.IsNull())
            {
                Solnemex.UtilAbstract.instance.DestroyUnityObject(enemyRootObj);
            }
        }
        protected void Add(OverheadLifebarCtrl item)
        {
            list.Add(item);
        }

        public OverheadLifebarCtrl Find(System.Predicate<OverheadLifebarCtrl> item)
        {
            return list.Find(item);
        }

        
        protected abstract class InternalContext : Context.BattleContextAbstract
        {
            public static void CreateAll(OverheadLifebarRoot instance)
            {
                var allUnits = unitControllerManager.allUnits;

                foreach (var unit in allUnits)
                {
                    // IsAllyUnit decides the container, while OverheadLifebarCtrl uses
                    // IsPlayerUnit for SP and buff visibility.
                    instance.Create(unit, unitControllerManager.IsAllyUnit(unit));
                }
            }
        }
    }
}

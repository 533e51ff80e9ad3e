/*
 * Binds serialized UnitInfo slots to the battle's units by position, so slot i gets allUnits[i]
 * and index i. The serialized list needs at least as many slots as there are units.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVITEC.UI.Battle.Hud
{
    public class UnitInfoList : Solnemex.SolnemexBehaviour
    {
        [SerializeField]
        List<UnitInfo> _unitInfo;

        public List<UnitInfo> unitInfo { get { return _unitInfo; } }

        public void Initialize()
        {
            var allUnits = BattleSceneManager.instance.unitControllerManager.allUnits;

            for (int i = 0; i < allUnits.Length; i++)
            {
                unitInfo[i].Initialize(allUnits[i], i);
            }
        }
    }
}

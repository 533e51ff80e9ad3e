/*
 * Resolves the landscape and portrait status panels from their prefab objects and initializes
 * both; landscapeUi and portraitUi stay null until Initialize runs.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle.Hud
{
    public class BattleStatusControl : UIVariablePanel
    {
        // 取得はlandscapeUi,portraitUiから行う
        public BattleStatusPanel landscapeUi { get; protected set; } = null;
        public BattleStatusPanel portraitUi { get; protected set; } = null;

        // 戦場生成後に各opne/間接呼び出し初期化
        public virtual void Initialize()
        {
            landscapeUi = Util.FindReference<BattleStatusPanel>(landscapePrefabObject);
            portraitUi = Util.FindReference<BattleStatusPanel>(portraitPrefabObject);
            landscapeUi.Initialize();
            portraitUi.Initialize();
        }
    }
}

using ZENVITEC.Context;

namespace ZENVITEC.UI
{
  public class SkillContentAreaControl : Solnemex.SolnemexBehaviour
  {
    /// <summary>
    /// Adds the control to the view's own GameObject and initializes it; each call adds another
    /// component.
    /// </summary>
    public static SkillContentAreaControl CreateControl(SkillContentArea viewMenu)
    {
      var control = viewMenu.gameObject.AddComponent<SkillContentAreaControl>();

      control.Initialize();

      return control;
    }

    public void Initialize()
    {
    }

    public void SetUnitData(UnitStruct unitData)
    {
    }

    protected abstract class SkillContentAreaControlContext : LobbyContextAbstract
    {
      public static void SetUnitData(SkillContentAreaControl control, UnitStruct unitData)
      {
      }

      //スキル情報リストを初期化
      public static void InitializeSkillInfoList(SkillContentArea skillControl, System.Collections.Generic.List<SkillInfoMenuControl> skillInfoControl, UnitStruct unitData)
      {
        // Reads skillInfoControl[i] for every skill, so that list needs at least as many entries
        // as the unit has skills.
        for (int i = 0; i < unitData._SkillStruct.Count; i++)
        {
          if (unitData._SkillStruct.Count == 0)
          {
            break;
          }

          CreateSkillDetailElement(skillControl.contentRect, skillInfoControl[i], unitData, unitData._SkillStruct[i]);
        }
      }

      //スキル・魔道カード詳細パネル生成
      public static void CreateSkillDetailElement(
        UnityEngine.RectTransform content,
        SkillInfoMenuControl control,
        UnitStruct unitData,
        SkillStruct skillData)
      {
        // スキルマスターデータ
        var skillMasterData = masterDataManager.skill.Find(skillData.SkillMasterNo, skillData.Level);
        // Jump, avoidance and dash skills get no detail panel.
        if (skillMasterData.use_type == Data.SkillUseType.Jump ||
            skillMasterData.use_type == Data.SkillUseType.Avoidance ||
            skillMasterData.use_type == Data.SkillUseType.Dash)
        {
          return;
        }

        //スキル名称描画
        control = SkillInfoMenuControl.CreateControl(content);
      }
    }
  }
}

/*
 * On binding a unit module, configures its skill controller and attaches an AI module built from
 * the unit's master data.
 */
namespace ZENVITEC.Unit
{
    public class AIUnitController : AllyUnitController
    {
        public AIUnitController(VirtualInputGetter getter, VirtualInputSetter setter)
            : base(getter, setter)
        { }

        public override void BindModule(UnitModule module)
        {
            // Base binding runs before the AI module is created, which reads unitMasterData.
            base.BindModule(module);

            module.skillController.SetupSkillController(false, false);

            // AI Module のセットアップも行う
            aiController = ZENVITEC.AI.Module.CreateAIModule(this, unitMasterData.ai_base_type, true);

        }

    }
}

/*
 * Shows a unit's localized description in an IntroductionMenu. CreateControl attaches the control
 * to the menu's GameObject. SetUnitData looks up the unit's master record and subscribes to its
 * localized description, and the handler writes the string into the menu's text whenever it
 * changes.
 */
using UnityEngine;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;

namespace ZENVITEC.UI
{
    public class IntroductionMenuControl : Solnemex.SolnemexBehaviour
    {
        private IntroductionMenu viewMenu;
        private L10NString introLocalize;

        public static IntroductionMenuControl CreateControl(IntroductionMenu viewMenu)
        {
            var control = viewMenu.gameObject.AddComponent<IntroductionMenuControl>();
            control.viewMenu = viewMenu;

            return control;
        }
        
        public void SetUnitData(UnitStruct unitData)
        {
            IntroductionMenuControlContext.SetUnitData(viewMenu, unitData, introLocalize);
        }
        
        protected abstract class IntroductionMenuControlContext : LobbyContextAbstract
        {
            public static void SetUnitData(IntroductionMenu viewMenu, UnitStruct unitData, L10NString introLocalize)
            {
                var unit = masterDataManager.unit.Find(unitData.UnitMasterNo);

                // An unknown master number leaves the text unchanged.
                if(unit.IsNull())
                {
                    return;
                }
                
                introLocalize = systemManager.localizeManager.LocalizeString(unit.description);
                introLocalize.onStringChanged += () =>
                {
                    viewMenu.introductionText.text = introLocalize;
                };
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;
using ZENVITEC.UI;

namespace ZENVITEC.UI.LobbyMenu
{    
    /// <summary>
    /// Holds the landscape and portrait instances of the detail panel. Every call is sent to both,
    /// so they stay in step.
    /// </summary>
    public class MagicCardDetailPanelControl : UIVariablePanel
    {        
        MagicCardDetailPanel menuLandScape;
        MagicCardDetailPanel menuPortrait;

        /// <summary>
        /// The panel is looked up in the landscape prefab object on first use and then cached. The
        /// lookup runs again for as long as the result is null.
        /// </summary>
        public MagicCardDetailPanel LandScapeMenu
        {
            get
            {                
                return menuLandScape.IsNull() ?(menuLandScape = Util.FindReference<MagicCardDetailPanel>(landscapePrefabObject)) : menuLandScape;
            }
        }

        public MagicCardDetailPanel PortraitMenu
        {
            get
            {                
                return menuPortrait.IsNull() ?(menuPortrait = Util.FindReference<MagicCardDetailPanel>(portraitPrefabObject)) : menuPortrait;
            }
        }

        /// <summary>
        /// Each panel must be initialized before SetMagicData. Initialize adds listeners, so
        /// calling this method again adds them again.
        /// </summary>
        public virtual void Initialize(int magicNo)
        {            
            InternalContext.Initialize(LandScapeMenu);
            InternalContext.Initialize(PortraitMenu);
            
            InternalContext.SetMagicData(LandScapeMenu, magicNo);
            InternalContext.SetMagicData(PortraitMenu, magicNo);
        }

        /// <summary>
        /// Both panels receive the record. Each one ignores it if the card number differs from the
        /// one it was opened with.
        /// </summary>
        public void LevelUpMagic(MagicStruct levelupMagic)
        {
            InternalContext.UpdateMagicData(PortraitMenu, levelupMagic);
            InternalContext.UpdateMagicData(LandScapeMenu, levelupMagic);
        }

        protected abstract class InternalContext : LobbyContextAbstract
        {
            public static void Initialize(MagicCardDetailPanel panel)
            {
                panel.Initialize();
            }

            public static void SetMagicData(MagicCardDetailPanel panel, int magicNo)
            {
                panel.SetMagicData(magicNo);
            }

            public static void UpdateMagicData(MagicCardDetailPanel panel, MagicStruct magic)
            {
                panel.UpdateMagic(magic);
            }
        }
    }
}

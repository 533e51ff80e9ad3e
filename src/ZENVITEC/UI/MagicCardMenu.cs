using UnityEngine;
using Solnemex;

namespace ZENVITEC.UI
{    
    /// <summary>
    /// Top-level magic card screen. It holds references to the user info, the battle deck button
    /// and the collection list, and has no behaviour of its own.
    /// </summary>
    public class MagicCardMenu : SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private UserInfoMenu _userInfoMenu;
        
        [SerializeField]
        private MagicCardBattleDeckMenu _magicCardBattleDeckButton;
        
        [SerializeField]
        private UnitCollectionMenu _magicCollectionMenu;
        
        [SerializeField]
        private GameObject _createMagiccardStandbyPos;

        #region Properties 
        public virtual UserInfoMenu userInfoMenu { get { return _userInfoMenu; } set { _userInfoMenu = value; } }
        public virtual MagicCardBattleDeckMenu magicCardBattleDeckButton { get { return _magicCardBattleDeckButton; } set { _magicCardBattleDeckButton = value; } }
        public virtual UnitCollectionMenu magicCollectionMenu { get { return _magicCollectionMenu; } set { _magicCollectionMenu = value; } }
        public virtual GameObject createMagiccardStandbyPos { get { return _createMagiccardStandbyPos; } set { _createMagiccardStandbyPos = value; } }         
        #endregion
    }
}

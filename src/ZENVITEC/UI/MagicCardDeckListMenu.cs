using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solnemex;
using ZENVITEC.Context;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{    
    /// <summary>
    /// One deck slot in the magic card deck list. It is always in exactly one of three states:
    /// locked (lockMagic shown), open and empty (unSetMagicCard shown), or open and filled
    /// (setMagicCard shown). All logic lives in the nested InternalContext; this class holds the
    /// references and the state flags.
    /// </summary>
    public class MagicCardDeckListMenu : SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        public bool IsLock { get { return isLock; } }        
        public bool IsMagic { get { return isMagic; } }
        public int SlotIdx { get { return _slotIdx; } }

        #region Member Variables

        [SerializeField]
        private Button _lockButton;
        [SerializeField]
        private GameObject _lockMagic;
        [SerializeField]
        private Button _unLockButton;
        [SerializeField]
        private Text _gem;
        [SerializeField]
        private GameObject _unLockMagic;
        [SerializeField]
        private SetMagicCard _setMagicCard;
        [SerializeField]
        private UnSetMagicCard _unSetMagicCard;
        [SerializeField]
        private Text _slotOpentext;

        private bool isLock;
        private bool isMagic;
        private int _slotIdx;

        #endregion

        #region Properties
        public virtual Button lockButton { get { return _lockButton; } set { _lockButton = value; } }
        public virtual GameObject lockMagic { get { return _lockMagic; } set { _lockMagic = value; } }
        public virtual Button unLockButton { get { return _unLockButton; } set { _unLockButton = value; } }
        public virtual Text gem { get { return _gem; } set { _gem = value; } }
        public virtual GameObject unLockMagic { get { return _unLockMagic; } set { _unLockMagic = value; } }
        public virtual SetMagicCard setMagicCard { get { return _setMagicCard; } set { _setMagicCard = value; } }
        public virtual UnSetMagicCard unSetMagicCard { get { return _unSetMagicCard; } set { _unSetMagicCard = value; } }
        public virtual Text slotOpentext { get { return _slotOpentext; } set { _slotOpentext = value; } }
        #endregion

        #region Member Functions

        /// <summary>
        /// Call this once, before SetSlotState. It adds click listeners, so a second call would add
        /// a second listener to each button. The slot index is set to -1 here and only takes a real
        /// value from SetSlotState.
        /// </summary>
        public void Initialize(int slotIdx)
        {
            InternalContext.Initialize(this);        
        }

        /// <summary>
        /// Only this overload records the slot index. UpdateSlotState keeps the index already
        /// stored.
        /// </summary>
        public void SetSlotState(bool isOpen, MagicStruct magic, int slotIdx)
        {
            _slotIdx = slotIdx;
            InternalContext.SetSlotState(this, isOpen, magic);            
        }

        public void UpdateSlotState(bool isOpen, MagicStruct magic)
        {            
            InternalContext.SetSlotState(this, isOpen, magic);
        }

        /// <summary>
        /// magicNo is compared with the slot's negative code, described in SetSelectEnable. Locked
        /// slots ignore it.
        /// </summary>
        public void SelectSlot(int magicNo)
        {
            InternalContext.SetSelectEnable(this, magicNo);
        }

        #endregion

        public abstract class InternalContext : LobbyContextAbstract
        {
            public static void Initialize(MagicCardDeckListMenu menu)
            {
                menu.lockMagic.SetActive(false);
                menu.unLockMagic.SetActive(false);
                // -1 means no slot index has been assigned yet.
                menu._slotIdx = -1;

                InitializeLockMagic(menu);                
                InitializeUnLockMagic(menu);
            }

            public static void InitializeLockMagic(MagicCardDeckListMenu menu)
            {
                // The lambda reads _slotIdx when the button is clicked, not when the listener is
                // added. It therefore uses the index set later by SetSlotState.
                menu.unLockButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickMagicMenu_OpenMagicSlot.Invoke(menu._slotIdx);
                });

                menu.gem.text = "0";
            }

            public static void InitializeUnLockMagic(MagicCardDeckListMenu menu)
            {                
                menu.setMagicCard.effectText.text = string.Empty;
                menu.setMagicCard.timeText.text = string.Empty;
                menu.setMagicCard.effectText.gameObject.SetActive(false);
                menu.setMagicCard.effectIcon.gameObject.SetActive(false);
                menu.setMagicCard.timeText.gameObject.SetActive(false);
                menu.setMagicCard.timeIcon.gameObject.SetActive(false);

                menu.unSetMagicCard.setButton.onClick.AddListener(() =>
                {
                    // An empty slot is reported as a negative number: slot 0 gives -1 and slot 2
                    // gives -3. The +1 keeps slot 0 from becoming 0, so any index of 0 or more
                    // maps to a negative value.
                    lobbyDataManager.onClickMagicMenu_SelectMagic.Invoke(-(menu._slotIdx + 1));
                });

                menu.unSetMagicCard.selectImage.gameObject.SetActive(false);

            }

            static void SetMagicData(MagicCardDeckListMenu menu, MagicStruct magic, Dictionary<string, Sprite> iconDic)
            {                
                menu.unSetMagicCard.gameObject.SetActive(false);
                menu.setMagicCard.gameObject.SetActive(true);
                menu.setMagicCard.effectText.text = "0";
                menu.setMagicCard.timeText.text = "0";
                
                menu.isLock = false;
                menu.isMagic = true;
            }

            static void SetLockSlotData(MagicCardDeckListMenu menu)
            {                
                menu.gem.text = menu._slotIdx.ToString();
                menu.isLock = true;
                menu.isMagic = false;
            }

            public static void SetSelectEnable(MagicCardDeckListMenu menu, int magicNo)
            {
                // Locked slots leave their selection image as it is.
                if (menu.IsLock == true)
                {
                    return;
                }

                // This uses the same negative code as the empty-slot button. For example, slot 1
                // is highlighted only when magicNo is -2.
                menu.unSetMagicCard.selectImage.gameObject.SetActive(-(menu._slotIdx + 1) == magicNo);
            }

            public static void SetSlotState(MagicCardDeckListMenu menu, bool isOpen, MagicStruct magic)
            {
                // lockMagic and unLockMagic are always set to opposite states.
                menu.lockMagic.SetActive(!isOpen);
                menu.unLockMagic.SetActive(isOpen);

                if (isOpen == true)
                {
                    // Every branch sets both flags: locked gives isLock true and isMagic false,
                    // empty gives false and false, and filled gives false and true.
                    if (!magic.IsNull())
                    {
                        SetMagicInfo(menu, magic);
                    }
                    else
                    {
                        menu.unSetMagicCard.gameObject.SetActive(true);
                        menu.setMagicCard.gameObject.SetActive(false);
                        menu.isLock = false;
                        menu.isMagic = false;
                    }
                }
                else
                {
                    SetLockSlotData(menu);
                }
            }

            public static void SetMagicInfo(MagicCardDeckListMenu menu, MagicStruct magic)
            {
                menu.unSetMagicCard.gameObject.SetActive(false);
                menu.setMagicCard.gameObject.SetActive(true);                
                menu.setMagicCard.effectText.text = "0";
                menu.setMagicCard.timeText.text = "0";

                menu.isLock = false;
                menu.isMagic = true;
            }
        }
    }
}

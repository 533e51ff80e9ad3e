/*
 * Drives the magic card battle deck screen. It holds inspector-assigned deck tabs, buttons, unit
 * icon slots and deck list menus, and its InternalContext turns them into lobby events and display
 * updates. Initialize gives each deck list menu its index, then wires the three tab buttons and
 * the unit menu, practice and cancel buttons to lobbyDataManager events. UpdateDeckData runs on
 * the system coroutine manager, reads the active deck and fills the unit icons through a sprite
 * cache shared with the caller. SetActiveDeck marks one tab as on and the rest as off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;

namespace ZENVITEC.UI
{
    public class MagicCardBattleDeckMenu : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private DeckSwitchButton[] _deckSwitchButton;
        public virtual DeckSwitchButton[] deckSwitchButton
        {
            get
            {
                return _deckSwitchButton;
            }
            set
            {
                _deckSwitchButton = value;
            }
        }

        [SerializeField]
        private Button _practiceButton;
        public virtual Button practiceButton
        {
            get
            {
                return _practiceButton;
            }
            set
            {
                _practiceButton = value;
            }
        }

        [SerializeField]
        private Button _unitMenuSwitchButton;
        public virtual Button unitMenuSwitchButton
        {
            get
            {
                return _unitMenuSwitchButton;
            }
            set
            {
                _unitMenuSwitchButton = value;
            }
        }

        [SerializeField]
        private Button _cancelButton;
        public virtual Button cancelButton
        {
            get
            {
                return _cancelButton;
            }
            set
            {
                _cancelButton = value;
            }
        }

        [SerializeField]
        private Image[] _deckUnitIcon;
        public virtual Image[] deckUnitIcon
        {
            get
            {
                return _deckUnitIcon;
            }
            set
            {
                _deckUnitIcon = value;
            }
        }

        [SerializeField]
        private MagicCardDeckListMenu[] _magicCardDeckListMenu;
        public virtual MagicCardDeckListMenu[] magicCardDeckListMenu
        {
            get
            {
                return _magicCardDeckListMenu;
            }
            set
            {
                _magicCardDeckListMenu = value;
            }
        }

        [SerializeField]
        private Text _deckText;
        public virtual Text deckText
        {
            get
            {
                return _deckText;
            }
            set
            {
                _deckText = value;
            }
        }

        public void Initialize()
        {
            MagicCardBattleDeckMenu.InternalContext.Initialize(this);
        }

        public void ActiveDeckButton(int deckNo)
        {
        }

        public Coroutine UpdateDeckData(Dictionary<string, Sprite> iconDic)
        {
            return Solnemex.SolnemexSingletonBehaviour<SystemManager>.instance.coroutineManager.StartCoroutine(
                InternalContext.UpdateDeckData(this, iconDic)
            );
        }
        
        public void SetActiveDeck(int activeDeckNo)
        {
            InternalContext.SetDeckButtonState(this, activeDeckNo);
        }

	
        public abstract class InternalContext : LobbyContextAbstract
        {
            public static void Initialize(MagicCardBattleDeckMenu menu)
            {
                // With no deck list menus the method returns here, so AddButtonEvent is not
                // reached and the buttons stay unwired.
                if (menu.magicCardDeckListMenu.Length <= 0)
                {
                    return;
                }

                for (var i = 0; i < menu.magicCardDeckListMenu.Length; i++)
                {
                    // Null slots are skipped but keep their position, so menu i always receives
                    // index i.
                    if (menu.magicCardDeckListMenu[i].IsNull())
                    {
                        continue;
                    }

                    menu.magicCardDeckListMenu[i].Initialize(i);
                }
                
                AddButtonEvent(menu);
            }
            
            /// <summary>
            /// Indexes tabs 0 to 2 directly, so deckSwitchButton needs at least three entries. Each
            /// tab raises the deck change event with its own fixed number.
            /// </summary>
            public static void AddButtonEvent(MagicCardBattleDeckMenu menu)
            {
                menu.deckSwitchButton[0].switchButton.onClick.AddListener(
                    () => lobbyDataManager.onClickMagicMenu_ChangeMagicDeck.Invoke(0)
                );
                
                menu.deckSwitchButton[1].switchButton.onClick.AddListener(
                    () => lobbyDataManager.onClickMagicMenu_ChangeMagicDeck.Invoke(1)
                );
                
                menu.deckSwitchButton[2].switchButton.onClick.AddListener(
                    () => lobbyDataManager.onClickMagicMenu_ChangeMagicDeck.Invoke(2)
                );
                
                menu.unitMenuSwitchButton.onClick.AddListener(
                    () => lobbyDataManager.onClickMagicMenu_ToUnitMenu.Invoke()
                );

                menu.practiceButton.onClick.AddListener(
                    () => lobbyDataManager.onClickMagicMenu_ToPractice.Invoke()
                );
                
                // Cancel raises the magic selection event with 0.
                menu.cancelButton.onClick.AddListener(
                    () => lobbyDataManager.onClickMagicMenu_SelectMagic.Invoke(0)
                );
            }

            public static IEnumerator UpdateDeckData(MagicCardBattleDeckMenu menu, Dictionary<string, Sprite> iconDic)
            {
                // Reads the deck for the lobby's active deck number at the moment the coroutine
                // starts.
                var deck = LobbyDataContext.GetDeckData(lobbyDataManager.ActiveDeckNumber);

                // Runs the icon update as a nested coroutine and waits for it to finish.
                yield return InternalContext.StartCoroutine(
                    UpdateUnitIcon(menu, deck, iconDic)
                );
            }

            /// <summary>
            /// Slot i takes unit i of the deck, so UnitList needs at least as many entries as there
            /// are icon slots. Cached sprites are assigned at once, while uncached ones are loaded
            /// one after another, each awaited before the next slot.
            /// </summary>
            public static IEnumerator UpdateUnitIcon(MagicCardBattleDeckMenu menu, DeckStruct deck, Dictionary<string, Sprite> iconDic)
            {
                for (var i = 0; i < menu.deckUnitIcon.Length; i++)
                {
                    if (menu.IsNull())
                    {
                        continue;
                    }

                    var unitMaster = masterDataManager.unit.Find(deck.UnitList[i].UnitMasterNo);

                    if (iconDic.ContainsKey(unitMaster.icon))
                    {
                        menu.deckUnitIcon[i].sprite = iconDic[unitMaster.icon];
                    }
                    else
                    {
                        // Copies i so the callback writes to this slot and not to the shared loop
                        // variable's later value.
                        var idx = i;
                        // Reserves the key so later slots and other callers with the same icon
                        // path take the cache branch instead of loading it again.
                        iconDic.Add(unitMaster.icon, null);
                        yield return UtilUI.LoadUnitIcon(
                            dst =>
                            {
                                menu.deckUnitIcon[idx].sprite = dst;
                                iconDic[unitMaster.icon] = dst;
                            },
                            unitMaster.icon
                        );
                    }
                }
            }

            /// <summary>
            /// Example: with three tabs, activeDeckNo 1 shows tabOn for tab 1 and tabOff for tabs 0
            /// and 2. A number outside the range turns every tab off.
            /// </summary>
            public static void SetDeckButtonState(MagicCardBattleDeckMenu menu, int activeDeckNo)
            {
                for (var i = 0; i < menu.deckSwitchButton.Length; i++)
                {
                    var isOn = i == activeDeckNo;
                    menu.deckSwitchButton[i].tabOn.SetActive(isOn);
                    menu.deckSwitchButton[i].tabOff.SetActive(!isOn);
                }
            }
        }
    }
}

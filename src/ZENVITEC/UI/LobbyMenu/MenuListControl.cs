#region

using DesignScriptEditor;
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;

#endregion

namespace ZENVITEC.UI.LobbyMenu
{
    /// <summary>
    /// Side menu shared by landscape and portrait layouts; both receive the same labels and button
    /// handlers.
    /// </summary>
    public class MenuListControl : UIVariablePanel, IDesignScript
    {
        private MenuListPanel menuLandScape;
        private MenuListPanel menuPortrait;
        
        private L10NString gachalocalize;
        private L10NString deckLocalize;
        private L10NString battleLocalize;
        private L10NString friendLocalize;
        private L10NString clanLocalize;
        private L10NString tvLocalize;

        private LobbyCanvasManager lobbyCanvasManger
        {
            get { return SolnemexSingletonBehaviour<LobbySceneManager>.instance.lobbyCanvasManager; }
        }

        public MenuListPanel LandScapeMenu
        {
            get
            {
                // The panel is looked up lazily on first access and cached; later calls reuse the
                // stored reference.
                if (menuLandScape.IsNull())
                    return menuLandScape = SolnemexBehaviour.Util.FindReference<MenuListPanel>(landscapePrefabObject, null, false);

                return menuLandScape;
            }
        }

        public MenuListPanel PortraitMenu
        {
            get
            {
                if (menuPortrait.IsNull())
                    return menuPortrait = SolnemexBehaviour.Util.FindReference<MenuListPanel>(portraitPrefabObject, null, false);

                return menuPortrait;
            }
        }

        public static MenuListControl Create(UnityEngine.Transform parent)
        {
            return SolnemexBehaviour.Util.InstantiateUI<MenuListControl>(Environment.Resource.MenuListControl, parent);
        }

        private void Start()
        {
            // Each orientation gets its own listeners, including one on the active-panel event, so
            // both highlights stay in sync.
            MenuListControlContext.Inittialize(LandScapeMenu);
            MenuListControlContext.Inittialize(PortraitMenu);
            // Labels are bound after the buttons; the change handlers reach the panels through the
            // lazy properties.
            SetText();
        }

        private void SetText()
        {
            // Label slots are positional: text must hold at least six entries, in the order shop,
            // deck, battle, friend, guild, watch, matching these indices.
            gachalocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("ショップ");
            // The handler writes the same string into the same slot on both orientations, so both
            // arrays must share this order.
            gachalocalize.onStringChanged += () =>
            {
                LandScapeMenu.text[0].text = gachalocalize;
                PortraitMenu.text[0].text = gachalocalize;
            };
            
            deckLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_home_015");
            deckLocalize.onStringChanged += () =>
            {
                LandScapeMenu.text[1].text = deckLocalize;
                PortraitMenu.text[1].text = deckLocalize;
            };
            
            battleLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_home_016");
            battleLocalize.onStringChanged += () =>
            {
                LandScapeMenu.text[2].text = battleLocalize;
                PortraitMenu.text[2].text = battleLocalize;
            };
            
            friendLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("UI_home_014");
            friendLocalize.onStringChanged += () =>
            {
                LandScapeMenu.text[3].text = friendLocalize;
                PortraitMenu.text[3].text = friendLocalize;
            };
            
            clanLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("ギルド");
            clanLocalize.onStringChanged += () =>
            {
                LandScapeMenu.text[4].text = clanLocalize;
                PortraitMenu.text[4].text = clanLocalize;
            };
            
            tvLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString("観戦");
            tvLocalize.onStringChanged += () =>
            {
                LandScapeMenu.text[5].text = tvLocalize;
                PortraitMenu.text[5].text = tvLocalize;
            };
        }

        private abstract class MenuListControlContext : LobbyContextAbstract
        {
            public static void Inittialize(MenuListPanel panel)
            {
                AddButtonEvent(panel);
            }

            public static void AddButtonEvent(MenuListPanel panel)
            {
                // Only battle, deck and friend scroll the lobby; the other buttons get no listener
                // here.
                panel.battleButton.onClick.AddListener(() =>
                {
                    lobbySceneManager.lobbyCanvasManager.scrollRect.SetScrollAnim(ScrollPanelController.ActivePanelID.Battle);
                });

                panel.deckButton.onClick.AddListener(() =>
                {
                    lobbySceneManager.lobbyCanvasManager.scrollRect.SetScrollAnim(ScrollPanelController.ActivePanelID.Deck);
                });

                panel.friendButton.onClick.AddListener(() =>
                {
                    lobbySceneManager.lobbyCanvasManager.scrollRect.SetScrollAnim(ScrollPanelController.ActivePanelID.Friend);
                });

                // This listener is added once per panel, so one active-panel change moves the
                // highlight on both orientations.
                lobbyDataManager._OnChangedActivePanel.AddListener(index =>
                {
                    // The index is cast straight to the enum; an id outside the three cases leaves
                    // the highlight under its current parent.
                    var id = (ScrollPanelController.ActivePanelID) index;
                    var selected = panel.selected.transform;
                    switch (id)
                    {
                        case ScrollPanelController.ActivePanelID.Battle:
                            // Passing false keeps local position, so the highlight sits at the
                            // same offset inside each button.
                            selected.SetParent(panel.battleButton.transform, false);
                            break;
                        case ScrollPanelController.ActivePanelID.Deck:
                            selected.SetParent(panel.deckButton.transform, false);
                            break;
                        case ScrollPanelController.ActivePanelID.Friend:
                            selected.SetParent(panel.friendButton.transform, false);
                            break;
                    }
                    // Moving the highlight to the first sibling draws it behind the button's other
                    // children.
                    selected.SetSiblingIndex(0);
                });
            }
        }
    }
}

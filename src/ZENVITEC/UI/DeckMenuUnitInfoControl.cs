/*
 * Binds one unit entry of the deck menu panel to its data. It looks up the unit's master and level
 * records, fills in the name, level, experience text and gauge, and switches the panel between its
 * level-up look and its status look. A control is built either on an existing panel or from a
 * prefab under a parent. Both paths call Initialize, which clears old button listeners and wires
 * the select and status buttons to lobby events that pass the current unitNo. FirstSetUnitData,
 * UpdateUnitData and the SetUnitData coroutine all route into InternalContext, whose helpers share
 * the cached unit and unitLevel fields and the IsLevelUp flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;

namespace ZENVITEC.UI
{
    public class DeckMenuUnitInfoControl : Solnemex.SolnemexBehaviour
    {
	    /// <summary>
	    /// Panel whose widgets this control writes to. CreateControl sets it before Initialize,
	    /// which dereferences it.
	    /// </summary>
	    private DeckMenuUnitInfo unitInfoUI;
        /// <summary>
        /// Master record for the displayed unit, replaced on each data set. SetName reads its name,
        /// and FirstSetData reads its icon.
        /// </summary>
        private Data.Unit unit;
        /// <summary>
        /// Level record for the unit's current level. It supplies NeedExp, NeedGold, level and
        /// UnitMasterId to the helpers.
        /// </summary>
        private Data.UnitLevel unitLevel;
        /// <summary>
        /// Master id of the icon last applied by SetCharacterIcon, used to skip reloading the same
        /// icon. Initialize resets it to 0.
        /// </summary>
        private int iconUnitNo;
        /// <summary>
        /// Kept so its change handler stays attached. The handler writes the localized name into
        /// the panel.
        /// </summary>
        private L10NString unitNameLocalize;
        private L10NString statusTextLocalize;

        /// <summary>
        /// Value handed to the select and status button events. FirstSetUnitData stores the master
        /// number here, while SetUnitData stores the list index.
        /// </summary>
        public int unitNo { get; set; }
        /// <summary>
        /// Set by SetExpGage. SetLevelUpVisible and SetStatusButtonState read it to choose between
        /// the level-up and status visuals.
        /// </summary>
        public bool IsLevelUp { get; set; }

        /// <summary>
        /// Attaches a new control component to the GameObject of an existing panel.
        /// </summary>
        public static DeckMenuUnitInfoControl CreateControl(DeckMenuUnitInfo uiPanel)
        {
            var control = uiPanel.gameObject.AddComponent<DeckMenuUnitInfoControl>();
	        control.unitInfoUI = uiPanel;
            control.Initialize();

            return control;
        }

        /// <summary>
        /// Instantiates the lobby unit info prefab under parent and locates its panel reference
        /// before initializing.
        /// </summary>
        public static DeckMenuUnitInfoControl CreateControl(Transform parent)
        {
            var control = Util.InstantiateUI<DeckMenuUnitInfoControl>(
                Environment.Resource.LobbyUnitInfoControl,
                parent
            );
            control.unitInfoUI = Util.FindReference<DeckMenuUnitInfo>(control);
            control.Initialize();

            return control;
        }

        /// <summary>
        /// Resets the panel. Listeners are removed first so that calling this again on the same
        /// panel does not leave duplicate handlers once the new ones are added.
        /// </summary>
        void Initialize()
        {
            // Clear Event.
            unitInfoUI.selectButton.onClick.RemoveAllListeners();
            unitInfoUI.statusButton.onClick.RemoveAllListeners();

            unitInfoUI.name.text = string.Empty;
            unitInfoUI.exp.text = string.Empty;
            unitInfoUI.newIcon.gameObject.SetActive(false);
            unitInfoUI.levelUpIcon.enabled = false;
            iconUnitNo = 0;
            InternalContext.SetSelectButton(this, unitInfoUI);
            InternalContext.SetStatusButton(this, unitInfoUI);
        }

        /// <summary>
        /// Fills the panel for the first time and hands the icon path to the panel's icon loader
        /// with LoadStandBy. StartLoadIcon begins the load, and CheckLoadIconStandby reports the
        /// loader's standby state.
        /// </summary>
        public void FirstSetUnitData(UnitStruct unitData)
        {
            unitNo = unitData.UnitMasterNo;
            InternalContext.FirstSetData(this, unitInfoUI, unitData);
        }
        /// <summary>
        /// Runs the same fill as FirstSetUnitData on the system coroutine manager, but stores index
        /// as unitNo and leaves the icon alone. The returned Coroutine lets callers yield until it
        /// ends.
        /// </summary>
        public Coroutine SetUnitData(Dictionary<string, Sprite> iconDic, int index, UnitStruct unitData)
        {
            unitNo = index;
            return Solnemex.SolnemexSingletonBehaviour<SystemManager>.instance.coroutineManager.StartCoroutine(
                InternalContext.SetUnitData(iconDic, this, unitInfoUI, unitData)
            );
        }

        /// <summary>
        /// Refreshes the level, experience, level-up state and new mark but keeps the current name.
        /// unitNo is left unchanged.
        /// </summary>
        public void UpdateUnitData(UnitStruct unit)
        {
            InternalContext.UpdateUnitData(this, unitInfoUI, unit);
        }

        public void SetSelectUnitVisible(bool visible)
        {
            InternalContext.SetSelectUnitVisible(unitInfoUI, visible);
        }

        public void SetNewMarkState(UnitStruct unit)
        {
            // IsNew is an int flag, and only the value 1 counts as new.
            InternalContext.SetNewMark(unitInfoUI, unit.IsNew == 1);
        }

        public void StartLoadIcon()
        {
            unitInfoUI.iconLoad.StartLoad();
        }

        public bool CheckLoadIconStandby()
        {
            return unitInfoUI.iconLoad.CheckLoadStandby();
        }

        /// <summary>
        /// Static helpers that read the master and lobby data managers inherited from
        /// LobbyContextAbstract and write to the given control and panel.
        /// </summary>
        protected abstract class InternalContext : LobbyContextAbstract
        {
            public static void FirstSetData(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel, UnitStruct unitData)
            {
                // Returns without changes when any argument is null, leaving the panel as it was.
                if (uiControl.IsNull() || uiPanel.IsNull() || unitData.IsNull())
                {
                    return;
                }

                uiControl.unit = masterDataManager.unit.Find(unitData.UnitMasterNo);
                uiControl.unitLevel = masterDataManager.unitLevel.Find(unitData.UnitMasterNo, unitData.Level);
                // Hides the selection marker. SetSelectUnitVisible can show it again.
                uiPanel.selectUnit.SetActive(false);

                SetName(uiControl, uiPanel, uiControl.unit.name);
                SetLevelText(uiPanel, unitData.Level);
                SetExpText(uiPanel, unitData.Exp, uiControl.unitLevel.NeedExp);
                // Must run before the next two calls, because it sets IsLevelUp, which both of
                // them read.
                SetExpGage(uiControl, uiPanel, unitData.Exp, uiControl.unitLevel.NeedExp);
                SetLevelUpVisible(uiControl, uiPanel);
                SetStatusButtonState(uiControl, uiPanel);
                SetNewMark(uiPanel, unitData.IsNew == 1);

                uiPanel.iconLoad.LoadStandBy(uiControl.unit.icon, uiPanel.charaIcon, DeckMenuIconLoad.IconType.Unit);
            }

            public static void UpdateUnitData(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel, UnitStruct unit)
            {
                if (uiControl.IsNull() || uiPanel.IsNull() || unit.IsNull())
                {
                    return;
                }

                uiControl.unit = masterDataManager.unit.Find(unit.UnitMasterNo);
                uiControl.unitLevel = masterDataManager.unitLevel.Find(unit.UnitMasterNo, unit.Level);
                uiPanel.selectUnit.SetActive(false);

                SetLevelText(uiPanel, unit.Level);
                SetExpText(uiPanel, unit.Exp, uiControl.unitLevel.NeedExp);
                SetExpGage(uiControl, uiPanel, unit.Exp, uiControl.unitLevel.NeedExp);
                SetLevelUpVisible(uiControl, uiPanel);
                SetStatusButtonState(uiControl, uiPanel);
                SetNewMark(uiPanel, unit.IsNew == 1);
            }

            public static IEnumerator SetUnitData(Dictionary<string, Sprite> iconDic, DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel, UnitStruct unitData)
            {
                if (uiPanel.IsNull() || unitData.IsNull())
                {
                    yield break;
                }

                uiControl.unit = masterDataManager.unit.Find(unitData.UnitMasterNo);
                uiControl.unitLevel = masterDataManager.unitLevel.Find(unitData.UnitMasterNo, unitData.Level);
                uiPanel.selectUnit.SetActive(false);

                SetName(uiControl, uiPanel, uiControl.unit.name);
                SetLevelText(uiPanel, unitData.Level);
                SetExpText(uiPanel, unitData.Exp, uiControl.unitLevel.NeedExp);
                SetExpGage(uiControl, uiPanel, unitData.Exp, uiControl.unitLevel.NeedExp);
                SetLevelUpVisible(uiControl, uiPanel);
                SetStatusButtonState(uiControl, uiPanel);
                SetNewMark(uiPanel, unitData.IsNew == 1);
            }

            /// <summary>
            /// The listener reads uiControl.unitNo at click time, not when it is added. Later
            /// changes to unitNo therefore reach the event.
            /// </summary>
            public static void SetSelectButton(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel)
            {
                if (uiPanel.selectButton.IsNull())
                {
                    return;
                }

                uiPanel.selectButton.onClick.AddListener(
                    () => lobbyDataManager.onClickUnitMenu_SelectUnit.Invoke(uiControl.unitNo)
                );
            }

            public static void SetStatusButton(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel)
            {
                if (uiPanel.statusButton.IsNull())
                {
                    return;
                }

                uiPanel.statusButton.onClick.AddListener(
                    () => lobbyDataManager.onClickUnitMenu_ToUnitDetail.Invoke(uiControl.unitNo)
                );

                // Subscribes to changes of the localized status label. The handler assigns the
                // L10NString itself to the text.
                uiControl.statusTextLocalize = systemManager.localizeManager.LocalizeString("UI_unitmenu_042");
                uiControl.statusTextLocalize.onStringChanged += () => uiPanel.statusText.text = uiControl.statusTextLocalize;
            }

            /// <summary>
            /// Each call creates a new localized string, subscribes to it and replaces the stored
            /// reference.
            /// </summary>
            public static void SetName(DeckMenuUnitInfoControl control, DeckMenuUnitInfo uiPanel, string name)
            {
                if (uiPanel.name.IsNull())
                {
                    return;
                }

                control.unitNameLocalize = systemManager.localizeManager.LocalizeString(name);
                control.unitNameLocalize.onStringChanged += () => uiPanel.name.text = control.unitNameLocalize;
            }

            public static void SetLevelText(DeckMenuUnitInfo uiPanel, int level)
            {
                if (uiPanel.levelText.IsNull())
                {
                    return;
                }

                uiPanel.levelText.text = UtilUI.GetLevelText(level);
            }

            public static void SetExpText(DeckMenuUnitInfo uiPanel, int exp, int needExp)
            {
                if (uiPanel.exp.IsNull())
                {
                    return;
                }

                uiPanel.exp.text = UtilUI.GetExperienceText(exp, needExp);
            }

            /// <summary>
            /// Fills the gauge with the experience ratio, then derives IsLevelUp, which is true
            /// only when the gauge is full, gold is enough, the level is below 100 and the level is
            /// below the player rank's unit cap. Example: level 20, cap 30, fill 1.0, NeedGold 500
            /// and Gold 800 give true. With Gold 400 the result is false.
            /// </summary>
            public static void SetExpGage(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel, int exp, int needExp)
            {
                if (uiPanel.expGauge.IsNull())
                {
                    return;
                }

                uiPanel.expGauge.fillAmount = UtilUI.GetExperienceScale(exp, needExp);

                var playerRank = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
                // A level equal to the cap counts as capped. For example, cap 30 and level 30
                // blocks a level-up.
                var isAtRankCap = playerRank.UnitLevelCap <= uiControl.unitLevel.level;
                // Exact float comparison, so only a ratio of exactly 1.0 counts as full.
                var isExpFull = uiPanel.expGauge.fillAmount == 1.0f;
                var enoughGold = uiControl.unitLevel.NeedGold <= lobbyDataManager.Gold;
                // From level 100 upward no level-up is offered, whatever the rank cap.
                var isAtLevelLimit = uiControl.unitLevel.level >= 100;

                uiControl.IsLevelUp = isExpFull && enoughGold && !isAtLevelLimit && !isAtRankCap;
            }

            /// <summary>
            /// Sets the character icon from the shared sprite cache, or loads it, keyed by path. It
            /// returns early when the icon for the same master id is already shown.
            /// </summary>
            public static IEnumerator SetCharacterIcon(Dictionary<string, Sprite> iconDic, DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel, string path)
            {
                if (uiPanel.IsNull() || uiPanel.charaIcon.IsNull())
                {
                    yield break;
                }

                if (uiControl.iconUnitNo == uiControl.unitLevel.UnitMasterId)
                {
                    yield break;
                }

                if (iconDic.ContainsKey(path))
                {
                    uiPanel.charaIcon.sprite = iconDic[path];
                }
                else
                {
                    // Reserves the key before loading so other lookups for this path take the
                    // cache branch. The value stays null until the callback stores the sprite.
                    iconDic.Add(path, null);
                    yield return UtilUI.LoadUnitIcon(
                        dst =>
                        {
                            // If the panel was destroyed during the load, neither the sprite nor
                            // the cache entry is written.
                            if (!uiPanel.IsNull())
                            {
                                uiPanel.charaIcon.sprite = dst;
                                iconDic[path] = dst;
                            }
                        },
                        path
                    );
                }

                // Recorded after the assignment or load, so the next call for the same unit
                // returns early.
                uiControl.iconUnitNo = uiControl.unitLevel.UnitMasterId;
            }

            /// <summary>
            /// Toggles the pairs of level-up and normal objects and images. It also points the
            /// status button's target image at whichever image is enabled.
            /// </summary>
            public static void SetLevelUpVisible(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel)
            {
                if (uiControl.IsNull() || uiPanel.IsNull())
                {
                    return;
                }
                
                if (uiControl.IsLevelUp)
                {
                    uiPanel.unlevelUp.SetActive(false);
                    uiPanel.levelUp.SetActive(true);
                    uiPanel.levelUpIcon.enabled = true;

                    uiPanel.statusImage.enabled = false;
                    uiPanel.levelUpImage.enabled = true;

                    // Changing Button.image changes which Graphic the button's transition tints.
                    uiPanel.statusButton.image = uiPanel.levelUpImage;
                }
                else
                {
                    uiPanel.unlevelUp.SetActive(true);
                    uiPanel.levelUp.SetActive(false);
                    uiPanel.levelUpIcon.enabled = false;

                    uiPanel.statusImage.enabled = true;
                    uiPanel.levelUpImage.enabled = false;

                    uiPanel.statusButton.image = uiPanel.statusImage;
                }
            }
            
            public static void SetSelectUnitVisible(DeckMenuUnitInfo uiPanel, bool visible)
            {
                uiPanel.selectUnit.SetActive(visible);
            }

            /// <summary>
            /// Activates the GameObjects of the same two images that SetLevelUpVisible enables, so
            /// the visible image has both its component and its object on.
            /// </summary>
            public static void SetStatusButtonState(DeckMenuUnitInfoControl uiControl, DeckMenuUnitInfo uiPanel)
            {
                if (uiControl.IsNull() || uiPanel.IsNull())
                {
                    return;
                }
                
                if (uiControl.IsLevelUp)
                {
                    uiPanel.levelUpImage.gameObject.SetActive(true);
                    uiPanel.statusImage.gameObject.SetActive(false);
                }
                else
                {
                    uiPanel.levelUpImage.gameObject.SetActive(false);
                    uiPanel.statusImage.gameObject.SetActive(true);
                }
            }

            public static void SetNewMark(DeckMenuUnitInfo uiPanel, bool isNew)
            {
                if (uiPanel.IsNull())
                {
                    return;
                }
                
                uiPanel.newIcon.gameObject.SetActive(isNew);
            }

            /// <summary>
            /// Reports max level when no level record exists for level + 1. For example, a unit
            /// whose records stop at 50 gives true for level 50.
            /// </summary>
            public static bool CheckMaxLevel(int unitNo, int level)
            {
                var unitLevelData = masterDataManager.unitLevel.Find(unitNo, level + 1);
                return unitLevelData.IsNull();
            }
        }
    }
}

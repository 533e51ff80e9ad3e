/*
 * Binds one magic card's data to a MagicCardInfoMenu panel: its name, level, experience text and
 * gauge, new mark, level-up state and a deferred icon load. A control is either attached to an
 * existing panel or created from the LobbyMagicCardInfoMenu prefab under a parent, and both paths
 * call Initialize once. FirstSetMagicData, UpdateMagicData and the SetMagicData coroutine each
 * look up the master card row and level row into magicData and magicLevelData, then run the
 * InternalContext setters. SetExpGage must run before SetLevelUpVisible and SetStatusButtonState,
 * because it computes the isLevelUp flag that both of them read. The select and status buttons
 * report magicNo to lobby events, and they read it when clicked, not when bound.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class DeckMagicCardInfoControl : SolnemexBehaviour
    {
        /// <summary>
        /// Panel whose widgets this control writes. Both CreateControl overloads assign it before
        /// Initialize, which dereferences it at once.
        /// </summary>
        private MagicCardInfoMenu magicCardInfo;
        /// <summary>
        /// Master rows from the most recent Find. SetExpGage reads level, NeedGold and NeedExp from
        /// magicLevelData, so every data path fills both rows before calling it.
        /// </summary>
        private Data.MagicCard magicData;
        private Data.MagicCardLevel magicLevelData;
        /// <summary>
        /// Kept as a field so the onStringChanged handler added in SetName stays attached to a live
        /// string.
        /// </summary>
        private L10NString nameLocalize;
        private L10NString statusLocalize;
        /// <summary>
        /// Number sent with button clicks. FirstSetMagicData sets it before populating, and the
        /// SetMagicData coroutine sets it as its last step. UpdateMagicData leaves it unchanged.
        /// </summary>
        public int magicNo { get; set; }
        /// <summary>
        /// Written only by SetExpGage. It decides which of the paired level-up or status visuals
        /// are shown.
        /// </summary>
        public bool isLevelUp { get; set; }

        public static DeckMagicCardInfoControl CreateControl(MagicCardInfoMenu magicPanel)
        {
            // Adds the component to the panel's own GameObject, so the control lives and is
            // destroyed with that panel.
            var control = magicPanel.gameObject.AddComponent<DeckMagicCardInfoControl>();
            control.magicCardInfo = magicPanel;
            control.Initialize();
            return control;
        }

        public static DeckMagicCardInfoControl CreateControl(Transform parent)
        {
            // Instantiates the lobby prefab under parent, then locates the MagicCardInfoMenu
            // reference inside the new instance.
            var control = Util.InstantiateUI<DeckMagicCardInfoControl>(ZENVITEC.Environment.Resource.LobbyMagicCardInfoMenu, parent);
            control.magicCardInfo = Util.FindReference<MagicCardInfoMenu>(control);
            control.Initialize();
            return control;
        }

        private void Initialize()
        {
            // Clears old listeners and blanks the texts and icons, so a reused panel shows nothing
            // stale before data arrives.
            this.magicCardInfo.selectButton.onClick.RemoveAllListeners();
            this.magicCardInfo.statusButton.onClick.RemoveAllListeners();
            this.magicCardInfo.name.text = string.Empty;
            this.magicCardInfo.exp.text = string.Empty;
            this.magicCardInfo.newIcon.gameObject.SetActive(false);
            this.magicCardInfo.levelUpIcon.gameObject.SetActive(false);
            this.statusLocalize = SystemManager.instance.localizeManager.LocalizeString("UI_MAGIC_004");
            // The status label is written only when the localized string reports a change, not at
            // this point.
            this.statusLocalize.onStringChanged += () => { this.magicCardInfo.statusText.text = this.statusLocalize; };
            // The handlers read control.magicNo at click time, so later data updates need no
            // rebinding.
            InternalContext.SetSelectButton(this, this.magicCardInfo);
            InternalContext.SetStatusButton(this, this.magicCardInfo);
        }

        public void FirstSetMagicData(MagicStruct magicData)
        {
            this.magicNo = magicData.MagicMasterNo;
            InternalContext.FirstSetData(this, this.magicCardInfo, magicData);
        }

        public Coroutine SetMagicData(int magicNo, MagicStruct magicData, Dictionary<string, Sprite> iconDic)
        {
            // Started on the SystemManager coroutine manager rather than on this behaviour. The
            // returned Coroutine can be yielded on to wait for the panel to be filled.
            return SystemManager.instance.coroutineManager.StartCoroutine(
                InternalContext.SetMagicData(this, this.magicCardInfo, magicData, iconDic));
        }

        public void UpdateMagicData(MagicStruct magic)
        {
            // Refreshes level, experience, level-up state and the new mark, but keeps the current
            // name and icon.
            InternalContext.UpdateMagicData(this, this.magicCardInfo, magic);
        }

        public void SetSelectVisible(bool visible)
        {
            InternalContext.SetSelectVisible(this.magicCardInfo, visible);
        }

        public void SetNewMarkState(MagicStruct magic)
        {
            // Only an IsNew value of 1 shows the mark; any other value hides it.
            InternalContext.SetNewMark(this.magicCardInfo, (magic.IsNew == 1));
        }

        /// <summary>
        /// アイコンのロード開始
        /// </summary>
        public void StartLoadIcon()
        {
            // Has an effect only if FirstSetMagicData has already put the loader into standby.
            this.magicCardInfo.iconLoad.StartLoad();
        }

        /// <summary>
        /// アイコンをロード出来る状態か確認
        /// </summary>
        public bool CheckLoadIconStandby()
        {
            // True only after LoadStandBy and before StartLoad, which makes it usable as a guard
            // before StartLoadIcon.
            return this.magicCardInfo.iconLoad.CheckLoadStandby();
        }

        /// <summary>
        /// Static helpers that reach masterDataManager, lobbyDataManager and systemManager through
        /// LobbyContextAbstract, and write straight into the control's private fields.
        /// </summary>
        protected abstract class InternalContext : LobbyContextAbstract
        {
            public static void FirstSetData(DeckMagicCardInfoControl control, MagicCardInfoMenu panel, MagicStruct magicInfo)
            {
                // Any null argument leaves both the panel and the control untouched.
                if (panel.IsNull() || control.IsNull() || magicInfo.IsNull()) { return; }
                control.magicData = masterDataManager.magicCard.Find(magicInfo.MagicMasterNo);
                // The level row is keyed by card number and current level. Its NeedExp is the
                // experience that the current level requires.
                control.magicLevelData = masterDataManager.magicCardLevel.Find(magicInfo.MagicMasterNo, magicInfo.Level);
                SetName(control, panel, control.magicData.name);
                SetLevelText(panel, magicInfo.Level);
                SetExpText(panel, magicInfo.Exp, control.magicLevelData.NeedExp);
                // Computes isLevelUp, which the next two calls read.
                SetExpGage(control, panel, magicInfo.Exp, control.magicLevelData.NeedExp, magicInfo.MagicMasterNo);
                SetLevelUpVisible(control, panel);
                SetStatusButtonState(control, panel);
                SetNewMark(panel, magicInfo.IsNew == 1);
                control.SetSelectVisible(false);
                // Records only the icon path and the target image here. The sprite loads later,
                // when StartLoadIcon runs.
                panel.iconLoad.LoadStandBy(control.magicData.icon, panel.magicImage, DeckMenuIconLoad.IconType.Magic);
            }

            public static void UpdateMagicData(DeckMagicCardInfoControl control, MagicCardInfoMenu panel, MagicStruct magicInfo)
            {
                if (panel.IsNull() || control.IsNull() || magicInfo.IsNull()) { return; }
                control.magicData = masterDataManager.magicCard.Find(magicInfo.MagicMasterNo);
                control.magicLevelData = masterDataManager.magicCardLevel.Find(magicInfo.MagicMasterNo, magicInfo.Level);
                control.SetSelectVisible(false);
                SetLevelText(panel, magicInfo.Level);
                SetExpText(panel, magicInfo.Exp, control.magicLevelData.NeedExp);
                SetExpGage(control, panel, magicInfo.Exp, control.magicLevelData.NeedExp, magicInfo.MagicMasterNo);
                SetLevelUpVisible(control, panel);
                SetStatusButtonState(control, panel);
                SetNewMark(panel, magicInfo.IsNew == 1);
            }

            public static IEnumerator SetMagicData(
                DeckMagicCardInfoControl control, MagicCardInfoMenu magicPanel, MagicStruct magicInfo, Dictionary<string, Sprite> iconDic)
            {
                // Skips the panel update when the panel or the data is null.
                if (magicPanel.IsNull() || magicInfo.IsNull()) { yield break; }
                // Card number 1 ends the coroutine before any field or widget is written, so
                // magicNo keeps its previous value.
                if (magicInfo.MagicMasterNo == 1) { yield break; }
                control.magicData = masterDataManager.magicCard.Find(magicInfo.MagicMasterNo);
                control.magicLevelData = masterDataManager.magicCardLevel.Find(magicInfo.MagicMasterNo, magicInfo.Level);
                control.SetSelectVisible(false);
                DeckMagicCardInfoControl.InternalContext.SetName(control, magicPanel, control.magicData.name);
                DeckMagicCardInfoControl.InternalContext.SetLevelText(magicPanel, magicInfo.Level);
                DeckMagicCardInfoControl.InternalContext.SetExpText(magicPanel, magicInfo.Exp, control.magicLevelData.NeedExp);
                DeckMagicCardInfoControl.InternalContext.SetExpGage(control, magicPanel, magicInfo.Exp, control.magicLevelData.NeedExp, magicInfo.MagicMasterNo);
                DeckMagicCardInfoControl.InternalContext.SetLevelUpVisible(control, magicPanel);
                DeckMagicCardInfoControl.InternalContext.SetStatusButtonState(control, magicPanel);
                DeckMagicCardInfoControl.InternalContext.SetNewMark(magicPanel, magicInfo.IsNew == 1);
                control.magicNo = magicInfo.MagicMasterNo;
            }

            public static void SetSelectButton(DeckMagicCardInfoControl control, MagicCardInfoMenu panel)
            {
                if (panel.selectButton.IsNull()) { return; }
                panel.selectButton.onClick.RemoveAllListeners();
                // The lambda captures the control, not the number, so a click sends whatever
                // magicNo holds at that moment.
                panel.selectButton.onClick.AddListener(() => { lobbyDataManager.onClickMagicMenu_SelectMagic.Invoke(control.magicNo); });
            }

            public static void SetStatusButton(DeckMagicCardInfoControl control, MagicCardInfoMenu panel)
            {
                // Rebinds the status button with the same click-time lookup of magicNo.
                if (panel.IsNull()) { return; }
                panel.statusButton.onClick.RemoveAllListeners();
                panel.statusButton.onClick.AddListener(() => { lobbyDataManager.onClickMagicMenu_ToMagicDetail.Invoke(control.magicNo); });
            }

            public static void SetName(DeckMagicCardInfoControl control, MagicCardInfoMenu panel, string name)
            {
                if (panel.IsNull()) { return;}
                // Each call creates a new localized string and attaches a handler to it. The name
                // text changes only when that handler fires.
                control.nameLocalize = systemManager.localizeManager.LocalizeString(name);
                control.nameLocalize.onStringChanged += () => { panel.name.text = control.nameLocalize; };
            }

            public static void SetLevelText(MagicCardInfoMenu panel, int level)
            {
                if (panel.IsNull()) { return; }
                panel.levelText.text = UtilUI.GetLevelText(level);
            }

            public static void SetExpText(MagicCardInfoMenu panel, int exp, int needExp)
            {
                if (panel.IsNull()) { return; }
                panel.exp.text = UtilUI.GetExperienceText(exp, needExp);
            }

            public static void SetExpGage(DeckMagicCardInfoControl control, MagicCardInfoMenu panel, int exp, int needExp, int magicNo)
            {
                if (panel.IsNull()) { return; }
                // The gauge fill comes from the experience held and the experience the current
                // level needs.
                panel.expGauge.fillAmount = UtilUI.GetExperienceScale(exp, needExp);
                // 経験値＞レベル上昇＝経験値・・・オッケー
                // Gold＞必要Gold・・・オッケー
                // 現在Levelがプレイヤーランクで定めたマジックカードの上限でないこと・・・オッケー

                Data.PlayerRank playerRank = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
                // Example: a player rank with MagicLevelCap 10 and a card at level 10 gives true,
                // which blocks level-up.
                bool isMaxMagicLevel = (playerRank.MagicLevelCap) <= control.magicLevelData.level;

                //magicCardLevelの次のレベルのマジックが存在しない
                bool isLevelMax = CheckMaxLevel(magicNo, control.magicLevelData.level);
                // Example: NeedGold 500 with 400 gold held gives false.
                bool hasEnoughGold = control.magicLevelData.NeedGold <= lobbyDataManager.Gold;
                bool hasEnoughExp = control.magicLevelData.NeedExp <= exp;
                // All four conditions must hold together. Example: enough gold, exp 120 against
                // NeedExp 100, a row at level+1, and a level below the cap gives true.
                control.isLevelUp = hasEnoughGold && hasEnoughExp && !isLevelMax && !isMaxMagicLevel ;
            }

            /// <summary>
            /// A cache hit assigns the sprite at once. On a miss, the coroutine yields the load,
            /// then stores and assigns the sprite only if the panel still exists.
            /// </summary>
            public static IEnumerator SetMagicIcon(Dictionary<string, Sprite> iconDic, MagicCardInfoMenu panel, string iconPath)
            {
                if (panel.IsNull() || panel.magicImage.IsNull()) { yield break; }

                if (iconDic.ContainsKey(iconPath))
                {
                    panel.magicImage.sprite = iconDic[iconPath];
                }
                else
                {
                    yield return UtilUI.LoadMagicIcon(
                        dst => {
                            if (!panel.IsNull())
                            {
                                panel.magicImage.sprite = dst;
                                iconDic.Add(iconPath, dst);
                            }
                        }, iconPath);
                }
            }

            /// <summary>
            /// Switches the paired level-up and not-level-up objects together, then points the
            /// button's target graphic at whichever image is visible, so its transitions act on
            /// that image.
            /// </summary>
            public static void SetLevelUpVisible(DeckMagicCardInfoControl control, MagicCardInfoMenu panel)
            {
                if (control.IsNull() || panel.IsNull()){ return; }
                if (control.isLevelUp)
                {
                    panel.unlevelUp.SetActive(false);
                    panel.levelUp.SetActive(true);
                    panel.levelUpIcon.gameObject.SetActive(true);
                    panel.statusImage.gameObject.SetActive(false);
                    panel.levelUpImage.gameObject.SetActive(true);
                    panel.statusButton.image = panel.levelUpImage;
                }
                else
                {
                    panel.unlevelUp.SetActive(true);
                    panel.levelUp.SetActive(false);
                    panel.levelUpIcon.gameObject.SetActive(false);
                    panel.statusImage.gameObject.SetActive(true);
                    panel.levelUpImage.gameObject.SetActive(false);
                    panel.statusButton.image = panel.statusImage;
                }
            }

            public static void SetSelectVisible(MagicCardInfoMenu panel, bool visible)
            {
                if (panel.IsNull()) { return; }
                panel.selectMagic.SetActive(visible);
            }

            public static void SetStatusButtonState(DeckMagicCardInfoControl control, MagicCardInfoMenu panel)
            {
                if (panel.IsNull()) { return; }
                // Shows the level-up image or the status image, following the same flag as
                // SetLevelUpVisible.
                if (control.isLevelUp)
                {
                    panel.statusImage.gameObject.SetActive(false);
                    panel.levelUpImage.gameObject.SetActive(true);
                }
                else
                {
                    panel.statusImage.gameObject.SetActive(true);
                    panel.levelUpImage.gameObject.SetActive(false);
                }
            }

            public static void SetNewMark(MagicCardInfoMenu panel, bool isNew)
            {
                panel.newIcon.gameObject.SetActive(isNew);
            }

            public static bool CheckMaxLevel(int magicNo, int magicLevel)
            {
                // Example: a card at level 5 with no master row for level 6 is treated as at its
                // maximum level.
                Data.MagicCardLevel nextLevelParam = masterDataManager.magicCardLevel.Find(magicNo, (magicLevel+1));
                return nextLevelParam.IsNull();
            }

        }
    }
}

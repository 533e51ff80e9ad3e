using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solnemex;

using Data;
using ZENVITEC.Context;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
    /// <summary>
    /// Detail panel for one card, used for both the landscape and the portrait layout. magicLevel
    /// is the master row for the card's current level. Its NeedExp and NeedGold drive the exp text,
    /// the gauge, the cost and the level-up check.
    /// </summary>
    public class MagicCardDetailPanel : SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private SkillInfoMenu _magicCardInfoMenu;
        [SerializeField]
        private Button[] _cancelButton;
        [SerializeField]
        private Button _buyButton;
        [SerializeField]
        private Text _buyButtonText;

        int MagicNo;
        MagicStruct magicInfo;
        Data.MagicCard magicData;
        Data.MagicCardLevel magicLevel;

        bool hasEnoughGold;
        bool hasEnoughExp;

        private L10NString countstopLocalize;
        private L10NString nameLocalize;
        private L10NString buyButtonLocalize;

        List<SkillStatusIncreaseValue> paramList = new List<SkillStatusIncreaseValue>();

        public virtual SkillInfoMenu magicCardInfoMenu { get { return _magicCardInfoMenu; } set { _magicCardInfoMenu = value; } }
        public virtual Button[] cancelButton { get { return _cancelButton; } set { _cancelButton = value; } }
        public virtual Button buyButton { get { return _buyButton; } set { _buyButton = value; } }
        public virtual Text buyButtonText { get { return _buyButtonText; } set { _buyButtonText = value; } }
        
        public void Initialize()
        {
            InternalContext.Initialize(this);
        }

        public void SetMagicData(int magicNo)
        {
            InternalContext.SetMagicData(this, magicNo);
        }

        /// <summary>
        /// Both layouts receive every level-up. This check drops records for any card other than
        /// the one the panel was opened with.
        /// </summary>
        public void UpdateMagic(MagicStruct magic)
        {
            if (magic.MagicMasterNo != MagicNo)
            {
                return;
            }

            InternalContext.UpdateMagicData(this, magic);
        }

        protected abstract class InternalContext : LobbyContextAbstract
        {
            public static void Initialize(MagicCardDetailPanel panel)
            {
                InitializeText(panel);
                AddEvent(panel);
            }

            public static void InitializeText(MagicCardDetailPanel panel)
            {
                panel.magicCardInfoMenu.skillName.text = string.Empty;
                panel.magicCardInfoMenu.level.text = string.Empty;
                panel.magicCardInfoMenu.exp.text = string.Empty;
                panel.magicCardInfoMenu.soul.text = string.Empty;
				
								// The localized string can change after this call, so the handler
								// rewrites the text each time it does.
								panel.countstopLocalize = ContextAbstract.systemManager.localizeManager.LocalizeString("UI_MAGIC_006");
								panel.countstopLocalize.onStringChanged += delegate()
								{
									panel.magicCardInfoMenu.countStopText.text = panel.countstopLocalize;
								};
            }

            public static void AddEvent(MagicCardDetailPanel panel)
            {
                // magicInfo is read when the button is clicked, so the click uses the latest
                // record stored by UpdateMagicData.
                panel.magicCardInfoMenu.levelUpButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickMagicDetail_LevelUpMagic.Invoke(panel.magicInfo.MagicMasterNo);
                });

                // cancelButton needs at least two entries; otherwise this throws
                // IndexOutOfRangeException. Both entries lead back to the magic menu.
                panel.cancelButton[0].onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickMagicDetail_ToMagicMenu.Invoke();
                });

                panel.cancelButton[1].onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickMagicDetail_ToMagicMenu.Invoke();
                });

                panel.buyButton.onClick.AddListener(() =>
                {
                });
            }

            public static void SetMagicData(MagicCardDetailPanel panel, int magicNo)
            {
                panel.MagicNo = magicNo;
                panel.magicInfo = LobbyDataContext.GetMagicData(magicNo);

                if(magicNo.IsNull())
                {
                    InitializeText(panel);
                    return;
                }

                // magicLevel must be loaded before the setters below, because they all read
                // NeedExp or NeedGold from it.
                panel.magicData = masterDataManager.magicCard.Find(panel.magicInfo.MagicMasterNo);                
                panel.magicLevel = masterDataManager.magicCardLevel.Find(panel.magicInfo.MagicMasterNo, panel.magicInfo.Level);

                SetIcon(panel, magicNo);
                SetMagicNameText(panel, panel.magicData.name);
                SetExpText(panel, panel.magicInfo.Exp, panel.magicLevel.NeedExp);
                SetLevelText(panel, panel.magicInfo.Level);

                // The gauge must be filled before SetLevelUpButton runs, because that method reads
                // fillAmount to decide whether the experience is complete.
                SetExpGage(panel, panel.magicInfo);

                SetSoulText(panel, panel.magicLevel.NeedGold);
                SetLevelUpButton(panel, panel.magicInfo);

                SetParam(panel);
            }

            public static void SetIcon(MagicCardDetailPanel panel, int magicNo)
            {                
                UtilUI.LoadMagicIcon((Sprite dst) =>
                {
                    panel.magicCardInfoMenu.skillIcon.sprite = dst;
                }, magicNo);
            }


            public static void SetMagicNameText(MagicCardDetailPanel panel, string name)
            {
				panel.nameLocalize = ContextAbstract.systemManager.localizeManager.LocalizeString(name);
                panel.nameLocalize.onStringChanged += delegate ()
                {
                    panel.magicCardInfoMenu.skillName.text = panel.nameLocalize;
                };
            }

            public static void SetExpText(MagicCardDetailPanel panel,int exp, int needExp)
            {
                panel.magicCardInfoMenu.exp.text = UtilUI.GetExperienceText(exp,needExp);
            }

            public static void SetLevelText(MagicCardDetailPanel panel,int level)
            {
                panel.magicCardInfoMenu.level.text = UtilUI.GetLevelText(level);
            }

            public static void SetSoulText(MagicCardDetailPanel panel, int soul)
            {
                panel.magicCardInfoMenu.soul.text = soul.ToString();
            }

            public static void SetExpGage(MagicCardDetailPanel panel, MagicStruct magic)
            {
                if (panel.IsNull())
                {
                    return;
                }
                
                panel.magicCardInfoMenu.expGauge.fillAmount = UtilUI.GetExperienceScale(magic.Exp, panel.magicLevel.NeedExp);                    
            }

            public static void SetLevelUpButton(MagicCardDetailPanel panel, MagicStruct magicInfo)
            {
                // Experience counts as complete only when the gauge is exactly 1.0. Any smaller
                // fill blocks level-up.
                if(panel.magicCardInfoMenu.expGauge.fillAmount == 1.0f)
                {
                    panel.hasEnoughExp = true;
                }
                else
                {
                    panel.hasEnoughExp = false;
                }

                if(panel.magicLevel.NeedGold <= lobbyDataManager.Gold)
                {
                    panel.hasEnoughGold = true;
                }
                else
                {
                    // The cost text turns red when the player's gold is below NeedGold.
                    panel.magicCardInfoMenu.soul.color = Color.red;
                    panel.hasEnoughGold = false;
                }
                // The rank limit applies once the level reaches MagicLevelCap. For example, with a
                // cap of 5, a card at level 5 is locked.
                PlayerRank playerRank = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
                bool isLevelCap;
                isLevelCap = playerRank.MagicLevelCap <= magicInfo.Level ? true : false;
                bool isMaxLevel;
                // Level 10 is treated as the highest level, whatever the rank allows.
                isMaxLevel = magicInfo.Level >= 10 ? true : false;

                // The lock image shows when either limit is reached.
                panel.magicCardInfoMenu.lockImage.SetActive(isMaxLevel ? true : isLevelCap);

                panel.magicCardInfoMenu.countStopText.gameObject.SetActive(false);
				
                bool canLevelUp;
                // Level-up is offered only when experience is complete, gold is enough, and
                // neither limit is reached. For example: full gauge, 500 gold against NeedGold
                // 300, level 4 with a cap of 5 shows levelUp.
                canLevelUp = panel.hasEnoughExp == true && panel.hasEnoughGold == true ? true : false;
                panel.magicCardInfoMenu.levelUp.SetActive(canLevelUp == true && isMaxLevel == false&& isLevelCap == false);
                panel.magicCardInfoMenu.unlevelUp.SetActive(canLevelUp == false || isMaxLevel == true ? true : isLevelCap);

                panel.magicCardInfoMenu.buttonLevelUp.SetActive(canLevelUp == true && isMaxLevel == false && isLevelCap == false);
                panel.magicCardInfoMenu.buttonUnLevelUp.SetActive(canLevelUp == false || isMaxLevel == true ? true : isLevelCap);

                panel.magicCardInfoMenu.newIcon.gameObject.SetActive(canLevelUp == true && isMaxLevel == false && isLevelCap == false);
                panel.magicCardInfoMenu.buttonLevelUp.SetActive(canLevelUp == true && isMaxLevel == false&& isLevelCap == false);
                panel.magicCardInfoMenu.buttonUnLevelUp.SetActive(canLevelUp == false || isMaxLevel == true ? true : isLevelCap);
                // This image shows only when exp or gold is short while the card is still below
                // both limits.
                panel.magicCardInfoMenu.unLevelUpImage.SetActive(canLevelUp == false && isMaxLevel == false && isLevelCap == false);


                // The cost is hidden once either limit is reached.
                panel.magicCardInfoMenu.soulObject.SetActive(isMaxLevel == false && isLevelCap == false);                
            }

            public static void UpdateMagicData(MagicCardDetailPanel panel, MagicStruct magic)
            {
                // The steps run in the same order as SetMagicData: master rows first, then the
                // gauge before the level-up check.
                panel.magicData = masterDataManager.magicCard.Find(magic.MagicMasterNo);
                panel.magicLevel = masterDataManager.magicCardLevel.Find(magic.MagicMasterNo, magic.Level);

                SetExpText(panel, magic.Exp, panel.magicLevel.NeedExp);
                SetLevelText(panel, magic.Level);

                SetExpGage(panel, magic);
                SetSoulText(panel, panel.magicLevel.NeedGold);

                SetExpGage(panel, magic);
                SetLevelUpButton(panel, magic);

                SetParam(panel);

                // magicInfo still holds the previous record until this line. The steps above use
                // the magic parameter instead.
                panel.magicInfo = magic;
            }

            public static bool CheckMaxLevel(MagicStruct magicInfo)
            {                
                // A card is at its maximum level when no master row exists for Level + 1.
                Data.MagicCardLevel magicLevel = masterDataManager.magicCardLevel.Find(magicInfo.MagicMasterNo, magicInfo.Level + 1);

                return magicLevel.IsNull();
            }

            public static void SetParam(MagicCardDetailPanel panel)
            {                
                // Each entry is a pair: index 0 is the status key and index 1 is the value text.
                List<string[]> param = UtilUI.ToMagicParameter(panel.magicLevel);

                for (int i = 0; i < param.Count; i++)
                {
                    // A row is created only when the list is shorter than param. Existing rows are
                    // reused on later calls.
                    if (panel.paramList.Count <= i)
                    {
                        SkillStatusIncreaseValue skillValue = ContextAbstract.Util.InstantiateUI<SkillStatusIncreaseValue>(Environment.Resource.LobbySkillStatusValue, panel.magicCardInfoMenu.skillStatusArea, null, false);
                        skillValue.Initialize();
                        panel.paramList.Add(skillValue);
                    }
                    Data.StatusDefine statusDefine = masterDataManager.statusDefine.Find(param[i][0]);
                    // When no status definition is found, the raw key is shown instead.
                    panel.paramList[i].SetText(statusDefine.IsNull() ? param[i][0] : statusDefine.name, param[i][1]);
                    panel.paramList[i].gameObject.SetActive(true);
                }

                for (int i = param.Count; i < panel.paramList.Count; i++)
                {
                    panel.paramList[i].gameObject.SetActive(false);
                }
            }
        }

    }
}

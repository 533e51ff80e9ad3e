using ZENVITEC.Context;
using ZENVITEC.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solnemex;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI.LobbyMenu
{
    /// <summary>
    /// ロビーシーンのユニット詳細パネル
    /// </summary>
    public class UnitDetailPanelControl : UIVariablePanel
    {
        #region 変数
        private UnitDetailPanel menuLandScape;
        private UnitDetailPanel menuPortrait;

        private UserInfoMenuControl userInfoMenuControlLandScape;
        private UserInfoMenuControl userInfoMenuControlPortrait;

        private UnitStatusMenuControl unitStatusMenuControlLandScape;
        private UnitStatusMenuControl unitStatusMenuControlPortrait;

        private IntroductionMenuControl introductionMenuControlLandScape;
        private IntroductionMenuControl introductionMenuControlPortrait;

        private SkillContentAreaControl skillContentAreaControlLandScape;
        private SkillContentAreaControl skillContentAreaControlPortrait;

        private SkillInfoMenuControl skillInfoMenuControlLandScape;
        private SkillInfoMenuControl skillInfoMenuControlPortrait;

        private List<SkillInfoMenuControl> skillInfoListLandScape = new List<SkillInfoMenuControl>();
        private List<SkillInfoMenuControl> skillInfoListPortrait = new List<SkillInfoMenuControl>();

        private int unitNo = 0;
        #endregion

        #region プロパティ

        /// <summary>
        /// Resolved lazily from the landscape prefab on first access and cached; every later read
        /// returns the same panel, so Awake-time wiring and later updates touch one instance.
        /// </summary>
        public UnitDetailPanel LandScapeMenu => menuLandScape.IsNull() ? menuLandScape = landscapePrefabObject.FindReference<UnitDetailPanel>() : menuLandScape;
        public UnitDetailPanel PortraitMenu => menuPortrait.IsNull() ? menuPortrait = portraitPrefabObject.FindReference<UnitDetailPanel>() : menuPortrait;

        #endregion

        #region Unity

        protected override void Awake()
        {
            base.Awake();

            this.Initialize();
        }

        #endregion

        /// <summary>
        /// Runs once from Awake. The two layouts get separate controls but are always fed the same
        /// data, so every update below writes both in turn.
        /// </summary>
        protected virtual void Initialize()
        {
            AddButtonEvent();

            this.userInfoMenuControlLandScape = UserInfoMenuControl.CreateControl(this.LandScapeMenu.userInfoMenu);
            this.userInfoMenuControlPortrait = UserInfoMenuControl.CreateControl(this.PortraitMenu.userInfoMenu);

            this.unitStatusMenuControlLandScape = UnitStatusMenuControl.CreateControl(this.LandScapeMenu.unitStatusMenu);
            this.unitStatusMenuControlPortrait = UnitStatusMenuControl.CreateControl(this.PortraitMenu.unitStatusMenu);

            this.introductionMenuControlLandScape = IntroductionMenuControl.CreateControl(this.LandScapeMenu.introductionScrollArea.introductionMenu);
            this.introductionMenuControlPortrait = IntroductionMenuControl.CreateControl(this.PortraitMenu.introductionScrollArea.introductionMenu);
        }
        public Coroutine SetUnitData(UnitStruct unitData)
        {
            // The caller gets the coroutine so it can yield until every skill row has been built.
            return this.StartCoroutine(InternalContext.SetUnitData(this, unitData));
        }
        protected virtual void AddButtonEvent()
        {
            InternalContext.AddButtonEvent(this);
            // Both layouts get identical listeners, so a click in either orientation raises the
            // same lobby event.
            InternalContext.AddButtonEventDetailPanel(this, LandScapeMenu);
            InternalContext.AddButtonEventDetailPanel(this, PortraitMenu);

        }
        public void LevelUpUnit(UnitStruct unit)
        {
            InternalContext.UpdateData(this, unit);
        }
        public void LevelUpSkill(int unitNo)
        {
        }
        public void SellUnit(UnitStruct sellUnit)
        {
            // Ignores a sale for any unit other than the one on screen.
            if (unitNo != sellUnit.UnitMasterNo) return;

            InternalContext.UpdateData(this, sellUnit);
        }
        public void UpdateUserData()
        {
            userInfoMenuControlLandScape.SetUserData();
            userInfoMenuControlPortrait.SetUserData();
        }
        public void UpdateUserRank(int rank)
        {
            userInfoMenuControlLandScape.SetUserRank(rank);
            userInfoMenuControlPortrait.SetUserRank(rank);
        }
        public void UpdateUserExp(int exp)
        {
            userInfoMenuControlLandScape.SetUserExp(exp);
            userInfoMenuControlPortrait.SetUserExp(exp);
        }
        public void UpdateSoul(int soul)
        {
            userInfoMenuControlLandScape.SetSoul(soul);
            userInfoMenuControlPortrait.SetSoul(soul);
        }

        protected new abstract class InternalContext : LobbyContextAbstract
        {
            #region メソッド

            public static void AddButtonEvent(UnitDetailPanelControl control)
            {
            }
            public static void AddButtonEventDetailPanel(UnitDetailPanelControl control, UnitDetailPanel panel)
            {
                //ステータスパネル_レベルアップボタン
                panel.unitStatusMenu.levelUpButton.onClick.AddListener(() =>
                {
                    // Reads unitNo when clicked, not when the listener was added, so the event
                    // carries whichever unit was shown last.
                    lobbyDataManager.onClickUnitDetail_LevelUp.Invoke(control.unitNo);
                });

                //キャンセルボタン
                panel.cancelButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickUnitDetail_ToUnitMenu.Invoke();
                });

                //キャラ画像ボタン
                panel.unitStatusMenu.characterButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickUnitDetail_ToUnitImage.Invoke(control.unitNo);
                });

                //売却ボタン
                panel.unitStatusMenu.sellButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickUnitSell.Invoke(control.unitNo);
                });
            }

            /// <summary>
            /// Dash, jump, normal, avoidance and None skills get no row. The same filter is used
            /// when building rows and when updating them, so the row indexes stay aligned.
            /// </summary>
            private static bool IsHiddenSkill(Data.Skill skillData)
            {
                return skillData.use_type == Data.SkillUseType.Dash
                    || skillData.use_type == Data.SkillUseType.Jump
                    || skillData.use_type == Data.SkillUseType.Normal
                    || skillData.use_type == Data.SkillUseType.Avoidance
                    || skillData.use_type == Data.SkillUseType.None;
            }

            public static IEnumerator SetUnitData(UnitDetailPanelControl control, UnitStruct unitData)
            {
                // Stored first, so button clicks during the coroutine already report this unit.
                control.unitNo = unitData.UnitMasterNo;

                //ユーザー情報更新
                control.userInfoMenuControlLandScape.SetUserData();
                control.userInfoMenuControlPortrait.SetUserData();

                control.unitStatusMenuControlPortrait.SetUnitData(unitData);
                control.unitStatusMenuControlLandScape.SetUnitData(unitData);

                control.introductionMenuControlLandScape.SetUnitData(unitData);
                control.introductionMenuControlPortrait.SetUnitData(unitData);


                //スキルデータ生成
                for (int i = 0; i < unitData._SkillStruct.Count; i++)
                {
                    var skillData = masterDataManager.skill.Find(unitData._SkillStruct[i].SkillMasterNo, unitData._SkillStruct[i].Level);
                    if (IsHiddenSkill(skillData)) continue;

                    SkillInfoMenuControl landscapeSkillInfo = SkillInfoMenuControl.CreateControl(control.LandScapeMenu.skillContentArea.contentRect);
                    SkillInfoMenuControl portraitSkillInfo = SkillInfoMenuControl.CreateControl(control.PortraitMenu.skillContentArea.contentRect);

                    // Landscape is waited for before portrait, so rows are filled in the same
                    // order in both layouts.
                    yield return landscapeSkillInfo.SetSkillData(unitData, skillData, unitData._SkillStruct[i].SkillMasterNo);
                    yield return portraitSkillInfo.SetSkillData(unitData, skillData, unitData._SkillStruct[i].SkillMasterNo);

                    control.skillInfoListLandScape.Add(landscapeSkillInfo);
                    control.skillInfoListPortrait.Add(portraitSkillInfo);
                }

                var unit = masterDataManager.unit.Find(unitData.UnitMasterNo);
                // With no unit master entry the coroutine stops after the owned skills, and
                // passive skills are not shown.
                if (unit.IsNull()) yield break;
                //パッシブスキルデータ生成
                for (int i = 0; i < unit.passive_skills.Length; i++)
                {
                    // Passive skills are always looked up at level 1, whatever the unit's level.
                    var skillData = masterDataManager.skill.Find(unit.passive_skills[i], 1);
                    if (IsHiddenSkill(skillData)) continue;

                    SkillInfoMenuControl landscapeSkillInfo = SkillInfoMenuControl.CreateControl(control.LandScapeMenu.skillContentArea.contentRect);
                    SkillInfoMenuControl portraitSkillInfo = SkillInfoMenuControl.CreateControl(control.PortraitMenu.skillContentArea.contentRect);

                    yield return landscapeSkillInfo.SetSkillData(unitData, skillData, unit.passive_skills[i]);
                    yield return portraitSkillInfo.SetSkillData(unitData, skillData, unit.passive_skills[i]);

                    control.skillInfoListLandScape.Add(landscapeSkillInfo);
                    control.skillInfoListPortrait.Add(portraitSkillInfo);
                }
            }

            public static void CancelButton(UnitDetailPanelControl control)
            {
                // Destroys the parent object, which also removes this panel.
                UnityEngine.GameObject.Destroy(control.gameObject.transform.parent.gameObject);
            }

            public static void UpdateData (UnitDetailPanelControl control, UnitStruct unitInfo)
            {
                // Updates only apply to the unit on display; anything else is dropped.
                if (unitInfo.IsNull()) return;
                if (control.unitNo != unitInfo.UnitMasterNo) return;

                control.userInfoMenuControlLandScape.SetUserData();
                control.userInfoMenuControlPortrait.SetUserData();

                control.unitStatusMenuControlPortrait.SetUnitData(unitInfo);
                control.unitStatusMenuControlLandScape.SetUnitData(unitInfo);

                UpdateSkillInfo(control.skillInfoListLandScape, unitInfo);
                UpdateSkillInfo(control.skillInfoListPortrait, unitInfo);

                control.unitNo = unitInfo.UnitMasterNo;
            }

            /// <summary>
            /// Walks the owned skills with the same hidden filter as SetUnitData, so count points
            /// at the matching row. Passive rows come after these rows and are not refreshed. If
            /// the unit now has more visible skills than rows were built for, list[count] throws.
            /// </summary>
            public static void UpdateSkillInfo(List<SkillInfoMenuControl> list, UnitStruct unitInfo)
            {
                int count = 0;
                for (int i = 0; i < unitInfo._SkillStruct.Count; i++)
                {
                    var skillData = masterDataManager.skill.Find(unitInfo._SkillStruct[i].SkillMasterNo, unitInfo._SkillStruct[i].Level);

                    if (IsHiddenSkill(skillData)) continue;

                    list[count].UpdateSkillData(unitInfo, skillData, unitInfo._SkillStruct[i].SkillMasterNo);
                    count++;
                }
            }
            #endregion            
        }
    }
}

using Solnemex.Extension.Standard;
using ZENVITEC.Context;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace ZENVITEC.UI
{
    /// <summary>
    /// スキル情報メニューのコントロールクラス.
    /// </summary>
    public class SkillInfoMenuControl : Solnemex.SolnemexBehaviour
    {
        /// <summary>ビューメニュー.</summary>
        SkillInfoMenu viewMenu;
        /// <summary>ユニット図鑑番号.</summary>
        int unitNo = 0;
        /// <summary>スキル図鑑番号.</summary>
        int skillNo = 0;
        /// <summary>ローカライズ文字列(名前).</summary>
        L10NString nameLocalize;
        /// <summary>ローカライズ文字列(説明).</summary>
        L10NString descLocalize;
        /// <summary>ローカライズ文字列(カウントストップ).</summary>
        L10NString countstopLocalize;
        /// <summary>スキルステータスリスト.</summary>
        List<SkillStatusIncreaseValue> skillStatusList = new List<SkillStatusIncreaseValue>();


        /// <summary>レベルか判定.</summary>
        bool isLevel = false;

        /// <summary>
        /// コントロール生成.
        /// </summary>
        /// <returns>コントロール.</returns>
        /// <param name="content">親オブジェクト.</param>
        public static SkillInfoMenuControl CreateControl(RectTransform content)
        {
            // The prefab is instantiated under the given content transform before the view is
            // looked up, so the lookup runs on the new instance.
            SkillInfoMenuControl control = Util.InstantiateUI<SkillInfoMenuControl>(Environment.Resource.UnitDetailSkillInfo, content);
            control.viewMenu = Util.FindReference<SkillInfoMenu>(control, null, true);
            // Initialize must run after viewMenu is assigned, because it hides the level-up
            // animations and wires the button on that view.
            control.Initialize();

            return control;
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
            InternalContext.Initialize(this, viewMenu);
        }

        /// <summary>
        /// スキル情報設定.
        /// </summary>
        /// <returns>コルーチン.</returns>
        /// <param name="unitData">ユニット情報.</param>
        /// <param name="skillData">スキル情報.</param>
        /// <param name="skillNo">スキル図鑑番号.</param>
        public Coroutine SetSkillData(UnitStruct unitData, Data.Skill skillData, int skillNo)
        {
            // The returned coroutine lets a caller wait until the icon has loaded and all fields
            // are filled.
            return InternalContext.SetSkillDataCR(this, unitData, skillData, skillNo);
        }

        /// <summary>
        /// 情報反映.
        /// </summary>
        /// <param name="unitData">ユニット情報.</param>
        /// <param name="skillData">スキル情報.</param>
        /// <param name="skillNo">スキル図鑑番号.</param>
        public void UpdateSkillData(UnitStruct unitData, Data.Skill skillData, int skillNo)
        {
            InternalContext.UpdateSkillData(this, unitData, skillData, skillNo);
        }
        
        /// <summary>
        /// 内部処理を行います.
        /// </summary>
        protected abstract class InternalContext : LobbyContextAbstract
        {
            /// <summary>
            /// 初期化.
            /// </summary>
            /// <param name="control">コントロール.</param>
            /// <param name="menu">メニュー.</param>
            public static void Initialize(SkillInfoMenuControl control, SkillInfoMenu menu)
            {
                // レベルアップ時に演出を出すためにfalse
                menu.levelUpAnimation[0].gameObject.SetActive(false);
                // Both level-up animation objects are expected at indices 0 and 1; a view with
                // fewer entries would throw here.
                menu.levelUpAnimation[1].gameObject.SetActive(false);

                // Registered once at initialization; the listener reads unitNo and skillNo when
                // clicked, so it always reports the last skill shown.
                AddButtonEvent(control, menu);

                control.countstopLocalize = systemManager.localizeManager.LocalizeString("UI_unitmenu_044");
                // The handler pushes the localized text into the label whenever the language
                // string changes, not only once.
                control.countstopLocalize.onStringChanged += () =>
                {
                    menu.countStopText.text = control.countstopLocalize;
                };
            }

            /// <summary>
            /// スキル情報設定.
            /// </summary>
            /// <returns>コルーチン.</returns>
            /// <param name="control">コントロール.</param>
            /// <param name="unitData">ユニット情報.</param>
            /// <param name="skillData">スキル情報.</param>
            /// <param name="skillNo">スキル図鑑番号.</param>
            public static Coroutine SetSkillDataCR(SkillInfoMenuControl control, UnitStruct unitData, Data.Skill skillData, int skillNo)
            {
                return StartCoroutine(SetSkillData(control, unitData, skillData, skillNo));
            }

            /// <summary>
            /// スキル情報設定.
            /// </summary>
            /// <returns>コルーチン.</returns>
            /// <param name="control">コントロール.</param>
            /// <param name="unitData">ユニット情報.</param>
            /// <param name="skillData">スキル情報.</param>
            /// <param name="skillNo">スキル図鑑番号.</param>
            public static IEnumerator SetSkillData(SkillInfoMenuControl control, UnitStruct unitData, Data.Skill skillData, int skillNo)
            {
                // Name, description and icon are reloaded only when the unit or the skill changes.
                if (control.unitNo != unitData.UnitMasterNo || control.skillNo != skillNo)
                {
                    control.nameLocalize = systemManager.localizeManager.LocalizeString(skillData.skill_name);
                    // Each reload creates a new localized string with its own handler, so the
                    // label follows whichever string was assigned most recently.
                    control.nameLocalize.onStringChanged += () =>
                    {
                        control.viewMenu.skillName.text = control.nameLocalize;
                    };
                    control.descLocalize = systemManager.localizeManager.LocalizeString(skillData.skill_detail);
                    control.descLocalize.onStringChanged += () =>
                    {
                        control.viewMenu.description.text = control.descLocalize;
                    };

                    // The icon load is awaited so that callers waiting on the coroutine see the
                    // sprite already set.
                    yield return UtilUI.LoadSkillIcon((dst) =>
                    {
                        control.viewMenu.skillIcon.sprite = dst;
                    }, skillData.icon);
                }
                control.viewMenu.level.text = skillData.level.ToString();

                //スキルタイプがアクティブの場合
                if (skillData.use_type == Data.SkillUseType.Active)
                {
                    // Only active skills have an experience gauge and an upgrade button; passive
                    // skills hide both further down.
                    control.viewMenu.levelUpButtonArea.SetActive(true);
                    control.viewMenu.levelGageArea.SetActive(true);
                    SetExp(control.viewMenu, unitData.Exp, skillData.need_exp);

                    SetButtonState(control.viewMenu, unitData, skillData, skillNo);

                    // A skill with no chains shows a cost of zero; only the first chain's cost is
                    // ever shown.
                    if (skillData.skill_chains.Length <= 0)
                    {
                        control.viewMenu.spText.text = "SP 0";
                    }
                    else
                    {
                        //チェインを設定
                        Data.SkillChain data = masterDataManager.skillChain.Find(skillData.skill_chains[0].skill_id);
                        // An unknown chain id also falls back to a cost of zero rather than
                        // failing.
                        if (!data.IsNull())
                        {
                            control.viewMenu.spText.text = "SP " + data.cost.ToString();
                        }
                        else
                        {
                            control.viewMenu.spText.text = "SP 0";
                        }
                    }
                }
                else if (skillData.use_type == Data.SkillUseType.Passive)
                {
                    // These areas are hidden here and turned back on when an active skill is shown.
                    control.viewMenu.levelUpButtonArea.SetActive(false);
                    control.viewMenu.levelGageArea.SetActive(false);
                    control.viewMenu.newIcon.SetActive(false);
                }

                SetSoul(control.viewMenu, skillData.need_gold);

                // Stat rows are reused between calls; see SetParam for how the row count grows.
                SetParam(control, skillData, control.viewMenu.skillStatusArea);

                // Stored last so the unit check at the top compares against the unit from the
                // previous call.
                control.unitNo = unitData.UnitMasterNo;
                control.skillNo = skillNo;
                yield break;
            }

            //ボタン登録.
            public static void AddButtonEvent(SkillInfoMenuControl control, SkillInfoMenu menu)
            {
                // Adding the listener again on a second Initialize would fire the level-up event
                // twice per click.
                menu.levelUpButton.onClick.AddListener(() =>
                {
                    lobbyDataManager.onClickUnitDetail_SkillLevelUp.Invoke(control.unitNo, control.skillNo);
                });
            }

            /// <summary>
            /// ボタンの状態を設定.
            /// </summary>
            /// <param name="menu">メニュー.</param>
            /// <param name="unitInfo">ユニット情報.</param>
            /// <param name="skillData">スキル情報.</param>
            /// <param name="skillNo">スキル図鑑番号.</param>
            public static void SetButtonState(SkillInfoMenu menu, UnitStruct unitInfo, Data.Skill skillData, int skillNo)
            {
                bool isEnable = true;
                //キャップを判定
                if (IsMaxSkillLevel(skillData, skillNo))
                {
                    menu.buttonUnLevelUp.SetActive(true);
                    menu.unlevelUp.SetActive(true);
                    menu.levelUp.SetActive(false);
                    menu.buttonLevelUp.SetActive(false);
                    menu.newIcon.SetActive(false);
                    menu.unLevelUpImage.SetActive(false);
                    menu.lockImage.SetActive(false);
                    menu.soulObject.gameObject.SetActive(false);
                    menu.countStopText.gameObject.SetActive(true);
                    isEnable = false;
                    // Returning early skips the colour and visibility updates below, so the cost
                    // colour keeps its previous value.
                    return;
                }
                //解放レベルに満たしていない
                if (skillData.need_unit_level > unitInfo.Level)
                {
                    menu.buttonUnLevelUp.SetActive(true);
                    menu.unlevelUp.SetActive(true);
                    menu.levelUp.SetActive(false);
                    menu.buttonLevelUp.SetActive(false);
                    menu.newIcon.SetActive(false);
                    menu.unLevelUpImage.SetActive(false);
                    menu.lockImage.SetActive(true);
                    menu.soulObject.gameObject.SetActive(false);
                    menu.countStopText.gameObject.SetActive(false);
                    return;
                }
                // The upgrade is enabled only when both experience and gold are enough; each check
                // can only clear the flag.
                if (skillData.need_exp > unitInfo.Exp)
                {
                    isEnable = false;
                }
                // The cost turns red only for lack of gold; missing experience leaves it white.
                if (lobbyDataManager.Gold < skillData.need_gold)
                {
                    menu.soul.color = Color.red;
                    isEnable = false;
                }
                else
                {
                    menu.soul.color = Color.white;
                }

                menu.unLevelUpImage.SetActive(true);
                menu.soulObject.gameObject.SetActive(true);

                // Exactly one of the enabled and disabled button sets is visible, and the new-icon
                // badge follows the enabled state.
                menu.unlevelUp.SetActive(!isEnable);
                menu.buttonUnLevelUp.SetActive(!isEnable);
                menu.levelUp.SetActive(isEnable);
                menu.buttonLevelUp.SetActive(isEnable);
                menu.newIcon.SetActive(isEnable);

                menu.lockImage.SetActive(false);
                menu.countStopText.gameObject.SetActive(false);
            }

            public static void SetExp(SkillInfoMenu menu, int exp, int needExp)
            {
                // The gauge and text come from the same experience pair so the bar and the label
                // agree.
                menu.expGauge.fillAmount = UtilUI.GetExperienceScale(exp, needExp);
                menu.exp.text = UtilUI.GetExperienceText(exp, needExp);
            }

            /// <summary>
            /// ソウルを設定.
            /// </summary>
            public static void SetSoul(SkillInfoMenu menu, int needGold)
            {
                menu.soul.text = needGold.ToString();
            }

            public static void SetParam(SkillInfoMenuControl control, Data.Skill skillData, RectTransform parent)
            {
                // Each entry is a pair: index 0 is a status key and index 1 is its value text.
                List<string[]> paramInfo = UtilUI.ToSkillParameter(skillData);

                for (int i = 0; i < paramInfo.Count; i++)
                {
                    SkillStatusIncreaseValue skillStatus;
                    //パラメータ増加情報の数の方が多い場合
                    if (control.skillStatusList.Count <= i)
                    {
                        //ステータス増加情報を生成
                        skillStatus = Util.InstantiateUI<SkillStatusIncreaseValue>(Environment.Resource.LobbySkillStatusValue, parent);
                        skillStatus.Initialize();
                        control.skillStatusList.Add(skillStatus);
                    }

                    // An unknown status key is shown as the raw key instead of a master-data name.
                    Data.StatusDefine data = masterDataManager.statusDefine.Find(paramInfo[i][0]);
                    control.skillStatusList[i].SetText(!data.IsNull() ? data.name : paramInfo[i][0], paramInfo[i][1]);
                }

                for (int i = 0; i < control.skillStatusList.Count; i++)
                {
                    control.skillStatusList[i].gameObject.SetActive(i < paramInfo.Count);
                }
            }

            /// <summary>
            /// スキルのレベル最大判定.
            /// </summary>
            /// <returns>true:レベル最大、false:レベル最大未満.</returns>
            /// <param name="skillData">スキル情報.</param>
            /// <param name="skillNo">スキル図鑑番号.</param>
            public static bool IsMaxSkillLevel(Data.Skill skillData, int skillNo)
            {
                // Looks up the next level of the same skill; a missing entry means the current
                // level is the highest.
                Data.Skill checkData = masterDataManager.skill.Find(skillNo, (skillData.level + 1));
                return checkData.IsNull();
            }

            /// <summary>
            /// スキル情報を更新.
            /// </summary>
            /// <param name="control">コントロール.</param>
            /// <param name="unitData">ユニット情報.</param>
            /// <param name="skillData">スキル情報.</param>
            /// <param name="skillNo">スキル図鑑番号.</param>
            public static void UpdateSkillData(SkillInfoMenuControl control, UnitStruct unitData, Data.Skill skillData, int skillNo)
            {
                // Same as SetSkillData but synchronous, and it never reloads name, description or
                // icon, even for a new unit.
                control.viewMenu.level.text = skillData.level.ToString();
                
                //スキルタイプがアクティブの場合.
                if (skillData.use_type == Data.SkillUseType.Active)
                {
                    SetExp(control.viewMenu, unitData.Exp, skillData.need_exp);

                    SetButtonState(control.viewMenu, unitData, skillData, skillNo);

                    if (skillData.skill_chains.Length <= 0)
                    {
                        control.viewMenu.spText.text = "SP 0";
                    }
                    else
                    {
                        //チェインを設定
                        Data.SkillChain data = masterDataManager.skillChain.Find(skillData.skill_chains[0].skill_id);
                        if (!data.IsNull())
                        {
                            control.viewMenu.spText.text = "SP " + data.cost.ToString();
                        }
                        else
                        {
                            control.viewMenu.spText.text = "SP 0";
                        }
                    }
                }
                else if (skillData.use_type == Data.SkillUseType.Passive)
                {
                    control.viewMenu.levelUpButtonArea.SetActive(false);
                    control.viewMenu.levelGageArea.SetActive(false);
                    control.viewMenu.newIcon.SetActive(false);
                }

                SetSoul(control.viewMenu, skillData.need_gold);

                SetParam(control, skillData, control.viewMenu.skillStatusArea);

                control.unitNo = unitData.UnitMasterNo;
                control.skillNo = skillNo;
            }
        }
    }
}

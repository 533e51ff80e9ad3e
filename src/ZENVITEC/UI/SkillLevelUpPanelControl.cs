using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;
using ZENVITEC.Context;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

namespace ZENVITEC.UI
{
    /// <summary>
    /// スキル強化パネルのコントロールクラス.
    /// </summary>
    public class SkillLevelUpPanelControl : UIVariablePanel, IDesignScript
    {
        /// <summary>現在のユニット経験値</summary>
        int curUnitExp = 0;
        /// <summary>これまでのユニット経験値</summary>
        int prevUnitExp = 0;
        /// <summary>スキル以前の情報.</summary>
        SkillStruct prevSkillData;
        /// <summary>スキル現在の情報.</summary>
        SkillStruct curSkillData;
        /// <summary>スキルレベル以前の情報.</summary>
        Data.Skill prevSkillLevel;
        /// <summary>スキルレベル現在の情報.</summary>
        Data.Skill curSkillLevel;
        /// <summary>演出時間.</summary>
        float progressTime = 0;
        /// <summary>ランドスケープメニュー.</summary>
        SkillLevelUpPanel menuLandScape;
        /// <summary>ポートレイトメニュー.</summary>
        SkillLevelUpPanel menuPortrait;
        /// <summary>ランドスケープステータスリスト.</summary>
        List<SkillStatusIncreaseValue> landscapeParamList = new List<SkillStatusIncreaseValue>();
        /// <summary>ポートレイトステータスリスト.</summary>
        List<SkillStatusIncreaseValue> portraitParamList = new List<SkillStatusIncreaseValue>();

        /// <summary>演出時間1.</summary>
        readonly float phase1Time = 2f;
        /// <summary>演出時間2.</summary>
        readonly float phase2Time = 2f;
        /// <summary>演出時間3.</summary>
        readonly float phase3Time = 2f;

        /// <summary>
        /// Shared by both orientations' close buttons; each phase replaces its listeners, so a tap
        /// only acts on the current phase.
        /// </summary>
        TouchEvent _touchEvent = new TouchEvent();
        /// <summary>タッチイベント.</summary>
        TouchEvent touchEvent { get { return _touchEvent; } }

        /// <summary>ロビーデータ管理クラス.</summary>
        LobbyDataManager lobbyDataManager
        {
            get { return LobbySceneManager.instance.lobbyDataManager; }
        }

        /// <summary>
        /// スキル強化パネル(ランドスケープ).
        /// </summary>
        public SkillLevelUpPanel LandScapeMenu
        {
            // Looked up lazily on first access and cached; IsNull is used so a destroyed Unity
            // object also triggers a new lookup.
            get { return menuLandScape.IsNull() ? menuLandScape = SolnemexBehaviour.Util.FindReference<SkillLevelUpPanel>(landscapePrefabObject, null, false) : menuLandScape; }
        }

        /// <summary>
        /// スキル強化パネル(ポートレイト).
        /// </summary>
        public SkillLevelUpPanel PortraitMenu
        {
            get { return menuPortrait.IsNull() ? menuPortrait = SolnemexBehaviour.Util.FindReference<SkillLevelUpPanel>(portraitPrefabObject, null, false) : menuPortrait; }
        }

        /// <summary>
        /// 更新処理.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            // Advanced every frame; each phase resets it to 0 and compares it with its own
            // duration.
            progressTime += Time.deltaTime;
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
            InternalContext.Initialize(LandScapeMenu);
            InternalContext.Initialize(PortraitMenu);

            // Both orientations forward to the same event, so a tap in either one advances the
            // animation.
            PortraitMenu.closeButton.onClick.AddListener(() =>
            {
                touchEvent.Invoke();
            });
            LandScapeMenu.closeButton.onClick.AddListener(() =>
            {
                touchEvent.Invoke();
            });
        }

        /// <summary>
        /// スキルデータを設定する.
        /// </summary>
        public IEnumerator SetSkillData(SkillStruct prevData, int prevExp, SkillStruct curData, int curExp)
        {
            prevSkillData = prevData;
            curSkillData = curData;
            prevUnitExp = prevExp;
            curUnitExp = curExp;

            // Must run before SetParam and the phases, because they read prevSkillLevel and
            // curSkillLevel set here.
            InternalContext.SetSkillLevelData(this);

            InternalContext.SetParam(this, LandScapeMenu.contentRect, PortraitMenu.contentRect);

            yield return StartCoroutine(InternalContext.SetSkillData(LandScapeMenu, prevSkillData, curSkillData));
            // Landscape is filled first and then portrait; each waits for its own icon load.
            yield return StartCoroutine(InternalContext.SetSkillData(PortraitMenu, prevSkillData, curSkillData));
        }

        /// <summary>
        /// 強化演出を開始する.
        /// </summary>
        public IEnumerator StartLevelUp()
        {
            progressTime = 0;

            yield return StartCoroutine(Phase1());
        }

        /// <summary>
        /// 経験値表示.
        /// </summary>
        public IEnumerator Phase1()
        {
            bool isTouch = false;
            progressTime = 0;

            // The flag is local to this phase, so a tap ends only the phase that is running.
            touchEvent.AddListener(() => { isTouch = true; });

            InternalContext.Phase1Init(LandScapeMenu, prevUnitExp, prevSkillLevel.need_exp);
            InternalContext.Phase1Init(PortraitMenu, prevUnitExp, prevSkillLevel.need_exp);

            // Ends on a tap or once more than 2 seconds have passed; the loop never reaches ratio
            // 1 exactly.
            while (!isTouch && !(progressTime > phase1Time))
            {
                InternalContext.Phase1Exec(this, (progressTime / phase1Time));

                yield return null;
            }

            // Removing the listeners stops an old phase's flag from being set by later taps.
            touchEvent.RemoveAllListeners();
            yield return StartCoroutine(Phase2());
        }

        /// <summary>
        /// 演出/強化後の情報に合わせる.
        /// </summary>
        public IEnumerator Phase2()
        {
            bool isTouch = false;
            progressTime = 0;

            touchEvent.AddListener(() => { isTouch = true; });

            InternalContext.Phase2Init(LandScapeMenu, curUnitExp, prevSkillLevel.need_exp);
            InternalContext.Phase2Init(PortraitMenu, curUnitExp, prevSkillLevel.need_exp);

            // Phase 2 has no per-frame update; it only holds the level-up frame until a tap or a
            // timeout.
            while (!isTouch && !(progressTime > phase2Time))
            {
                yield return null;
            }

            touchEvent.RemoveAllListeners();
            yield return StartCoroutine(Phase3());
        }

        /// <summary>
        /// 演出/カウントアップ.
        /// </summary>
        public IEnumerator Phase3()
        {
            bool isTouch = false;
            progressTime = 0;

            touchEvent.AddListener(() => { isTouch = true; });

            InternalContext.Phase3Init(LandScapeMenu, curUnitExp, prevSkillLevel.need_exp);
            InternalContext.Phase3Init(PortraitMenu, curUnitExp, prevSkillLevel.need_exp);
            while (!isTouch && !(progressTime > phase3Time))
            {
                InternalContext.Phase3Exec(this, (progressTime / phase3Time));

                yield return null;
            }

            touchEvent.RemoveAllListeners();
            yield return StartCoroutine(Phase4());
        }

        /// <summary>
        /// 演出/経験値表示terminateと同時に、画面遷移する.
        /// </summary>
        public IEnumerator Phase4()
        {
            // After the last phase a tap leaves for the unit detail screen; the listener stays
            // until another removes it.
            touchEvent.AddListener(() =>
            {
                lobbyDataManager.onClickSkillLevelUp_ToUnitDetail.Invoke();
            });

            // Uses the new level's required experience so the final gauge shows progress toward
            // the next level.
            InternalContext.Phase4Init(LandScapeMenu, curUnitExp, curSkillLevel.need_exp);
            InternalContext.Phase4Init(PortraitMenu, curUnitExp, curSkillLevel.need_exp);

            yield break;
        }

        /// <summary>
        /// タッチイベント.
        /// </summary>
        class TouchEvent : UnityEvent { }

        /// <summary>
        /// スキルパネルの内部実装.
        /// </summary>
        protected abstract class InternalContext : LobbyContextAbstract
        {
            /// <summary>
            /// 初期化.
            /// </summary>
            /// <param name="panel">パネル.</param>
            public static void Initialize(SkillLevelUpPanel panel)
            {
                // 強化前はすべて非表示で初期化するため、falseを指定している.
                panel.icon.gameObject.SetActive(false);
                panel.animationIcon.gameObject.SetActive(false);
                // A full mask at the start means the gauge starts full.
                panel.maskGauge.fillAmount = 1f;
                panel.beforeGauge.gameObject.SetActive(false);
                panel.afterGauge.gameObject.SetActive(false);
                panel.expText.text = UtilUI.GetExperienceText(0, 0);
                panel.levelUpImage.gameObject.SetActive(false);
                panel.textArea.SetActive(false);
            }

            /// <summary>
            /// スキル情報を設定.
            /// </summary>
            /// <param name="panel">パネル.</param>
            /// <param name="prevSkillInfo">更新前のスキル情報.</param>
            /// <param name="curSkillInfo">更新後のスキル情報.</param>
            public static IEnumerator SetSkillData(SkillLevelUpPanel panel, SkillStruct prevSkillInfo, SkillStruct curSkillInfo)
            {
                // The icon is chosen by the skill number and the level before the upgrade.
                yield return UtilUI.LoadSkillIcon((dst) =>
                {
                    panel.icon.sprite = dst;
                    panel.animationIcon.sprite = dst;
                    panel.icon.gameObject.SetActive(true);
                    panel.animationIcon.gameObject.SetActive(false);
                }, prevSkillInfo.SkillMasterNo, prevSkillInfo.Level);
                yield break;
            }

            /// <summary>
            /// スキルレベルのデータを設定.
            /// </summary>
            /// <param name="control">コントロール.</param>
            public static void SetSkillLevelData(SkillLevelUpPanelControl control)
            {
                control.prevSkillLevel = masterDataManager.skill.Find(control.prevSkillData.SkillMasterNo, control.prevSkillData.Level);
                control.curSkillLevel = masterDataManager.skill.Find(control.curSkillData.SkillMasterNo, control.curSkillData.Level);
            }

            /// <summary>
            /// ステータス設定.
            /// </summary>
            /// <param name="control">コントロール.</param>
            /// <param name="landscapeParent">ランドスケープ親要素.</param>
            /// <param name="portraitParent">ポートレイト親要素.</param>
            public static void SetParam(SkillLevelUpPanelControl control, RectTransform landscapeParent, RectTransform portraitParent)
            {
                List<string[]> prev = UtilUI.ToSkillParameter(control.prevSkillLevel);
                List<string[]> cur = UtilUI.ToSkillParameter(control.curSkillLevel);

                for (int i = 0; i < prev.Count; i++)
                {
                    // Only stats whose value text changed get a row; this assumes cur has at least
                    // as many entries as prev.
                    if (prev[i][1] == cur[i][1])
                    {
                        continue;
                    }

                    SkillStatusIncreaseValue statusLandscape;
                    SkillStatusIncreaseValue statusPortrait;
                    statusLandscape = Util.InstantiateUI<SkillStatusIncreaseValue>(Environment.Resource.LobbyLevelUpSkillStatusValue, landscapeParent);
                    statusPortrait = Util.InstantiateUI<SkillStatusIncreaseValue>(Environment.Resource.LobbyLevelUpSkillStatusValue, portraitParent);
                    statusLandscape.Initialize();
                    statusPortrait.Initialize();

                    Data.StatusDefine data = masterDataManager.statusDefine.Find(prev[i][0]);
                    var name = !data.IsNull() ? data.name : prev[i][0];
                    // The lime part shows the new value. For example "10" and "12" give
                    // "10<color=lime> → 12</color>".
                    var param = prev[i][1] + "<color=lime> → " + cur[i][1] + "</color>";

                    statusLandscape.SetText(name, param);
                    statusPortrait.SetText(name, param);

                    // Rows are only added and never cleared here, so calling SetSkillData again
                    // adds a further set of rows.
                    control.landscapeParamList.Add(statusLandscape);
                    control.portraitParamList.Add(statusPortrait);
                }
            }

            /// <summary>
            /// 演出1の初期化.
            /// </summary>
            /// <param name="panel">パネル.</param>
            public static void Phase1Init(SkillLevelUpPanel panel, int prevExp, int prevNeedExp)
            {
                panel.maskGauge.fillAmount = 1f;
                panel.beforeGauge.gameObject.SetActive(true);
                panel.afterGauge.gameObject.SetActive(false);
                panel.levelUpImage.gameObject.SetActive(false);
                panel.expText.text = UtilUI.GetExperienceText(prevExp, prevNeedExp);
                panel.textArea.SetActive(false);
            }

            /// <summary>
            /// 演出1の実行.
            /// </summary>
            /// <param name="control">コントロール.</param>
            /// <param name="ratio">進捗割合.</param>
            public static void Phase1Exec(SkillLevelUpPanelControl control, float ratio)
            {
                // Experience counts down from curUnitExp + prevNeed to curUnitExp as ratio goes
                // from 0 to 1. For example cur 30 and need 100 give 130 at ratio 0 and 80 at ratio
                // 0.5.
                var nowExp = (int)(control.curUnitExp + (control.prevSkillLevel.need_exp) * (1f - ratio));

                // The mask drains from full to empty over the same time.
                Phase1SetData(control.LandScapeMenu, 1f - ratio, nowExp, control.prevSkillLevel.need_exp);
                Phase1SetData(control.PortraitMenu, 1f - ratio, nowExp, control.prevSkillLevel.need_exp);
            }

            /// <summary>
            /// 演出1の共通情報入力.
            /// </summary>
            /// <param name="panel">パネル.</param>
            /// <param name="gageRatio">現在のゲージ割合.</param>
            /// <param name="nowExp">現在の経験値.</param>
            /// <param name="needExp">必要経験値.</param>
            public static void Phase1SetData(SkillLevelUpPanel panel, float gageRatio, int nowExp, int needExp)
            {
                panel.expText.text = UtilUI.GetExperienceText(nowExp, needExp);
                panel.maskGauge.fillAmount = gageRatio;
            }

            /// <summary>
            /// 演出2の初期化.
            /// </summary>
            /// <param name="panel">パネル.</param>
            public static void Phase2Init(SkillLevelUpPanel panel, int curExp, int prevNeedExp)
            {
                panel.beforeGauge.gameObject.SetActive(false);

                // The mask is reset to empty so that phase 3 can fill it from zero.
                panel.maskGauge.fillAmount = 0;

                panel.afterGauge.gameObject.SetActive(true);
                panel.levelUpImage.gameObject.SetActive(true);

                panel.expText.text = UtilUI.GetExperienceText(curExp, prevNeedExp);
                panel.animationObj.SetActive(true);
                panel.textArea.SetActive(true);
            }

            /// <summary>
            /// 演出2の実行.
            /// </summary>
            public static void Phase2Exec(MagicLevelUpPanelControl control, float ratio)
            {

            }

            public static void Phase2Exec()
            {

            }

            /// <summary>
            /// 演出3の初期化.
            /// </summary>
            /// <param name="panel">パネル.</param>
            public static void Phase3Init(SkillLevelUpPanel panel, int curExp, int prevNeedExp)
            {
                panel.beforeGauge.gameObject.SetActive(false);

                panel.maskGauge.fillAmount = 0;

                panel.afterGauge.gameObject.SetActive(true);
                panel.levelUpImage.gameObject.SetActive(true);

                panel.expText.text = UtilUI.GetExperienceText(curExp, prevNeedExp);

                panel.animationObj.SetActive(false);
                panel.contentRect.gameObject.SetActive(true);
            }

            /// <summary>
            /// 演出3の実行.
            /// </summary>
            /// <param name="control">コントロール.</param>
            /// <param name="ratio">進捗割合.</param>
            public static void Phase3Exec(SkillLevelUpPanelControl control, float ratio)
            {
                // The required experience shown moves linearly from the old value to the new one.
                // For example 100→200 at ratio 0.25 gives 125.
                var nowNeedExp = (int)(control.prevSkillLevel.need_exp + (control.curSkillLevel.need_exp - control.prevSkillLevel.need_exp) * (ratio));

                Phase3SetData(control.LandScapeMenu, ratio, control.curUnitExp, nowNeedExp, control.curSkillLevel.need_exp);
                Phase3SetData(control.PortraitMenu, ratio, control.curUnitExp, nowNeedExp, control.curSkillLevel.need_exp);
            }

            /// <summary>
            /// 演出3の共通情報入力.
            /// </summary>
            /// <param name="panel">パネル.</param>
            /// <param name="ratio">割合.</param>
            /// <param name="curExp">現在の経験値.</param>
            /// <param name="nowNeedExp">求める必要な経験値.</param>
            /// <param name="curNeedExp">現在の必要な経験値.</param>
            public static void Phase3SetData(SkillLevelUpPanel panel, float ratio, int curExp, int nowNeedExp, int curNeedExp)
            {
                var scale = UtilUI.GetExperienceScale(curExp, curNeedExp);
                // The target fill is capped at 1 and then scaled by progress. For example a scale
                // of 0.6 at ratio 0.5 gives a fill of 0.3.
                panel.maskGauge.fillAmount = (scale > 1f ? 1f : scale) * ratio;
                panel.expText.text = UtilUI.GetExperienceText(curExp, nowNeedExp);
            }

            /// <summary>
            /// 演出4の初期化.
            /// </summary>
            /// <param name="panel">パネル.</param>
            public static void Phase4Init(SkillLevelUpPanel panel, int curExp, int curNeedExp)
            {
                panel.beforeGauge.gameObject.SetActive(false);
                // Sets the final fill directly, so a tap that cuts phase 3 short still ends on the
                // correct gauge.
                panel.maskGauge.fillAmount = UtilUI.GetExperienceScale(curExp, curNeedExp);
                panel.expText.text = UtilUI.GetExperienceText(curExp, curNeedExp);
                panel.textArea.SetActive(true);
            }
        }
    }
}

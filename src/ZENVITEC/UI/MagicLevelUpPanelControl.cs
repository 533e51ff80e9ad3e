using System.Collections;
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using ZENVITEC;
using ZENVITEC.Context;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
  /// <summary>
  /// Drives the level-up panel for one magic card, mirroring every step on the landscape and
  /// portrait menus so either orientation shows the same state.
  /// </summary>
  public class MagicLevelUpPanelControl : UIVariablePanel, DesignScriptEditor.IDesignScript
  {
    /// <summary>
    /// Data from before and after the level-up; both are set by SetLevelUpMagicData before any
    /// phase runs.
    /// </summary>
    MagicStruct prevMagicData;
    MagicStruct curMagicData;

    /// <summary>
    /// Master-data rows looked up from the two card states; the phases read NeedExp from these, so
    /// SetMagicLevelData must run first.
    /// </summary>
    Data.MagicCardLevel prevMagicLevel;
    Data.MagicCardLevel curMagicLevel;

    /// <summary>
    /// Seconds elapsed in the current phase; Update adds frame time and each phase resets it to
    /// zero on entry.
    /// </summary>
    float progressTime = 0f;

    SkillLevelUpPanel menuLandScape;
    SkillLevelUpPanel menuPortrait;

    // skill割り振りのパラメーター表示用リスト
    List<SkillStatusIncreaseValue> landscapeParamList = new List<SkillStatusIncreaseValue>();
    List<SkillStatusIncreaseValue> portraitParamList = new List<SkillStatusIncreaseValue>();

    //// 各フェーズの生存時間
    // フェーズ1
    readonly float phase1Time = 2f;
    // フェーズ2
    readonly float phase2Time = 2f;
    // フェーズ3
    readonly float phase3Time = 2f;

    /// <summary>
    /// Fired by either close button; each phase adds its own listener and removes all listeners
    /// when it ends, so a tap only affects the running phase.
    /// </summary>
    class TouchEvent : UnityEngine.Events.UnityEvent { }
    TouchEvent _touchEvent = new TouchEvent();
    TouchEvent touchEvent => _touchEvent;

    /// <summary>
    /// Resolved on every access through the lobby scene singleton, so it needs that scene to be
    /// loaded.
    /// </summary>
    LobbyDataManager lobbyDataManager => Solnemex.SolnemexSingletonBehaviour<LobbySceneManager>.instance.lobbyDataManager;

    /// <summary>
    /// Looked up from the landscape prefab on first use and cached after that.
    /// </summary>
    public SkillLevelUpPanel LandScapeMenu
    {
      get
      {
        if (menuLandScape.IsNull()) { return menuLandScape = Solnemex.SolnemexBehaviour.Util.FindReference<SkillLevelUpPanel>(landscapePrefabObject); }
        else { return menuLandScape; }
      }
    }

    /// <summary>
    /// Looked up from the portrait prefab on first use and cached after that.
    /// </summary>
    public SkillLevelUpPanel PortraitMenu
    {
      get
      {
        if (menuPortrait.IsNull()) { return menuPortrait = Solnemex.SolnemexBehaviour.Util.FindReference<SkillLevelUpPanel>(portraitPrefabObject); }
        else { return menuPortrait; }
      }
    }
    /// <summary>
    /// Keeps base Update behaviour and advances the phase clock by one frame's time.
    /// </summary>
    protected override void Update()
    {
      base.Update();
      progressTime += Time.deltaTime;
    }

    //==================================================
    // 共通
    //==================================================
    public void Initialize()
    {
      //// メニュー初期化
      // スキルレベル
      InternalContext.Initialize(PortraitMenu);
      // Both orientations start with the icon hidden, the before-gauge full and the text area off.
      InternalContext.Initialize(LandScapeMenu);

      // 閉じるボタン
      PortraitMenu.closeButton.onClick.AddListener(() => touchEvent.Invoke());
      // Each call adds one more listener, so calling Initialize twice makes a single tap fire
      // touchEvent twice.
      LandScapeMenu.closeButton.onClick.AddListener(() => touchEvent.Invoke());
    }


    //==================================================
    // データセット
    //==================================================
    public IEnumerator SetLevelUpMagicData(MagicStruct prevData, MagicStruct curData)
    {
      // The previous and current data must be stored before the level lookup and SetParam below,
      // which read these fields.
      prevMagicData = prevData;
      curMagicData = curData;

      // レベル
      InternalContext.SetMagicLevelData(this);

      // パラメータ
      InternalContext.SetParam(this, LandScapeMenu.contentRect, PortraitMenu.contentRect);

      // スキル情報
      yield return StartCoroutine(InternalContext.SetMagicData(LandScapeMenu, prevMagicData, curMagicData));
      // Icons load one after another, landscape first and then portrait.
      yield return StartCoroutine(InternalContext.SetMagicData(PortraitMenu, prevMagicData, curMagicData));
    }


    //==================================================
    // レベルアップ開始
    //==================================================
    public IEnumerator StartLevelUp()
    {
      // Starts the phase chain 1 → 2 → 3 → 4; each phase starts the next, so this coroutine ends
      // only after Phase4 has set up.
      progressTime = 0;
      // スキルレベルアップ
      yield return StartCoroutine(Phase1());
    }


    //==================================================
    // フェーズ1
    //==================================================
    public IEnumerator Phase1()
    {
      // Captured by the listener below, so a close-button tap ends the wait early.
      bool isTouch = false;
      progressTime = 0;

      touchEvent.AddListener(() => { isTouch = true; });

      //============================================
      // 初期位置
      //============================================
      InternalContext.Phase1Init(LandScapeMenu, prevMagicData.Exp, prevMagicLevel.NeedExp);
      InternalContext.Phase1Init(PortraitMenu, prevMagicData.Exp, prevMagicLevel.NeedExp);

      // Runs until a tap or until more than phase1Time seconds have passed; the ratio fed in goes
      // from 0 up to about 1.
      while (!isTouch && !(progressTime > phase1Time))
      {
        //============================================
        // ゲージ表示
        //============================================
        InternalContext.Phase1Exec(this, progressTime / phase1Time);
        yield return null;
      }

      // Must come before starting Phase2, or this phase's listener would still set the old flag.
      touchEvent.RemoveAllListeners();

      // 各レベルアップへ
      yield return StartCoroutine(Phase2());
    }


    //==================================================
    // フェーズ2
    //==================================================
    public IEnumerator Phase2()
    {
      // Phase 2 only holds the level-up display until a tap or until phase2Time runs out; it
      // animates nothing.
      bool isTouch = false;
      progressTime = 0;

      touchEvent.AddListener(() => { isTouch = true; });

      //============================================
      // 初期位置
      //============================================
      InternalContext.Phase2Init(LandScapeMenu, curMagicData.Exp, prevMagicLevel.NeedExp);
      InternalContext.Phase2Init(PortraitMenu, curMagicData.Exp, prevMagicLevel.NeedExp);

      while (!isTouch && !(progressTime > phase2Time))
      {
        yield return null;
      }

      touchEvent.RemoveAllListeners();

      // スキル詳細へ
      yield return StartCoroutine(Phase3());
    }

    //==================================================
    // フェーズ3
    //==================================================
    public IEnumerator Phase3()
    {
      // Phase 3 fills the gauge toward the new level.
      bool isTouch = false;
      progressTime = 0;

      touchEvent.AddListener(() => { isTouch = true; });

      //============================================
      // 初期位置
      //============================================
      InternalContext.Phase3Init(LandScapeMenu, curMagicData.Exp, prevMagicLevel.NeedExp);
      InternalContext.Phase3Init(PortraitMenu, curMagicData.Exp, prevMagicLevel.NeedExp);

      while (!isTouch && !(progressTime > phase3Time))
      {
        //============================================
        // ゲージ
        //============================================
        InternalContext.Phase3Exec(this, progressTime / phase3Time);
        yield return null;
      }

      touchEvent.RemoveAllListeners();


      // スキル詳細へ
      yield return StartCoroutine(Phase4());
    }

    //==================================================
    // フェーズ4
    //==================================================
    public IEnumerator Phase4()
    {
      // After the animation, a close tap moves on to the magic detail screen; this listener is
      // never removed here.
      touchEvent.AddListener(() => { lobbyDataManager.onClickMagicLevelUp_ToMagicDetail.Invoke(); });

      //============================================
      // 初期位置
      //============================================
      InternalContext.Phase4Init(LandScapeMenu, curMagicData.Exp, curMagicLevel.NeedExp);
      InternalContext.Phase4Init(PortraitMenu, curMagicData.Exp, curMagicLevel.NeedExp);

      yield break;
    }


    /// <summary>
    /// Static helpers that act on one orientation's menu or on the control.
    /// </summary>
    protected abstract class InternalContext : LobbyContextAbstract
    {
      //==================================================
      // 初期化
      //==================================================
      public static void Initialize(SkillLevelUpPanel panel)
      {
        panel.icon.gameObject.SetActive(false);
        panel.animationIcon.gameObject.SetActive(false);

        panel.maskGauge.fillAmount = 1.0f;
        panel.beforeGauge.gameObject.SetActive(true);
        panel.afterGauge.gameObject.SetActive(false);

        // Shows zero of zero until real data arrives.
        panel.expText.text = UtilUI.GetExperienceText(0, 0);
        panel.levelUpImage.gameObject.SetActive(false);

        panel.textArea.SetActive(false);
      }

      //==================================================
      // スキル情報を表示
      //==================================================
      public static IEnumerator SetMagicData(SkillLevelUpPanel panel,
                                          MagicStruct prevMagicInfo,
                                          MagicStruct curMagicInfo)
      {
        //============================================
        // スキルアイコン
        //============================================
        // アイコン表示開始
        yield return UtilUI.LoadMagicIcon(dst =>
        {
          // アイコンに設定
          panel.icon.sprite = dst;
          // Both the still icon and the animated icon get the same sprite; the icon is looked up
          // from the previous data's master number.
          panel.animationIcon.sprite = dst;

          // アイコンを有効 & アニメーション を無効
          panel.icon.gameObject.SetActive(true);
          panel.animationObj.SetActive(false);
        }, prevMagicInfo.MagicMasterNo);
      }


      //==================================================
      // UI設定
      //==================================================
      // レベル情報取得
      public static void SetMagicLevelData(MagicLevelUpPanelControl control)
      {
        // 前のレベル
        control.prevMagicLevel = masterDataManager.magicCardLevel.Find(control.prevMagicData.MagicMasterNo, control.prevMagicData.Level);
        // 新しいレベル
        control.curMagicLevel = masterDataManager.magicCardLevel.Find(control.curMagicData.MagicMasterNo, control.curMagicData.Level);
      }

      // パラメーターをセットする
      public static void SetParam(MagicLevelUpPanelControl control, RectTransform landscapeParent, RectTransform portraitParent)
      {
        // Each entry is read as [0] parameter key and [1] display value; curParams is indexed with
        // the same i, so both lists must have the same length and order.
        List<string[]> prevParams = UtilUI.ToMagicParameter(control.prevMagicLevel);
        List<string[]> curParams = UtilUI.ToMagicParameter(control.curMagicLevel);
        for (int i = 0; i < prevParams.Count; i++)
        {
          // スキルレベル上昇による上昇がなければスキップ
          if (prevParams[i][1] == curParams[i][1])
          {
            // Unchanged values get no row, so a level-up that changes nothing adds nothing.
            continue;
          }

          // 描画オブジェクト生成
          var landscapeValue = ContextAbstract.Util.InstantiateUI<SkillStatusIncreaseValue>(Environment.Resource.LobbyLevelUpSkillStatusValue, landscapeParent);
          // Every change adds one row per orientation, and both lists only grow here.
          var portraitValue = ContextAbstract.Util.InstantiateUI<SkillStatusIncreaseValue>(Environment.Resource.LobbyLevelUpSkillStatusValue, portraitParent);

          // 初期化
          landscapeValue.Initialize();
          portraitValue.Initialize();

          // パラメーターマスタデータからパラメータ名取得
          var statusDefine = masterDataManager.statusDefine.Find(prevParams[i][0]);
          // NULLの場合があったのパラメータ名で値をセット
          var pramName = !statusDefine.IsNull() ? statusDefine.name : prevParams[i][0];
          // 表示テキスト作成
          var statusText = prevParams[i][1] + "<color=lime> → " + curParams[i][1] + "</color>";

          // ステータス等をセット
          landscapeValue.SetText(pramName, statusText);
          portraitValue.SetText(pramName, statusText);

          // リストに登録
          control.landscapeParamList.Add(landscapeValue);
          control.portraitParamList.Add(portraitValue);
        }
      }

      //==================================================
      // フェーズ1
      //==================================================

      // フェーズ1の初期化
      public static void Phase1Init(SkillLevelUpPanel panel, int prevExp, int prevNeedExp)
      {
        // Starts full: the bar drains in Phase1Exec.
        panel.maskGauge.fillAmount = 1.0f;
        panel.beforeGauge.gameObject.SetActive(true);
        panel.afterGauge.gameObject.SetActive(false);

        panel.levelUpImage.gameObject.SetActive(false);

        panel.expText.text = UtilUI.GetExperienceText(prevExp, prevNeedExp);
        panel.textArea.SetActive(false);
      }

      // フェーズ1の遷移
      public static void Phase1Exec(MagicLevelUpPanelControl control, float ratio)
      {
        // Exp shown while draining; for example curExp 30, NeedExp 100 and ratio 0.25 give 30 + 75
        // = 105.
        int nowExp = (int)(control.curMagicData.Exp + (control.prevMagicLevel.NeedExp * (1f - ratio)));

        // Fill goes from 1 down toward 0 as ratio rises.
        Phase1SetData(control.LandScapeMenu, (1f - ratio), nowExp, control.prevMagicLevel.NeedExp);
        Phase1SetData(control.PortraitMenu, (1f - ratio), nowExp, control.prevMagicLevel.NeedExp);
      }

      // フェーズ1のデータ設定
      public static void Phase1SetData(SkillLevelUpPanel panel, float gageRatio, int nowExp, int needExp)
      {
        panel.expText.text = UtilUI.GetExperienceText(nowExp, needExp);
        panel.maskGauge.fillAmount = gageRatio;
      }

      //==================================================
      // フェーズ2
      //==================================================

      public static void Phase2Init(SkillLevelUpPanel panel, int curExp, int prevNeedExp)
      {
        // Switches to the after-gauge and empties it for the new level.
        panel.beforeGauge.gameObject.SetActive(false);
        panel.maskGauge.fillAmount = 0;
        panel.afterGauge.gameObject.SetActive(true);

        panel.levelUpImage.gameObject.SetActive(true);
        panel.expText.text = UtilUI.GetExperienceText(curExp, prevNeedExp);

        // The level-up animation plays only in phase 2; Phase3Init turns it off again.
        panel.animationObj.SetActive(true);
        panel.textArea.SetActive(true);
      }

      public static void Phase2Exec(MagicLevelUpPanelControl control, float ratio)
      {
      }

      public static void Phase2Exec()
      {
      }

      //==================================================
      // フェーズ3
      //==================================================

      // フェーズ3の初期化
      public static void Phase3Init(SkillLevelUpPanel panel, int curExp, int prevNeedExp)
      {
        panel.beforeGauge.gameObject.SetActive(false);
        panel.maskGauge.fillAmount = 0;
        panel.afterGauge.gameObject.SetActive(true);

        panel.levelUpImage.gameObject.SetActive(true);
        panel.expText.text = UtilUI.GetExperienceText(curExp, prevNeedExp);

        panel.animationObj.SetActive(false);
        panel.textArea.SetActive(true);
      }

      // フェーズ3の遷移
      public static void Phase3Exec(MagicLevelUpPanelControl control, float ratio)
      {
        // Shown requirement moves from the old NeedExp to the new; for example 100 to 150 at ratio
        // 0.5 gives 125.
        int nowNeedExp = (int)(control.prevMagicLevel.NeedExp + (control.curMagicLevel.NeedExp - control.prevMagicLevel.NeedExp) * (ratio));

        Phase3SetData(control.LandScapeMenu, ratio, control.curMagicData.Exp, nowNeedExp, control.curMagicLevel.NeedExp);
        Phase3SetData(control.PortraitMenu, ratio, control.curMagicData.Exp, nowNeedExp, control.curMagicLevel.NeedExp);
      }

      // フェーズ3のデータ設定
      public static void Phase3SetData(SkillLevelUpPanel panel, float ratio, int curExp, int nowNeedExp, int curNeedExp)
      {
        float value = UtilUI.GetExperienceScale(curExp, curNeedExp);
        // The scale is capped at 1 and then scaled by ratio, so the bar grows from empty to its
        // final fill.
        panel.maskGauge.fillAmount = (((value > 1f) ? 1f : value) * ratio);
        panel.expText.text = UtilUI.GetExperienceText(curExp, nowNeedExp);
      }

      //==================================================
      // フェーズ4
      //==================================================

      // フェーズ4の初期化
      public static void Phase4Init(SkillLevelUpPanel panel, int curExp, int curNeedExp)
      {
        panel.beforeGauge.gameObject.SetActive(false);

        // The final resting state shows current exp against the new level's requirement.
        panel.maskGauge.fillAmount = UtilUI.GetExperienceScale(curExp, curNeedExp);
        panel.expText.text = UtilUI.GetExperienceText(curExp, curNeedExp);
        panel.textArea.SetActive(true);
      }
    }

  }
}

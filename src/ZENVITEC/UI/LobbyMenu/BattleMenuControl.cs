using ZENVITEC.Context;
using Solnemex;
using Solnemex.Extension.Standard;
using Data;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.LobbyMenu
{
  /// <summary>
  /// Drives the two BattleMenu views, landscape and portrait, keeping both in step: every update is
  /// applied to each view in turn.
  /// </summary>
  public class BattleMenuControl :
    UIVariablePanel
  {
    BattleMenu menuLandScape;
    BattleMenu menuPortrait;
    L10NString arenaLocalize;
    /// <summary>
    /// Lazily resolves the menu from the landscape prefab and caches it. A null cache triggers a
    /// fresh lookup on the next read.
    /// </summary>
    public BattleMenu LandScapeMenu
    {
      get
      {
        return menuLandScape = menuLandScape.IsNull() ?
          Util.FindReference<BattleMenu>(landscapePrefabObject) :
          menuLandScape;
      }
    }

    public BattleMenu PortraitMenu
    {
      get
      {
        return menuPortrait = menuPortrait.IsNull() ?
          Util.FindReference<BattleMenu>(portraitPrefabObject) :
          menuPortrait;
      }
    }

    /// <summary>
    /// Instantiates the lobby battle panel under the given parent and returns its controller.
    /// </summary>
    public static BattleMenuControl Create(Transform parent)
    {
      var obj = Util.InstantiateUI(Environment.Resource.LobbyBattleMenuPanel, parent);
      return obj.GetComponent<BattleMenuControl>();
    }

    void Start()
    {
      Initialize();
    }

    /// <summary>
    /// Order matters: both menus are resolved through the properties here, which fills the cached
    /// fields the image coroutine later reads directly.
    /// </summary>
    protected virtual void Initialize()
    {
      AddbuttonEvent();
      var banner = SystemManager.instance.appDataManager.environment.activeBannerInfos;

      // Each active banner gets two buttons, one per orientation, both routed to the same click
      // handler. An empty banner list leaves both banner areas empty.
      foreach (var b in banner)
      {
        var buttonLandScape = BannerButton.Create(b);
        buttonLandScape.transform.SetParent(LandScapeMenu.bannderArea, false);
        buttonLandScape.onClickBanner += (BannerButton res) =>
        {
          LobbySceneManager.instance.lobbyDataManager.onBannerClick.Invoke(res);
        };

        var buttonPortrait = BannerButton.Create(b);
        buttonPortrait.transform.SetParent(PortraitMenu.bannderArea, false);
        buttonPortrait.onClickBanner += (BannerButton res) =>
        {
          LobbySceneManager.instance.lobbyDataManager.onBannerClick.Invoke(res);
        };
      }

      LandScapeMenu.webInfoButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onWebInfoSelect.Invoke);
      PortraitMenu.webInfoButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onWebInfoSelect.Invoke);

      LandScapeMenu.webFaqButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onWebFaqSelect.Invoke);
      PortraitMenu.webFaqButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onWebFaqSelect.Invoke);

      LandScapeMenu.dbg_userIdShowButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onShowUserIdSelect.Invoke);
      PortraitMenu.dbg_userIdShowButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onShowUserIdSelect.Invoke);

      LandScapeMenu.gameOptionButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onGameConfigSelect.Invoke);
      PortraitMenu.gameOptionButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onGameConfigSelect.Invoke);

      // The owner unit's artwork loads asynchronously, so the text set below can appear before the
      // images.
      StartCoroutine(SetIntegratedCharacterImage(LobbyDataContext.GetDeckDataOwner().UnitMasterNo));
      BattleMenuControlContext.SetUserInfo(LandScapeMenu.battleUserInfo);
      BattleMenuControlContext.SetUserInfo(PortraitMenu.battleUserInfo);
      BattleMenuControlContext.SetArenaText(this, LandScapeMenu);
      BattleMenuControlContext.SetArenaText(this, PortraitMenu);
    }

    protected virtual void AddbuttonEvent()
    {
      LandScapeMenu.startButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onClickMatchingStart.Invoke);
      PortraitMenu.startButton.onClick
          .AddListener(LobbySceneManager.instance.lobbyDataManager.onClickMatchingStart.Invoke);
    }

    /// <summary>
    /// Static helpers that reach the lobby and master data through the LobbyContextAbstract base.
    /// </summary>
    protected abstract class BattleMenuControlContext :
      LobbyContextAbstract
    {
      public static Coroutine SetIntegratedCharacterImage(BattleMenuControl menuPanel, int ownerUnitMasterNumber)
      {
        return StartCoroutine(SetIntegratedCharacterImageInternal(menuPanel, ownerUnitMasterNumber));
      }

      /// <summary>
      /// Loads the portrait and then the landscape sprite from asset bundles named
      /// "&lt;detail_image&gt;-portrait" and "&lt;detail_image&gt;-landscape". If a bundle load
      /// returns null, the sprite stays null and the image is cleared.
      /// </summary>
      public static IEnumerator SetIntegratedCharacterImageInternal(BattleMenuControl menuPanel, int ownerUnitMasterNumber)
      {
        var unit = masterDataManager.unit.Find(ownerUnitMasterNumber);
        var pName = $"{unit.detail_image}-portrait";
        // The asset inside the bundle is looked up by the bundle name with any extension removed.
        var pBundleName = Path.GetFileNameWithoutExtension(pName);
        Sprite pDetail = null;
        yield return Context.Load.LoadManagedAssetBundle(res =>
        {
          if (res.IsNull())
          {
            return;
          }
          pDetail = res.LoadAsset<Sprite>(pBundleName);
        },
          pName, true);
        var img = Util.GetComponentTry<Image>(menuPanel.menuPortrait.characterImageAnchor);
        img.sprite = pDetail;

        var lName = $"{unit.detail_image}-landscape";
        var lBundleName = Path.GetFileNameWithoutExtension(lName);
        Sprite lDetail = null;
        yield return Context.Load.LoadManagedAssetBundle(res =>
        {
          if (res.IsNull())
          {
            return;
          }
          lDetail = res.LoadAsset<Sprite>(lBundleName);
        },
          lName, true);
        var img2 = Util.GetComponentTry<Image>(menuPanel.menuLandScape.characterImageAnchor);
        img2.sprite = lDetail;

        // Releases assets no longer referenced, such as the previous character's sprites after a
        // swap.
        Resources.UnloadUnusedAssets();
        yield return null;
      }

      public static void SetUserInfo(BattleUserInfoControl control)
      {
        control.userName.text = lobbyDataManager.Name;
        control.level.text = lobbyDataManager.Rank.ToString();
        // The rank row supplies NeedExp, so both the experience text and the gauge are relative to
        // the current rank's requirement.
        var req = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
        control.exp.text = UtilUI.GetExperienceText(lobbyDataManager.UserExp, req.NeedExp);
        control.expGauge.fillAmount = UtilUI.GetExperienceScale(lobbyDataManager.UserExp, req.NeedExp);
        control.gold.text = lobbyDataManager.Gold.ToString();
        control.gem.text = "0";
        control.trophy.text = lobbyDataManager.Trophy.ToString();
      }

      /// <summary>
      /// Every call replaces control.arenaLocalize. The handler added here reads that field when it
      /// runs, so after the second call both views show the latest localized string.
      /// </summary>
      public static void SetArenaText(BattleMenuControl control, BattleMenu instance)
      {
        var data = masterDataManager.arena.Find(SystemManager.instance.appDataManager.packetAccountInfo.ArenaLevel);
        control.arenaLocalize = systemManager.localizeManager.LocalizeString(data.name);
        control.arenaLocalize.onStringChanged += () =>
        {
          instance.arenaText.text = control.arenaLocalize;
        };
      }

      public static void SetUserRank(BattleUserInfoControl control, int rank)
      {
        control.level.text = rank.ToString();
      }

      /// <summary>
      /// Uses the stored rank, not a passed one. If the rank changes, SetUserRank alone does not
      /// rescale the gauge.
      /// </summary>
      public static void SetUserExp(BattleUserInfoControl control, int exp)
      {
        var req = masterDataManager.playerRank.Find(lobbyDataManager.Rank);
        control.exp.text = UtilUI.GetExperienceText(exp, req.NeedExp);
        control.expGauge.fillAmount = UtilUI.GetExperienceScale(exp, req.NeedExp);
      }

      public static void SetSoul(BattleUserInfoControl control, int soul)
      {
        control.gold.text = soul.ToString();
      }
    }

    /// <summary>
    /// Unit number currently shown. It starts at 0, so a first request for unit 0 loads nothing.
    /// </summary>
    int dispUnitNo = 0;

    /// <summary>
    /// Skips reloading when the same unit is already shown. The number is recorded only after both
    /// sprites finish loading.
    /// </summary>
    public IEnumerator SetIntegratedCharacterImage(int ownerUnitMasterNumber)
    {
      if (dispUnitNo == ownerUnitMasterNumber) yield break;
      yield return BattleMenuControlContext.SetIntegratedCharacterImage(this, ownerUnitMasterNumber);
      dispUnitNo = ownerUnitMasterNumber;
    }

    /// <summary>
    /// Only panel ID 2 triggers work: it refreshes the artwork in case the deck owner changed.
    /// </summary>
    public void ChangeActivePanel(int activePanelID)
    {
      switch (activePanelID)
      {
        case (int)ScrollPanelController.ActivePanelID.Battle:
          StartCoroutine(SetIntegratedCharacterImage(LobbyDataContext.GetDeckDataOwner().UnitMasterNo));
          break;
        default:
          break;
      }
    }

    public void SetUserRank(int rank)
    {
      BattleMenuControlContext.SetUserRank(LandScapeMenu.battleUserInfo, rank);
      BattleMenuControlContext.SetUserRank(PortraitMenu.battleUserInfo, rank);
    }

    public void SetUserExp(int exp)
    {
      BattleMenuControlContext.SetUserExp(LandScapeMenu.battleUserInfo, exp);
      BattleMenuControlContext.SetUserExp(PortraitMenu.battleUserInfo, exp);
    }

    public void SetSoul(int soul)
    {
      BattleMenuControlContext.SetSoul(LandScapeMenu.battleUserInfo, soul);
      BattleMenuControlContext.SetSoul(PortraitMenu.battleUserInfo, soul);
    }
  }
}

using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Lobby.Sell
{
  /// <summary>
  /// Confirmation dialog for selling units. It shows the unit name, count and total price, and
  /// offers back, close and confirm.
  /// </summary>
  public class SellConfirmControl :
    UIVariablePanel<SellConfirmPanel>
  {
    [SerializeField] private Button _cancelButton;

    protected Button cancelButton { get { return _cancelButton; } }

    protected L10NString unitName { get; set; }
    protected L10NString descriptionText { get; set; }
    protected L10NString okText { get; set; }
    protected L10NString cancelText { get; set; }

    /// <summary>
    /// The localized strings must be created before the panel overload runs, because it subscribes
    /// to them. Only the landscape panel is filled.
    /// </summary>
    public virtual void InitializeUnit()
    {
      var lobbyDataManager = LobbySceneManager.instance.lobbyDataManager;
      var localizeManager = SystemManager.instance.localizeManager;
      var sellUnitMaster = SystemManager.instance.masterDataManager.unit.Find(lobbyDataManager.sellUnitMasterNo);
      unitName = localizeManager.LocalizeString(sellUnitMaster.name);
      descriptionText = localizeManager.LocalizeString("UI_unitmenu_045");
      okText = localizeManager.LocalizeString("UI_beginning_006");
      cancelText = localizeManager.LocalizeString("UI_beginning_007");
      InitializeUnit(landscapePanel);
      // Adds a listener on each call, so calling InitializeUnit twice would run the close handler
      // twice per click.
      cancelButton.onClick.AddListener(LobbySceneManager.instance.lobbyDataManager.onClickUnitSellClose.Invoke);
    }

    protected virtual void InitializeUnit(SellConfirmPanel panel)
    {
      var lobbyDataManager = LobbySceneManager.instance.lobbyDataManager;

      unitName.onStringChanged += () =>
      {
        panel.titleText.text = unitName;
      };
      descriptionText.onStringChanged += () =>
      {
        panel.descriptionText.text = descriptionText;
      };
      okText.onStringChanged += () =>
      {
        panel.okayButtonText.text = okText;
      };
      cancelText.onStringChanged += () =>
      {
        panel.backButtonText.text = cancelText;
      };

      // Total shown is unit price times count. Example: price 50 and count 3 shows "150". This
      // uses int arithmetic, and the product is not range-checked.
      panel.currentPriceText.text = (lobbyDataManager.baseUnitSellPrice * lobbyDataManager.currentUnitSellNum).ToString();
      panel.currentSumText.text = lobbyDataManager.currentUnitSellNum.ToString();
      panel.backButton.onClick.AddListener(lobbyDataManager.onClickUnitSellBack.Invoke);
      panel.closeButton.onClick.AddListener(lobbyDataManager.onClickUnitSellClose.Invoke);
      panel.okayButton.onClick.AddListener(lobbyDataManager.onClickUnitSellApply.Invoke);
    }
  }
}

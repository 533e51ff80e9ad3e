using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Lobby.Sell
{
  /// <summary>
  /// Dialog reporting a finished sale. It shows the total price earned, and every button closes it.
  /// </summary>
  public class SellResultControl :
    UIVariablePanel<SellResultPanel>
  {
    [SerializeField] private Button _cancelButton;

    protected Button cancelButton { get { return _cancelButton; } }

    protected L10NString titleText { get; set; }
    protected L10NString okText { get; set; }

    /// <summary>
    /// Strings are created before the panel overload subscribes to them. Only the landscape panel
    /// is filled.
    /// </summary>
    public virtual void InitializeUnit()
    {
      var localizeManager = SystemManager.instance.localizeManager;
      titleText = localizeManager.LocalizeString("UI_unitmenu_046");
      okText = localizeManager.LocalizeString("UI_beginning_006");
      InitializeUnit(landscapePanel);
      cancelButton.onClick.AddListener(LobbySceneManager.instance.lobbyDataManager.onClickUnitSellClose.Invoke);
    }

    protected virtual void InitializeUnit(SellResultPanel panel)
    {
      var lobbyDataManager = LobbySceneManager.instance.lobbyDataManager;

      titleText.onStringChanged += () =>
      {
        panel.titleText.text = titleText;
      };
      okText.onStringChanged += () =>
      {
        panel.okayButtonText.text = okText;
      };

      // Recomputed from the same fields as the confirm dialog. It matches only if the sell count
      // has not changed in between.
      panel.currentPriceText.text = (lobbyDataManager.baseUnitSellPrice * lobbyDataManager.currentUnitSellNum).ToString();
      panel.closeButton.onClick.AddListener(lobbyDataManager.onClickUnitSellClose.Invoke);
      // OK and close do the same thing here. No back action exists after a sale.
      panel.okayButton.onClick.AddListener(lobbyDataManager.onClickUnitSellClose.Invoke);
    }
  }
}
